/*
 * Runs rule-based fuzzy inference over named inputs and outputs held in name-keyed dictionaries. A
 * caller sets crisp input values, resets the outputs, fuzzifies the inputs, evaluates the rules
 * and then defuzzifies, which is the order EEG_Evaluation.Execute follows. Each step works on
 * state that the previous step left on the shared Input and Output objects. Rules refer to inputs
 * and outputs only by name, so a name a rule uses that is missing from the dictionaries makes the
 * lookup throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using FuzzyLogic.logic.Rules;
using UnityEngine;

namespace FuzzyLogic.logic
{
    public class FuzzyLogicInterface
    {
        public static string CENTER_OF_SUMS = "CENTER_OF_SUMS";
        public static string CENTER_OF_AREAS = "CENTER_OF_AREAS";

        /*Input list that contain all the inputs that the fuzzy logic systems is going to compute*/
        private Dictionary<string, Input> inputs;

        /*Output list that contain all the outputs that the fuzzy logic systems is going to compute*/
        private Dictionary<string, Output> outputs;

        /*Rule list that the fuzzy logic systems is going to use to inference*/
        private List<Rule> rules;

        /// <summary>
        /// The rules list is kept by reference, not copied. Inputs and outputs are re-keyed by
        /// GetName(), and when two share a name the later one in the list replaces the earlier.
        /// </summary>
        public FuzzyLogicInterface(List<Input> inputs, List<Output> outputs, List<Rule> rules)
        {
            this.rules = rules;
            this.inputs = new Dictionary<string, Input>();
            this.outputs = new Dictionary<string, Output>();
            /*Copy elements from a list to atrributes in order to get a faster search*/
            foreach (Input input in inputs)
            {
                this.inputs[input.GetName()] = input;
            }

            foreach (Output output in outputs)
            {
                this.outputs[output.GetName()] = output;
            }
        }

        /*Set the inputs that the user has entered into the inputs*/
        public void SetInputValueOfInputs(List<double> userInput)
        {
            // Values are assigned one per input in the dictionary's enumeration order. userInput
            // must hold at least as many values as there are inputs, or the indexer throws
            // ArgumentOutOfRangeException; extra values are ignored.
            int i = 0;
            foreach (KeyValuePair<string, Input> pair in inputs)
            {
                Input input = pair.Value;
                string name = pair.Key;
                inputs[name].InputValue = userInput[i++];
            }
        }

        /// <summary>
        /// Execute runs this before fuzzify and ruleEvaluation. ruleEvaluation only raises an
        /// output value when the new strength is larger, so whatever the outputs hold when it
        /// starts acts as a floor.
        /// </summary>
        public void ClearOutputs()
        {
            foreach (Output output in outputs.Values)
            {
                output.generateFuzzySet();
            }
        }

        public void fuzzify()
        {
            foreach (Input input in inputs.Values)
            {
                input.generateFuzzySet();
            }
        }

        /// <summary>
        /// A rule's strength is built left to right, and an antecedent's operator joins it to the
        /// next antecedent: AND takes the minimum and OR the maximum, with no precedence between
        /// them. For example, A = 0.7 AND B = 0.4 OR C = 0.6 gives min(0.7, 0.4) = 0.4, then
        /// max(0.4, 0.6) = 0.6. The last antecedent's operator is never read.
        /// </summary>
        public void ruleEvaluation()
        {
            foreach (Rule rule in rules)
            {
                List<Antecedent> antecedents = rule.GetAntecedents();
                List<Consequence> consequences = rule.GetConsequences();
                // Starts at 0 so that the first antecedent, taken through Math.Max, becomes the
                // starting value; a rule with no antecedents ends at strength 0.
                double antecedentResult = 0;
                string previousLogicalOperator = null;
                foreach (Antecedent antecedent in antecedents)
                {
                    //Fuzzification on inputs
                    Input input = inputs[antecedent.GetInputName()];
                    var mfValueOnInput = input.GetFuzzifiedValueMF(antecedent.GetMfName());

                    // A negated antecedent uses the complement, so a membership of 0.3 becomes
                    // 0.7.
                    mfValueOnInput = antecedent.isNott() ? 1 - mfValueOnInput : mfValueOnInput;
                    //Apply t-norm and t-conorm
                    if (previousLogicalOperator == null)
                    {
                        antecedentResult = Math.Max(antecedentResult, mfValueOnInput);
                    }
                    else if (previousLogicalOperator.Equals("AND")) // Apply t-norm
                    {
                        antecedentResult = Math.Min(antecedentResult, mfValueOnInput);
                    }
                    else if (previousLogicalOperator.Equals("OR")) //Apply t-conorm
                    {
                        antecedentResult = Math.Max(antecedentResult, mfValueOnInput);
                    }

                    previousLogicalOperator = antecedent.GetLogicOperator();
                }

                //Apply rules on consequences
                foreach (Consequence consequence in consequences)
                {
                    Output output = outputs[consequence.GetOutputName()];
                    // Each output membership keeps the largest strength of all the rules that name
                    // it; rules firing at 0.4 and 0.6 on the same set leave 0.6.
                    if (antecedentResult > output.GetFuzzifiedOutput(consequence.GetMfName()))
                        output.setFuzzifiedOutput(consequence.GetMfName(), antecedentResult);
                }
            }
        }

        public Dictionary<string, string> GetFeedbackForEachOutput()
        {
            Dictionary<string, string> messages = new Dictionary<string, string>();
            foreach (KeyValuePair<string, Output> pair in outputs)
            {
                Output output = pair.Value;
                string name = pair.Key;
                messages.Add(name, output.GetMF_WithThatFuzzifiedValue());
            }

            return messages;
        }

        /// <summary>
        /// Computes a crisp value per output by the center of sums. The result is also stored in
        /// output.defuzzifiedOutput, replacing any earlier result.
        /// </summary>
        public Dictionary<string, double> defuzzification()
        {
            Dictionary<string, double> defuzzificatedValues = new Dictionary<string, double>();
            foreach (KeyValuePair<string, Output> pair in outputs)
            {
                Output output = pair.Value;
                string name = pair.Key;
                output.defuzzifiedOutput = output.CenterOfSums();
                defuzzificatedValues.Add(name, output.defuzzifiedOutput);
            }

            return defuzzificatedValues;
        }

        /// <summary>
        /// Works like the other overload but uses Centroid over the given xValues, such as the 101
        /// points from 0.0 to 10.0 that Execute builds.
        /// </summary>
        public Dictionary<string, double> defuzzification(List<double> xValues)
        {
            Dictionary<string, double> defuzzificatedValues = new Dictionary<string, double>();
            foreach (KeyValuePair<string, Output> pair in outputs)
            {
                Output output = pair.Value;
                string name = pair.Key;
                output.defuzzifiedOutput = output.Centroid(xValues);
                defuzzificatedValues.Add(name, output.defuzzifiedOutput);
            }

            return defuzzificatedValues;
        }

        public void printOutputs()
        {
            foreach (KeyValuePair<string, Output> pair in outputs)
            {
                Output output = pair.Value;
                string name = pair.Key;
                Console.WriteLine(name);
                output.printFuzzySet();
                Console.WriteLine("Feedback for input " + name + ":" + "[" + output.GetMaxMf() + "]");
            }
        }

        public void printInputs()
        {
            foreach (Input input in inputs.Values)
            {
                input.printFuzzySet();
            }
        }
    }
}
