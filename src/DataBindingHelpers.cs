/*
 * Reads or writes a named property of a list item, matching the name case-insensitively. The name
 * is resolved through the CurrencyManager's item properties when one is given, and through
 * TypeDescriptor otherwise. ExtendedComboBox uses GetItemText to get a data-bound item's display
 * text for autocomplete.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

namespace  LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Summary description for DataBindingHelpers.
	/// </summary>
	internal class DataBindingHelpers
	{
		private DataBindingHelpers()
		{

		}

		/// <summary>
		/// An empty displayMember gives the item itself as text. A null item or a null property
		/// value gives an empty string.
		/// </summary>
		public static string GetItemText(object item, string displayMember, CurrencyManager currencyManager)
		{
			// Get the property's value if a member was specified
			item = GetItemProperty(item, displayMember, currencyManager);
			if (item == null)
				return string.Empty;
			return Convert.ToString(item, CultureInfo.CurrentCulture);
		}

		public static object GetItemProperty(object item, string field, CurrencyManager currencyManager)
		{
			if (item != null && field.Length > 0)
			{
				// Any exception from the lookup or the getter is swallowed, and the item is
				// returned unchanged, just as when no property matches.
				try
				{
					PropertyDescriptor p;
					if (currencyManager != null)
					{
						
							p = currencyManager.GetItemProperties().Find(field, true);
					}
					else
					{
							
						p = TypeDescriptor.GetProperties(item).Find(field, true);
					}

					if (p != null)
						item = p.GetValue(item);
				}
				catch{}
			}
			return item;
		}

		public static void SetItemProperty(object item, string field, object value, CurrencyManager currencyManager)
		{
			if (item != null && field.Length > 0)
			{
				try
				{
					PropertyDescriptor p;
					if (currencyManager != null)
					{
						p = currencyManager.GetItemProperties().Find(field, true);
					}
					else
					{
						p = TypeDescriptor.GetProperties(item).Find(field, true);
					}

					// When no property matches, p is null and the resulting exception is swallowed
					// like any other, so nothing is set.
					p.SetValue(item, value);
				}
				catch{}
			}
		}
	}
}
