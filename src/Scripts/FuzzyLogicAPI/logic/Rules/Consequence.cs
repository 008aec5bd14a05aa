/*
 * Holds one target of a rule: the output name and membership function name whose value
 * ruleEvaluation raises to the rule's strength. The isNot flag is stored and read back through
 * isNott.
 */
namespace FuzzyLogic.logic.Rules
{
    public class Consequence
    {
        public string outputName;
        public string mfName;
        private bool isNot;

        public Consequence(string outputName, string mfName, bool isNot)
        {
            this.outputName = outputName;
            this.mfName = mfName;
            this.isNot = isNot;
        }

        public string GetOutputName()
        {
            return outputName;
        }

        public string GetMfName()
        {
            return mfName;
        }

        public bool isNott()
        {
            return isNot;
        }
    }
}
