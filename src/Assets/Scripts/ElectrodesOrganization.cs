/*
 * Fixed lookup from the 21 electrode labels to the indices 0 to 20, used by
 * ElectrodeButton.GetIndex.
 */
using System.Collections.Generic;

public static class ElectrodesOrganization {

    /// <summary>
    /// Keys use the default comparer, so a lookup must match the label's case exactly, for example
    /// "Fp1" and not "FP1".
    /// </summary>
    public static readonly Dictionary<string, int> ElecrodesDictionary = new Dictionary<string, int>()
    {
                {"A1",0 },
                {"A2",1 },
                {"Fp1",2},
                {"Fp2",3 },
                {"F7",4 },
                {"F3",5 },
                {"Fz",6 },
                {"F4",7 },
                {"F8",8 },
                {"T3",9 },
                {"C3",10 },
                {"Cz",11 },
                {"C4",12 },
                {"T4",13 },
                {"T5",14 },
                {"P3",15 },
                {"Pz",16 },
                {"P4",17 },
                {"T6",18 },
                {"O1",19 },
                {"O2",20 }
    };
}
