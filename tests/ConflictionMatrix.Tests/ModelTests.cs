using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ConflictionMatrix.Util;
using Xunit;

// MatrixGenerator and the form read the one fixed file, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConflictionMatrix.Tests
{
    public class ModelTests
    {
        // Under Mono on Linux this is a plain file name in the working directory.
        private const string fixedPath = @"C:\TaskCollectionConfig.txt";

        /// <summary>
        /// Runs the action with a timer on this thread that closes every open form, as a user closes
        /// a MessageBox; the timer ticks inside the box's own loop. Returns how many it closed.
        /// </summary>
        private static int closingBoxes(Action action)
        {
            HashSet<Form> closed = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                    {
                        closed.Add(box);
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return closed.Count;
        }

        /// <summary>
        /// No lines delete the file.
        /// </summary>
        private static void writeConfig(params string[] lines)
        {
            if (lines.Length == 0)
                File.Delete(fixedPath);
            else
                File.WriteAllLines(fixedPath, lines);
        }

        private static MatrixGenerator generate(int expectedBoxes, params string[] lines)
        {
            writeConfig(lines);
            MatrixGenerator generator = null;
            Assert.Equal(expectedBoxes, closingBoxes(() => generator = new MatrixGenerator()));
            return generator;
        }

        private static TaskReader read(int expectedBoxes, params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            TaskReader reader = null;
            Assert.Equal(expectedBoxes, closingBoxes(() => reader = new TaskReader(path)));
            return reader;
        }

        private static string[] names(IEnumerable<VariableData> variables)
        {
            return variables.Select(v => v.Name).ToArray();
        }

        private static string[] switches(MatrixGenerator generator)
        {
            return generator.fkMatr.Where(f => f.Action == FkUtil.Action.Switch).Select(f => f.Switch_FROM_task + " -> " + f.Switch_TO_task).ToArray();
        }

        private static int[] row(int[,] matrix, int i)
        {
            return Enumerable.Range(0, matrix.GetLength(1)).Select(j => matrix[i, j]).ToArray();
        }

        private static int[] column(int[,] matrix, int j)
        {
            return Enumerable.Range(0, matrix.GetLength(0)).Select(i => matrix[i, j]).ToArray();
        }

        [Fact]
        public void ReadsTasksVariablesAndSplitTasks()
        {
            TaskReader reader = read(0,
                "EXAMPLE C:Skipped;CO(torque)",
                "C: Ctrl1; EI(pos[vel]); CI(mode,gain); CO(torque)",
                "E:Est1;EO(pos)",
                "C:Motor;CI(torque)");

            Assert.True(reader.ReadingDone);
            List<taskData> tasks = reader.TaskCollectionList;
            Assert.Equal(new[] { "Ctrl1", "Est1", "Motor", "D:pos to vel" }, tasks.Select(t => t.Name));
            Assert.Equal(new[] { "Control", "Estimation", "Control", "Estimation" }, tasks.Select(t => t.Type));
            Assert.Equal(new[] { "pos", "mode", "gain" }, names(tasks[0].VariableIOCollection.Input));
            Assert.Equal(new[] { "mode", "gain" }, names(tasks[0].VariableIOCollection.InputControlVariables));
            Assert.Equal(new[] { "torque" }, names(tasks[0].VariableIOCollection.Output));
            Assert.Equal(new[] { "pos" }, names(tasks[3].VariableIOCollection.Input));
            Assert.Equal(new[] { "vel" }, names(tasks[3].VariableIOCollection.OutputEstimationVariables));
            Assert.Same(tasks[3], reader.DEMUX_Tasks.Single());

            // The first appearance fixes a variable's IO, and the table records who reads and writes.
            Assert.Equal("Output", reader.VarCollectionDictionary["torque"].VariableIO);
            Assert.Equal(new[] { "Motor" }, reader.VariableRWtaskDataDictionary["torque"].VariableReadersList);
            Assert.Equal(new[] { "Ctrl1" }, reader.VariableRWtaskDataDictionary["pos"].VariableReadersList);
            Assert.Equal(new[] { "Est1" }, reader.VariableRWtaskDataDictionary["pos"].VariableWritersList);

            // A comma after a split entry's ')' only starts the next group, as after any other ')'.
            TaskReader commaAfterSplit = read(0, "C:C2;EI(pos[vel]),CI(mode)");
            Assert.Equal(new[] { "pos", "mode" }, names(commaAfterSplit.TaskCollectionList[0].VariableIOCollection.Input));
            Assert.False(commaAfterSplit.VarCollectionDictionary.ContainsKey(""));
        }

        [Theory]
        [InlineData("X:T1;CO(a)")]
        [InlineData("C:T1;XO(a)")]
        [InlineData("C:T1;CX(a)")]
        public void ReadingErrorsLeaveReadingNotDone(string line)
        {
            Assert.False(read(1, line).ReadingDone);
        }

        [Fact]
        public void MissingConfigBuildsNoModel()
        {
            MatrixGenerator generator = generate(1);
            Assert.Equal(0, generator.xkDimension);
            Assert.Null(generator.DMatrix);
        }

        [Fact]
        public void BuildsTheModelFromTheFixedConfig()
        {
            MatrixGenerator generator = generate(0,
                "E:Enc;EO(pos)",
                "C:A;EI(pos);CO(torque)",
                "C:B;EI(pos);CO(torque)",
                "C:M;CI(torque)");

            Assert.Equal(11, generator.xkDimension);
            Assert.Equal(10, generator.fkDimension);
            Assert.Equal(new[] { "Activate Enc", "Deactivate Enc", "Activate A", "Deactivate A", "Activate B", "Deactivate B", "Activate M", "Deactivate M" },
                generator.fkMatr.Take(8).Select(f => f.Action + " " + f.TaskName));
            Assert.Equal(new[] { "A -> B", "B -> A" }, switches(generator));
            Assert.Equal(new[] { "C-R1 torque", "C-R2 pos", "C-R3 torque" }, generator.xkMatr.Skip(8).Select(x => x.Name));

            // Switch A -> B: A goes idle, B runs, and no conflict row changes.
            Assert.Equal(new[] { 0, 0, 1, -1, -1, 1, 0, 0, 0, 0, 0 }, column(generator.DMatrix, 8));
            // R1 starts at 1 and R2 at its readers' idle weight less their count.
            Assert.Equal(new[] { 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 0 }, generator.Xk0Matrix);
        }

        [Fact]
        public void ConflictRowsFollowTheirRules()
        {
            MatrixGenerator generator = generate(0,
                "C:W1;CI(mode);CO(u)",
                "C:W2;CI(mode,gain);CO(u)",
                "C:W3;CO(u)",
                "C:R;CI(u)",
                "E:S;EO(x)",
                "E:E1;EI(x)");

            Assert.Equal(new[] { "C-R1 u", "C-R2 x", "C-R3 u", "C-R4 mode" }, generator.xkMatr.Skip(12).Select(x => x.Name));
            // R1: activating any writer of u takes the row down; the reader does not touch it.
            Assert.Equal(new[] { -1, 1, -1, 1, -1, 1, 0, 0, 0, 0, 0, 0 }, row(generator.DMatrix, 12));
            // R2: the estimation writer S raises x, its reader E1 lowers it.
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 0, 0, 1, -1, -1, 1 }, row(generator.DMatrix, 13));
            // R3: the control writers lower u and its control reader raises it.
            Assert.Equal(new[] { -1, 1, -1, 1, -1, 1, 1, -1, 0, 0, 0, 0 }, row(generator.DMatrix, 14));
            // R4: both control readers of mode lower it.
            Assert.Equal(new[] { -1, 1, -1, 1, 0, 0, 0, 0, 0, 0, 0, 0 }, row(generator.DMatrix, 15));
            Assert.Equal(new[] { 1, 0, 0, 1 }, generator.Xk0Matrix.Skip(12));
        }

        [Fact]
        public void MissingReaderOrWriterIsWarnedAndKept()
        {
            MatrixGenerator generator = generate(2, "C:A;EI(x);CO(y)");

            Assert.Equal(new[] { "C-R2 x", "C-R3 y" }, generator.xkMatr.Skip(2).Select(x => x.Name));
        }

        [Fact]
        public void InterchangeableControlTasksFormOneSwitchGroup()
        {
            MatrixGenerator generator = generate(0,
                "C:A;CI(m);CO(u,v)",
                "C:B;CI(m);CO(v,u)",
                "C:Other;CI(m);CO(u)",
                "C:C;CI(m);CO(u,v)",
                "C:R;CI(u,v)");

            Assert.Equal(new[] { "A -> B", "B -> A", "A -> C", "C -> A", "B -> C", "C -> B" }, switches(generator));
        }

        [Fact]
        public void SplitTasksMakingOneVariableSwitch()
        {
            MatrixGenerator generator = generate(0,
                "E:Sa;EO(a)",
                "E:Sb;EO(b)",
                "E:P;EI(a[v])",
                "E:Q;EI(b[v])");

            Assert.Equal(new[] { "D:a to v -> D:b to v", "D:b to v -> D:a to v" }, switches(generator));
            Assert.Contains(generator.xkMatr, x => x.Name == "C-R1 v");
        }

        [Fact]
        public void MainWindowShowsDAndXk0()
        {
            writeConfig("C:A;CO(u)", "C:B;CO(u)", "C:M;CI(u)");
            Form1 form = null;
            Assert.Equal(0, closingBoxes(() => form = new Form1()));
            DataGridView grid = form.Controls.OfType<DataGridView>().Single();

            Assert.Equal(new[] { "Activate A", "Deactivate A", "Activate B", "Deactivate B", "Activate M", "Deactivate M", "Switch A -> B", "Switch B -> A", "Xk0" },
                grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(new[] { "A Iddle", "A Running", "B Iddle", "B Running", "M Iddle", "M Running", "C-R1 u", "C-R3 u" },
                grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.HeaderCell.Value));
            // C-R3 u: writers A and B lower it, the reader M raises it; Xk0 last.
            Assert.Equal(new object[] { -1, 1, -1, 1, 1, -1, 0, 0, 0 },
                grid.Rows[7].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            Assert.Equal(new object[] { 1, 0, 1, 0, 1, 0, 1, 0 },
                grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[8].Value));
            form.Dispose();
        }
    }
}
