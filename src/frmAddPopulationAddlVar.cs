/*
 * A dialog that collects one extra variable: a name, one of four data types, and either a single
 * default value or a grid of candidate values with probabilities for random seeding. The two radio
 * buttons switch which input is enabled, and changing the type resets the default text. Validating
 * handlers check the name, the default and each grid cell against the selected type, cancelling
 * the edit on bad input. Results are read back through the Get methods, where GetSeedDefaultValues
 * tells whether GetSeedValues or GetDefaultValue holds the chosen input.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BioLib;

namespace Spatial
{
	public class frmAddPopulationAddlVar : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtDefault;
		private System.Windows.Forms.RadioButton radioDefault;
		private System.Windows.Forms.RadioButton radioRandomFrom;
		private C1.Win.C1FlexGrid.C1FlexGrid fgVals;
		private System.Windows.Forms.Button btnValueDelete;
		private System.Windows.Forms.Button btnValueAdd;

		private System.ComponentModel.Container components = null;

		public frmAddPopulationAddlVar()
		{
			InitializeComponent();
			// Moving the index to 0 raises cboType_SelectedIndexChanged, which writes the default
			// for the first type ("False") into txtDefault.
			this.cboType.SelectedIndex = 0;
		}
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtDefault = new System.Windows.Forms.TextBox();
			this.radioDefault = new System.Windows.Forms.RadioButton();
			this.radioRandomFrom = new System.Windows.Forms.RadioButton();
			this.fgVals = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnValueDelete = new System.Windows.Forms.Button();
			this.btnValueAdd = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.fgVals)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnCancel.Location = new System.Drawing.Point(96, 368);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 24);
			this.btnCancel.TabIndex = 22;
			this.btnCancel.Text = "Cancel";
			// 
			// cmdOK
			// 
			this.cmdOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cmdOK.Location = new System.Drawing.Point(160, 368);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(56, 24);
			this.cmdOK.TabIndex = 21;
			this.cmdOK.Text = "OK";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(37, 17);
			this.label1.TabIndex = 23;
			this.label1.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(64, 8);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(152, 21);
			this.txtName.TabIndex = 24;
			this.txtName.Text = "AddlVar";
			this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.txtName_Validating);
			// 
			// cboType
			// 
			this.cboType.Items.AddRange(new object[] {
														 "True/False",
														 "Integer",
														 "Decimal",
														 "Text"});
			this.cboType.Location = new System.Drawing.Point(64, 48);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(152, 21);
			this.cboType.TabIndex = 25;
			this.cboType.Text = "comboBox1";
			this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(33, 17);
			this.label2.TabIndex = 26;
			this.label2.Text = "Type:";
			// 
			// txtDefault
			// 
			this.txtDefault.Location = new System.Drawing.Point(24, 112);
			this.txtDefault.Name = "txtDefault";
			this.txtDefault.Size = new System.Drawing.Size(112, 21);
			this.txtDefault.TabIndex = 28;
			this.txtDefault.Text = "False";
			this.txtDefault.Validating += new System.ComponentModel.CancelEventHandler(this.txtDefault_Validating);
			// 
			// radioDefault
			// 
			this.radioDefault.Checked = true;
			this.radioDefault.Location = new System.Drawing.Point(8, 88);
			this.radioDefault.Name = "radioDefault";
			this.radioDefault.Size = new System.Drawing.Size(208, 24);
			this.radioDefault.TabIndex = 29;
			this.radioDefault.TabStop = true;
			this.radioDefault.Text = "Use a default value of:";
			this.radioDefault.CheckedChanged += new System.EventHandler(this.radioDefault_CheckedChanged);
			// 
			// radioRandomFrom
			// 
			this.radioRandomFrom.Location = new System.Drawing.Point(8, 152);
			this.radioRandomFrom.Name = "radioRandomFrom";
			this.radioRandomFrom.Size = new System.Drawing.Size(208, 24);
			this.radioRandomFrom.TabIndex = 30;
			this.radioRandomFrom.Text = "Randomly Seed from these values:";
			this.radioRandomFrom.CheckedChanged += new System.EventHandler(this.radioRandomFrom_CheckedChanged);
			// 
			// fgVals
			// 
			this.fgVals.BackColor = System.Drawing.SystemColors.Window;
			this.fgVals.ColumnInfo = "2,0,0,0,0,90,Columns:0{Width:76;Caption:\"Value\";TextAlign:CenterCenter;TextAlignF" +
				"ixed:CenterCenter;}\t1{Width:78;Caption:\"Prob\";DataType:System.Double;TextAlign:" +
				"CenterCenter;TextAlignFixed:CenterCenter;}\t";
			this.fgVals.Enabled = false;
			this.fgVals.ExtendLastCol = true;
			this.fgVals.ForeColor = System.Drawing.SystemColors.WindowText;
			this.fgVals.Location = new System.Drawing.Point(24, 176);
			this.fgVals.Name = "fgVals";
			this.fgVals.Rows.Count = 1;
			this.fgVals.Size = new System.Drawing.Size(192, 144);
			this.fgVals.TabIndex = 31;
			this.fgVals.Click += new System.EventHandler(this.fgVals_Click);
			this.fgVals.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.fgVals_ValidateEdit);
			// 
			// btnValueDelete
			// 
			this.btnValueDelete.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnValueDelete.Enabled = false;
			this.btnValueDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnValueDelete.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnValueDelete.Location = new System.Drawing.Point(136, 320);
			this.btnValueDelete.Name = "btnValueDelete";
			this.btnValueDelete.Size = new System.Drawing.Size(40, 24);
			this.btnValueDelete.TabIndex = 34;
			this.btnValueDelete.Text = "Del";
			this.btnValueDelete.Click += new System.EventHandler(this.btnValueDelete_Click);
			// 
			// btnValueAdd
			// 
			this.btnValueAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnValueAdd.Enabled = false;
			this.btnValueAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnValueAdd.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.btnValueAdd.Location = new System.Drawing.Point(176, 320);
			this.btnValueAdd.Name = "btnValueAdd";
			this.btnValueAdd.Size = new System.Drawing.Size(40, 24);
			this.btnValueAdd.TabIndex = 33;
			this.btnValueAdd.Text = "Add";
			this.btnValueAdd.Click += new System.EventHandler(this.btnValueAdd_Click);
			// 
			// frmAddPopulationAddlVar
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(226, 400);
			this.Controls.Add(this.btnValueDelete);
			this.Controls.Add(this.btnValueAdd);
			this.Controls.Add(this.fgVals);
			this.Controls.Add(this.txtDefault);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.radioRandomFrom);
			this.Controls.Add(this.radioDefault);
			this.Controls.Add(this.cboType);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.cmdOK);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddPopulationAddlVar";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Additional Variable";
			((System.ComponentModel.ISupportInitialize)(this.fgVals)).EndInit();
			this.ResumeLayout(false);

		}

		public string GetVarName()
		{
			return this.txtName.Text;
		}

		public DataTypes.DataTypesEnum GetDataType()
		{
			// The combo index goes straight to DataTypes.GetEnumFromInt, so the order of the
			// cboType items must match that mapping.
			return DataTypes.GetEnumFromInt(cboType.SelectedIndex);
		}
	
		public bool GetSeedDefaultValues()
		{
			return radioRandomFrom.Checked;
		}

		public string GetDefaultValue()
		{
			return this.txtDefault.Text;
		}

		/// <summary>
		/// Row 0 is the fixed header, so both arrays get Rows.Count - 1 entries and grid row i
		/// fills index i-1; with three data rows, Rows.Count is 4 and each array has length 3.
		/// </summary>
		public void GetSeedValues(ref object[] vals, ref double[] probs)
		{
			vals = new Object[fgVals.Rows.Count - 1];
			probs = new double[fgVals.Rows.Count - 1];
			for(int i=1; i<fgVals.Rows.Count; i++)
			{
				vals[i-1] = fgVals[i,0];
				probs[i-1] = Convert.ToDouble(fgVals[i,1]);
			}
		}

		private void txtName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// An empty name cancels without a message, which keeps focus in the box until a name
			// is entered.
			if( txtName.Text.Length == 0)
				e.Cancel = true;
			else if(txtName.Text.IndexOf(" ") >= 0 )
			{
				MessageBox.Show(this, "Variable names cannot contain spaces.");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Empty text passes for the boolean, integer and decimal types, because each check runs
		/// only when there is text. A boolean passes if it starts with t, T, f or F, so "Tx" is
		/// accepted.
		/// </summary>
		private void txtDefault_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int iVal;
			double fVal;
			switch(DataTypes.GetEnumFromInt(cboType.SelectedIndex))
			{
				case DataTypes.DataTypesEnum.BOOLEAN:
					if(txtDefault.Text.Length>0)
					{
						if( txtDefault.Text.StartsWith("f") || txtDefault.Text.StartsWith("F") || txtDefault.Text.StartsWith("t") || txtDefault.Text.StartsWith("T") || txtDefault.Text.Equals("0") || txtDefault.Text.Equals("1") )
						{
							//Do nothing, valid
						}
						else
						{
							MessageBox.Show(this, "Acceptable True/False values are words beginning with 'T' or 'F' or '0' or '1'.");
							e.Cancel = true;
						}
					}
					break;
				case DataTypes.DataTypesEnum.INTEGER:
					if( txtDefault.Text.Length > 0)
					{
						try
						{
							// The parsed value is discarded; only a thrown exception matters, and
							// it cancels without a message.
							iVal = Convert.ToInt32(txtDefault.Text);
						}
						catch
						{
							e.Cancel = true;
						}
					}
					break;
				case DataTypes.DataTypesEnum.DECIMAL:
					if(txtDefault.Text.Length > 0)
					{
						try
						{
							fVal = Convert.ToDouble(txtDefault.Text);
						}
						catch
						{
							e.Cancel = true;
						}
					}
					break;
				case DataTypes.DataTypesEnum.TEXT:
					if(txtDefault.Text.IndexOf(",") >= 0 )
					{
						MessageBox.Show(this, "Variables cannot contain commas.");
						e.Cancel = true;
					}
					else
					{
						//valid
					}
					break;
				// An index that maps to none of the four listed types always rejects the value.
				default:
					e.Cancel = true;
					break;
			}
		}

		/// <summary>
		/// Each new type gets a default that passes its own check, so text left over from the
		/// previous type cannot trap focus in txtDefault.
		/// </summary>
		private void cboType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(DataTypes.GetEnumFromInt(cboType.SelectedIndex))
			{
				case DataTypes.DataTypesEnum.BOOLEAN:
					txtDefault.Text = "False";
					break;
				case DataTypes.DataTypesEnum.INTEGER:
					txtDefault.Text = "0";
					break;
				case DataTypes.DataTypesEnum.DECIMAL:
					txtDefault.Text = "0";
					break;
				case DataTypes.DataTypesEnum.TEXT:
					txtDefault.Text = string.Empty;
					break;
				default:
					txtDefault.Text = string.Empty;
					break;

			}
		}

		private void fgVals_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Switches input to the seeding grid; radioDefault_CheckedChanged sets the opposite state.
		/// </summary>
		private void radioRandomFrom_CheckedChanged(object sender, System.EventArgs e)
		{
			txtDefault.Enabled = false;
			fgVals.Enabled = true;
			btnValueAdd.Enabled = true;
			btnValueDelete.Enabled = true;

		}

		private void btnValueDelete_Click(object sender, System.EventArgs e)
		{
			// Only a data row is removed; the cursor row is -1 when the grid has none.
			if(fgVals.Row >= fgVals.Rows.Fixed)
				fgVals.RemoveItem(fgVals.Row);
		}

		private void radioDefault_CheckedChanged(object sender, System.EventArgs e)
		{
			txtDefault.Enabled = true;
			fgVals.Enabled = false;
			btnValueAdd.Enabled = false;
			btnValueDelete.Enabled= false;
		}

		private void btnValueAdd_Click(object sender, System.EventArgs e)
		{
			// The new row starts empty, and cells are checked only when edited, so an untouched
			// row reaches GetSeedValues as a null value with probability 0.
			fgVals.Rows.Add();
		}

		/// <summary>
		/// The empty-text check comes first and covers both columns. Column 1 holds a probability,
		/// and column 0 is checked against the selected type.
		/// </summary>
		private void fgVals_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
		{
			if(fgVals.Editor.Text == null || fgVals.Editor.Text.Length == 0)
			{
				MessageBox.Show(this, "You must enter a value.");
				e.Cancel = true;
			}
			else if(e.Col == 1)
			{
				double val = 0;
				try
				{
					// If parsing fails, val stays 0, so the range check below passes and only one
					// message appears; "abc" gives just "You must enter a value.".
					val = Convert.ToDouble(fgVals.Editor.Text);
				}
				catch(Exception)
				{
					MessageBox.Show(this, "You must enter a value.");
					e.Cancel = true;
				}
				if(val < 0 || val > 1)
				{
					MessageBox.Show(this, "You must enter a value between 0 and 1.");
					e.Cancel = true;
				}
			}
			else
			{
				switch(DataTypes.GetEnumFromInt(cboType.SelectedIndex))
				{
					// Grid values must match one of the listed words exactly. "T" is rejected
					// here, although txtDefault accepts it.
					case DataTypes.DataTypesEnum.BOOLEAN:
						if(fgVals.Editor.Text == null || (fgVals.Editor.Text.Length==0 || 
							(!fgVals.Editor.Text.Equals("false") &&! fgVals.Editor.Text.Equals("False") &&! fgVals.Editor.Text.Equals("true") &&! fgVals.Editor.Text.Equals("True")&&! fgVals.Editor.Text.Equals("0")&&! fgVals.Editor.Text.Equals("1")) ))
						{
							MessageBox.Show(this, "Acceptable True/False values are 'true' or 'false' or '0' or '1'.");
							e.Cancel = true;
						}
						break;
					case DataTypes.DataTypesEnum.INTEGER:
						if(fgVals.Editor.Text != null && fgVals.Editor.Text.Length >0)
						{
							int iVal;
							try
							{
								iVal = Convert.ToInt32(fgVals.Editor.Text);
							}
							catch
							{
								e.Cancel = true;
							}
						}
						break;
					case DataTypes.DataTypesEnum.DECIMAL:
						if(fgVals.Editor.Text != null && fgVals.Editor.Text.Length >0)
						{
							double fVal;
							try
							{
								fVal = Convert.ToDouble(fgVals.Editor.Text);
							}
							catch
							{
								e.Cancel = true;
							}
						}
						break;
					case DataTypes.DataTypesEnum.TEXT:
						// Text values follow the same no-comma rule as txtDefault.
						if(fgVals.Editor.Text != null && fgVals.Editor.Text.IndexOf(",") >= 0 )
						{
							MessageBox.Show(this, "Variables cannot contain commas.");
							e.Cancel = true;
						}
						else
						{
							//valid
						}
						break;
					default:
						e.Cancel = true;
						break;
				}
			}
		}

	}
}
