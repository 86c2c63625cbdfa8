/*
 * A light yellow box with a black border that shows a 16 by 16 picture beside a text label. Text
 * reads and writes the inner label. ImageType and Image keep the picture and the type in step:
 * choosing a standard type loads the matching system icon, and assigning any image switches the
 * type to Custom, which is also what makes the designer save the image. The box cannot be sized
 * below 136 by 32.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Useful tools for building Windows Themed (XP only) user interfaces.
	/// </summary>
	[ToolboxBitmap(typeof(TipLabel), "TipLabel.bmp")]
	public class TipLabel : UserControl
	{
		#region Nonpublic Properties
		/// <exclude />
		[Bindable(true)]
		[Browsable(true)]
		[Category("Appearance")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Description("The text displayed on the control.")]
		public override string Text
		{
			get
			{
				// The text is stored only in the inner label; the user control's own text is never
				// set.
				return this.textLabel.Text;
			}
			set
			{
				this.textLabel.Text = value;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the <see cref="LanteRia.Components.WindowsUI.TipLabelImageType" />
		/// of the <see cref="LanteRia.Components.WindowsUI.TipLabel" />.
		/// </summary>
		/// <value>
		/// The <see cref="LanteRia.Components.WindowsUI.TipLabelImageType" />
		/// of the <see cref="LanteRia.Components.WindowsUI.TipLabel" />.
		/// </value>
		[DefaultValue(TipLabelImageType.Information)]
		[Description("The type of image to display.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Category("Appearance")]
		public TipLabelImageType ImageType
		{
			get
			{
				return this.imageType;
			}
			set
			{
				// Setting the current type again changes nothing, so the icon is not reloaded.
				if (this.imageType != value)
				{
					this.imageType = value;
					switch (imageType)
					{
						case TipLabelImageType.Information:
							this.pictureBox.Image = GdiHelpers.IconToAlphaBitmap(SystemIcons.Information);
							break;
						case TipLabelImageType.Warning:
							this.pictureBox.Image = GdiHelpers.IconToAlphaBitmap(SystemIcons.Warning);
							break;
						case TipLabelImageType.Error:
							this.pictureBox.Image = GdiHelpers.IconToAlphaBitmap(SystemIcons.Error);
							break;
						case TipLabelImageType.Custom:
							// Custom clears the picture; an image is then supplied through Image.
							this.pictureBox.Image = null;
							break;
						default:
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the <see cref="System.Drawing.Image" />
		/// of the <see cref="LanteRia.Components.WindowsUI.TipLabel" />.
		/// </summary>
		/// <value>
		/// The <see cref="System.Drawing.Image" /> of the
		/// <see cref="LanteRia.Components.WindowsUI.TipLabel" />.
		/// </value>
		[Description("The image displayed on the control.")]
		[Category("Appearance")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Image Image
		{
			get
			{
				return this.pictureBox.Image;
			}
			set
			{
				if (this.pictureBox.Image != value)
				{
					this.pictureBox.Image = value;
					// Any new image, including null, marks the type as Custom. Assigning the same
					// image again leaves the type alone.
					this.imageType = TipLabelImageType.Custom;
				}
			}
		}

		/// <summary>
		/// The designer looks this method up by name and writes Image into the form code only for a
		/// custom picture. The standard icons come back from ImageType.
		/// </summary>
		private bool ShouldSerializeImage()
		{
			return this.imageType == TipLabelImageType.Custom;
		}

		private void ResetImage()
		{
			// Through the property, so the information icon replaces the custom picture.
			this.ImageType = TipLabelImageType.Information;
		}
		#endregion

		#region Global Variables
		private System.Windows.Forms.Label textLabel;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Starts as Information, matching the icon loaded in the constructor.
		/// </summary>
		private TipLabelImageType imageType = TipLabelImageType.Information;
		#endregion

		/// <summary>
		/// Default constructor.  Initializes a new instance of the
		/// <see cref="LanteRia.Components.WindowsUI.TipLabel" />
		/// class.
		/// </summary>
		public TipLabel()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Loads the default icon directly, because the ImageType setter would skip an
			// assignment equal to the initial Information.
			this.pictureBox.Image = GdiHelpers.IconToAlphaBitmap(SystemIcons.Information);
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
			this.textLabel = new System.Windows.Forms.Label();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// textLabel
			// 
			this.textLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.textLabel.Location = new System.Drawing.Point(32, 8);
			this.textLabel.Name = "textLabel";
			this.textLabel.Size = new System.Drawing.Size(96, 16);
			this.textLabel.TabIndex = 0;
			// 
			// pictureBox
			// 
			this.pictureBox.Location = new System.Drawing.Point(8, 8);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(16, 16);
			this.pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox.TabIndex = 1;
			this.pictureBox.TabStop = false;
			// 
			// TipLabel
			// 
			this.BackColor = Color.FromName("LightYellow");
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.textLabel);
			this.Name = "TipLabel";
			this.Size = new System.Drawing.Size(136, 32);
			this.ResumeLayout(false);
		}
		#endregion

		#region Class Overrides
		protected override void SetBoundsCore(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
		{
			// Clamps every resize, including designer drags, to the size set in
			// InitializeComponent. For example, a request for 100 by 20 becomes 136 by 32.
			if (width < 136) width = 136;
			if (height < 32) height = 32;

			base.SetBoundsCore (x, y, width, height, specified);
		}
		#endregion

		#region Notifications
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			SolidBrush brush = new SolidBrush(Color.FromName("Black"));
			Pen pen = new Pen(brush);
			// The border is drawn one pixel inside the width and height, so its right and bottom
			// edges fall within the client area.
			e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
			pen.Dispose();
			brush.Dispose();
		}

		#endregion
	}
}
