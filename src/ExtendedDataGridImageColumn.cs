/*
 * Draws a read-only grid cell as a picture from an ImageList, using the cell's integer value as
 * the image index. The three Paint overloads all lead to the one that takes brushes. The shortest
 * passes alignToRight as false, and the next builds brushes from the table style and disposes them
 * after the call. Editing is shut off: ReadOnly stays true, Edit does nothing and Commit reports
 * no change. Row height and preferred size come from the ImageList's image size.
 */
using System;
using System.Windows.Forms;
using System.Drawing ;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Security.Permissions;

using LanteRia.Components.WindowsUI;
namespace LanteRia.Components.WindowsUI {
	public class ExtendedDataGridImageColumn : System.Windows.Forms.DataGridColumnStyle {
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components = null;
		
		public ExtendedDataGridImageColumn() : base() {
			base.ReadOnly = true ;

		}
   		
		/// <summary>
		///    Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent() {
		}

		[Category("Display")]
		public System.Windows.Forms.ImageList ImageList {
			set {
				imageList = value;
				
			}
            get { return imageList; }
		}

		[Browsable(false)]
		public override bool ReadOnly {
			set {
				// Any assigned value is ignored, so the column is always read-only, as the
				// constructor also sets.
				base.ReadOnly = true;
			}
            get { return base.ReadOnly; }
		}

		protected override void Abort(int rowNum) {
			
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum) {
			return false;
		}

		protected override void Edit(CurrencyManager source,
			int rowNum,
			Rectangle bounds,
			bool readOnly,
			string instantText,
			bool cellIsVisible) {
			//  do nothing	
		}

		/// <summary>
		/// Adds two pixels of padding to the image height, so 16-pixel images give rows at least 18
		/// pixels tall. Before an ImageList is set, there is no image to make room for.
		/// </summary>
		protected override int GetMinimumHeight() {
			return (imageList == null ? 0 : imageList.ImageSize.Height) + 2;
		}

		protected override int GetPreferredHeight(Graphics g, object value) {
			return (imageList == null ? 0 : imageList.ImageSize.Height) + 2;
		}

		protected override Size GetPreferredSize(Graphics g, object value) {
			return (imageList == null) ? new Size(0, 2) : new Size(imageList.ImageSize.Width, imageList.ImageSize.Height+2);
		}

    
		protected override void Paint(Graphics g,
			Rectangle bounds,
			CurrencyManager source,
			int rowNum) {


			this.Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g,
			Rectangle bounds,
			CurrencyManager source,
			int rowNum,
			bool alignToRight) {
			SolidBrush back = new SolidBrush(this.DataGridTableStyle.BackColor);
			SolidBrush fore = new SolidBrush(this.DataGridTableStyle.ForeColor);
			this.Paint(g, bounds, source, rowNum,
				back, fore, alignToRight);
			back.Dispose();
			fore.Dispose();
		}

		protected override void Paint(Graphics g,
			Rectangle bounds,
			CurrencyManager source,
			int rowNum,
			System.Drawing.Brush backBrush,
			System.Drawing.Brush foreBrush,
			bool alignToRight) {
			
			// The cell is always cleared to white before any image is drawn, whatever backBrush
			// was passed in.
			SolidBrush whiteBrush = new SolidBrush(System.Drawing.Color.White);
			g.FillRectangle(whiteBrush, bounds);
			whiteBrush.Dispose();
			
			// With no list or an empty list, the cell stays blank white.
			if (imageList!=null && imageList.Images.Count>0) {
				// call GetColumnValueAtRow on the Image property.
			    object val = GetColumnValueAtRow(source, rowNum);

				// if don't want to display anything if
				// the Image property is DBNull.

				if (val == Convert.DBNull || val == null || !(val is int))
					return;

				// otherwise, use val as an index
				// into the image list
				int imgIndex = (int) val;
				// An index outside the list falls back to the first image. For a list of 3 images,
				// a value of 5 or -1 draws image 0.
				if (imgIndex < 0 || imageList.Images.Count <= imgIndex) imgIndex = 0;
				Image img = imageList.Images[imgIndex];


				// adjust the location at which to start
				// drawing the image based on the alignment property
				if (Alignment == HorizontalAlignment.Center)
					bounds.X += (bounds.Width - img.Width)/2; 
				else if (Alignment == HorizontalAlignment.Right)
					bounds.X += bounds.Width - img.Width;

				// pass the modified bounds and img to
				// g.DrawImage if the image is larger than the cell
				if (img.Height > bounds.Height || img.Width > bounds.Width) {

					int imageWidth;
					int imageHeight;
               
					// Scaling keeps the aspect ratio: a wider image fills the cell width, and any
					// other image fills the cell height. For a 40x20 cell and a 64x32 image, the
					// width is 40 and the height is 32/64*40 = 20.
					if (img.Width > img.Height) {
						imageWidth = bounds.Width;
						imageHeight = Convert.ToInt32(((double)img.Height/(double)img.Width) * bounds.Width);
					} else {
						imageHeight = bounds.Height;
						imageWidth = Convert.ToInt32(((double)img.Width/(double)img.Height) * bounds.Height); 
					}     
					// The high-quality settings apply only on this scaled path. Images that fit
					// are drawn at their own size by DrawImageUnscaled.
					g.CompositingQuality = CompositingQuality.HighQuality; 
					g.InterpolationMode = InterpolationMode.HighQualityBicubic; 


					g.SmoothingMode = SmoothingMode.HighQuality; 
					g.DrawImage(img, bounds.X, bounds.Y, imageWidth, imageHeight); 
				} else g.DrawImageUnscaled(img, bounds);
			}
		}
	}   

	
}
