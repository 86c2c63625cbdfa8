/*
 * A typed list of ExtendedComboBoxItems that raises its Invalidate event after every insert,
 * remove, replace and clear, so that the owning ExtendedComboBox copies the items into its Items.
 */
using System;
using System.ComponentModel;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// The items of an <see cref="LanteRia.Components.WindowsUI.ExtendedComboBox" />.
	/// </summary>
	[TypeConverterAttribute(typeof(CollectionConverter))]
	public class ExtendedComboBoxItemCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// The combo box that shows the items.
		/// </summary>
		private ExtendedComboBox owner;

		public ExtendedComboBoxItemCollection(ExtendedComboBox owner)
		{
			this.owner = owner;
		}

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

		public int Add(ExtendedComboBoxItem value) 
		{
			return List.Add(value);
		}

		public ExtendedComboBoxItem this[int index]
		{
			get { return List[index] as ExtendedComboBoxItem; } 
		}

		/// <summary>
		/// True when any item has a font of its own, which the combo box can only show by drawing
		/// the items itself.
		/// </summary>
		public bool ContainsFontDefinition()
		{
			foreach (ExtendedComboBoxItem item in this.InnerList)
			{
				if (item.Font != null)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the items in order, as ComboBox.ObjectCollection.AddRange takes them.
		/// </summary>
		public object[] ToArray()
		{
			return this.InnerList.ToArray();
		}

		#region Event Handling/Notification

		event EventHandler invalidate;

		#endregion
	}
}
