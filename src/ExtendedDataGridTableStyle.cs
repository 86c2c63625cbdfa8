/*
 * Provides a grid table style whose selection colour starts as the system highlight and whose
 * column collection opens in a custom designer editor. It also provides a designer collection
 * editor whose new items are always of that extended style type. Column creation is left to the
 * base DataGridTableStyle.
 */
using System;
using System.Windows.Forms;
using System.Drawing ;
namespace  LanteRia.Components.WindowsUI {


	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	
	using System.Design;

	public class ExtendedDataGridTableStyle : DataGridTableStyle {

        public ExtendedDataGridTableStyle():base() {
			this.SelectionBackColor=SystemColors.Highlight;
		
		}
			[
            EditorAttribute(
            typeof(ExtendedDataGridColumnStylesCollectionEditor), 
            typeof(System.Drawing.Design.UITypeEditor))]
		public new GridColumnStylesCollection GridColumnStyles {
			get {
				return  base.GridColumnStyles;
			}
				
		}
		protected override DataGridColumnStyle CreateGridColumn(PropertyDescriptor prop, bool isDefault) 
		{
		
			return base.CreateGridColumn (prop, isDefault);
		}
		


	} // class ExtendedDataGridTableStyle

	


	// A collection editor for a collection of extended dataGrid table styles
	// that offers ExtendedDataGridTableStyle as the type of new items.
	public class ExtendedDataGridTableStylesCollectionEditor:CollectionEditor {
		// consructor.
		public ExtendedDataGridTableStylesCollectionEditor(System.Type type):base(type) {
		
		
	
		}
		/// <summary>
		/// Only this type is offered, so table styles added in the designer are always
		/// ExtendedDataGridTableStyle.
		/// </summary>
		protected override System.Type[] CreateNewItemTypes  ()  {
			Type[] allTypes = {typeof(ExtendedDataGridTableStyle)};
			return allTypes;
		}
		
	}

	// A collection editor for the column styles of an extended dataGrid table style
	// that offers the grid's own column styles and the library's image column as the types of new items.
	public class ExtendedDataGridColumnStylesCollectionEditor:CollectionEditor {
		public ExtendedDataGridColumnStylesCollectionEditor(System.Type type):base(type) {
		}

		protected override System.Type[] CreateNewItemTypes  ()  {
			Type[] allTypes = {typeof(DataGridTextBoxColumn), typeof(DataGridBoolColumn), typeof(ExtendedDataGridImageColumn)};
			return allTypes;
		}
	}

	
}
