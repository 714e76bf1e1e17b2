using System;
using System.Windows.Forms;
using ConflictionMatrix.Util;

namespace ConflictionMatrix
{
    /// <summary>
    /// Shows D of the model built from the config file: one row per Xk entry, one column per Fk
    /// event, and a last column with Xk0. When reading failed the dimensions are zero and the grid
    /// stays empty.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            showModel(new MatrixGenerator());
        }

        private void showModel(MatrixGenerator generator)
        {
            for (int j = 0; j < generator.fkDimension; j++)
            {
                FkData fk = generator.fkMatr[j];
                // A null TaskName marks a switch event.
                if (fk.TaskName == null)
                    matrixGridView.Columns.Add("Fk" + j, fk.Action + " " + fk.Switch_FROM_task + " -> " + fk.Switch_TO_task);
                else
                    matrixGridView.Columns.Add("Fk" + j, fk.Action + " " + fk.TaskName);
            }
            if (generator.xkDimension > 0)
                matrixGridView.Columns.Add("Xk0", "Xk0");

            for (int i = 0; i < generator.xkDimension; i++)
            {
                object[] cells = new object[generator.fkDimension + 1];
                for (int j = 0; j < generator.fkDimension; j++)
                {
                    cells[j] = generator.DMatrix[i, j];
                }
                cells[generator.fkDimension] = generator.Xk0Matrix[i];

                XkData xk = generator.xkMatr[i];
                int row = matrixGridView.Rows.Add(cells);
                // Control-state rows have no task state.
                matrixGridView.Rows[row].HeaderCell.Value = xk.TaksState == null ? xk.Name : xk.Name + " " + xk.TaksState;
            }
        }
    }
}
