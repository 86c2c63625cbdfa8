/*
 * A tab control whose page list is a separate collection of themed pages. Every change to that
 * collection fires its Invalidate event, and the handler here empties the base tab pages and
 * re-adds each themed page in order, which keeps both lists the same. The WndProc override sends
 * the image list to the native control once, after the first paint where the selected tab uses an
 * image. Setting ImageList arms that step again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Useful tools for building Windows Themed (XP only) user interfaces.
	/// </summary>
	[ToolboxBitmap(typeof(ThemedTabControl), "ThemedTabControl.bmp")]
	public class ThemedTabControl : TabControl
	{
		#region Properties
		/// <summary>
		/// Gets the <see cref="LanteRia.Components.WindowsUI.ThemedTabPageCollection" /> for the <see cref="LanteRia.Components.WindowsUI.ThemedTabControl"/>.
		/// </summary>
		/// <value>
		/// The <see cref="LanteRia.Components.WindowsUI.ThemedTabPageCollection"/> for the
		/// <see cref="LanteRia.Components.WindowsUI.ThemedTabControl"/>.
		/// </value>
		[Localizable(true)]
		[MergableProperty(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public new ThemedTabPageCollection TabPages
		{
			// Hides the base collection, so callers and the designer add pages through the themed
			// collection, which then rebuilds the base list.
			get { return this.tabPages; }
		}

		/// <summary>
		/// Gets or sets the <see cref="ImageList"/> from which
		/// this <see cref="LanteRia.Components.WindowsUI.ThemedTabControl"/>
		/// will get all of the
		/// <see cref="LanteRia.Components.WindowsUI.ThemedTabControl"/>'s images.
		/// </summary>
		/// <value>
		/// The <see cref="ImageList"/> from which this
		/// <see cref="LanteRia.Components.WindowsUI.ThemedTabControl"/>
		/// will get all of the
		/// <see cref="LanteRia.Components.WindowsUI.ThemedTabControl"/>'s images.
		/// </value>
		[Category("Appearance")]
		[Description("The ImageList from which this ToolBar will get all of the button images.")]
		[DefaultValue(null)]
		public new ImageList ImageList
		{
			get
			{
				return base.ImageList;
			}
			set
			{
				base.ImageList = value;
				// Clearing the flag makes the next qualifying paint send the new list to the
				// native control.
				this.hasSetImageList = false;
			}
		}
		#endregion

		#region Global Variables
		private System.ComponentModel.Container components = null;
		private ThemedTabPageCollection tabPages = new ThemedTabPageCollection();
		/// <summary>
		/// True once the image list has been sent to the native control; the ImageList setter
		/// resets it.
		/// </summary>
		private bool hasSetImageList = false;
		#endregion

		/// <summary>
		/// Default constructor.  Initializes a new instance of the
		/// <see cref="LanteRia.Components.WindowsUI.ThemedTabControl" />
		/// class.
		/// </summary>
		public ThemedTabControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			tabPages.Invalidate += new EventHandler(tabPages_Invalidate);
		}

		#region Cleaning Up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private void tabPages_Invalidate(object sender, EventArgs e)
		{
			// Rebuilds fully on every change: inserting one page clears and re-adds all of them,
			// so base indices always match the themed collection.
			base.TabPages.Clear();
			
			foreach (ThemedTabPage page in this.tabPages)
			{
				base.TabPages.Add(page);
			}
		}

		#region Fix ImageList Issue.
		protected override void WndProc(ref Message m)
		{
			base.WndProc (ref m);

			// Runs after the base has handled the message, and only for paint messages while the
			// flag is still clear.
			if(m.Msg == NativeMethods.WM_PAINT && !this.hasSetImageList)
			{
				// The list is sent only when the selected tab actually shows an image; otherwise
				// the check repeats on each later paint.
				if (base.SelectedTab != null && base.SelectedTab.ImageIndex > -1)
				{
					// Call WM_SETIMAGELIST message when the TabControl is shown for the first time, because the native TabControl does not get the imageList until Display. 
					this.hasSetImageList = true;
					HandleRef hWnd = new HandleRef(this, base.Handle);
					int wParam = 0;
					IntPtr lParam = (base.ImageList == null ) ? IntPtr.Zero : base.ImageList.Handle;
					NativeMethods.SendMessage(hWnd, NativeMethods.TCM_SETIMAGELIST, wParam, lParam);
				}

			}
		}
		#endregion
	}
}
