/*
 * The example window: makes its sample data (a people table and a list of fruits) and binds the
 * library's data controls to it. The people table is shared: the navigator, the grid, the bound
 * combo box and date picker and the repeater follow one current record, and the list view, which
 * has no current record, shows the same rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI.Example
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// A fruit of the sample list; ImageIndex picks its picture.
		/// </summary>
		public class Fruit
		{
			private int id;
			private string name;
			private decimal price;
			private int imageIndex;

			public Fruit(int id, string name, decimal price, int imageIndex)
			{
				this.id = id;
				this.name = name;
				this.price = price;
				this.imageIndex = imageIndex;
			}

			public int Id { get { return this.id; } }
			public string Name { get { return this.name; } }
			public decimal Price { get { return this.price; } }
			public int ImageIndex { get { return this.imageIndex; } }
		}

		private ExtendedDataTable people = new ExtendedDataTable("People");
		private BindingList<Fruit> fruits = new BindingList<Fruit>();

		public MainForm()
		{
			InitializeComponent();

			this.people.Columns.Add("Id", typeof(int));
			this.people.Columns.Add("Name", typeof(string));
			this.people.Columns.Add("Born", typeof(DateTime));
			this.people.Columns.Add("Kind", typeof(int));
			this.people.Columns.Add("Active", typeof(bool));
			this.people.Columns.Add("Salary", typeof(decimal));
			this.people.Rows.Add(1, "Ann", new DateTime(1980, 1, 2), 0, true, 3200m);
			this.people.Rows.Add(2, "Bob", DBNull.Value, 1, false, 2750.5m);
			this.people.Rows.Add(3, "Cid", new DateTime(2000, 5, 6), 2, true, 4100m);
			this.people.Rows.Add(4, "Dora", new DateTime(1975, 9, 30), 1, true, 3900.25m);
			this.fruits.Add(new Fruit(1, "Apple", 0.5m, 0));
			this.fruits.Add(new Fruit(2, "Banana", 0.25m, 1));
			this.fruits.Add(new Fruit(3, "Cherry", 3m, 2));

			this.swatches.Images.Add(Swatch(Color.Red));
			this.swatches.Images.Add(Swatch(Color.Gold));
			this.swatches.Images.Add(Swatch(Color.SeaGreen));
			this.saveThemedButton.Image = Swatch(Color.SteelBlue);

			this.peopleComboBox.DataSource = this.people;
			this.bornDateTimePicker.DataBindings.Add("DBValue", this.people, "Born");
			this.dataNavigator.CurrencyManager = (CurrencyManager)this.BindingContext[this.people];
			this.peopleListView.DataSource = this.people;
			this.fruitsListView.DataSource = this.fruits;
			// Mono's DataGrid takes no change of the current record before it has a window, and its
			// tab may not have been shown yet, so its window is made now.
			this.peopleDataGrid.Handle.ToString();
			this.peopleDataGrid.DataSource = this.people;
			this.dataRepeater.TemplateRow = typeof(PersonRow);
			this.dataRepeater.DataSource = this.people;
		}

		/// <summary>
		/// The kinds of person that the Kind column and the repeater's combo box take.
		/// </summary>
		public static DataTable Kinds()
		{
			DataTable kinds = new DataTable("Kinds");
			kinds.Columns.Add("Id", typeof(int));
			kinds.Columns.Add("Name", typeof(string));
			kinds.Rows.Add(0, "Friend");
			kinds.Rows.Add(1, "Colleague");
			kinds.Rows.Add(2, "Family");
			return kinds;
		}

		private static Bitmap Swatch(Color color)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.Transparent);
				graphics.FillEllipse(new SolidBrush(color), 1, 1, 14, 14);
			}
			return bitmap;
		}

		private void colorPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.colorPanel.BackColor = this.colorPicker.SelectedColor;
		}

		private void okThemedButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void selectTemplateThemedButton_Click(object sender, EventArgs e)
		{
			DesignTimeHost.SelectTemplate(this);
		}
	}
}
