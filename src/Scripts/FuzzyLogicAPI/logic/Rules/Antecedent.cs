/*
 * Holds one condition of a fuzzy rule: an input name, a membership function name, a NOT flag, and
 * the operator that ruleEvaluation uses to join this condition to the next one in the rule.
 */
namespace FuzzyLogic.logic.Rules
{
    public class Antecedent
    {
        private string inputName;
        private string mfName;
        private string logicOperation;
        private bool isNot;

        /// <summary>
        /// Leaves logicOperation null. That field is read only after this antecedent has been
        /// combined, so this constructor fits the last condition of a rule.
        /// </summary>
        public Antecedent(string inputName, string mfName, bool isNot)
        {
            this.inputName = inputName;
            this.mfName = mfName;
            this.isNot = isNot;
        }

        public Antecedent(string inputName, string mfName, string logicOperation, bool isNot)
        {
            this.inputName = inputName;
            this.mfName = mfName;
            this.logicOperation = logicOperation;
            this.isNot = isNot;
        }

        public string GetLogicOperator()
        {
            return logicOperation;
        }

        public string GetInputName()
        {
            return inputName;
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
