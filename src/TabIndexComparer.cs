/*
 * Orders Controls by ascending TabIndex for IComparer-based sorts. A non-Control argument throws
 * InvalidCastException, and ties compare as 0, so Array.Sort may reorder them.
 */
#region Using Directives
using System;
using System.Collections;
using System.Windows.Forms;
#endregion

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Provides a mechanism to compare the TabIndex of two Controls.
	/// </summary>
	internal class TabIndexComparer : IComparer
	{
		#region IComparer..
		public int Compare(object x, object y)
		{
			Control first = (Control)x;
			Control second = (Control)y;
			return first.TabIndex.CompareTo(second.TabIndex);
		}
		#endregion
	}
}
