/*
 * Runs the EEG fuzzy evaluation end to end. It builds a FuzzyLogicInterface from the inputs,
 * outputs and rules of EEGParametersFuzzyLogic, or takes one that is passed in, and feeds it the
 * user's values. It then keeps each output's crisp result and feedback string for lookup by name.
 * Execute must run before GetFuzzifiedOutput or getOutputFeedback, whose dictionaries are null
 * until then.
 */
using System;
using System.Collections.Generic;
using FuzzyLogic.logic;
using Debug = UnityEngine.Debug;

namespace FuzzyLogic.logic
{
    public class EEG_Evaluation
    {
        private FuzzyLogicInterface _fuzzyLogicInterface;
        private EEGParametersFuzzyLogic _parameters;
        private List<double> userInput = null;
        private Dictionary<string, double> deffuzificatedOutputs;
        private Dictionary<string, string> fuzzyFeedbackMessages;

        /// <summary>
        /// Leaves userInput null. ModifyInputValue has to supply values before Execute, or
        /// SetInputValueOfInputs fails on the first input.
        /// </summary>
        public EEG_Evaluation()
        {
            Parameters = new EEGParametersFuzzyLogic();
            FuzzyInterface = new FuzzyLogicInterface(Parameters.GetInputs(), Parameters.GetOutputs(), Parameters.GetRules());
        }

        public EEG_Evaluation(List<double> userInput)
        {
            this.userInput = userInput;
            Parameters = new EEGParametersFuzzyLogic();
            FuzzyInterface = new FuzzyLogicInterface(Parameters.GetInputs(), Parameters.GetOutputs(), Parameters.GetRules());
        }

        public EEG_Evaluation(FuzzyLogicInterface fuzzyLogicInterface, EEGParametersFuzzyLogic parameters)
        {
            Parameters = parameters;
            FuzzyInterface = fuzzyLogicInterface;
        }

        public void Execute(string defMethod = "Weighted average method")
        {
            // Each step reads what the previous one left on the shared inputs and outputs, so the
            // order of these four calls matters.
            FuzzyInterface.SetInputValueOfInputs(userInput);
            FuzzyInterface.ClearOutputs();
            FuzzyInterface.fuzzify();
            FuzzyInterface.ruleEvaluation();

            // Method names are matched exactly and case-sensitively. "centroid method" samples 101
            // points from 0.0 to 10.0 in steps of 0.1, and "Weighted average method" uses the
            // center of sums. Any other string throws, but only after rule evaluation has already
            // run.
            if (defMethod.Equals("centroid method"))
            {
                List<double> xValues = new List<double>();
                for (int i = 0; i <= 100; i++)
                {
                    xValues.Add(i / 10.0);
                }
                deffuzificatedOutputs = FuzzyInterface.defuzzification(xValues);
            }
            else if (defMethod.Equals("Weighted average method"))
            {
                deffuzificatedOutputs = FuzzyInterface.defuzzification();
            }
            else
            {
                throw new Exception("Fuzzified method \"" + defMethod + "\" does not exsit!");
            }

            fuzzyFeedbackMessages = FuzzyInterface.GetFeedbackForEachOutput();
        }

        public double GetFuzzifiedOutput(string inputName)
        {
            // The key is an output name; an unknown name throws KeyNotFoundException.
            return deffuzificatedOutputs[inputName];
        }

        public string getOutputFeedback(string inputName)
        {
            return fuzzyFeedbackMessages[inputName];
        }

        public void ModifyInputValue(List<double> userInput)
        {
            this.userInput = userInput;
        }

        public FuzzyLogicInterface FuzzyInterface
        {
            get
            {
                return _fuzzyLogicInterface;
            }

            set
            {
                _fuzzyLogicInterface = value;
            }
        }

        public EEGParametersFuzzyLogic Parameters
        {
            get
            {
                return _parameters;
            }

            set
            {
                _parameters = value;
            }
        }


        public void printInfo()
        {
            // Runs both defuzzifications on whatever the outputs hold and prints them. Each call
            // overwrites every output's defuzzifiedOutput, so afterwards it holds the centroid
            // result.
            foreach (KeyValuePair<String, double> pair in FuzzyInterface.defuzzification())
            {
                Console.WriteLine(pair.Key + " Mark: " +  pair.Value);
            }

            List<double> xValues = new List<double>();
            for (int i = 0; i <= 100; i++)
            {
                xValues.Add(i / 10.0);
            }

            foreach (KeyValuePair<String, double> pair in FuzzyInterface.defuzzification(xValues))
            {
                Console.WriteLine(pair.Key + " Mark: " + pair.Value);
            }
        }
    }
}
