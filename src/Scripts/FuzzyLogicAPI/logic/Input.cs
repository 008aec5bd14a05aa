/*
 * Holds one crisp input variable and its membership functions. generateFuzzySet fuzzifies it: each
 * function is evaluated at InputValue and the resulting degree is stored under that function's
 * name. InputValue must be set before generateFuzzySet runs. generateFuzzySet must run before
 * GetFuzzifiedValueMF or printFuzzySet read degrees, because fuzzySet stays null until then.
 */
using System;
using System.Collections.Generic;
using FuzzyLogic.logic.Rules;
using FuzzyLogic.logic.mf;

namespace FuzzyLogic.logic
{
    public class Input
    {
        private string name;
        private Dictionary<string, double> fuzzySet;
        private double _inputValue;
        private List<MembershipFunction> membershipFunctions = new List<MembershipFunction>();

        public Input(string name)
        {
            this.name = name;
            membershipFunctions = new List<MembershipFunction>();
        }

        public double InputValue
        {
            get
            {
                return _inputValue;
            }

            set
            {
                _inputValue = value;
            }
        }

        public string GetName()
        {
            return name;
        }

        public void AddMembershipFunction(MembershipFunction mf)
        {
            membershipFunctions.Add(mf);
        }

        public void AddMembershipFunctions(List<MembershipFunction> mfs)
        {
            membershipFunctions.AddRange(mfs);
        }

        public List<MembershipFunction> GetMembershipFunctions()
        {
            return membershipFunctions;
        }

        /**Fuzzification **/
        public void generateFuzzySet()
        {
            // A fresh dictionary is built on each call, so degrees from a previous InputValue
            // never linger.
            fuzzySet = new Dictionary<string, double>();
            foreach (MembershipFunction tMembershipFunction in GetMembershipFunctions())
            {
                string mfName = tMembershipFunction.GetName();
                var mfValue = tMembershipFunction.GetFuzzifiedValue(InputValue);
                // Add throws ArgumentException if two membership functions share a name.
                fuzzySet.Add(mfName, mfValue);
            }
        }

        public double GetFuzzifiedValueMF(string mfName)
        {
            // Throws KeyNotFoundException for a name that was absent when the set was last
            // generated, such as a function added afterwards.
            return fuzzySet[mfName];
        }

        public void printFuzzySet()
        {
            foreach (MembershipFunction tMembershipFunction in GetMembershipFunctions())
            {
                string mfName = tMembershipFunction.GetName();
                var mfValue = fuzzySet[mfName];
                Console.WriteLine(mfValue + " / " + mfName);
            }

            Console.Write("\n");
        }
    }
}
