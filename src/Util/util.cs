/*
 * Holds fixed string labels and small data holders. XkUtil exposes read-only labels grouped into
 * Type, State and Rule. VariableIOCollectionData takes an input list and an output list of
 * VariableData once, at construction, and sorts them into control and estimation groups by each
 * variable's Type. FkData records an action tied either to one task or to a switch between two
 * tasks.
 */
using ConflictionMatrix.Util;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ConflictionMatrix.Util
{
    /// <summary>
    /// Each label sits in a private static field exposed only through a getter, so outside code can
    /// read it but cannot reassign it. The string's text is the label itself.
    /// </summary>
    public static class XkUtil
    {
        public static class Type
        {
            private static string taskState = "TaskState";
            public static string TaskState
            {
                get
                {
                    return taskState;
                }
            }

            private static string controlState = "ControlState";
            public static string ControlState
            {
                get
                {
                    return controlState;
                }
            }
        }

        /// <summary>
        /// The misspelling Iddle is part of the stored value, so any string compared against it
        /// must use the same spelling.
        /// </summary>
        public static class State
        {
            private static string iddle = "Iddle";
            public static string Iddle
            {
                get
                {
                    return iddle;
                }
            }

            private static string running = "Running";
            public static string Running
            {
                get
                {
                    return running;
                }
            }
        }

        /// <summary>
        /// Six rule labels: four numbered rules plus ECT and DEMUX, each with the same text as its
        /// property name.
        /// </summary>
        public static class Rule
        {
            private static string r1 = "R1";
            public static string R1
            {
                get
                {
                    return r1;
                }
            }

            private static string r2 = "R2";
            public static string R2
            {
                get
                {
                    return r2;
                }
            }

            private static string r3 = "R3";
            public static string R3
            {
                get
                {
                    return r3;
                }
            }

            private static string r4 = "R4";
            public static string R4
            {
                get
                {
                    return r4;
                }
            }

            private static string ect = "ECT";
            public static string ECT
            {
                get
                {
                    return ect;
                }
            }

            private static string demux = "DEMUX";
            public static string DEMUX
            {
                get
                {
                    return demux;
                }
            }
        }
    }

    /// <summary>
    /// Input and Output return the very lists passed to the constructor. The six derived lists are
    /// filled only once, during construction, so later changes to the passed lists do not reach
    /// them.
    /// </summary>
    class VariableIOCollectionData
    {
        private List<VariableData> inputVariables;
        private List<VariableData> outputVariables;
        private List<VariableData> inputEstimationVariables;
        private List<VariableData> inputControlVariables;
        private List<VariableData> outputEstimationVariables;
        private List<VariableData> outputControlVariables;
        /// <summary>
        /// The two combined lists hold input variables first, then output variables, each in their
        /// original list order.
        /// </summary>
        private List<VariableData> estimationVariables;
        private List<VariableData> controlVariables;

        public List<VariableData> Input
        {
            get { return inputVariables; }
        }

        public List<VariableData> Output
        {
            get { return outputVariables; }
        }

        public List<VariableData> InputEstimationVariables
        {
            get { return inputEstimationVariables; }
        }

        public List<VariableData> InputControlVariables
        {
            get { return inputControlVariables; }
        }

        public List<VariableData> OutputEstimationVariables
        {
            get { return outputEstimationVariables; }
        }

        public List<VariableData> OutputControlVariables
        {
            get { return outputControlVariables; }
        }

        public List<VariableData> EstimationVariables
        {
            get { return estimationVariables; }
        }

        public List<VariableData> ControlVariables
        {
            get { return controlVariables; }
        }

        public VariableIOCollectionData(List<VariableData> inputVariables, List<VariableData> outputVariables)
        {
            this.inputVariables = inputVariables;
            this.outputVariables = outputVariables;
            // Must run after both fields are set, because it reads both lists.
            popolateLists();
        }

        /// <summary>
        /// Each Control variable goes into its side's control list and into the combined control
        /// list, and Estimation variables are handled the same way. A variable of any other type
        /// stays only in Input or Output. Example: inputs [A Control, B Estimation] and outputs [C
        /// Control] give ControlVariables [A, C], InputControlVariables [A] and EstimationVariables
        /// [B].
        /// </summary>
        private void popolateLists()
        {
            inputControlVariables = new List<VariableData>();
            outputControlVariables = new List<VariableData>();
            inputEstimationVariables = new List<VariableData>();
            outputEstimationVariables = new List<VariableData>();
            controlVariables = new List<VariableData>();
            estimationVariables = new List<VariableData>();

            foreach (VariableData var in inputVariables)
            {
                if (var.Type == dataUtil.VariableType.Control)
                {
                    inputControlVariables.Add(var);
                    controlVariables.Add(var);
                }
                else if (var.Type == dataUtil.VariableType.Estimation)
                {
                    inputEstimationVariables.Add(var);
                    estimationVariables.Add(var);
                }
            }

            foreach (VariableData var in outputVariables)
            {
                // Null entries in the output list are skipped and appear in no derived list.
                if (var == null)
                {
                    continue;
                }
                if (var.Type == dataUtil.VariableType.Control)
                {
                    outputControlVariables.Add(var);
                    controlVariables.Add(var);
                }
                else if (var.Type == dataUtil.VariableType.Estimation)
                {
                    outputEstimationVariables.Add(var);
                    estimationVariables.Add(var);
                }
            }
        }
    }

    class ECTData
    {
    }

    /// <summary>
    /// The constructor used decides which form this takes. The single-task form sets TaskName, the
    /// switch form sets both switch fields, and the fields not set are null.
    /// </summary>
    class FkData
    {
        private string action;
        public string Action
        {
            get { return action; }
        }

        private string taskName;
        public string TaskName
        {
            get { return taskName; }
        }

        private string switch_TO_task;

        public string Switch_TO_task
        {
            get { return switch_TO_task; }
        }
        private string switch_FROM_task;

        public string Switch_FROM_task
        {
            get { return switch_FROM_task; }
        }

        /// <summary>
        /// Single-task form: Switch_TO_task and Switch_FROM_task are both null.
        /// </summary>
        public FkData(string taskName, string action)
        {
            this.taskName = taskName;
            this.action = action;
            this.switch_FROM_task = null;
            this.switch_TO_task = null;
        }

        /// <summary>
        /// Switch form: the target task comes first and the source task second, and TaskName is
        /// null.
        /// </summary>
        public FkData(string switch_TO_task, string switch_FROM_task, string action)
        {
            this.switch_TO_task = switch_TO_task;
            this.switch_FROM_task = switch_FROM_task;
            this.action = action;
            this.taskName = null;
        }
    }

    /// <summary>
    /// One state entry: a task state (Iddle or Running of a task) or a control state of a conflict
    /// rule, whose task state is null.
    /// </summary>
    class XkData
    {
        private string name;
        public string Name
        {
            get { return name; }
        }

        private string type;
        public string Type
        {
            get { return type; }
        }

        private string taksState;
        public string TaksState
        {
            get { return taksState; }
        }

        private string rule;

        /// <summary>
        /// Stores the values as given. No argument is checked for null or compared against the
        /// XkUtil labels.
        /// </summary>
        public XkData(string name, string type, string taksState, string rule)
        {
            this.name = name;
            this.type = type;
            this.taksState = taksState;
            this.rule = rule;
        }
    }
}
