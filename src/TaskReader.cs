/*
 * Parses a task configuration text file into task records, a shared table of variables, and a map
 * from each variable to the tasks that read and write it. Either constructor calls startReading,
 * which opens the file, scans it line by line with a character state machine in readFile, and sets
 * ReadingDone only when opening and parsing both succeeded. Each line not starting with EXAMPLE
 * yields one task, and a bracketed split inside a variable list also yields an extra estimation
 * task that is appended after all file lines. Errors are shown in message boxes and parsing
 * carries on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using ConflictionMatrix.Util;

namespace ConflictionMatrix
{
    /// <summary>
    /// Everything is filled during construction; the properties return the live lists and
    /// dictionaries, so callers can change them.
    /// </summary>
    internal class TaskReader
    {
        public List<taskData> TaskCollectionList
        {
            get
            {
                return taskCollectionList;
            }
        }
        public Dictionary<string, VariableData> VarCollectionDictionary
        {
            get
            {
                return varCollectionDictionary;
            }
        }
        public Dictionary<string, VariableCollectionData> VariableRWtaskDataDictionary
        {
            get
            {
                return varCollectionTaskDataDictionary; 
            }
        }
        public List<taskData> DEMUX_Tasks
        {
            get
            {
                return DEMUX_tasks;
            }
        }
        /// <summary>
        /// After a parse error this is false, but the collections still hold everything read, since
        /// parsing does not stop; after a missing file they stay empty.
        /// </summary>
        public bool ReadingDone
        {
            get
            {
                return readingComplete;
            }
        }

        /// <summary>
        /// Opened by tryReadFile and closed by readFile after the last line.
        /// </summary>
        private StreamReader taskCollection;
        private List<taskData> taskCollectionList = new List<taskData>();
        /// <summary>
        /// Holds the same VariableData objects as varCollectionDictionary, in creation order;
        /// makeVariable adds to both.
        /// </summary>
        private List<VariableData> varCollection = new List<VariableData>();
        private Dictionary<string, VariableData> varCollectionDictionary = new Dictionary<string, VariableData>();
        /// <summary>
        /// Maps a variable name to the names of tasks that read or write it, built by check_VCTDD.
        /// </summary>
        private Dictionary<string, VariableCollectionData> varCollectionTaskDataDictionary = new Dictionary<string, VariableCollectionData>();
        private List<taskData> DEMUX_tasks = new List<taskData>();
        /// <summary>
        /// Reset to true when readFile starts and cleared by any reported parse error.
        /// </summary>
        private bool succesfullReading;
        private bool readingComplete;
        private string config_Path;

        public TaskReader()
        {
            config_Path = @"C:\TaskCollectionConfig.txt";
            startReading();
        }

        public TaskReader(string config_Path)
        {
            this.config_Path = config_Path;
            startReading();
        }

        /// <summary>
        /// A missing file skips readFile entirely; makeVarDict runs only after a successful parse.
        /// </summary>
        private void startReading()
        {
            if (tryReadFile())
            {
                if (readFile())
                {
                    readingComplete = true;
                    makeVarDict();
                }
                else
                    readingComplete = false;
            }
            else
                readingComplete = false;
        }

        /// <summary>
        /// Only a missing file is caught; other open failures such as a missing directory or denied
        /// access propagate to the caller. readFile closes the reader once it has read it.
        /// </summary>
        private bool tryReadFile()
        {
            bool succes = true;
            try
            {
                taskCollection = new StreamReader(config_Path);
            }
            catch(FileNotFoundException)
            {
                MessageBox.Show("ERROR 404: Config file not found");
                succes = false;
            }
            return succes;
        }
        /// <summary>
        /// Within a line, name collects every character except space and the delimiters, which act
        /// on it: ':' sets the task type from name's first letter, ';' ends the task name, '('
        /// moves name into option, ',' or ')' records name as a variable under that option, and '['
        /// with ']' split off a demux task. Example: "C:Move; CI(a,b), EO(c)" gives task Move of
        /// type Control with inputs a and b and output c.
        /// </summary>
        private bool readFile()
        {
            succesfullReading = true;
            List<VariableData> tmp_inVar;
            List<VariableData> tmp_outVar;
            VariableIOCollectionData tmp_varIOcollection;
            taskData tmp_task;
            string case_flag;

            string line = "";

            line = taskCollection.ReadLine();

            while (line != null)
            {
                // EXAMPLE lines add nothing; every other line, even a blank one, adds exactly one
                // task.
                if (line.StartsWith("EXAMPLE", StringComparison.Ordinal))
                {
                    line = taskCollection.ReadLine();
                }
                else
                {

                    // State is reset per line, so a task cannot span lines; taskType stays empty
                    // if the line has no ':'.
                    case_flag = "Task";
                    tmp_inVar = new List<VariableData>();
                    tmp_outVar = new List<VariableData>();

                    int pos = 0;
                    string name = "";
                    string taskName = "";
                    string taskType = "";
                    string option = "";
                    string tmp_demuxName = "";


                    while (pos < line.Length)
                    {
                        char read = line[pos];
                        if (read == ' ')
                        {
                            // Dropped: the pos++ below steps past it.
                        }
                        else if (read == ',')
                        {
                            // With an open option this comma separates names sharing it, as in
                            // CI(a,b) where a is recorded here; otherwise, as between groups, it
                            // only clears name.
                            if ((option != "") && (case_flag == "variable"))
                            {
                                string type = checkType(option);
                                string io = checkIO(option);

                                check_VCTDD(name, taskName, io);

                                VariableData varData = makeVariable(name, type, io);
                                // Any IO other than exactly Input, including "ERR", puts the
                                // variable among the outputs.
                                if (io == dataUtil.VariableIO.Input)
                                    tmp_inVar.Add(varData);
                                else
                                    tmp_outVar.Add(varData);

                            }
                            else
                            {
                                case_flag = "variable";
                            }

                            name = "";
                        }
                        else if (read == ';')
                        {
                            // Only the first ';' of a line names the task; later ones just clear
                            // option.
                            if (case_flag == "Task")
                            {
                                taskName = name;
                                name = "";
                                case_flag = "variable";
                            }
                            option = "";
                        }
                        else if (read == ':')
                        {
                            // Substring throws ArgumentOutOfRangeException if nothing was
                            // collected before ':'; an unknown letter leaves taskType unchanged
                            // and parsing goes on.
                            string type = name.Substring(0, 1);
                            if (type == "C")
                                taskType = dataUtil.TaskType.Control;
                            else if (type == "E")
                                taskType = dataUtil.TaskType.Estimation;
                            else
                            {
                                MessageBox.Show("Error in reading file. Could not recognize task type");
                                succesfullReading = false;
                            }
                            name = "";
                        }
                        else if (read == '(')
                        {
                            option = name;
                            name = "";
                        }
                        else if (read == ')')
                        {
                            // Outside variable mode (for example after a demux ']') a ')' records
                            // nothing and only resets the mode and the option.
                            if (case_flag == "variable")
                            {
                                string type = checkType(option);
                                string io = checkIO(option);

                                VariableData varData = makeVariable(name, type, io);

                                check_VCTDD(name, taskName, io);

                                if (io == dataUtil.VariableIO.Input)
                                    tmp_inVar.Add(varData);
                                else
                                    tmp_outVar.Add(varData);

                                name = "";
                            }
                            option = "";
                            case_flag = "variable";
                        }
                        else if (read == '[')
                        {
                            // In EI(s[a]) this stores s as the source; the ')' that follows
                            // records nothing because the mode is now demux.
                            tmp_demuxName = name;
                            name = "";
                            case_flag = "demux";
                        }
                        else if (read == ']')
                        {
                            // The source takes its type and IO from the enclosing option; an empty
                            // option, as when brackets appear outside parentheses, makes checkType
                            // throw.
                            string type = checkType(option);
                            string io = checkIO(option);

                            VariableData varData = makeVariable(tmp_demuxName, type, io);

                            check_VCTDD(tmp_demuxName, taskName, io);

                            if (io == dataUtil.VariableIO.Input)
                                tmp_inVar.Add(varData);
                            else
                                tmp_outVar.Add(varData);

                            List<VariableData> inVar = new List<VariableData>();
                            List<VariableData> outVar = new List<VariableData>();

                            // The split-out name becomes an Estimation output of the new task; it
                            // goes through makeVariable but not check_VCTDD, so it gets no reader
                            // or writer entry here.
                            VariableData tmp_varData = makeVariable(name, dataUtil.VariableType.Estimation, dataUtil.VariableIO.Output);

                            outVar.Add(tmp_varData);

                            inVar.Add(varData);

                            VariableIOCollectionData tmp_io = new VariableIOCollectionData(inVar, outVar);
                            // For EI(s[a]) the task is named "D:s to a", with the source variable
                            // object as its only input.
                            taskData tmp_t = new taskData("D:" + varData.Name + " to " + name, dataUtil.TaskType.Estimation, tmp_io);

                            DEMUX_tasks.Add(tmp_t);

                            // The mode stays demux until the next ')' or ',' sets it back to
                            // variable.
                            name = "";

                        }
                        else
                        {
                            // Every other character extends the current token; tabs are kept,
                            // since only ' ' is dropped.
                            name += line[pos];
                        }


                        pos++;
                    }

                    // Built even when the line reported errors, so a failed line still adds a
                    // task.
                    tmp_varIOcollection = new VariableIOCollectionData(tmp_inVar, tmp_outVar);
                    tmp_task = new taskData(taskName, taskType, tmp_varIOcollection);
                    taskCollectionList.Add(tmp_task);

                    line = taskCollection.ReadLine();
                }


            }
            taskCollection.Close();

            // Demux tasks go after every file task; the same objects also stay in DEMUX_Tasks.
            foreach (taskData t in DEMUX_tasks)
            {
                taskCollectionList.Add(t);
            }

            return succesfullReading;
        }
        /// <summary>
        /// One object per name: the first call fixes type and IO, later calls return it unchanged.
        /// If x is first read as CI and later as CO, the second task lists it among its outputs,
        /// yet its VariableIO still reads Input.
        /// </summary>
        private VariableData makeVariable(string name, string type, string io)
        {

            if (!varCollectionDictionary.ContainsKey(name))
            {
                VariableData tmp_newData = new VariableData(name, type, io);
                varCollectionDictionary.Add(name, tmp_newData);
                varCollection.Add(tmp_newData);
                return tmp_newData;
            }
            else
            {
                return varCollectionDictionary[name];
            }
        }
        /// <summary>
        /// Copies each collected variable into the dictionary under its name, skipping names
        /// already present.
        /// </summary>
        private void makeVarDict()
        {
            foreach (VariableData v in varCollection)
            {
                if (!varCollectionDictionary.ContainsKey(v.Name))
                {
                    varCollectionDictionary.Add(v.Name, v);
                }
            }
        }
        /// <summary>
        /// Reads option[0], so an empty option throws IndexOutOfRangeException; "ERR" for an
        /// unknown letter flows into the variable unchanged.
        /// </summary>
        private string checkType(string option)
        {
            if (option[0] == 'C')
                return dataUtil.VariableType.Control;
            else if (option[0] == 'E')
                return dataUtil.VariableType.Estimation;
            else
            {
                MessageBox.Show("Error in Reading. Could not determine variable type");
                succesfullReading = false;
                return "ERR";
            }
        }
        /// <summary>
        /// Reads option[1], so a one-character option throws IndexOutOfRangeException; callers file
        /// an "ERR" result under outputs.
        /// </summary>
        private string checkIO(string option)
        {
            if (option[1] == 'I')
                return dataUtil.VariableIO.Input;
            else if (option[1] == 'O')
                return dataUtil.VariableIO.Output;
            else
            {
                MessageBox.Show("Error in Reading. Could not determine variable IO option");
                succesfullReading = false;
                return "ERR";

            }
        }
        /// <summary>
        /// Rules: Control tasks may not output EVs; other tasks may not use CVs at all and must
        /// output at least one EV. Every violation is shown, not just the first. Nothing calls it.
        /// </summary>
        private bool checkTasks()
        {
            bool controlVariablesCheck = true;
            foreach (taskData t in taskCollectionList)
            {
                if (t.Type == dataUtil.TaskType.Control)
                {
                    if (t.VariableIOCollection.OutputEstimationVariables.Count > 0)
                    {
                        controlVariablesCheck = false;
                        MessageBox.Show("Error in defining taks! Task " + t.Name + " can not have EV as an output");
                    }
                }
                else
                {
                    if (t.VariableIOCollection.InputControlVariables.Count > 0)
                    {
                        controlVariablesCheck = false;
                        MessageBox.Show("Error in defining taks! Task: " + t.Name + " can not have CV as an input");
                    }
                    if (t.VariableIOCollection.OutputControlVariables.Count > 0)
                    {
                        controlVariablesCheck = false;
                        MessageBox.Show("Error in defining taks! Task " + t.Name + " can not have CV as an output");
                    }
                    if (t.VariableIOCollection.OutputEstimationVariables.Count == 0)
                    {
                        controlVariablesCheck = false;
                        MessageBox.Show("Error in defining taks! Task " + t.Name + " must have an EV as output");
                    }
                }
            }
            return controlVariablesCheck;
        }

        /// <summary>
        /// The first mention creates the entry with the task as reader, or as writer for any other
        /// IO including "ERR"; later mentions add the task only if not yet listed, and an "ERR" IO
        /// then adds nothing. A task that both reads and writes a variable appears in both lists.
        /// </summary>
        private void check_VCTDD(string varName, string taskName, string io)
        {
            if (!varCollectionTaskDataDictionary.ContainsKey(varName))
            {
                VariableCollectionData v = new VariableCollectionData(taskName, io);
                varCollectionTaskDataDictionary.Add(varName, v);
            }
            else
            {
                if (io == dataUtil.VariableIO.Input)
                {
                    if (!varCollectionTaskDataDictionary[varName].VariableReadersList.Contains(taskName))
                    {
                        varCollectionTaskDataDictionary[varName].VariableReadersList.Add(taskName);
                    }
                }
                if (io == dataUtil.VariableIO.Output)
                {
                    if (!varCollectionTaskDataDictionary[varName].VariableWritersList.Contains(taskName))
                    {
                        varCollectionTaskDataDictionary[varName].VariableWritersList.Add(taskName);
                    }
                }
            }
        }
    }
}
