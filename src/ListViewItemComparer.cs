/*
 * Orders ListView rows by one ExtendedColumnHeader. For descending order the two rows are swapped
 * before comparing. For an unbound ExtendedListView it compares subitem text, trying
 * currency-style decimals first when GuessDataTypes is set. For a bound list it reads the column's
 * MappingName from each row's Tag and compares the raw values, falling back to text.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	public class ListViewItemComparer : IComparer
    {
		private ExtendedColumnHeader column;
		private SortOrder sortOrder;
	
		/// <summary>
		/// The column must belong to an ExtendedListView, because Compare casts its ListView to
		/// one.
		/// </summary>
		public ListViewItemComparer(ExtendedColumnHeader column, SortOrder sortOrder)
		{
			this.column = column;
			this.sortOrder = sortOrder;
		}

		public int Compare(object x, object y) 
		{
			ListViewItem lvix, lviy;
			ListViewItem.ListViewSubItem lvisubix, lvisubiy;

			// Only Ascending keeps the given order; any other value, None included, swaps x and y.
			if (sortOrder == SortOrder.Ascending)
			{
				lvix = (ListViewItem)x;
				lviy = (ListViewItem)y;
				// The column's index picks the subitem, so every row needs at least that many
				// subitems.
				lvisubix = lvix.SubItems[column.Index];
				lvisubiy = lviy.SubItems[column.Index];
			}
			else
			{
				lviy = (ListViewItem)x;
				lvix = (ListViewItem)y;
				lvisubiy = lviy.SubItems[column.Index];
				lvisubix = lvix.SubItems[column.Index];
			}

			ExtendedListView lvw = (ExtendedListView)column.ListView;

			if (lvw.DataSource == null)
			{
				if (lvw.GuessDataTypes == true)
				{
					// Matches an optional $, € or £ sign, then spaces, then a digit followed by
					// digits, separators and spaces.
					const string decimalPattern = @"^[\$€£]?\s*\d[\d\.(,\s*)]*$";
					const string booleanPattern = @"^(true|false)$";

					// check for decimal values
					if (Regex.IsMatch(lvisubix.Text, decimalPattern) && Regex.IsMatch(lvisubiy.Text, decimalPattern))
					{
						// "$1,200.50" against "$99" compares 1200.50 with 99 and sorts it after,
						// where plain text order would put it first.
						try
						{
							decimal d1 = Decimal.Parse(lvisubix.Text, System.Globalization.NumberStyles.Currency);
							decimal d2 = Decimal.Parse(lvisubiy.Text, System.Globalization.NumberStyles.Currency);

							return Decimal.Compare(d1, d2);
						}
						catch(FormatException)		{}
						catch(OverflowException)	{}
					}

					// check for boolean values
					if (Regex.IsMatch(lvisubix.Text.Trim(), booleanPattern, RegexOptions.IgnoreCase) && Regex.IsMatch(lvisubiy.Text.Trim(), booleanPattern, RegexOptions.IgnoreCase))
					{
						try
						{
							bool.Parse(lvisubix.Text);
							bool.Parse(lvisubiy.Text);
						}
						catch(FormatException){}
					}
				}
			
				// Culture-sensitive text comparison, also reached when parsing fails.
				return string.Compare(lvisubix.Text, lvisubiy.Text);
			}
			else
			{
				CurrencyManager cm = (CurrencyManager) lvw.BindingContext[lvw.DataSource, lvw.DataMember];

				object item1 = DataBindingHelpers.GetItemProperty(lvix.Tag, column.MappingName, cm);
				object item2 = DataBindingHelpers.GetItemProperty(lviy.Tag, column.MappingName, cm);

				// Raw values that are both IComparable are compared by Comparer.Default, so
				// numbers and dates sort by value.
				if (item1 is IComparable && item2 is IComparable)
					return Comparer.Default.Compare(item1, item2);

				// Otherwise the text comes from each row's own item, its Tag.
				string colText1 = DataBindingHelpers.GetItemText(lvix.Tag, column.MappingName, cm);
				string colText2 = DataBindingHelpers.GetItemText(lviy.Tag, column.MappingName, cm);

				return string.Compare(colText1, colText2);
			}
		}
    }
}
