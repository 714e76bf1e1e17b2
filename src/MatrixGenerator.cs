/*
 * Reads a task configuration through TaskReader and turns it into integer matrices. These are a
 * list of actions (Fk), a list of state entries (Xk), a matrix D whose rows follow Xk and whose
 * columns follow Fk, and a start vector Xk0. The constructor runs one fixed pipeline. The find
 * methods first fill the ECT groups, the R1 to R4 conflict dictionaries and the DEMUX groups.
 * calculateDimensions then sizes everything from those collections, and the make methods build Fk,
 * Xk, Dr, L, -L, Dc, D and Xk0 in that order, each reading fields an earlier step set. Every
 * method shares the private fields, so the call order in start() and the R1, R2, R3, R4 block
 * order after the task-state entries must stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ConflictionMatrix.Util;

namespace ConflictionMatrix
{
    /// <summary>
    /// All building happens during construction. Afterwards the instance is only read through the
    /// get-only properties below, which hand out the internal arrays and list themselves.
    /// </summary>
    class MatrixGenerator
    {

        /// <summary>
        /// Created before the constructor body runs; the constructor only builds anything when this
        /// reader reports ReadingDone.
        /// </summary>
        TaskReader configReader = new TaskReader();
        /// <summary>
        /// Input control variable name mapped to every task that reads it; an entry exists only
        /// when at least two tasks share the variable, and each task name appears once per list.
        /// </summary>
        private Dictionary<string, List<string>> R4ConflictionDictionary = new Dictionary<string, List<string>>();
        /// <summary>
        /// Name of a variable found in the Output collection of two or more tasks, mapped to those
        /// task names without repeats.
        /// </summary>
        private Dictionary<string, List<string>> R1ConflictionDictionary = new Dictionary<string, List<string>>();
        /// <summary>
        /// Output control variable of a non-estimation task, mapped to its writers and to the
        /// non-estimation tasks that take it as an input control variable.
        /// </summary>
        private Dictionary<string, VariableCollectionData> R3ConflictionDictionary = new Dictionary<string, VariableCollectionData>();
        /// <summary>
        /// Input estimation variable, mapped to the tasks reading it and the non-control tasks
        /// writing it as an output estimation variable.
        /// </summary>
        private Dictionary<string, VariableCollectionData> R2ConflictionDictionary = new Dictionary<string, VariableCollectionData>();
        /// <summary>
        /// First output estimation variable of each DEMUX task, mapped to those task names; filled
        /// in findR1Confliction and turned into switch actions by calculateDimensions and
        /// makeFkMatrix.
        /// </summary>
        private Dictionary<string, List<string>> DEMUX_Dictionary = new Dictionary<string, List<string>>();

        private List<taskData> taskCollectionList;
        private Dictionary<string, VariableData> variableCollectionDictionary;
        private Dictionary<string, VariableCollectionData> variableRWtaskDataDictionary;

        //output dimensions
        private int Xk_dimension;
        /// <summary>
        /// Fk_dimension is 2 per task plus n(n-1) per ECT group and per DEMUX group. Xk_dimension
        /// is 2 per task plus one per entry across the four conflict dictionaries.
        /// </summary>
        private int Fk_dimension;

        //output matrices
        private FkData[] Fk_matrix;
        /// <summary>
        /// The first 2n entries are Idle/Running pairs per task in taskCollectionList order,
        /// followed by the R1, R2, R3 and R4 control states; Dr, L and Xk0 all index by these
        /// positions.
        /// </summary>
        private XkData[] Xk_matrix;

        /// <summary>
        /// Dr is 2n by Fk_dimension: the change each action makes to each task-state entry. L is
        /// control-state rows by 2n task-state columns, and Dc is -L times Dr.
        /// </summary>
        private int[,] Dr_matrix;
        private int[,] L_matrix;
        private int[,] minusLMatrix;
        private int[,] Dc_Matrix;
        /// <summary>
        /// D is Dr stacked over Dc, and Xk0 is the start value of every Xk entry.
        /// </summary>
        private int[,] D_Matrix;
        private int[,] M_Matrix;

        private int[] Xk0_Matrix;

        /// <summary>
        /// Groups of task names that findECT found to share the same control inputs and outputs.
        /// </summary>
        private List<List<string>> ECT;
        private List<taskData> DEMUX_tasksList;

        /// <summary>
        /// Both dimensions stay 0 and every matrix property returns null when the reader did not
        /// finish, because start() is then never called.
        /// </summary>
        public int xkDimension { get { return Xk_dimension; } }
        public int fkDimension { get { return Fk_dimension; } }

        public FkData[] fkMatr { get { return Fk_matrix; } }
        public XkData[] xkMatr { get { return Xk_matrix; } }

        public int[,] DrMatrix { get { return Dr_matrix; } }
        public int[,] DcMatrix { get { return Dc_Matrix; } }
        public int[,] DMatrix { get { return D_Matrix; } }

        public int[] Xk0Matrix { get { return Xk0_Matrix; } }

        public List<taskData> TaskCollectionList { get { return taskCollectionList; } } 


        public MatrixGenerator()
        {
            if (configReader.ReadingDone) start();
        }

        /// <summary>
        /// Order matters. findECT fills ECT and findR1Confliction fills DEMUX_Dictionary before
        /// calculateDimensions counts them. makeXkMatrix must precede makeDrMatrix and makeLMatrix,
        /// which read Xk entries. L must exist before -L, -L and Dr before Dc, and Dr and Dc before
        /// D.
        /// </summary>
        private void start()
        {
            taskCollectionList = configReader.TaskCollectionList;
            variableCollectionDictionary = configReader.VarCollectionDictionary;
            variableRWtaskDataDictionary = configReader.VariableRWtaskDataDictionary;
            DEMUX_tasksList = configReader.DEMUX_Tasks;
            
            //Findings
            findECT();
            findR4Confliction();
            findR1Confliction();
            findR3Confliction();
            findR2Confliction();

            // Must follow all find methods, since it only counts what they filled; the make
            // methods then rely on these sizes.
            calculateDimensions();

            //Matrice construction
            makeFkMatrix();
            makeXkMatrix();
            makeDrMatrix();
            makeLMatrix();
            makeMinusLMatrix();
            makeDcMatrix();
            makeDMatrix();
            makeXk0Matrix();
        }

        private void findDEMUXtasks()
        {
            for (int i = 0; i < taskCollectionList.Count; i++)
            {
                taskData tempTask1 = taskCollectionList[i];
                for (int j = i + 1; j < taskCollectionList.Count; j++)
                {
                    taskData tempTask2 = taskCollectionList[j];
                    foreach (VariableData vd1 in tempTask1.VariableIOCollection.OutputEstimationVariables)
                    {
                        //check for equal variables in both tasks (= multiple estimations of the same variable)
                        if (tempTask2.VariableIOCollection.OutputEstimationVariables.Contains(vd1))
                        {
                            if (!DEMUX_Dictionary.ContainsKey(vd1.Name))
                            {
                                List<string> taskList = new List<string>();
                                taskList.Add(tempTask1.Name);
                                taskList.Add(tempTask2.Name);
                                DEMUX_Dictionary.Add(vd1.Name, taskList);
                            }
                            else
                            {
                                if (!DEMUX_Dictionary[vd1.Name].Contains(tempTask1.Name)) DEMUX_Dictionary[vd1.Name].Add(tempTask1.Name);
                                if (!DEMUX_Dictionary[vd1.Name].Contains(tempTask2.Name)) DEMUX_Dictionary[vd1.Name].Add(tempTask2.Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: 4 tasks, one ECT group of 3 and one DEMUX group of 2 give Fk_dimension = 8 +
        /// 3*2 + 2*1 = 16. With 1 R1, 2 R2, 1 R3 and 0 R4 entries, Xk_dimension = 8 + 4 = 12.
        /// </summary>
        private void calculateDimensions()
        {
            //number of switches + number of active tasks (stop, start commando's) + number of created tasks by multiple estimations of same variable
            int tempValue = 0;

            //add switches
            foreach (List<string> switchList in ECT)
            {
                //starting from a mutually excluding set of n tasks -> (n-1)n different (directed) switches
                tempValue += (switchList.Count * (switchList.Count - 1));
            }
            // A DEMUX group holding a single task adds 1*0 = 0 switches, so it costs no Fk
            // entries.
            foreach (List<string> DEMUXlist in DEMUX_Dictionary.Values)
            {
                tempValue += (DEMUXlist.Count * (DEMUXlist.Count - 1));
            }
            Fk_dimension = (taskCollectionList.Count * 2) + tempValue;

            
            //amount of taskState variables = 2* number of tasks
            //conflictingVariables = amount of confliction signals = sum of confliction variables
            int conflictingVariables = 0;
            //conflictingVariables = numberOfRule1Confliction + numberOfRule2Confliction + ... + numberOfRule4Confliction
            conflictingVariables = R1ConflictionDictionary.Count + R2ConflictionDictionary.Count + R3ConflictionDictionary.Count + R4ConflictionDictionary.Count;
            Xk_dimension = (taskCollectionList.Count * 2) + conflictingVariables;

        }

        /// <summary>
        /// Fills Fk in the order the dimension was counted: Activate then Deactivate for each task,
        /// so task k owns positions 2k and 2k+1. Then, for each ECT group and then each DEMUX
        /// group, it adds one switch per direction for every unordered pair. Example: group [A,B,C]
        /// yields (B,A),(A,B),(C,A),(A,C),(C,B),(B,C), six entries = 3*2. The fill must match
        /// calculateDimensions exactly or the array index runs past its end.
        /// </summary>
        private void makeFkMatrix()
        {
            FkData[] tempFkMatrix = new FkData[Fk_dimension];
            int fkCounter = 0;

            foreach (taskData item in taskCollectionList)
            {
                tempFkMatrix[fkCounter] = new FkData(item.Name, FkUtil.Action.Activate);
                fkCounter++;
                tempFkMatrix[fkCounter] = new FkData(item.Name, FkUtil.Action.Deactivate);
                fkCounter++;
            }

            foreach (List<string> switchList in ECT)
            {
                for (int i = 0; i < switchList.Count; i++)
                {
                    for (int j=i+1; j<switchList.Count; j++)
                    {
                        // Each pair is added in both argument orders; FkData decides which
                        // argument is the source and which the target.
                        tempFkMatrix[fkCounter] = new FkData(switchList[j], switchList[i], FkUtil.Action.Switch);
                        fkCounter++;
                        tempFkMatrix[fkCounter] = new FkData(switchList[i], switchList[j], FkUtil.Action.Switch);
                        fkCounter++;
                    }
                }
            }

            foreach (List<string> DEMUXlist in DEMUX_Dictionary.Values)
            {
                for (int i = 0; i < DEMUXlist.Count; i++)
                {
                    for (int j=i+1; j<DEMUXlist.Count; j++)
                    {
                        tempFkMatrix[fkCounter] = new FkData(DEMUXlist[j], DEMUXlist[i], FkUtil.Action.Switch);
                        fkCounter++;
                        tempFkMatrix[fkCounter] = new FkData(DEMUXlist[i], DEMUXlist[j], FkUtil.Action.Switch);
                        fkCounter++;
                    }
                }
            }

            Fk_matrix = tempFkMatrix;
        }

        /// <summary>
        /// Task k gets Idle at 2k and Running at 2k+1. Control states follow in R1, R2, R3, R4
        /// order, each dictionary in its own enumeration order, which makeLMatrix and makeXk0Matrix
        /// repeat so their rows line up with these entries.
        /// </summary>
        private void makeXkMatrix()
        {
            int xkCounter = 0;

            XkData[] tempXkMatrix = new XkData[Xk_dimension];

            //taskStates
            foreach (taskData item in taskCollectionList)
            {
                //iddle
                tempXkMatrix[xkCounter] = new XkData(item.Name, XkUtil.Type.TaskState, XkUtil.State.Iddle, null);
                xkCounter++;
                //running
                tempXkMatrix[xkCounter] = new XkData(item.Name, XkUtil.Type.TaskState, XkUtil.State.Running, null);
                xkCounter++;
            }

            foreach (KeyValuePair<string, List<string>> item in R1ConflictionDictionary)
            {
                // Control states carry no task state (null) and record the rule that produced
                // them; the name is the rule tag followed by the variable name.
                tempXkMatrix[xkCounter] = new XkData("C-R1 " + item.Key, XkUtil.Type.ControlState, null, XkUtil.Rule.R1);
                xkCounter++;
            }

            foreach (KeyValuePair<string, VariableCollectionData> item in R2ConflictionDictionary)
            {
                tempXkMatrix[xkCounter] = new XkData("C-R2 " + item.Key, XkUtil.Type.ControlState, null, XkUtil.Rule.R2);
                xkCounter++;
            }

            foreach (KeyValuePair<string, VariableCollectionData> item in R3ConflictionDictionary)
            {
                tempXkMatrix[xkCounter] = new XkData("C-R3 " + item.Key, XkUtil.Type.ControlState, null, XkUtil.Rule.R3);
                xkCounter++;
            }

            foreach (KeyValuePair<string, List<string>> item in R4ConflictionDictionary)
            {
                tempXkMatrix[xkCounter] = new XkData("C-R4 " + item.Key, XkUtil.Type.ControlState, null, XkUtil.Rule.R4);
                xkCounter++;
            }

            Xk_matrix = tempXkMatrix;
        }

        /// <summary>
        /// Each column is one Fk action and each row one task-state entry. Activate moves a task
        /// from Idle (-1) to Running (+1), and Deactivate does the reverse. A switch applies
        /// Deactivate to its FROM task and Activate to its TO task at once. Example with tasks A
        /// and B: a switch from A to B has the column Idle_A +1, Running_A -1, Idle_B -1, Running_B
        /// +1.
        /// </summary>
        private void makeDrMatrix()
        {
            //rows 2*#tasks
            //columns Fk_dim
            int[,] tempDrMatrix = new int[(taskCollectionList.Count * 2), Fk_dimension];

            // xkCounter walks all of Xk_matrix but writes only for TaskState entries. This stays
            // inside the 2n rows only because every task state comes before the control states in
            // Xk.
            int fkCounter = 0;
            int xkCounter = 0;
            //for effects on variables (Control + Estimation)
            foreach (FkData fkItem in Fk_matrix)
            {

                foreach (XkData xkItem in Xk_matrix)
                {
                    if (fkItem.Action == FkUtil.Action.Activate)
                    {
                        if (xkItem.Type == XkUtil.Type.TaskState)
                        {
                            if (fkItem.TaskName == xkItem.Name)
                            {
                                if (xkItem.TaksState == XkUtil.State.Iddle)
                                    tempDrMatrix[xkCounter, fkCounter] = -1;
                                else if (xkItem.TaksState == XkUtil.State.Running)
                                    tempDrMatrix[xkCounter, fkCounter] = 1;
                            }
                            else
                            {
                                // Explicit zeros equal the array's default value; they only make
                                // the untouched cells visible.
                                tempDrMatrix[xkCounter, fkCounter] = 0;
                            }
                        }
                        //no need for deactivating controlState variables, only taskState variables are influenced by activations
                    }
                    else if (fkItem.Action == FkUtil.Action.Deactivate)
                    {
                        if (xkItem.Type == XkUtil.Type.TaskState)
                        {
                            if (xkItem.Name == fkItem.TaskName)
                            {
                                if (xkItem.TaksState == XkUtil.State.Iddle)
                                    tempDrMatrix[xkCounter, fkCounter] = 1;
                                else if (xkItem.TaksState == XkUtil.State.Running)
                                    tempDrMatrix[xkCounter, fkCounter] = -1;
                            }
                            else
                            {
                                tempDrMatrix[xkCounter, fkCounter] = 0;
                            }
                        }
                        //no need for deactivating controlState variables, only taskState variables are influenced by deactivations
                    }
                    else if (fkItem.Action == FkUtil.Action.Switch)
                    {
                        if (xkItem.Type == XkUtil.Type.TaskState)
                        {
                            if (xkItem.Name == fkItem.Switch_FROM_task)
                            {
                                if (xkItem.TaksState == XkUtil.State.Iddle)
                                    tempDrMatrix[xkCounter, fkCounter] = 1;
                                else if (xkItem.TaksState == XkUtil.State.Running)
                                    tempDrMatrix[xkCounter, fkCounter] = -1;
                            }
                            else if (xkItem.Name == fkItem.Switch_TO_task)
                            {
                                if (xkItem.TaksState == XkUtil.State.Iddle)
                                    tempDrMatrix[xkCounter, fkCounter] = -1;
                                else if (xkItem.TaksState == XkUtil.State.Running)
                                    tempDrMatrix[xkCounter, fkCounter] = 1;
                            }
                            else
                            {
                                tempDrMatrix[xkCounter, fkCounter] = 0;
                            }
                        }
                         //no need for switching controlState variables, only taskState variables are influenced by switches
                    }
                    xkCounter++;
                }
                //after each fk-action the stateVariables can be switched
                xkCounter = 0;
                // xkCounter was reset above so each action fills its own column starting from row
                // 0.
                fkCounter++;
            }

            Dr_matrix = tempDrMatrix;
        }

        /// <summary>
        /// Rows are the control states in Xk order (R1, R2, R3, R4 blocks), and columns are the 2n
        /// task-state entries, so -L times Dr gives how each action changes each control state.
        /// Within a block, the row is the dictionary entry's enumeration position.
        /// </summary>
        private void makeLMatrix()
        {
            //(#Xk - 2*#Tasks) = nr of control/estimation variables (=contr.st.var)
            //(#Fk - 2*#Tasks) = nr of switches
            int controlStateVariablesInXk = Xk_dimension - (taskCollectionList.Count * 2);
            // Counts the 2n task-state entries (Idle and Running per task), which become L's
            // columns.
            int stateInstructionsInFk = ((taskCollectionList.Count) * 2);
            int[,] tempLMatrix = new int[controlStateVariablesInXk, stateInstructionsInFk];


            for (int i = 0; i < controlStateVariablesInXk; i++)
            {
                for (int j = 0; j < stateInstructionsInFk; j++)
                {
                    tempLMatrix[i, j] = 0;
                }
            }

            // count is the running row index across all four rule blocks, so blocks follow each
            // other without gaps.
            int count = 0;
            //search through R1
            foreach (List<string> confliction in R1ConflictionDictionary.Values)
            {
                //check if CC or DC signal instrucions (not switching instructions) between task-start for every task
                for (int i = 1; i < stateInstructionsInFk; i += 2)
                {
                    // i runs over odd positions only, which in Xk are the Running entries.
                    // Xk_matrix[i].Name is therefore the task's name, column i its Running state
                    // and column i-1 its Idle state. R1 puts 1 on the Running column of each
                    // listed task.
                    if (confliction.Contains(Xk_matrix[i].Name))
                        tempLMatrix[count, i] = 1;
                }
                count++;
            }

            //search through R2 and R3
            foreach (VariableCollectionData varCollectionData in R2ConflictionDictionary.Values)
            {
                //check if CC or DC signal instructions (not switching instructions) between task-start-stop for every task
                for (int i = 1; i < stateInstructionsInFk; i += 2)
                {
                    // R2: a reader gets -1 on its Idle column and a writer gets -1 on its Running
                    // column. Because of the else, a task that both reads and writes is marked
                    // only as a reader.
                    if (varCollectionData.VariableReadersList.Contains(Xk_matrix[i].Name))
                    {
                        tempLMatrix[count, i - 1] = -1;
                    }
                    else if (varCollectionData.VariableWritersList.Contains(Xk_matrix[i].Name))
                    {
                        tempLMatrix[count, i] = -1;
                    }
                }
                count++;
            }
            foreach (VariableCollectionData varCollectionData in R3ConflictionDictionary.Values)
            {
                //check if CC or DC signal instructions (not switching instructions) between task-start-stop for every task
                for (int i = 1; i < stateInstructionsInFk; i += 2)
                {
                    // R3 mirrors R2: readers get -1 on Running and writers get -1 on Idle, and
                    // again a task in both lists counts only as a reader.
                    if (varCollectionData.VariableReadersList.Contains(Xk_matrix[i].Name))
                    {
                        tempLMatrix[count, i] = -1;
                    }
                    else if (varCollectionData.VariableWritersList.Contains(Xk_matrix[i].Name))
                    {
                        tempLMatrix[count, i - 1] = -1;
                    }
                }
                count++;
            }
            //search through R4
            foreach (List<string> confliction in R4ConflictionDictionary.Values)
            {
                //check if CC or DC signal instrucions (not switching instructions) between task-start for every task
                for (int i = 1; i < stateInstructionsInFk; i += 2)
                {
                    // R4 works like R1: 1 on the Running column of every task reading the shared
                    // input control variable.
                    if (confliction.Contains(Xk_matrix[i].Name))
                        tempLMatrix[count, i] = 1;
                }
                count++;
            }

            L_matrix = tempLMatrix;
        }

        private void makeMMatrix()
        {
            int rows = R2ConflictionDictionary.Count + R3ConflictionDictionary.Count;
            int columns = taskCollectionList.Count * 2;
            int[,] tempMMatrix = new int[rows, columns];

            int count = 0;
            //search through R2 and R3
            foreach (VariableCollectionData varCollectionData in R2ConflictionDictionary.Values)
            {
                //check if CC or DC signal instructions (not switching instructions) between task-start-stop for every task
                for (int i = 1; i < columns; i += 2)
                {
                    if (varCollectionData.VariableReadersList.Contains(Xk_matrix[i].Name))
                    {
                        tempMMatrix[count, i - 1] = 1;
                    }
                    else if (varCollectionData.VariableWritersList.Contains(Xk_matrix[i].Name))
                    {
                        tempMMatrix[count, i] = 1;
                    }
                }
                count++;
            }
            foreach (VariableCollectionData varCollectionData in R3ConflictionDictionary.Values)
            {
                //check if CC or DC signal instructions (not switching instructions) between task-start-stop for every task
                for (int i = 1; i < columns; i += 2)
                {
                    if (varCollectionData.VariableReadersList.Contains(Xk_matrix[i].Name))
                    {
                        tempMMatrix[count, i] = 1;
                    }
                    else if (varCollectionData.VariableWritersList.Contains(Xk_matrix[i].Name))
                    {
                        tempMMatrix[count, i - 1] = 1;
                    }
                }
                count++;
            }

            M_Matrix = tempMMatrix;
        }


        /// <summary>
        /// Needs L_matrix already built; same dimensions as L, each cell negated.
        /// </summary>
        private void makeMinusLMatrix()
        {
            int controlStateVariablesInXk = Xk_dimension - (taskCollectionList.Count * 2);
            int stateInstructionsInFk = ((taskCollectionList.Count) * 2);
            int[,] tempMatrix = new int[controlStateVariablesInXk, stateInstructionsInFk];

            //negate every element to acquire new (negative L)matrix
            for (int i = 0; i < controlStateVariablesInXk; i++)
            {
                for (int j = 0; j < stateInstructionsInFk; j++)
                {
                    tempMatrix[i, j] = (-1) * L_matrix[i, j];
                }
            }
            minusLMatrix = tempMatrix;
        }

        /// <summary>
        /// Dc[i,j] sums -L[i,z]*Dr[z,j] over the 2n task-state positions z. Example for an R4 row
        /// listing A and B (L has 1 on Running_A and Running_B): Activate A gives -1 and Deactivate
        /// A gives +1. A switch from A to B gives (+1) + (-1) = 0, and a switch from A to an
        /// unlisted task gives +1.
        /// </summary>
        private void makeDcMatrix()
        {
            int controlStateVariablesInXk = Xk_dimension - (taskCollectionList.Count * 2);

            int[,] tempMatrix = new int[controlStateVariablesInXk, Fk_dimension];

            //do matrixmultiplication to acquire new Dc matrix (= -L * Dr)

            for (int i = 0; i < controlStateVariablesInXk; i++)
            {
                for (int j = 0; j < Fk_dimension; j++)
                {
                    int dotProduct = 0;
                    for (int z = 0; z < (taskCollectionList.Count * 2); z++)
                    {
                        // For an R2 row with reader R and writer W, -L has +1 on Idle_R and on
                        // Running_W, so Activate R gives -1 and Activate W gives +1.
                        dotProduct += (minusLMatrix[i, z] * Dr_matrix[z, j]);
                    }
                    tempMatrix[i, j] = dotProduct;
                }
            }
            Dc_Matrix = tempMatrix;
        }

        /// <summary>
        /// Copies Dr into the first 2n rows and Dc into the rest, so row r of D belongs to
        /// Xk_matrix[r]; Dc must already be built.
        /// </summary>
        private void makeDMatrix()
        {
            int[,] tempMatrix = new int[Xk_dimension, Fk_dimension];
            int rowCounter = 0;
            for (int i = 0; i < (taskCollectionList.Count * 2); i++)
            {
                for (int j = 0; j < Fk_dimension; j++)
                {
                    tempMatrix[rowCounter, j] = Dr_matrix[i, j];
                }
                rowCounter++;
            }
            for (int i = 0; i < Xk_dimension - (taskCollectionList.Count * 2); i++)
            {
                for (int j = 0; j < Fk_dimension; j++)
                {
                    tempMatrix[rowCounter, j] = Dc_Matrix[i, j];
                }
                rowCounter++;
            }

            D_Matrix = tempMatrix;
        }

        /// <summary>
        /// Builds the start vector in Xk order: every task Idle (1) and not Running (0), followed
        /// by one start value per control state derived from L and that task vector.
        /// </summary>
        private void makeXk0Matrix()
        {
            int rows = R1ConflictionDictionary.Count + R4ConflictionDictionary.Count;
            int rows23 = R2ConflictionDictionary.Count + R3ConflictionDictionary.Count;
            int controlStateVariablesInXk = Xk_dimension - (taskCollectionList.Count * 2);
            int stateInstructionsInFk = ((taskCollectionList.Count) * 2);

            int[] contStVar = new int[controlStateVariablesInXk];
            int[] Xk0 = new int[Xk_dimension];

            //check if status already generated previous
            int[] taskStartStopCount = new int[rows];
            int[] switchFromTaskCount = new int[rows23];
            int[] taskstatesCountDimension = new int[stateInstructionsInFk];

            //insert values for taskStartStop construction rules (before 0,1,...,n)
            for (int i = 0; i < rows; i++)
            {
                taskStartStopCount[i] = 1;
            }
            // switchFromTaskCount holds, per R2 entry, its reader count and then, per R3 entry,
            // its writer count, in dictionary enumeration order. ElementAt walks Values from the
            // start on each call.
            for (int i = 0; i < R2ConflictionDictionary.Count; i++)
            {
                //set reader count aan to rule 2
                switchFromTaskCount[i] = R2ConflictionDictionary.Values.ElementAt(i).VariableReadersList.Count;
            }
            for (int i = R2ConflictionDictionary.Count; i < rows23; i++)
            {
                //set writer count aan new writer = generated reader
                switchFromTaskCount[i] = R3ConflictionDictionary.Values.ElementAt(i - R2ConflictionDictionary.Count).VariableWritersList.Count;
            }

            // Task k: Idle = 1 at 2k, Running = 0 at 2k+1, so every task starts idle.
            for (int i = 0; i < stateInstructionsInFk; i += 2)
            {
                taskstatesCountDimension[i] = 1;
                taskstatesCountDimension[i + 1] = 0;
            }

            for (int i = 0; i < controlStateVariablesInXk; i++)
            {
                // dotProduct is the L row times the task start vector. Only Idle columns count,
                // and only R2 readers and R3 writers have Idle entries.
                int dotProduct = 0;
                for (int j = 0; j < stateInstructionsInFk; j++)
                {
                    dotProduct += (L_matrix[i, j] * taskstatesCountDimension[j]);
                }
                // R1 rows (first block) and R4 rows (last block) start at 1 - dot. Their L entries
                // all sit on Running columns, so dot is 0 and the value is 1.
                if (i < R1ConflictionDictionary.Count)
                {
                    contStVar[i] = 1 - dotProduct;
                }
                else if ((i >= R1ConflictionDictionary.Count + R2ConflictionDictionary.Count + R3ConflictionDictionary.Count))
                {
                    contStVar[i] = 1 - dotProduct;
                }
                else if (i >= R1ConflictionDictionary.Count && i < (R1ConflictionDictionary.Count + R2ConflictionDictionary.Count))
                {
                    // R2 rows: dot is minus the number of readers that got an Idle entry, so the
                    // value is that number minus VariableReadersList.Count. Example: two readers,
                    // neither also a writer, give -(-2) - 2 = 0.
                    contStVar[i] = ((-1) * dotProduct) - switchFromTaskCount[i - R1ConflictionDictionary.Count];
                }
                else
                {
                    // R3 rows: the same with writers, which hold the Idle entries in R3. i -
                    // R1.Count lands past the R2 reader counts on the R3 writer counts.
                    contStVar[i] = ((-1) * dotProduct) - switchFromTaskCount[i - R1ConflictionDictionary.Count];
                }
            }

            int tempCounter2 = 0;
            // Task states first, then control states, so each value sits at its Xk_matrix
            // position.
            for (int i = 0; i < stateInstructionsInFk; i++)
            {
                Xk0[i] = taskstatesCountDimension[i];
                tempCounter2++;
            }
            for (int i = 0; i < controlStateVariablesInXk; i++)
            {
                Xk0[tempCounter2] = contStVar[i];
                tempCounter2++;
            }

            Xk0_Matrix = Xk0;

        }

        /**
         * FINDING METHODS (arrangement methods)
         */

        //find info to build Event Confliction Table
        private void findECT()
        {
            // Groups tasks whose control interface matches: a control task and a later task with
            // the same number of input and output control variables, all found by name. The first
            // task of a group must be a control task; later candidates are compared whatever their
            // type. Two control tasks with no control variables at all also match, since nothing
            // can fail the check.
            ECT = new List<List<string>>();
            for (int i = 0; i < taskCollectionList.Count; i++)
            {
                taskData tempTask = taskCollectionList[i];
                //check if already added
                if (ECT_contains(tempTask.Name))
                {
                    // A task already in a group never starts another group.
                    continue;
                }

                //find some possible mutually excluding tasks
                if (tempTask.Type == dataUtil.TaskType.Control)
                {
                    for (int j = i + 1; j < taskCollectionList.Count; j++)
                    {
                        bool check = false;
                        taskData tempT = taskCollectionList[j];

                        //first check variables -> quickfilter
                        if (tempTask.VariableIOCollection.InputControlVariables.Count == tempT.VariableIOCollection.InputControlVariables.Count &&
                            tempTask.VariableIOCollection.OutputControlVariables.Count == tempT.VariableIOCollection.OutputControlVariables.Count)
                        {
                            //if complete match do complete check
                            check = true;
                            // Equal counts plus every variable of tempTask found by name in tempT
                            // mean both lists hold the same names, provided no name repeats within
                            // a list.
                            foreach (VariableData vd in tempTask.VariableIOCollection.InputControlVariables)
                            {
                                if (!containsVar(tempT.VariableIOCollection.InputControlVariables, vd))
                                {
                                    check = false;
                                    break;
                                }
                            }
                            foreach (VariableData vd in tempTask.VariableIOCollection.OutputControlVariables)
                            {
                                if (!containsVar(tempT.VariableIOCollection.OutputControlVariables, vd))
                                {
                                    check = false;
                                    break;
                                }
                            }
                        }

                        //if completely correct
                        if (check)
                        {
                            //insert 2 new if not yet existing, else add to the existing list
                            List<string> childList = new List<string>();
                            // Looks up tempTask's group. tempTask has none until its first match,
                            // which creates [tempTask, tempT]; later matches append to that same
                            // group.
                            int index = 0;
                            bool found = false;
                            foreach (List<string> list in ECT)
                            {
                                if (list.Contains(tempTask.Name))
                                {
                                    found = true;
                                    break;
                                }
                                index++;
                            }
                            if (!found)
                            {
                                childList.Add(tempTask.Name);
                                childList.Add(tempT.Name);
                                ECT.Add(childList);
                            }
                            else ECT[index].Add(tempT.Name);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Compares every unordered task pair once (j &gt; i) and records each input control
        /// variable both read. List.Contains here uses VariableData's own equality, unlike
        /// containsVar, which compares names. Example: A, B and C all reading v give pairs (A,B),
        /// (A,C), (B,C) and end with v mapped to [A, B, C].
        /// </summary>
        private void findR4Confliction()
        {
            for (int i = 0; i < taskCollectionList.Count; i++)
            {
                taskData tempTask1 = taskCollectionList[i];
                for (int j = i + 1; j < taskCollectionList.Count; j++)
                {
                    taskData tempTask2 = taskCollectionList[j];
                    foreach (VariableData vd1 in tempTask1.VariableIOCollection.InputControlVariables)
                    {
                        //check for equal input control variables in both tasks
                        if (tempTask2.VariableIOCollection.InputControlVariables.Contains(vd1))
                        {
                            if (R4ConflictionDictionary.ContainsKey(vd1.Name))
                            {
                                if (!R4ConflictionDictionary[vd1.Name].Contains(tempTask1.Name))
                                {
                                    R4ConflictionDictionary[vd1.Name].Add(tempTask1.Name);
                                }
                                if (!R4ConflictionDictionary[vd1.Name].Contains(tempTask2.Name))
                                {
                                    R4ConflictionDictionary[vd1.Name].Add(tempTask2.Name);
                                }
                            }
                            else
                            {
                                List<string> taskList = new List<string>();
                                taskList.Add(tempTask1.Name);
                                taskList.Add(tempTask2.Name);
                                R4ConflictionDictionary.Add(vd1.Name, taskList);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pair scan as findR4Confliction, applied to each task's Output collection; duplicate
        /// task names in a list are prevented by the Contains checks.
        /// </summary>
        private void findR1Confliction()
        {
            for (int i = 0; i < taskCollectionList.Count; i++)
            {
                taskData tempTask1 = taskCollectionList[i];
                for (int j = i + 1; j < taskCollectionList.Count; j++)
                {
                    taskData tempTask2 = taskCollectionList[j];
                    foreach (VariableData vd1 in tempTask1.VariableIOCollection.Output)
                    {
                        //check for equal variables in both tasks
                        if (tempTask2.VariableIOCollection.Output.Contains(vd1))
                        {
                            if (!R1ConflictionDictionary.ContainsKey(vd1.Name))
                            {
                                List<string> taskList = new List<string>();
                                taskList.Add(tempTask1.Name);
                                taskList.Add(tempTask2.Name);
                                R1ConflictionDictionary.Add(vd1.Name, taskList);
                            }
                            else
                            {
                                if (!R1ConflictionDictionary[vd1.Name].Contains(tempTask1.Name))
                                {
                                    R1ConflictionDictionary[vd1.Name].Add(tempTask1.Name);
                                }
                                if (!R1ConflictionDictionary[vd1.Name].Contains(tempTask2.Name))
                                {
                                    R1ConflictionDictionary[vd1.Name].Add(tempTask2.Name);
                                }
                            }
                        }
                    }
                }
            }

            // Also fills DEMUX_Dictionary, keyed by each DEMUX task's first output estimation
            // variable. A DEMUX task needs at least one such variable or the [0] index throws.
            // This must run before calculateDimensions.
            foreach (taskData tempDTask in DEMUX_tasksList)
            {
                if (DEMUX_Dictionary.ContainsKey(tempDTask.VariableIOCollection.OutputEstimationVariables[0].Name))
                {
                    DEMUX_Dictionary[tempDTask.VariableIOCollection.OutputEstimationVariables[0].Name].Add(tempDTask.Name);
                }
                else
                {
                    List<string> taskList = new List<string>();
                    taskList.Add(tempDTask.Name);
                    DEMUX_Dictionary.Add(tempDTask.VariableIOCollection.OutputEstimationVariables[0].Name, taskList);
                }
            }
        }
        //checks for controlOutput-estimationInput confliction
        private void findR3Confliction()
        {
            //signals readers must be available for all write actions
            for (int i = 0; i < taskCollectionList.Count; i++)
            {
                // For every output control variable of a non-estimation task, records the writing
                // tasks and every non-estimation task listing the variable as an input control
                // variable.
                taskData tempTask = taskCollectionList[i];
                //skip estimatoinTasks
                if (tempTask.Type == dataUtil.TaskType.Estimation) continue;

                //control of estimation tasks
                foreach (VariableData var in tempTask.VariableIOCollection.OutputControlVariables)
                {
                    //check if variable already added to dictionary
                    if (!R3ConflictionDictionary.ContainsKey(var.Name))
                    {
                        // The first writer creates the entry with the task tagged Output; later
                        // writers of the same variable are added through addWriter.
                        VariableCollectionData tempVarCollData = new VariableCollectionData(tempTask.Name, dataUtil.VariableIO.Output);
                        R3ConflictionDictionary.Add(var.Name, tempVarCollData);
                    }
                    else R3ConflictionDictionary[var.Name].addWriter(tempTask.Name);

                    //check for readers between ct -> est. tasks
                    for (int j = 0; j < taskCollectionList.Count; j++)
                    {
                        // The reader scan covers every task, the writer included, so a task that
                        // both writes and reads a variable appears in both lists; readers are kept
                        // unique.
                        taskData tempReader = taskCollectionList[j];
                        //skip estimation tasks
                        if (tempReader.Type == dataUtil.TaskType.Estimation) continue;

                        //check if reader has input var specified
                        if (tempReader.VariableIOCollection.InputControlVariables.Contains(var))
                        {
                            //if not already added to list
                            if (!R3ConflictionDictionary[var.Name].VariableReadersList.Contains(tempReader.Name))
                            {
                                R3ConflictionDictionary[var.Name].addReader(tempReader.Name);
                            }
                        }
                    }
                }
            }
            //check collection to see if every created variable has a reader (write action without readers is redundant)
            foreach (KeyValuePair<string, VariableCollectionData> dic in R3ConflictionDictionary)
            {
                // A variable with no reader only triggers a MessageBox; it stays in the dictionary
                // and still gets an R3 control state and L row.
                if (dic.Value.VariableReadersList.Count < 1)
                    MessageBox.Show("No reader found for variable: " + dic.Key);
            }
        }
        //checks for controlInput-estimationOutput confliction
        private void findR2Confliction()
        {
            for (int i = 0; i < taskCollectionList.Count; i++)
            {
                // Mirror of findR3Confliction for estimation data: any task type may read an input
                // estimation variable, while only tasks that are not Control type count as writers
                // of it through OutputEstimationVariables.
                taskData tempTask = taskCollectionList[i];

                //control of estimation tasks
                foreach (VariableData var in tempTask.VariableIOCollection.InputEstimationVariables)
                {
                    //check if variable already added to dictionary
                    if (!R2ConflictionDictionary.ContainsKey(var.Name))
                    {
                        // The first reader creates the entry with the task tagged Input; later
                        // readers are added through addReader.
                        VariableCollectionData tempVarCollData = new VariableCollectionData(tempTask.Name, dataUtil.VariableIO.Input);
                        R2ConflictionDictionary.Add(var.Name, tempVarCollData);
                    }
                    else R2ConflictionDictionary[var.Name].addReader(tempTask.Name);


                    //check for writers between ct -> est. tasks
                    for (int j = 0; j < taskCollectionList.Count; j++)
                    {
                        taskData tempWriter = taskCollectionList[j];
                        //skip control tasks
                        if (tempWriter.Type == dataUtil.TaskType.Control) continue;

                        //check if writer has output var specified
                        if (tempWriter.VariableIOCollection.OutputEstimationVariables.Contains(var))
                        {
                            //if not already added to list
                            if (!R2ConflictionDictionary[var.Name].VariableWritersList.Contains(tempWriter.Name))
                            {
                                R2ConflictionDictionary[var.Name].addWriter(tempWriter.Name);
                            }
                        }
                    }
                }
            }
            //check collection to see if every created variable has a writer (read action without writers is redundant)
            foreach (KeyValuePair<string, VariableCollectionData> dic in R2ConflictionDictionary)
            {
                // Missing writers only show a MessageBox, which is modal and so holds the
                // constructor until dismissed; the entry remains and still yields an R2 row.
                if (dic.Value.VariableWritersList.Count < 1)
                    MessageBox.Show("No writers found for variable: " + dic.Key);
            }
        }


        //method to check if a task already has a mutex task detected
        private bool ECT_contains(String taskName)
        {
            // Linear scan over all groups; returns true as soon as any group lists the name.
            bool flag = false;
            foreach (List<String> list in ECT)
            {
                if (list.Contains(taskName))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
        //method to check if a task already has a mutex task detected
        private bool ListList_contains_task(String taskName, List<List<string>> list)
        {
            bool flag = false;
            foreach (List<String> l in list)
            {
                if (l.Contains(taskName))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        //method to check if list contains Var with same name
        private bool containsVar(List<VariableData> varList, VariableData var)
        {
            // Matches by Name only, so two different VariableData objects with the same name count
            // as equal here.
            bool flag = false;
            foreach (VariableData vd in varList)
            {
                if (vd.Name == var.Name)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

    }
}
