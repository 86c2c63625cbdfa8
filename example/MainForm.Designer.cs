/*
 * The example window's layout, as the Windows Forms designer writes it.
 */
namespace LanteRia.Components.WindowsUI.Example
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components = null;
		private LanteRia.Components.WindowsUI.ThemedTabControl mainThemedTabControl;
		private LanteRia.Components.WindowsUI.ThemedTabPage themedTabPage;
		private LanteRia.Components.WindowsUI.ThemedTabPage entryTabPage;
		private LanteRia.Components.WindowsUI.ThemedTabPage listsTabPage;
		private LanteRia.Components.WindowsUI.ThemedTabPage repeaterTabPage;
		private LanteRia.Components.WindowsUI.ThemedTabPage designTabPage;
		private LanteRia.Components.WindowsUI.ThemedButton okThemedButton;
		private LanteRia.Components.WindowsUI.ThemedButton optionsThemedButton;
		private LanteRia.Components.WindowsUI.ThemedButton saveThemedButton;
		private LanteRia.Components.WindowsUI.ThemedCheckBox agreeThemedCheckBox;
		private LanteRia.Components.WindowsUI.ThemedGroupBox optionsThemedGroupBox;
		private LanteRia.Components.WindowsUI.ThemedLabel sizeThemedLabel;
		private LanteRia.Components.WindowsUI.ThemedCheckBox boldThemedCheckBox;
		private LanteRia.Components.WindowsUI.ThemedLinkLabel helpThemedLinkLabel;
		private LanteRia.Components.WindowsUI.ThemedLabel titleThemedLabel;
		private LanteRia.Components.WindowsUI.ThemedPanel themedPanel;
		private LanteRia.Components.WindowsUI.ThemedLabel panelThemedLabel;
		private LanteRia.Components.WindowsUI.ThemedUserControl themedUserControl;
		private LanteRia.Components.WindowsUI.ThemedLabel userControlThemedLabel;
		private LanteRia.Components.WindowsUI.TipLabel tipLabel;
		private LanteRia.Components.WindowsUI.Line line;
		private LanteRia.Components.WindowsUI.Line diagonalLine;
		private System.Windows.Forms.Label amountLabel;
		private LanteRia.Components.WindowsUI.NumberBox amountNumberBox;
		private System.Windows.Forms.Label quantityLabel;
		private LanteRia.Components.WindowsUI.ThemedNumericUpDown quantityThemedNumericUpDown;
		private LanteRia.Components.WindowsUI.ColorPicker colorPicker;
		private System.Windows.Forms.Panel colorPanel;
		private LanteRia.Components.WindowsUI.ExtendedComboBox fruitComboBox;
		private LanteRia.Components.WindowsUI.ExtendedComboBox peopleComboBox;
		private LanteRia.Components.WindowsUI.ExtendedDateTimePicker bornDateTimePicker;
		private LanteRia.Components.WindowsUI.DataNavigator dataNavigator;
		private LanteRia.Components.WindowsUI.ExtendedListView peopleListView;
		private LanteRia.Components.WindowsUI.ExtendedColumnHeader nameColumnHeader;
		private LanteRia.Components.WindowsUI.ExtendedColumnHeader bornColumnHeader;
		private LanteRia.Components.WindowsUI.ExtendedColumnHeader salaryColumnHeader;
		private LanteRia.Components.WindowsUI.ExtendedListView fruitsListView;
		private System.Windows.Forms.DataGrid peopleDataGrid;
		private LanteRia.Components.WindowsUI.ExtendedDataGridTableStyle peopleTableStyle;
		private System.Windows.Forms.DataGridTextBoxColumn nameGridColumn;
		private LanteRia.Components.WindowsUI.ExtendedDataGridImageColumn kindImageColumn;
		private LanteRia.Components.WindowsUI.DataRepeater dataRepeater;
		private LanteRia.Components.WindowsUI.ThemedButton selectTemplateThemedButton;
		private System.Windows.Forms.PropertyGrid tableStylePropertyGrid;
		private System.Windows.Forms.ImageList swatches;
		private LanteRia.Components.WindowsUI.BalloonToolTip balloonToolTip;
		private LanteRia.Components.WindowsUI.ControlMnemonicProvider mnemonicProvider;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainThemedTabControl = new LanteRia.Components.WindowsUI.ThemedTabControl();
			this.themedTabPage = new LanteRia.Components.WindowsUI.ThemedTabPage();
			this.entryTabPage = new LanteRia.Components.WindowsUI.ThemedTabPage();
			this.listsTabPage = new LanteRia.Components.WindowsUI.ThemedTabPage();
			this.repeaterTabPage = new LanteRia.Components.WindowsUI.ThemedTabPage();
			this.designTabPage = new LanteRia.Components.WindowsUI.ThemedTabPage();
			this.okThemedButton = new LanteRia.Components.WindowsUI.ThemedButton();
			this.optionsThemedButton = new LanteRia.Components.WindowsUI.ThemedButton();
			this.saveThemedButton = new LanteRia.Components.WindowsUI.ThemedButton();
			this.agreeThemedCheckBox = new LanteRia.Components.WindowsUI.ThemedCheckBox();
			this.optionsThemedGroupBox = new LanteRia.Components.WindowsUI.ThemedGroupBox();
			this.sizeThemedLabel = new LanteRia.Components.WindowsUI.ThemedLabel();
			this.boldThemedCheckBox = new LanteRia.Components.WindowsUI.ThemedCheckBox();
			this.helpThemedLinkLabel = new LanteRia.Components.WindowsUI.ThemedLinkLabel();
			this.titleThemedLabel = new LanteRia.Components.WindowsUI.ThemedLabel();
			this.themedPanel = new LanteRia.Components.WindowsUI.ThemedPanel();
			this.panelThemedLabel = new LanteRia.Components.WindowsUI.ThemedLabel();
			this.themedUserControl = new LanteRia.Components.WindowsUI.ThemedUserControl();
			this.userControlThemedLabel = new LanteRia.Components.WindowsUI.ThemedLabel();
			this.tipLabel = new LanteRia.Components.WindowsUI.TipLabel();
			this.line = new LanteRia.Components.WindowsUI.Line();
			this.diagonalLine = new LanteRia.Components.WindowsUI.Line();
			this.amountLabel = new System.Windows.Forms.Label();
			this.amountNumberBox = new LanteRia.Components.WindowsUI.NumberBox();
			this.quantityLabel = new System.Windows.Forms.Label();
			this.quantityThemedNumericUpDown = new LanteRia.Components.WindowsUI.ThemedNumericUpDown();
			this.colorPicker = new LanteRia.Components.WindowsUI.ColorPicker();
			this.colorPanel = new System.Windows.Forms.Panel();
			this.fruitComboBox = new LanteRia.Components.WindowsUI.ExtendedComboBox();
			this.peopleComboBox = new LanteRia.Components.WindowsUI.ExtendedComboBox();
			this.bornDateTimePicker = new LanteRia.Components.WindowsUI.ExtendedDateTimePicker();
			this.dataNavigator = new LanteRia.Components.WindowsUI.DataNavigator();
			this.peopleListView = new LanteRia.Components.WindowsUI.ExtendedListView();
			this.nameColumnHeader = new LanteRia.Components.WindowsUI.ExtendedColumnHeader();
			this.bornColumnHeader = new LanteRia.Components.WindowsUI.ExtendedColumnHeader();
			this.salaryColumnHeader = new LanteRia.Components.WindowsUI.ExtendedColumnHeader();
			this.fruitsListView = new LanteRia.Components.WindowsUI.ExtendedListView();
			this.peopleDataGrid = new System.Windows.Forms.DataGrid();
			this.peopleTableStyle = new LanteRia.Components.WindowsUI.ExtendedDataGridTableStyle();
			this.nameGridColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.kindImageColumn = new LanteRia.Components.WindowsUI.ExtendedDataGridImageColumn();
			this.dataRepeater = new LanteRia.Components.WindowsUI.DataRepeater();
			this.selectTemplateThemedButton = new LanteRia.Components.WindowsUI.ThemedButton();
			this.tableStylePropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.swatches = new System.Windows.Forms.ImageList(this.components);
			this.balloonToolTip = new LanteRia.Components.WindowsUI.BalloonToolTip(this.components);
			this.mnemonicProvider = new LanteRia.Components.WindowsUI.ControlMnemonicProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.mnemonicProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.peopleDataGrid)).BeginInit();
			this.mainThemedTabControl.SuspendLayout();
			this.optionsThemedGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainThemedTabControl
			// 
			this.mainThemedTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainThemedTabControl.ImageList = this.swatches;
			this.mainThemedTabControl.Location = new System.Drawing.Point(0, 0);
			this.mainThemedTabControl.Name = "mainThemedTabControl";
			this.mainThemedTabControl.Size = new System.Drawing.Size(620, 360);
			this.mainThemedTabControl.TabPages.Add(this.themedTabPage);
			this.mainThemedTabControl.TabPages.Add(this.entryTabPage);
			this.mainThemedTabControl.TabPages.Add(this.listsTabPage);
			this.mainThemedTabControl.TabPages.Add(this.repeaterTabPage);
			this.mainThemedTabControl.TabPages.Add(this.designTabPage);
			// 
			// themedTabPage
			// 
			this.themedTabPage.Controls.Add(this.okThemedButton);
			this.themedTabPage.Controls.Add(this.optionsThemedButton);
			this.themedTabPage.Controls.Add(this.saveThemedButton);
			this.themedTabPage.Controls.Add(this.agreeThemedCheckBox);
			this.themedTabPage.Controls.Add(this.optionsThemedGroupBox);
			this.themedTabPage.Controls.Add(this.titleThemedLabel);
			this.themedTabPage.Controls.Add(this.themedPanel);
			this.themedTabPage.Controls.Add(this.themedUserControl);
			this.themedTabPage.Controls.Add(this.tipLabel);
			this.themedTabPage.Controls.Add(this.line);
			this.themedTabPage.Controls.Add(this.diagonalLine);
			this.themedTabPage.ImageIndex = 0;
			this.themedTabPage.Name = "themedTabPage";
			this.themedTabPage.Location = new System.Drawing.Point(4, 22);
			this.themedTabPage.Size = new System.Drawing.Size(612, 334);
			this.themedTabPage.Text = "Themed";
			// 
			// okThemedButton
			// 
			this.okThemedButton.Location = new System.Drawing.Point(16, 16);
			this.okThemedButton.Name = "okThemedButton";
			this.okThemedButton.Size = new System.Drawing.Size(90, 26);
			this.okThemedButton.TabIndex = 0;
			this.okThemedButton.Text = "OK";
			this.okThemedButton.Click += new System.EventHandler(this.okThemedButton_Click);
			// 
			// optionsThemedButton
			// 
			this.optionsThemedButton.IsDropDown = true;
			this.optionsThemedButton.Location = new System.Drawing.Point(116, 16);
			this.optionsThemedButton.Name = "optionsThemedButton";
			this.optionsThemedButton.Size = new System.Drawing.Size(90, 26);
			this.optionsThemedButton.TabIndex = 1;
			this.optionsThemedButton.Text = "Options";
			this.optionsThemedButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// saveThemedButton
			// 
			this.saveThemedButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.saveThemedButton.Location = new System.Drawing.Point(216, 16);
			this.saveThemedButton.Name = "saveThemedButton";
			this.saveThemedButton.Size = new System.Drawing.Size(90, 26);
			this.saveThemedButton.TabIndex = 2;
			this.saveThemedButton.Text = "Save";
			this.balloonToolTip.SetToolTip(this.saveThemedButton, "Saves the people.");
			// 
			// agreeThemedCheckBox
			// 
			this.agreeThemedCheckBox.Checked = true;
			this.agreeThemedCheckBox.Location = new System.Drawing.Point(16, 56);
			this.agreeThemedCheckBox.Name = "agreeThemedCheckBox";
			this.agreeThemedCheckBox.Size = new System.Drawing.Size(140, 20);
			this.agreeThemedCheckBox.TabIndex = 3;
			this.agreeThemedCheckBox.Text = "Remember me";
			// 
			// optionsThemedGroupBox
			// 
			this.optionsThemedGroupBox.Controls.Add(this.sizeThemedLabel);
			this.optionsThemedGroupBox.Controls.Add(this.boldThemedCheckBox);
			this.optionsThemedGroupBox.Controls.Add(this.helpThemedLinkLabel);
			this.optionsThemedGroupBox.Location = new System.Drawing.Point(16, 88);
			this.optionsThemedGroupBox.Name = "optionsThemedGroupBox";
			this.optionsThemedGroupBox.Size = new System.Drawing.Size(200, 100);
			this.optionsThemedGroupBox.TabIndex = 4;
			this.optionsThemedGroupBox.Text = "Text";
			// 
			// sizeThemedLabel
			// 
			this.sizeThemedLabel.Location = new System.Drawing.Point(12, 24);
			this.sizeThemedLabel.Name = "sizeThemedLabel";
			this.sizeThemedLabel.Size = new System.Drawing.Size(170, 18);
			this.sizeThemedLabel.TabIndex = 0;
			this.sizeThemedLabel.Text = "Size: medium";
			// 
			// boldThemedCheckBox
			// 
			this.boldThemedCheckBox.Location = new System.Drawing.Point(12, 46);
			this.boldThemedCheckBox.Name = "boldThemedCheckBox";
			this.boldThemedCheckBox.Size = new System.Drawing.Size(100, 20);
			this.boldThemedCheckBox.TabIndex = 1;
			this.boldThemedCheckBox.Text = "Bold";
			// 
			// helpThemedLinkLabel
			// 
			this.helpThemedLinkLabel.Location = new System.Drawing.Point(12, 72);
			this.helpThemedLinkLabel.Name = "helpThemedLinkLabel";
			this.helpThemedLinkLabel.Size = new System.Drawing.Size(100, 18);
			this.helpThemedLinkLabel.TabIndex = 2;
			this.helpThemedLinkLabel.TabStop = true;
			this.helpThemedLinkLabel.Text = "More help";
			this.balloonToolTip.SetToolTip(this.helpThemedLinkLabel, "Opens the help.");
			// 
			// titleThemedLabel
			// 
			this.titleThemedLabel.Location = new System.Drawing.Point(240, 60);
			this.titleThemedLabel.Name = "titleThemedLabel";
			this.titleThemedLabel.Size = new System.Drawing.Size(260, 18);
			this.titleThemedLabel.TabIndex = 5;
			this.titleThemedLabel.Text = "Themed labels draw over their parent.";
			// 
			// themedPanel
			// 
			this.themedPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.themedPanel.Controls.Add(this.panelThemedLabel);
			this.themedPanel.Location = new System.Drawing.Point(240, 88);
			this.themedPanel.Name = "themedPanel";
			this.themedPanel.Size = new System.Drawing.Size(150, 46);
			this.themedPanel.TabIndex = 6;
			// 
			// panelThemedLabel
			// 
			this.panelThemedLabel.Location = new System.Drawing.Point(8, 12);
			this.panelThemedLabel.Name = "panelThemedLabel";
			this.panelThemedLabel.Size = new System.Drawing.Size(130, 18);
			this.panelThemedLabel.Text = "In a themed panel";
			// 
			// themedUserControl
			// 
			this.themedUserControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.themedUserControl.Controls.Add(this.userControlThemedLabel);
			this.themedUserControl.Location = new System.Drawing.Point(400, 88);
			this.themedUserControl.Name = "themedUserControl";
			this.themedUserControl.Size = new System.Drawing.Size(180, 46);
			this.themedUserControl.TabIndex = 7;
			// 
			// userControlThemedLabel
			// 
			this.userControlThemedLabel.Location = new System.Drawing.Point(8, 12);
			this.userControlThemedLabel.Name = "userControlThemedLabel";
			this.userControlThemedLabel.Size = new System.Drawing.Size(160, 18);
			this.userControlThemedLabel.Text = "In a themed user control";
			// 
			// tipLabel
			// 
			this.tipLabel.ImageType = LanteRia.Components.WindowsUI.TipLabelImageType.Warning;
			this.tipLabel.Location = new System.Drawing.Point(240, 148);
			this.tipLabel.Name = "tipLabel";
			this.tipLabel.Size = new System.Drawing.Size(260, 40);
			this.tipLabel.TabIndex = 8;
			this.tipLabel.Text = "Changes are kept until you close.";
			// 
			// line
			// 
			this.line.Draw3D = true;
			this.line.Location = new System.Drawing.Point(16, 204);
			this.line.Name = "line";
			this.line.Size = new System.Drawing.Size(560, 2);
			// 
			// diagonalLine
			// 
			this.diagonalLine.Flip = true;
			this.diagonalLine.LineWidth = 2;
			this.diagonalLine.Location = new System.Drawing.Point(16, 220);
			this.diagonalLine.Name = "diagonalLine";
			this.diagonalLine.Size = new System.Drawing.Size(560, 60);
			// 
			// entryTabPage
			// 
			this.entryTabPage.Controls.Add(this.amountLabel);
			this.entryTabPage.Controls.Add(this.amountNumberBox);
			this.entryTabPage.Controls.Add(this.quantityLabel);
			this.entryTabPage.Controls.Add(this.quantityThemedNumericUpDown);
			this.entryTabPage.Controls.Add(this.colorPicker);
			this.entryTabPage.Controls.Add(this.colorPanel);
			this.entryTabPage.Controls.Add(this.fruitComboBox);
			this.entryTabPage.Controls.Add(this.peopleComboBox);
			this.entryTabPage.Controls.Add(this.bornDateTimePicker);
			this.entryTabPage.Controls.Add(this.dataNavigator);
			this.entryTabPage.ImageIndex = 1;
			this.entryTabPage.Name = "entryTabPage";
			this.entryTabPage.Location = new System.Drawing.Point(4, 22);
			this.entryTabPage.Size = new System.Drawing.Size(612, 334);
			this.entryTabPage.Text = "Entry";
			// 
			// amountLabel
			// 
			this.amountLabel.Location = new System.Drawing.Point(16, 19);
			this.amountLabel.Name = "amountLabel";
			this.amountLabel.Size = new System.Drawing.Size(80, 16);
			this.amountLabel.TabIndex = 0;
			this.amountLabel.Text = "Amount:";
			// 
			// amountNumberBox
			// 
			this.amountNumberBox.AllowDecimalSeparator = true;
			this.amountNumberBox.AllowGroupSeparator = true;
			this.amountNumberBox.AllowNegativeSign = true;
			this.amountNumberBox.Format = "N2";
			this.amountNumberBox.Location = new System.Drawing.Point(100, 16);
			this.amountNumberBox.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
			this.amountNumberBox.Minimum = new decimal(new int[] { 1000000, 0, 0, -2147483648 });
			this.amountNumberBox.Name = "amountNumberBox";
			this.amountNumberBox.Size = new System.Drawing.Size(120, 20);
			this.amountNumberBox.TabIndex = 1;
			this.balloonToolTip.SetToolTip(this.amountNumberBox, "Digits, a sign and one decimal point.");
			// 
			// quantityLabel
			// 
			this.quantityLabel.Location = new System.Drawing.Point(240, 19);
			this.quantityLabel.Name = "quantityLabel";
			this.quantityLabel.Size = new System.Drawing.Size(70, 16);
			this.quantityLabel.TabIndex = 2;
			this.quantityLabel.Text = "Quantity:";
			// 
			// quantityThemedNumericUpDown
			// 
			this.quantityThemedNumericUpDown.DecimalPlaces = 1;
			this.quantityThemedNumericUpDown.Location = new System.Drawing.Point(320, 16);
			this.quantityThemedNumericUpDown.Name = "quantityThemedNumericUpDown";
			this.quantityThemedNumericUpDown.Size = new System.Drawing.Size(80, 20);
			this.quantityThemedNumericUpDown.TabIndex = 3;
			// 
			// colorPicker
			// 
			this.colorPicker.Location = new System.Drawing.Point(16, 52);
			this.colorPicker.Name = "colorPicker";
			this.colorPicker.Size = new System.Drawing.Size(204, 21);
			this.colorPicker.TabIndex = 4;
			this.colorPicker.SelectedIndexChanged += new System.EventHandler(this.colorPicker_SelectedIndexChanged);
			// 
			// colorPanel
			// 
			this.colorPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.colorPanel.Location = new System.Drawing.Point(240, 52);
			this.colorPanel.Name = "colorPanel";
			this.colorPanel.Size = new System.Drawing.Size(40, 21);
			this.colorPanel.TabIndex = 5;
			// 
			// fruitComboBox
			// 
			this.fruitComboBox.ExtendedComboBoxItems.Add(new LanteRia.Components.WindowsUI.ExtendedComboBoxItem());
			this.fruitComboBox.ExtendedComboBoxItems[0].ImageIndex = 0;
			this.fruitComboBox.ExtendedComboBoxItems[0].Text = "Apple";
			this.fruitComboBox.ExtendedComboBoxItems.Add(new LanteRia.Components.WindowsUI.ExtendedComboBoxItem());
			this.fruitComboBox.ExtendedComboBoxItems[1].ImageIndex = 1;
			this.fruitComboBox.ExtendedComboBoxItems[1].Text = "Banana";
			this.fruitComboBox.ExtendedComboBoxItems.Add(new LanteRia.Components.WindowsUI.ExtendedComboBoxItem());
			this.fruitComboBox.ExtendedComboBoxItems[2].Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.fruitComboBox.ExtendedComboBoxItems[2].ImageIndex = 2;
			this.fruitComboBox.ExtendedComboBoxItems[2].Text = "Cherry";
			this.fruitComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fruitComboBox.ImageList = this.swatches;
			this.fruitComboBox.Location = new System.Drawing.Point(16, 88);
			this.fruitComboBox.Name = "fruitComboBox";
			this.fruitComboBox.Size = new System.Drawing.Size(204, 21);
			this.fruitComboBox.TabIndex = 6;
			// 
			// peopleComboBox
			// 
			this.peopleComboBox.DisplayMember = "Name";
			this.peopleComboBox.IsAutoComplete = true;
			this.peopleComboBox.Location = new System.Drawing.Point(240, 88);
			this.peopleComboBox.Name = "peopleComboBox";
			this.peopleComboBox.Size = new System.Drawing.Size(160, 21);
			this.peopleComboBox.TabIndex = 7;
			this.peopleComboBox.ValueMember = "Id";
			// 
			// bornDateTimePicker
			// 
			this.bornDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.bornDateTimePicker.Location = new System.Drawing.Point(420, 88);
			this.bornDateTimePicker.Name = "bornDateTimePicker";
			this.bornDateTimePicker.ShowCheckBox = true;
			this.bornDateTimePicker.Size = new System.Drawing.Size(140, 20);
			this.bornDateTimePicker.TabIndex = 8;
			// 
			// dataNavigator
			// 
			this.dataNavigator.Location = new System.Drawing.Point(16, 128);
			this.dataNavigator.Name = "dataNavigator";
			this.dataNavigator.TabIndex = 9;
			// 
			// listsTabPage
			// 
			this.listsTabPage.Controls.Add(this.peopleListView);
			this.listsTabPage.Controls.Add(this.fruitsListView);
			this.listsTabPage.Controls.Add(this.peopleDataGrid);
			this.listsTabPage.ImageIndex = 2;
			this.listsTabPage.Name = "listsTabPage";
			this.listsTabPage.Location = new System.Drawing.Point(4, 22);
			this.listsTabPage.Size = new System.Drawing.Size(612, 334);
			this.listsTabPage.Text = "Lists";
			// 
			// peopleListView
			// 
			this.peopleListView.Columns.Add(this.nameColumnHeader);
			this.peopleListView.Columns.Add(this.bornColumnHeader);
			this.peopleListView.Columns.Add(this.salaryColumnHeader);
			this.peopleListView.EmptyText = "No people.";
			this.peopleListView.FullRowSelect = true;
			this.peopleListView.Location = new System.Drawing.Point(8, 8);
			this.peopleListView.Name = "peopleListView";
			this.peopleListView.Size = new System.Drawing.Size(330, 140);
			this.peopleListView.TabIndex = 0;
			this.peopleListView.ValueMember = "Id";
			// 
			// nameColumnHeader
			// 
			this.nameColumnHeader.MappingName = "Name";
			this.nameColumnHeader.Text = "Name";
			this.nameColumnHeader.Width = 100;
			// 
			// bornColumnHeader
			// 
			this.bornColumnHeader.Format = "d";
			this.bornColumnHeader.MappingName = "Born";
			this.bornColumnHeader.Text = "Born";
			this.bornColumnHeader.Width = 100;
			// 
			// salaryColumnHeader
			// 
			this.salaryColumnHeader.Format = "N2";
			this.salaryColumnHeader.MappingName = "Salary";
			this.salaryColumnHeader.Text = "Salary";
			this.salaryColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.salaryColumnHeader.Width = 100;
			// 
			// fruitsListView
			// 
			this.fruitsListView.AutoGenerateColumns = true;
			this.fruitsListView.AutoSizeColumns = true;
			this.fruitsListView.Location = new System.Drawing.Point(346, 8);
			this.fruitsListView.Name = "fruitsListView";
			this.fruitsListView.Size = new System.Drawing.Size(240, 140);
			this.fruitsListView.SmallImageList = this.swatches;
			this.fruitsListView.TabIndex = 1;
			this.fruitsListView.ValueMember = "Id";
			// 
			// peopleDataGrid
			// 
			this.peopleDataGrid.DataMember = "";
			this.peopleDataGrid.Location = new System.Drawing.Point(8, 156);
			this.peopleDataGrid.Name = "peopleDataGrid";
			this.peopleDataGrid.Size = new System.Drawing.Size(578, 150);
			this.peopleDataGrid.TabIndex = 2;
			this.peopleDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] { this.peopleTableStyle });
			// 
			// peopleTableStyle
			// 
			this.peopleTableStyle.DataGrid = this.peopleDataGrid;
			this.peopleTableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] { this.nameGridColumn, this.kindImageColumn });
			this.peopleTableStyle.MappingName = "People";
			// 
			// nameGridColumn
			// 
			this.nameGridColumn.HeaderText = "Name";
			this.nameGridColumn.MappingName = "Name";
			this.nameGridColumn.Width = 120;
			// 
			// kindImageColumn
			// 
			this.kindImageColumn.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.kindImageColumn.HeaderText = "Kind";
			this.kindImageColumn.ImageList = this.swatches;
			this.kindImageColumn.MappingName = "Kind";
			this.kindImageColumn.Width = 50;
			// 
			// repeaterTabPage
			// 
			this.repeaterTabPage.Controls.Add(this.dataRepeater);
			this.repeaterTabPage.Name = "repeaterTabPage";
			this.repeaterTabPage.Location = new System.Drawing.Point(4, 22);
			this.repeaterTabPage.Size = new System.Drawing.Size(612, 334);
			this.repeaterTabPage.Text = "Repeater";
			// 
			// dataRepeater
			// 
			this.dataRepeater.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataRepeater.Location = new System.Drawing.Point(0, 0);
			this.dataRepeater.Name = "dataRepeater";
			this.dataRepeater.Size = new System.Drawing.Size(612, 334);
			this.dataRepeater.TabIndex = 0;
			// 
			// designTabPage
			// 
			this.designTabPage.Controls.Add(this.selectTemplateThemedButton);
			this.designTabPage.Controls.Add(this.tableStylePropertyGrid);
			this.designTabPage.Name = "designTabPage";
			this.designTabPage.Location = new System.Drawing.Point(4, 22);
			this.designTabPage.Size = new System.Drawing.Size(612, 334);
			this.designTabPage.Text = "Design time";
			// 
			// selectTemplateThemedButton
			// 
			this.selectTemplateThemedButton.Location = new System.Drawing.Point(16, 16);
			this.selectTemplateThemedButton.Name = "selectTemplateThemedButton";
			this.selectTemplateThemedButton.Size = new System.Drawing.Size(200, 26);
			this.selectTemplateThemedButton.TabIndex = 0;
			this.selectTemplateThemedButton.Text = "DataRepeater designer...";
			this.selectTemplateThemedButton.Click += new System.EventHandler(this.selectTemplateThemedButton_Click);
			// 
			// tableStylePropertyGrid
			// 
			this.tableStylePropertyGrid.Location = new System.Drawing.Point(16, 56);
			this.tableStylePropertyGrid.Name = "tableStylePropertyGrid";
			this.tableStylePropertyGrid.SelectedObject = new LanteRia.Components.WindowsUI.ExtendedDataGridTableStyle();
			this.tableStylePropertyGrid.Size = new System.Drawing.Size(400, 240);
			this.tableStylePropertyGrid.TabIndex = 1;
			// 
			// swatches
			// 
			this.swatches.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// MainForm
			// 
			this.AcceptButton = this.okThemedButton;
			this.mnemonicProvider.SetUseAutoMnemonics(this, true);
			this.ClientSize = new System.Drawing.Size(620, 360);
			this.Controls.Add(this.mainThemedTabControl);
			this.Name = "MainForm";
			this.Text = "LanteRia.Components.WindowsUI";
			((System.ComponentModel.ISupportInitialize)(this.mnemonicProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.peopleDataGrid)).EndInit();
			this.mainThemedTabControl.ResumeLayout(false);
			this.optionsThemedGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
