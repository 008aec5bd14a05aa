using System.Collections.Generic;
using UnityEngine;

/**
 * Draws the lines of the chart into its texture.
 * Cached pixels are marked in WavesArtifact.mem; CleanLocalCached clears the marks made here.
 */
public class DrawFunctionalities
{
    private Texture2D texture;
    private List<int> cachedX = new List<int>();
    private List<int> cachedY = new List<int>();

    public DrawFunctionalities(Texture2D texture)
    {
        this.texture = texture;
    }

    public void DrawLine(int x0, int y0, int x1, int y1, int thickness, Color color, bool cached)
    {
        DrawPoints(x0, y0, x1, y1, thickness, color, cached);
    }

    /**
     * A line that is not cached, for the minor divisions of the grid.
     */
    public void DrawSmallLine(int x0, int y0, int x1, int y1, int thickness, Color color)
    {
        DrawPoints(x0, y0, x1, y1, thickness, color, false);
    }

    public void CleanLocalCached()
    {
        for (int i = 0; i < cachedX.Count; i++)
        {
            WavesArtifact.Instance.mem[cachedX[i], cachedY[i]] = false;
        }
        cachedX.Clear();
        cachedY.Clear();
    }

    // Bresenham's line, each point drawn as a square of the given thickness
    private void DrawPoints(int x0, int y0, int x1, int y1, int thickness, Color color, bool cached)
    {
        int dx = System.Math.Abs(x1 - x0), dy = -System.Math.Abs(y1 - y0);
        int sx = x0 < x1 ? 1 : -1, sy = y0 < y1 ? 1 : -1;
        int err = dx + dy;
        while (true)
        {
            for (int i = -(thickness - 1) / 2; i <= thickness / 2; i++)
            {
                for (int j = -(thickness - 1) / 2; j <= thickness / 2; j++)
                {
                    Plot(x0 + i, y0 + j, color, cached);
                }
            }
            if (x0 == x1 && y0 == y1) break;
            int e2 = 2 * err;
            if (e2 >= dy) { err += dy; x0 += sx; }
            if (e2 <= dx) { err += dx; y0 += sy; }
        }
    }

    private void Plot(int x, int y, Color color, bool cached)
    {
        WavesArtifact waves = WavesArtifact.Instance;
        if (!waves.InsideBoundaries(x, y)) return;
        texture.SetPixel(x, y, color);
        if (cached && !waves.mem[x, y])
        {
            waves.mem[x, y] = true;
            cachedX.Add(x);
            cachedY.Add(y);
        }
    }
}
