/*
 * Immutable record of one variable's name, type and IO, stored as strings that are dataUtil values
 * or "ERR"; TaskReader keeps one instance per name and shares it across tasks.
 */
using System;

namespace ConflictionMatrix.Util
{
    internal class VariableData
    {
        public string Name
        {
            get { return variableName; }
        }
        public string Type
        {
            get { return variableType; }
        }
        public string VariableIO
        {
            get { return variableIO; }
        }

        private string variableName;
        private string variableType;
        private string variableIO;

        public VariableData(string variableName, string variableType, string variableIO)
        {
            this.variableName = variableName;
            this.variableType = variableType;
            this.variableIO = variableIO;
        }

    }
}
