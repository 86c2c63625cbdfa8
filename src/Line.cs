/*
 * A non-selectable, transparent control that draws one straight line corner to corner across its
 * bounds: top-left to bottom-right, or top-right to bottom-left when flipped. It repaints on
 * resize and whenever a property changes. In 3D mode it draws a dark line and a light line offset
 * by one pixel, with width 1 and at least 2 pixels each way. Otherwise it draws one ForeColor line
 * of width LineWidth. Text, BackColor and TabIndex are hidden from the designer and the editor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	[ToolboxBitmap(typeof(Line), "Line.bmp")]
	public class Line : System.Windows.Forms.Control
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private int lineWidth = 1;
		private bool flip = false;
		private bool draw3D = false;

		#region Public Properties
		
		[Category("Appearance")]
		[Description("The width of the line.")]
		[DefaultValue(1)]
		public int LineWidth
		{
			get { return lineWidth; }
			set
			{
				if (lineWidth != value)
				{
					lineWidth = value;
					this.Invalidate();
				}
			}
		}

		[Category("Appearance")]
		[Description("Indicates whether to flip the line.")]
		[DefaultValue(false)]
		public bool Flip
		{
			get { return flip; }
			set
			{
				if (flip != value)
				{
					flip = value;
					this.Invalidate();
				}
			}
		}

		[Category("Appearance")]
		[Description("Indicates whether the line should be drawn in 3D.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Draw3D
		{
			get { return draw3D; }
			set
			{
				if (draw3D != value)
				{
					draw3D = value;

					// At least 2 pixels each way leave room for the light line one pixel below and
					// right of the dark one.
					if (this.Width == 1)
						this.Width = 2;
					if (this.Height == 1)
						this.Height = 2;

					// 3D forces a 1-pixel width; turning 3D off keeps that width.
					if (draw3D)
						lineWidth = 1;

					this.Invalidate();
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}
		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int TabIndex
		{
			get { return base.TabIndex; }
			set { base.TabIndex = value; }
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// Together with the empty OnPaintBackground, this lets the parent show through
				// around the line.
				createParams.ExStyle |= 0x0020; // WS_EX_TRANSPARENT
				return createParams;
			}
		}

		#endregion

		public Line()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, false);
			// With height 1, the line runs from (0,0) to (Width-1,0), giving a horizontal rule by
			// default.
			this.Height = 1;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region Overrides
		
		/// <summary>
		/// Paints no background, so that what is underneath shows. Mono's Windows Forms away from
		/// Windows ignores WS_EX_TRANSPARENT and leaves nothing underneath, so there the parent's
		/// colour is painted instead.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (Environment.OSVersion.Platform == PlatformID.Unix)
				base.OnPaintBackground(pevent);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (draw3D)
			{
				int intWidth;
				int intHeight;

				// The dark line ends one pixel short of the light one. With Width 100 and Height
				// 2, dark runs from (0,0) to (98,0) and light from (1,1) to (99,1).
				if (this.Width < 2)
					intWidth = this.Width - 1;
				else
					intWidth = this.Width - 2;
							
				if (this.Height < 2)
					intHeight = this.Height - 1;
				else
					intHeight = this.Height - 2;
							
				SolidBrush objBrush = new SolidBrush(SystemColors.ControlDark);
				Pen objPen = new Pen(objBrush, lineWidth);
				if (flip)
				{
					e.Graphics.DrawLine(objPen, intWidth, 0, 0, intHeight);
				}
				else
				{
					e.Graphics.DrawLine(objPen, 0, 0, intWidth, intHeight);
				}

				objBrush.Dispose();
				objPen.Dispose();

				// The light line is drawn only when both sides exceed one pixel.
				if (this.Width > 1 && this.Height > 1)
				{
					objBrush = new SolidBrush(SystemColors.ControlLightLight);
					objPen = new Pen(objBrush, lineWidth);
					if (flip)
					{
						e.Graphics.DrawLine(objPen, this.Width-1, 1, 1, this.Height-1);
					}
					else
					{
						e.Graphics.DrawLine(objPen, 1, 1, this.Width-1, this.Height-1);
					}
					objBrush.Dispose();
					objPen.Dispose();
				}
			}
			else
			{
				SolidBrush objBrush = new SolidBrush(this.ForeColor);
				Pen objPen = new Pen(objBrush, lineWidth);
				if (flip)
				{
					e.Graphics.DrawLine(objPen, this.Width-1, 0, 0, this.Height-1);
				}
				else
				{
					e.Graphics.DrawLine(objPen, 0, 0, this.Width-1, this.Height-1);
				}
				objBrush.Dispose();
				objPen.Dispose();
			}

			base.OnPaint (e);
		}

		#endregion
	}
}
