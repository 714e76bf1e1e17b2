/*
 * Holds, for one variable, the names of tasks that read it and of tasks that write it; the lists
 * are handed out live, and addReader and addWriter append without checking for duplicates.
 */
using System.Collections.Generic;

namespace ConflictionMatrix.Util
{
    internal class VariableCollectionData
    {
        public List<string> VariableReadersList
        {
            get
            {
                return variableReadersList;
            }
        }
        public List<string> VariableWritersList
        {
            get
            {
                return variableWritersList;
            }
        }
        private List<string> variableReadersList = new List<string>();
        private List<string> variableWritersList = new List<string>();

        public VariableCollectionData(string taskName, string io)
        {
            // Any IO value except Input, including "ERR", counts as a writer.
            if (io == dataUtil.VariableIO.Input)
            {
                variableReadersList.Add(taskName);
            }
            else
                variableWritersList.Add(taskName);
        }

        public void addReader(string taskName)
        {
            variableReadersList.Add(taskName);
        }
        public void addWriter(string taskName)
        {
            variableWritersList.Add(taskName);
        }
    }
}
