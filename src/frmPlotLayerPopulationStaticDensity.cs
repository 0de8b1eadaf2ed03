/*
 * Edits a population density plot layer through a modal dialog: the constructor copies the layer's
 * settings into the controls, the handlers let the user change colours, the population and a grid
 * of colour criteria, and OK writes everything back to the same layer. The population index and
 * time step are held in fields between those steps, so a population picked here reaches the layer
 * only on OK. Preview repeats OK's checks and grid reading but puts the values into a new layer
 * shown in a preview window, leaving the edited layer unchanged. Grid row 0 holds no criteria;
 * criteria occupy rows 1 and up, with colour, count and criteria text in columns 0, 1 and 2.
 */
using BioLib;
using SpatialEngine;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Spatial
{
    public partial class frmPlotLayerPopulationStaticDensity
    {
        /// <summary>
        /// Project the layer draws from; it supplies the populations used for the population name,
        /// criteria parsing and the pickers.
        /// </summary>
        private SpatialProject m_PrjRef;
        private PlotLayerPopulationStaticDensity m_Layer;
        /// <summary>
        /// Index of the chosen population; it starts as the layer's, is changed by the population
        /// picker and is written back to the layer only on OK.
        /// </summary>
        private int m_PopIndex;
        /// <summary>
        /// Time step read from the layer; no control edits it, so OK and Preview pass it through
        /// unchanged.
        /// </summary>
        private int m_PopTimeStep;

        public frmPlotLayerPopulationStaticDensity(SpatialProject prjRef, PlotLayerPopulationStaticDensity layer)
        {
            InitializeComponent();
            m_PrjRef = prjRef;
            m_Layer = layer;
            m_PopIndex = m_Layer.GetPopulationIndex();
            m_PopTimeStep = m_Layer.GetTimeStep();
            txtName.Text = m_Layer.GetName();
            this.Text = m_Layer.GetName();
            lnkPopulation.Text = m_PrjRef.GetPopulation(m_PopIndex).Name();
            txtRadius.Text = m_Layer.GetRadius().ToString();
            // The count is shown with two decimals, e.g. 10 becomes "10.00", which OK and Preview
            // parse back with double.TryParse.
            txtNumIndividuals.Text = m_Layer.GetGradientNumIndividuals().ToString("0.00");
            chkHistory.Checked = m_Layer.GetHistoryAverage();
            if (m_Layer.UsingColorCriteria())
            {
                var list = m_Layer.GetColorCriteria();
                // One row more than the criteria count, since row 0 holds none: 3 criteria give 4
                // rows, with criteria i going to row i + 1.
                vsColor.Rows.Count = list.GetNumCriteria() + 1;
                for (int i = 0, loopTo = list.GetNumCriteria() - 1; i <= loopTo; i++)
                {
                    // Each criteria row gets its own cell style, named after its row number, so
                    // its colour can be changed alone; the colour button handler changes the style
                    // that the row's colour cell holds.
                    var cs = vsColor.Styles.Add((i + 1).ToString(), vsColor.Styles["Normal"]);
                    cs.BackColor = m_Layer.GetColorCriteriaColor(i);
                    vsColor.SetCellStyle(i + 1, 0, cs);
                    vsColor[i + 1, 1] = m_Layer.GetColorCriteriaNumIndividuals(i).ToString();
                    // The criteria are turned back into text against the layer's population, so
                    // they can be edited in the grid and rebuilt by OK.
                    vsColor[i + 1, 2] = list.GetCriteriaString(m_PrjRef.GetPopulation(m_PopIndex), i);
                }
            }
            else
            {
                // With no criteria only row 0 remains, which OK and Preview read as not using
                // colour criteria.
                vsColor.Rows.Count = 1;
            }

            btnDefaultColor.BackColor = m_Layer.GetGradientMaxColor();
            chkMinGradient.Checked = m_Layer.GetGradientDrawMin();
            btnMinGradient.BackColor = m_Layer.GetGradientMinColor();
        }

        /// <summary>
        /// Lets the user pick the maximum gradient colour; the dialog opens on the current colour,
        /// and the button's background keeps the choice until OK saves it.
        /// </summary>
        private void btnDefaultColor_Click(object sender, EventArgs e)
        {
            var colorDlg = new ColorDialog();
            colorDlg.Color = btnDefaultColor.BackColor;
            if (colorDlg.ShowDialog(this) == DialogResult.OK)
            {
                btnDefaultColor.BackColor = colorDlg.Color;
            }

            colorDlg.Dispose();
        }

        /// <summary>
        /// Saves every setting to the layer passed in and closes with OK. The radius must be an
        /// integer 0 or higher and the # of individuals a number.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            int radius;
            double numIndividuals;
            // TryParse fails on empty or non-integer text and the second test rejects negatives,
            // so "-1" or "2.5" shows the message and nothing is saved.
            if (!int.TryParse(txtRadius.Text, out radius) || radius < 0)
            {
                MessageBox.Show(this, "You must set the radius to an integer 0 or higher.");
            }
            else if (!double.TryParse(txtNumIndividuals.Text, out numIndividuals))
            {
                MessageBox.Show(this, "You must set the # of individuals to a number.");
            }
            else
            {
                // Color criteria list
                if (vsColor.Rows.Count == 1)
                {
                    // Only row 0 left means every criteria row was deleted, so the layer drops its
                    // colour criteria.
                    m_Layer.SetNotUsingColorCriteria();
                }
                else
                {
                    // The three arrays line up by criteria: row i fills index i - 1, so row 1's
                    // colour, count and text all land at index 0.
                    var cs = new string[vsColor.Rows.Count - 1];
                    var n = new int[vsColor.Rows.Count - 1];
                    var c = new Color[vsColor.Rows.Count - 1];
                    for (int i = 1, loopTo = vsColor.Rows.Count - 1; i <= loopTo; i++)
                    {
                        c[i - 1] = vsColor.GetCellStyle(i, 0).BackColor;
                        // The count is read from the cell's text; the grid's edit check admits
                        // only positive integers typed into this column.
                        n[i - 1] = Convert.ToInt32(vsColor[i, 1].ToString());
                        cs[i - 1] = vsColor[i, 2].ToString();
                    }

                    var list = new IndividualCriteriaList();
                    // BuildCriteria returns a non-negative value that is reported to the user as
                    // the failing criteria; the dialog then stays open and the layer keeps all its
                    // settings, as the name, colours, radius and other values are saved below.
                    int critError = list.BuildCriteria(m_PrjRef.GetPopulation(m_PopIndex), cs);
                    if (critError >= 0)
                    {
                        MessageBox.Show(this, "There is an error in Color Criteria " + critError);
                        return;
                    }

                    // Colours, counts and the parsed list are stored together, and only once every
                    // criteria string has parsed.
                    m_Layer.SetColorCriteria(c, n, list);
                }

                // The name is trimmed; the Validating handler refuses a blank name when focus
                // leaves the box.
                m_Layer.SetName(txtName.Text.Trim());
                m_Layer.SetGradientMaxColor(btnDefaultColor.BackColor);
                m_Layer.SetRadius(radius);
                m_Layer.SetGradientNumIndividuals(numIndividuals);
                // The population picked in this dialog, if any, reaches the layer here.
                m_Layer.SetPopulationIndex(m_PopIndex);
                m_Layer.SetTimeStep(m_PopTimeStep);
                m_Layer.SetHistoryAverage(chkHistory.Checked);
                m_Layer.SetGradientDrawMin(chkMinGradient.Checked);
                m_Layer.SetGradientMinColor(btnMinGradient.BackColor);
                // Setting DialogResult closes the modal dialog and reports OK to the caller.
                DialogResult = DialogResult.OK;
            }
        }

        private void txtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps focus in the box, so a name that is empty or only spaces cannot be
            // left; the trimmed test alone covers both cases.
            e.Cancel = txtName.Text == string.Empty | txtName.Text.Trim() == string.Empty;
        }

        private void lnkPopulation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var pop = new frmPopulationPicker(m_PrjRef, m_PopIndex);
            if (pop.ShowDialog(this) == DialogResult.OK)
            {
                // A change of population only warns that existing criteria may not fit it; the
                // grid rows are kept as they are.
                if (m_PopIndex != pop.GetPopIndex())
                {
                    if (vsColor.Rows.Count > 0)
                    {
                        MessageBox.Show(this, "You have changed populations.  Be sure to check your selection and drawing criteria to ensure that they are compatible with this population.");
                    }
                }

                // The new index and name are taken even when unchanged, and reach the layer only
                // on OK.
                m_PopIndex = pop.GetPopIndex();
                lnkPopulation.Text = m_PrjRef.GetPopulation(m_PopIndex).Name();
            }

            pop.Dispose();
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            int radius;
            double numIndividuals;
            if (!int.TryParse(txtRadius.Text, out radius) || radius < 0)
            {
                MessageBox.Show(this, "You must set the radius to an integer 0 or higher.");
            }
            else if (!double.TryParse(txtNumIndividuals.Text, out numIndividuals))
            {
                MessageBox.Show(this, "You must set the # of individuals to a number.");
            }
            else
            {
                // A separate layer is built from the current controls, so previewing never changes
                // the layer being edited, even if the dialog is then cancelled.
                var layer = new PlotLayerPopulationStaticDensity(txtName.Text.Trim(), m_PopIndex, m_PopTimeStep, m_PrjRef, btnMinGradient.BackColor, btnDefaultColor.BackColor, chkMinGradient.Checked, numIndividuals, radius, chkHistory.Checked);

                // Color criteria list
                if (vsColor.Rows.Count == 1)
                {
                    layer.SetNotUsingColorCriteria();
                }
                else
                {
                    var cs = new string[vsColor.Rows.Count - 1];
                    var n = new int[vsColor.Rows.Count - 1];
                    var c = new Color[vsColor.Rows.Count - 1];
                    for (int i = 1, loopTo = vsColor.Rows.Count - 1; i <= loopTo; i++)
                    {
                        c[i - 1] = vsColor.GetCellStyle(i, 0).BackColor;
                        n[i - 1] = Convert.ToInt32(vsColor[i, 1]);
                        cs[i - 1] = vsColor[i, 2].ToString();
                    }

                    var list = new IndividualCriteriaList();
                    int critError = list.BuildCriteria(m_PrjRef.GetPopulation(m_PopIndex), cs);
                    if (critError >= 0)
                    {
                        MessageBox.Show(this, "There is an error in Color Criteria " + critError);
                        return;
                    }

                    layer.SetColorCriteria(c, n, list);
                }

                // The preview opens modally and is disposed once closed; the temporary layer is
                // then dropped.
                var preview = new frmPlotLayerPreview(layer);
                preview.ShowDialog();
                preview.Dispose();
                layer = null;
            }
        }

        private void btnColorAdd_Click(object sender, EventArgs e)
        {
            // The criteria editor opens empty for the current population; nothing is added if the
            // user cancels.
            var crit = new frmCriteria(m_PrjRef.GetPopulation(m_PopIndex), "");
            if (crit.ShowDialog(this) == DialogResult.OK)
            {
                vsColor.Rows.Add();
                // The style is named after the new row's number, the same scheme the constructor
                // uses, or after the next free number while a deleted row's style keeps that name.
                var name = vsColor.Rows.Count - 1;
                while (vsColor.Styles[name.ToString()] != null) name++;
                var cs = vsColor.Styles.Add(name.ToString(), vsColor.Styles["Normal"]);
                // New rows start red with a count of 0.
                cs.BackColor = Color.Red;
                vsColor.SetCellStyle(vsColor.Rows.Count - 1, 0, cs);
                vsColor[vsColor.Rows.Count - 1, 1] = "0";
                vsColor[vsColor.Rows.Count - 1, 2] = crit.GetCriteria();
            }

            crit.Dispose();
        }

        private void btnColorDel_Click(object sender, EventArgs e)
        {
            // Removes whichever row is currently selected in the grid.
            vsColor.RemoveItem(vsColor.Row);
        }

        private void vsColor_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Column 1 holds a count typed in place, so it gets no combo list; other columns get
            // "...", which makes the grid show an ellipsis button that raises CellButtonClick.
            if (e.Col == 1)
                vsColor.ComboList = "";
            else
                vsColor.ComboList = "...";
        }

        private void vsColor_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Column 0 opens a colour dialog; any other column opens the criteria editor seeded
            // with the row's column 2 text and writes the result back to column 2.
            if (e.Col == 0)
            {
                var cd = new ColorDialog();
                if (cd.ShowDialog(this) == DialogResult.OK)
                {
                    // Changing the style of the row's colour cell recolours that cell alone,
                    // because each row has its own style.
                    vsColor.GetCellStyle(e.Row, 0).BackColor = cd.Color;
                }

                cd.Dispose();
            }
            else
            {
                var crit = new frmCriteria(m_PrjRef.GetPopulation(m_PopIndex), vsColor[e.Row, 2].ToString());
                if (crit.ShowDialog(this) == DialogResult.OK)
                    vsColor[e.Row, 2] = crit.GetCriteria();
                crit.Dispose();
            }
        }

        private void vsColor_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            // A count cell edit is cancelled unless the typed value is a positive integer.
            int count;
            if (e.Col == 1)
                e.Cancel = !int.TryParse(vsColor.Editor.Text, out count) || count <= 0;
        }

        private void label5_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Same as the maximum colour handler, but for the minimum gradient colour that the check
        /// box beside it turns on.
        /// </summary>
        private void btnMinGradient_Click(object sender, EventArgs e)
        {
            var colorDlg = new ColorDialog();
            colorDlg.Color = btnMinGradient.BackColor;
            if (colorDlg.ShowDialog(this) == DialogResult.OK)
            {
                btnMinGradient.BackColor = colorDlg.Color;
            }

            colorDlg.Dispose();
        }
    }
}
