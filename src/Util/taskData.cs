/*
 * Immutable record of one task: its name, its type string from dataUtil.TaskType or empty when the
 * line had none, and its input and output variables. Demux tasks built by TaskReader are named
 * "D:source to target".
 */
using System;

namespace ConflictionMatrix.Util
{
    internal class taskData
    {
        public string Name
        {
            get { return taskName; }
        }
        public string Type
        {
            get { return taskType; }
        }
        public VariableIOCollectionData VariableIOCollection
        {
            get { return variableIOCollection; }
        }

        private string taskName;
        private string taskType;

        private VariableIOCollectionData variableIOCollection;

        public taskData(string taskName, string taskType, VariableIOCollectionData variableIOCollection)
        {
            this.taskName = taskName;
            this.taskType = taskType;
            this.variableIOCollection = variableIOCollection;
        }
    }
}
