/*
 * Builds a fuzzy system with one input, Distance, and one output, Feedback, each holding seven
 * named membership functions. Seven rules parsed from text pair each distance set with one
 * feedback set, so a nearer distance maps to a higher feedback set. The constructor fills the
 * inputs, then the outputs, then the rules, and writes every parsed antecedent and consequence to
 * debug output. The getters return the live lists, so callers share this object's state and can
 * change it.
 */
using System;
using System.Collections.Generic;
using FuzzyLogic.logic;
using FuzzyLogic.logic.mf;
using FuzzyLogic.logic.Rules;
using TestFuzzyLogic.logic.mf;
namespace FuzzyLogic.logic
{
    public class EEGParametersFuzzyLogic
    {
        /// <summary>
        /// Rule text refers to inputs and outputs by these names, so they must match the names
        /// given to Input and Output below.
        /// </summary>
        public static string input1Name = "Distance";

        public static string output1Name = "Feedback";

        private List<Input> inputs;
        private List<Output> outputs;
        private List<Rule> rules;

        /// <summary>
        /// One rule per string, each with one antecedent and one consequence. Membership names use
        /// underscores because the parser splits on whitespace, so a name must be a single word.
        /// </summary>
        private string[] ruleText ={
                "IF " + input1Name+" IS Perfect THEN "+output1Name+" IS exact",  // 1
                "IF " + input1Name+" IS Very_Close THEN "+output1Name+" IS a_little_bit_more",   //2
                "IF " + input1Name+" IS Close THEN "+output1Name+" IS a_bit_more",     //3
                "IF " + input1Name+" IS Medium THEN "+output1Name+" IS somewhat_more",   //4
                "IF " + input1Name+" IS Far_Medium THEN "+output1Name+" IS more",  //5
                "IF " + input1Name+" IS Far THEN "+output1Name+" IS much_more",   //6           
                "IF " + input1Name+" IS Far_Away THEN "+output1Name+" IS very_much_more",
        };
        private const int inputNumber = 3;
        public EEGParametersFuzzyLogic()
        {
            inputs = new List<Input>();
            outputs = new List<Output>();
            rules = new List<Rule>();

            createInputs();
            createOutputs();
            readRules();

            foreach (Rule r in rules)
            {
                foreach (Antecedent a in r.GetAntecedents())
                {
                    // System.Diagnostics.Debug output is only compiled into DEBUG builds.
                    System.Diagnostics.Debug.WriteLine("Antecedent: " + a.GetInputName() + " " + a.GetMfName());
                }
            }
            foreach (Rule r in rules)
            {
                foreach (Consequence c in r.GetConsequences())
                {
                    System.Diagnostics.Debug.WriteLine("Concecuent: " + c.GetOutputName() + " " + c.GetMfName());
                }
            }
        }

        public List<Input> GetInputs()
        {
            return inputs;
        }

        public void createInputs()
        {
            Input distance = new Input(input1Name);
            // Neighbouring sets overlap: Perfect ends with 0.3, 0.5 and Very_Close starts with
            // 0.3, 0.5, so a distance between them belongs partly to both. Far_Away reaches 20,
            // the top of the covered range.
            distance.AddMembershipFunction(new Trapezoid("Perfect", 0, 0, 0.3, 0.5));
            distance.AddMembershipFunction(new Trapezoid("Very_Close",0.3, 0.5, 1.25, 1.75));
            distance.AddMembershipFunction(new Trapezoid("Close",1.25, 1.75, 3, 3.25));
            distance.AddMembershipFunction(new Trapezoid("Medium",3, 4, 5, 6));
            distance.AddMembershipFunction(new Trapezoid("Far_Medium",5, 5.5, 7.5, 8));
            distance.AddMembershipFunction(new Trapezoid("Far",7, 8, 9, 10));
            distance.AddMembershipFunction(new Trapezoid("Far_Away",9, 14, 20, 20));

            inputs.Add(distance);

        }

        public List<Output> GetOutputs()
        {
            return outputs;
        }
        public void createOutputs()
        {
            Output o = new Output(output1Name);
            // The output spans 0 to 10, and its two end sets are built as OriginMF and EndMF
            // rather than Trapezoid. Low values mean very_much_more and high values mean exact.
            o.AddMembershipFunction(new OriginMF("very_much_more", 0, 0, 1, 1.3));
            o.AddMembershipFunction(new Trapezoid("much_more", 1, 1.5, 2, 3));
            o.AddMembershipFunction(new Trapezoid("more", 2.5, 3, 3.5, 4.5));
            o.AddMembershipFunction(new Trapezoid("somewhat_more", 4, 5, 6, 6.5));
            o.AddMembershipFunction(new Trapezoid("a_bit_more", 6, 6.5, 7, 7.5));
            o.AddMembershipFunction(new Trapezoid("a_little_bit_more", 7, 8, 8.5, 9.5));
            o.AddMembershipFunction(new EndMF("exact", 9, 9.5, 10, 10));
            outputs.Add(o);
        }

        public void readRules()
        {

            foreach (string line in ruleText)
            {
                // A null entry ends parsing and drops every later rule.
                if (line == null){
                    break;
                }
                string[] words = line.Split();
                bool firstPart = true;
                List<Antecedent> antecedents = new List<Antecedent>();
                List<Consequence> consequences = new List<Consequence>();
                // Trace for rule 1: the words are IF, Distance, IS, Perfect, THEN, Feedback, IS,
                // exact. i=1 adds the antecedent Distance/Perfect and sees THEN at index 4, so it
                // switches to consequences. i then becomes 5, adds the consequence Feedback/exact,
                // and the loop ends.
                for (int i = 1; i < words.Length; i += 3)
                {
                    /*
                     * index points at name
                     * index + 1 at IS or NOT
                     * index +  2 at value
                     * Example:
                     * IF Presure  IS Low AND Distance IS Close THEN Feedback IS Soft
                     * IF iightness IS Dark THEN aaa
                     */

                    string varName = words[i];
                    string etiqueta = words[i + 1];
                    string value = words[i + 2];

                    // Only IS_NOT negates; IS or any other word is read as affirmative.
                    bool isNot = (etiqueta.Equals("IS_NOT"));

                    if (firstPart)
                    {
                        // se pregunta si hay un and por si es que estamos en el if
                        string whatfollows = (words[i + 3].Equals("THEN")) ? null : words[i + 3];
                        // whatfollows carries the connector after this clause, such as AND, or
                        // null when THEN comes next.
                        antecedents.Add(new Antecedent(varName, value, whatfollows, isNot));
                    }
                    else
                    {
                        consequences.Add(new Consequence(varName, value, isNot)); 
                    }
                    if(i + 3< words.Length){
                        if (words[i + 3].Equals("THEN"))
                        {
                            firstPart = false;
                        }
                        // Together with the loop's own step of 3, this gives a stride of 4 over
                        // name, IS, value and connector.
                        i += 1; // skip "AND" or "THEN" that follows
                    }

                }
                Rule r = new Rule(antecedents, consequences);
                rules.Add(r);
            }

        }



        public List<Rule> GetRules()
        {
            return rules;
        }

    }
}
