/*
 * Static fields that keep their values across scene loads, because they belong to no scene object.
 * electrodesMarks stays null until something assigns it.
 */
using System.Collections.Generic;

/**
 * The options that live across scenes.
 */
public static class SceneData
{
    public static int selectedHeadOption = 0;
    public static int feedbackOption = 2;
    public static int eegLastSampleFileOption = 0;
    public static bool training = false;
    public static bool showPercentages = true;
    public static bool questionMode = false;
    public static bool AIwaveMode = false;
    public static Dictionary<string, float> electrodesMarks;
}
