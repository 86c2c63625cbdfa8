/*
 * Lets the user pick a template row type. The caller binds DataRepeaterRows to the combo box,
 * shows the form, and reads TemplateRow after an OK result. On load the form trims off or reveals
 * the note panel, depending on whether the list produced any text. OK accepts only a listed entry
 * or a typed name that can be instantiated.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// A Form to select a DataRepeaterRow from a list.
	/// </summary>
	internal class SelectDataRepeaterRowTemplateForm : Form
	{
		#region Fields

		private System.Windows.Forms.Label selectDataRepeaterRowLabel;
		private System.Windows.Forms.ComboBox dataRepeaterRowsComboBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Panel notePanel;
		private System.Windows.Forms.Label noteLabel;
		private System.Windows.Forms.Label dataRepeaterRowsLabel;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Properties
		public object DataRepeaterRows
		{
			get
			{
				return this.dataRepeaterRowsComboBox.DataSource;
			}
			set
			{
				this.dataRepeaterRowsComboBox.DataSource = value;
			}
		}

		public Type TemplateRow
		{
			get
			{
				try
				{
					// Type.GetType returns null for an unknown name, and a name with no assembly
					// qualifier resolves only against the calling assembly and mscorlib. Any
					// exception, such as one from a malformed name, also yields null.
					return Type.GetType(this.dataRepeaterRowsComboBox.Text);
				}
				catch
				{
					return null;
				}
			}
		}
		#endregion

		#region Public methods
		public SelectDataRepeaterRowTemplateForm()
		{
			InitializeComponent();
		}

		#endregion

		#region Protected methods
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Private methods
		private void InitializeComponent()
		{
			this.selectDataRepeaterRowLabel = new System.Windows.Forms.Label();
			this.dataRepeaterRowsComboBox = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.dataRepeaterRowsLabel = new System.Windows.Forms.Label();
			this.notePanel = new System.Windows.Forms.Panel();
			this.noteLabel = new System.Windows.Forms.Label();
			this.notePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// selectDataRepeaterRowLabel
			// 
			this.selectDataRepeaterRowLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.selectDataRepeaterRowLabel.Location = new System.Drawing.Point(8, 16);
			this.selectDataRepeaterRowLabel.Name = "selectDataRepeaterRowLabel";
			this.selectDataRepeaterRowLabel.Size = new System.Drawing.Size(256, 16);
			this.selectDataRepeaterRowLabel.TabIndex = 0;
			this.selectDataRepeaterRowLabel.Text = "Select a DataRepeaterRow to use as a template:";
			// 
			// dataRepeaterRowsComboBox
			// 
			this.dataRepeaterRowsComboBox.Location = new System.Drawing.Point(120, 40);
			this.dataRepeaterRowsComboBox.Name = "dataRepeaterRowsComboBox";
			this.dataRepeaterRowsComboBox.Size = new System.Drawing.Size(416, 21);
			this.dataRepeaterRowsComboBox.TabIndex = 1;
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(376, 80);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(456, 80);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// dataRepeaterRowsLabel
			// 
			this.dataRepeaterRowsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.dataRepeaterRowsLabel.Location = new System.Drawing.Point(8, 43);
			this.dataRepeaterRowsLabel.Name = "dataRepeaterRowsLabel";
			this.dataRepeaterRowsLabel.Size = new System.Drawing.Size(112, 16);
			this.dataRepeaterRowsLabel.TabIndex = 4;
			this.dataRepeaterRowsLabel.Text = "&DataRepeaterRows:";
			// 
			// notePanel
			// 
			this.notePanel.BackColor = Color.LightYellow;
			this.notePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.notePanel.Controls.Add(this.noteLabel);
			this.notePanel.Location = new System.Drawing.Point(8, 112);
			this.notePanel.Name = "notePanel";
			this.notePanel.Size = new System.Drawing.Size(528, 48);
			this.notePanel.TabIndex = 5;
			this.notePanel.Visible = false;
			// 
			// noteLabel
			// 
			this.noteLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.noteLabel.Location = new System.Drawing.Point(8, 8);
			this.noteLabel.Name = "noteLabel";
			this.noteLabel.Size = new System.Drawing.Size(512, 32);
			this.noteLabel.TabIndex = 0;
			this.noteLabel.Text = "No DataRepeaterRows were found in the current project. To create a DataRepeaterRo" +
				"w, add an Inherited UserControl to the project and select DataRepeaterRow as the" +
				" base class.";
			// 
			// SelectDataRepeaterRowTemplateForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(546, 168);
			this.Controls.Add(this.notePanel);
			this.Controls.Add(this.dataRepeaterRowsLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.dataRepeaterRowsComboBox);
			this.Controls.Add(this.selectDataRepeaterRowLabel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectDataRepeaterRowTemplateForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select DataRepeaterRow Template";
			this.Load += new System.EventHandler(this.SelectDataRepeaterRowTemplateForm_Load);
			this.notePanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// A typed entry that is not in the list is accepted only if it resolves and
			// constructs. Otherwise the error message is shown and the dialog stays open.
			if (!this.dataRepeaterRowsComboBox.Items.Contains(this.dataRepeaterRowsComboBox.Text))
			{
				Type type = null;
				try
				{
					type = Type.GetType(this.dataRepeaterRowsComboBox.Text);
					// The instance is discarded and serves only as a check. If the type is null
					// this call throws, so the catch reports the raw combo text.
					Activator.CreateInstance(type);
					this.DialogResult = DialogResult.OK;
				}
				catch
				{
					string typeName = null;
					if (type != null)
					{
						typeName = type.FullName;
					}
					else
					{
						typeName = this.dataRepeaterRowsComboBox.Text;
					}
					string errorMessage = string.Format("Unable to create an instance of {0}.\r\nPlease make sure that the type exists and that the class has a parameterless public constructor.", typeName);
					MessageBox.Show(errorMessage, "Select DataRepeaterRow Template", MessageBoxButtons.OK, MessageBoxIcon.Error);

				}
			}
			else
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		private void SelectDataRepeaterRowTemplateForm_Load(object sender, EventArgs e)
		{
			if (this.dataRepeaterRowsComboBox.Text.Length > 0)
			{
				// Shrinks the form by the strip that holds the hidden note: the client height of
				// 168 minus the panel's top at 112 is 56.
				this.Height -= 56;
			}
			else
			{
				this.notePanel.Visible = true;
			}
		}
		#endregion
	}
}
