/*
 * A typed list of themed tab pages that raises its Invalidate event after every insert, remove,
 * replace and clear, so an owner can rebuild its own view of the pages. The typed methods forward
 * to the base list, which then calls the completion hooks overridden here.
 */
using System;
using System.ComponentModel;


namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Useful tools for building Windows Themed (XP only) user interfaces.
	/// </summary>
	[TypeConverterAttribute(typeof(CollectionConverter))]
	public class ThemedTabPageCollection : System.Collections.CollectionBase
	{
		public event EventHandler Invalidate
		{
			add  { invalidate += value; }
			remove { invalidate -= value; }
		}

		/// <summary>
		/// Raises nothing when no handler is attached.
		/// </summary>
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

		public int Add(ThemedTabPage value) 
		{
			return List.Add(value);
		}

		public void CopyTo(Array array, int index) 
		{
			InnerList.CopyTo(array, index);
		}
		public void CopyTo(ThemedTabPage[] array, int index) 
		{
			InnerList.CopyTo(array, index);
		}
		public void Remove(ThemedTabPage value) 
		{
			List.Remove(value);
		}
		public int IndexOf(ThemedTabPage value) 
		{
			return List.IndexOf(value);
		}
		public void Insert(int index, ThemedTabPage value) 
		{
			List.Insert(index, value);
		}
		public bool Contains(ThemedTabPage value)
		{
			return List.Contains(value);
		}
		/// <summary>
		/// Read only here; a replacement made through the base IList indexer still fires
		/// OnSetComplete.
		/// </summary>
		public ThemedTabPage this[int index]
		{
			// The as cast returns null rather than throwing when the slot holds another type.
			get { return List[index] as ThemedTabPage; } 
		}

		#region Event Handling/Notification

		/// <summary>
		/// Backing field for the public Invalidate event, which forwards add and remove to it.
		/// </summary>
		event EventHandler invalidate;

		#endregion
	}
}
