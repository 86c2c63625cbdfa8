/*
 * Event data for a sort request that carries the column index to sort by. Because it is a
 * CancelEventArgs, a handler can set Cancel to stop the sort.
 */
using System.ComponentModel;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Provides data for DataRepeater's Sort event.
	/// </summary>
	internal class SortEventArgs : CancelEventArgs
	{
		#region Private..
		private int columnIndex;
		#endregion
		
		#region Public..
		public int ColumnIndex
		{
			get
			{
				return this.columnIndex;
			}
			set
			{
				this.columnIndex = value;
			}
		}
		#endregion
	}
}
