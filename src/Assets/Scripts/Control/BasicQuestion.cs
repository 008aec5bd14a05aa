using System.Collections.Generic;
using UnityEngine;

/*An area of the chart: some channels between two times, drawn in a colour*/
public class BasicQuestion {
    public List<int> levels;
    public float start;
    public float end;
    public Color color;

    public BasicQuestion(List<int> levels, float start, float end, Color color) {
        this.levels = levels;
        this.start = start;
        this.end = end;
        this.color = color;
    }

    public BasicQuestion(int level, float start, float end, Color color) : this(new List<int> { level }, start, end, color) {
    }

    public void ShowAreaQuestion(bool show) {
        if (show) {
            WavesArtifact.Instance.LoadBasicWaves(start, end, levels, color);
        }
    }
}
