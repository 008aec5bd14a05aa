/*
 * Holds one output variable: its membership functions plus a name-keyed table of activation
 * degrees. Each degree starts at 0 and is set through setFuzzifiedOutput. From those degrees it
 * defuzzifies to a crisp value, either by CenterOfSums or by a sampled Centroid. It can also
 * report the strongest degree with GetMaxMf, or map a crisp value held in defuzzifiedOutput back
 * to the best-matching function name.
 */
using System;
using System.Collections.Generic;
using FuzzyLogic.logic.mf;
using Debug = UnityEngine.Debug;

namespace FuzzyLogic.logic
{
    public class Output
    {
        private string name;
        private Dictionary<string, double> fuzzySet;
        private List<MembershipFunction> membershipFunctions = new List<MembershipFunction>();
        /// <summary>
        /// Crisp value read by GetMF_WithThatFuzzifiedValue; nothing here assigns it, so callers
        /// store their defuzzified value first.
        /// </summary>
        public double defuzzifiedOutput;

        public Output(string name)
        {
            this.name = name;
            membershipFunctions = new List<MembershipFunction>();
            // Creates the empty table that AddMembershipFunction and AddMembershipFunctions insert
            // into; without it those calls would hit a null dictionary.
            generateFuzzySet();
        }

        public string GetName()
        {
            return name;
        }

        public void AddMembershipFunction(MembershipFunction mf)
        {
            membershipFunctions.Add(mf);
            string mfName = mf.GetName();
            // Add throws if the name is already present, so names must be unique.
            fuzzySet.Add(mfName, 0);
        }

        public void AddMembershipFunctions(List<MembershipFunction> mfs)
        {
            membershipFunctions.AddRange(mfs);
            foreach (var mf in mfs)
            {
                fuzzySet.Add(mf.GetName(), 0);
            }
        }

        public List<MembershipFunction> GetMembershipFunctions()
        {
            return membershipFunctions;
        }

        public double GetFuzzifiedOutput(string mfName)
        {
            return fuzzySet[mfName];
        }

        public void setFuzzifiedOutput(string mfName, double value)
        {
            // The indexer setter also inserts a name not yet in the table instead of throwing.
            fuzzySet[mfName] = value;
        }

        public void generateFuzzySet()
        {
            fuzzySet = new Dictionary<string, double>();
            foreach (MembershipFunction tMembershipFunction in GetMembershipFunctions())
            {
                string mfName = tMembershipFunction.GetName();
                fuzzySet.Add(mfName, 0);
            }
        }

        public double GetFuzzifiedValueMF(string mfName)
        {
            return fuzzySet[mfName];
        }

        public string GetMaxMf()
        {
            string maxMf = null;
            // Starting at -1 lets any degree of 0 or more win. Because the test is >=, a tie goes
            // to the later entry in dictionary enumeration order, and an empty table returns null.
            double maxValue = -1;
            foreach (KeyValuePair<string, double> pair in fuzzySet)
            {
                var mfValue = pair.Value;
                var mfName = pair.Key;
                if (mfValue >= maxValue)
                {
                    maxValue = mfValue;
                    maxMf = mfName;
                }
            }

            return maxMf;
        }

        public void printFuzzySet()
        {
            foreach (MembershipFunction tMembershipFunction in GetMembershipFunctions())
            {
                string mfName = tMembershipFunction.GetName();
                var mfValue = fuzzySet[mfName];
            }
        }

        /// <summary>
        /// Area-weighted mean of the functions' centroids, with each function scaled by its own
        /// degree. For example, areas 2 and 1 with centroids 1 and 4 give (2*1 + 1*4) / 3 = 2.
        /// </summary>
        public double CenterOfSums()
        {
            double denominator = 0;
            double numerator = 0;
            foreach (MembershipFunction tMembershipFunction in GetMembershipFunctions())
            {
                string mfName = tMembershipFunction.GetName();
                double maxValue = fuzzySet[mfName];
                double mfArea = tMembershipFunction.GetArea(maxValue);
                double mfCentroid = tMembershipFunction.GetCentroid(maxValue);
                numerator += mfCentroid * mfArea;
                denominator += mfArea;
            }

            // All degrees zero means no area, so 0 is returned rather than dividing by zero.
            if (denominator == 0)
            {
                return 0;
            }

            return numerator / denominator;
        }

        public double Centroid(List<double> xValues)
        {
            //Discrete centroid over the sampled x values of the clipped output set
            double denominator = 0;
            double numerator = 0;
            double maxmfValueOfInput;
            double mfValueOnInput;
            double maxYallMfs = 0;
            double maxYmf = 0;

            foreach (double x in xValues)
            {
                maxYallMfs = 0; //Cleaning variable
                // Each x gets the max over all functions of min(function value at x, that
                // function's degree), i.e. every set clipped at its degree and then unioned.
                foreach (MembershipFunction tMembershipFunction in GetMembershipFunctions())
                {
                    mfValueOnInput = tMembershipFunction.GetFuzzifiedValue(x);
                    maxmfValueOfInput = fuzzySet[tMembershipFunction.GetName()];
                    maxYmf = Math.Min(mfValueOnInput, maxmfValueOfInput);
                    if (maxYmf > maxYallMfs)
                    {
                        maxYallMfs = maxYmf;
                    }
                }

                denominator += maxYallMfs;
                // Samples 0, 1, 2 with aggregated heights 0, 0.5, 0.5 give (0.5*1 + 0.5*2) / 1 =
                // 1.5.
                numerator += maxYallMfs * x;
            }

            if (denominator == 0)
            {
                return 0;
            }

            return numerator / denominator;
        }

        private MembershipFunction getMf(string name)
        {
            foreach (MembershipFunction mf in membershipFunctions)
            {
                if (mf.GetName().Equals(name))
                {
                    return mf;
                }
            }

            return null;
        }

        /// <summary>
        /// Among functions whose [left, right] range contains defuzzifiedOutput, returns the name
        /// of the one with the highest degree. The strict &gt; keeps the first on ties, and null
        /// comes back when no range contains the value.
        /// </summary>
        public string GetMF_WithThatFuzzifiedValue()
        {
            //Get MF from defuzzified value
            double defuzzifiedValue = defuzzifiedOutput;
            double mfMaxValue = -1;
            string mfMax = null;
            foreach (MembershipFunction tMembershipFunction in GetMembershipFunctions())
            {
                if (tMembershipFunction.IsXInside(defuzzifiedValue))
                {
                    //It finds the MF with the biggest fuzzified value
                    double mfValue = fuzzySet[tMembershipFunction.GetName()];
                    if (mfValue > mfMaxValue)
                    {
                        mfMaxValue = mfValue;
                        mfMax = tMembershipFunction.GetName();
                    }
                }
                else
                {
                    //If  doesnt match any mf, it can not get notification information.
                }
            }

            return mfMax;
        }
    }
}
