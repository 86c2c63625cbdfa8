/*
 * A typed list of ExtendedColumnHeaders that raises its Invalidate event after every insert,
 * remove, replace and clear, so that the owning ExtendedListView rebuilds its columns.
 */
using System;
using System.ComponentModel;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// The columns of an <see cref="LanteRia.Components.WindowsUI.ExtendedListView" />.
	/// </summary>
	[TypeConverterAttribute(typeof(CollectionConverter))]
	public class ExtendedColumnHeaderCollection : System.Collections.CollectionBase
	{
		public event EventHandler Invalidate
		{
			add  { invalidate += value; }
			remove { invalidate -= value; }
		}

		protected void OnInvalidate(EventArgs e)
		{
			if (this.invalidate != null)
			{
				invalidate(this, e);
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			this.OnInvalidate(EventArgs.Empty);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			this.OnInvalidate(EventArgs.Empty);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			this.OnInvalidate(EventArgs.Empty);
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			this.OnInvalidate(EventArgs.Empty);
		}

		public int Add(ExtendedColumnHeader value) 
		{
			return List.Add(value);
		}

		public ExtendedColumnHeader this[int index]
		{
			get { return List[index] as ExtendedColumnHeader; } 
		}

		#region Event Handling/Notification

		event EventHandler invalidate;

		#endregion
	}
}
