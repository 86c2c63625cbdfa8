/*
 * Gives a DataTable subclass a toolbox entry with a bitmap, plus a components container. Both
 * constructors create the container through InitializeComponent, and Dispose releases it when
 * disposing is true. Table behaviour is otherwise that of DataTable.
 */
using System.Data;

using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;

namespace  LanteRia.Components.WindowsUI {

	[ToolboxItem(true),ToolboxBitmap(typeof(ExtendedDataTable),"ExtendedDataTable.bmp")]
	
	public class ExtendedDataTable : DataTable {
		private System.ComponentModel.Container components = null;

		public ExtendedDataTable ():base() {
			InitializeComponent();
		}

		public ExtendedDataTable (string name):base(name) {
			InitializeComponent();
		}
		

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool  disposing ) {
			if( disposing )			{
				if(components != null) 	components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion
			
	}
}
