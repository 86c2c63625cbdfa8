/*
 * A list view column that names the property of the bound items it shows (MappingName) and an
 * optional format string for their values (Format), as ExtendedListView binds them.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// A column of an <see cref="LanteRia.Components.WindowsUI.ExtendedListView" />.
	/// </summary>
	public class ExtendedColumnHeader : ColumnHeader
	{
		private string mappingName;
		private string format;

		[Category("Data")]
		[DefaultValue(null)]
		[Description("The property of the data source items shown in the column.")]
		public string MappingName
		{
			get
			{
				return this.mappingName;
			}
			set
			{
				this.mappingName = value;
			}
		}

		[Category("Data")]
		[DefaultValue(null)]
		[Description("A string specifying the formatting of the values shown in the column.")]
		public string Format
		{
			get
			{
				return this.format;
			}
			set
			{
				this.format = value;
			}
		}
	}
}
