/*
 * The example's row template for the DataRepeater: one person per row, each child control tied to
 * a column of the people table through MappingName.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI.Example
{
	public class PersonRow : DataRepeaterRow
	{
		private TextBox nameTextBox;
		private CheckBox activeCheckBox;
		private ComboBox kindComboBox;
		private DateTimePicker bornDateTimePicker;

		public PersonRow()
		{
			InitializeComponent();
			// Set after InitializeComponent has given the combo box DisplayMember "Name" and
			// ValueMember "Id", so each kind shows its Name and yields its Id as value.
			this.kindComboBox.DataSource = MainForm.Kinds();
		}

		private void InitializeComponent()
		{
			this.nameTextBox = new TextBox();
			this.activeCheckBox = new CheckBox();
			this.kindComboBox = new ComboBox();
			this.bornDateTimePicker = new DateTimePicker();
			this.SuspendLayout();
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new Point(40, 8);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new Size(150, 20);
			this.SetMappingName(this.nameTextBox, "Name");
			// 
			// activeCheckBox
			// 
			this.activeCheckBox.Location = new Point(200, 8);
			this.activeCheckBox.Name = "activeCheckBox";
			this.activeCheckBox.Text = "Active";
			this.SetMappingName(this.activeCheckBox, "Active");
			// 
			// kindComboBox
			// 
			this.kindComboBox.DisplayMember = "Name";
			this.kindComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.kindComboBox.Location = new Point(40, 36);
			this.kindComboBox.Name = "kindComboBox";
			this.kindComboBox.Size = new Size(150, 21);
			this.kindComboBox.ValueMember = "Id";
			this.SetMappingName(this.kindComboBox, "Kind");
			// 
			// bornDateTimePicker
			// 
			this.bornDateTimePicker.Location = new Point(200, 36);
			this.bornDateTimePicker.Name = "bornDateTimePicker";
			this.bornDateTimePicker.Size = new Size(200, 20);
			this.SetMappingName(this.bornDateTimePicker, "Born");
			// 
			// PersonRow
			// 
			this.AutoSize = true;
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.activeCheckBox);
			this.Controls.Add(this.kindComboBox);
			this.Controls.Add(this.bornDateTimePicker);
			this.Name = "PersonRow";
			this.Size = new Size(420, 72);
			this.ResumeLayout(false);
		}
	}
}
