/*
 * Pairs a rule's antecedent list with its consequence list, and holds a strength value that is set
 * and read through SetStrength and GetStrength.
 */
using System.Collections.Generic;

namespace FuzzyLogic.logic.Rules
{
    public class Rule
    {
        private double strength;
        private List<Antecedent> antecedents;
        private List<Consequence> consequences;

        /// <summary>
        /// Starts with empty lists; a rule with no antecedents evaluates to strength 0.
        /// </summary>
        public Rule()
        {
            antecedents = new List<Antecedent>();
            consequences = new List<Consequence>();
        }

        /// <summary>
        /// Stores the caller's lists by reference, so later changes to them change this rule.
        /// </summary>
        public Rule(List<Antecedent> antecedents, List<Consequence> consequences)
        {
            this.antecedents = antecedents;
            this.consequences = consequences;
        }

        public List<Antecedent> GetAntecedents()
        {
            return antecedents;
        }

        public List<Consequence> GetConsequences()
        {
            return consequences;
        }

        public void SetStrength(double strenght)
        {
            strength = strenght;
        }

        public double GetStrength()
        {
            return strength;
        }
    }
}
