/*
 * Extends every Control on a form with a tooltip string and shows those strings through one native
 * Win32 tooltip window with the balloon style, owned by the window that holds the controls.
 * SetToolTip records the text and hooks each control's handle events. Once both the control and
 * the top-level window have handles, CreateRegion registers the control as a tool and marks it in
 * the created table. The top-level control is found lazily, and its handle, parent, move and
 * deactivate events drive recreation, teardown and hiding. In ShowAlways mode the tools become
 * tracking tips placed by Alignment instead of appearing on hover.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LanteRia.Components.WindowsUI
{	
	[ProvideProperty("ToolTip", typeof(Control))]
	[ToolboxBitmap(typeof(BalloonToolTip))]	
	public class BalloonToolTip : System.ComponentModel.Component, IExtenderProvider
	{
		private Container components = null;
		/// <summary>
		/// Maps each extended control to its caption. A control is a key only while it has a
		/// non-empty caption.
		/// </summary>
		private Hashtable tools = new Hashtable();
		/// <summary>
		/// Holds the controls already registered with the native tooltip window, with the control
		/// as both key and value, so each control is added at most once per native handle.
		/// </summary>
		private Hashtable created = new Hashtable();
		/// <summary>
		/// The native tooltip window needs the top-level control as its parent, so its handle is
		/// created lazily through the Handle property.
		/// </summary>
		private ToolTipNativeWindow nativeWindow;
		/// <summary>
		/// Used only in showAlways tracking mode, where it picks the point on the control that the
		/// balloon stem points to.
		/// </summary>
		private ContentAlignment alignment = ContentAlignment.BottomRight;
		private bool absolute = false;
		private bool active = true;
		private bool showAlways = false;
		/// <summary>
		/// Cached by TopLevelControl. It stays null until first resolved and is reset when its
		/// parent changes or RemoveAll runs.
		/// </summary>
		private System.Windows.Forms.Control topLevelControl;
		private BalloonIcon icon;
		private string title;

		public BalloonToolTip()
		{
			// This call is required by the Windows.Forms Component Designer.
			InitializeComponent();
			// Only the wrapper is built here; no native handle exists until a tooltip is needed.
			nativeWindow = new ToolTipNativeWindow(this);
		}

		public BalloonToolTip(System.ComponentModel.IContainer container) : this()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}

				// The tooltip window is not held by components, so its handle is destroyed
				// explicitly.
				if (nativeWindow.Handle != IntPtr.Zero)
				{
					nativeWindow.DestroyHandle();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		[DefaultValue("")]
		[Category("Appearance")]
		[Description("Determines the tool tip shown when the mouse hovers over the control.")]
		public string GetToolTip(System.Windows.Forms.Control control) 
		{
			// The Hashtable indexer gives null for a control that was never given a caption, and
			// this is mapped to an empty string to match the designer default.
			string s = (string)tools[control];
			if (s == null) 
			{
				return string.Empty;
			}
			else 
			{
				return s;
			}
		}


		public void SetToolTip(System.Windows.Forms.Control control, string caption) 
		{
			if (control == null) 
			{
				throw new ArgumentNullException("control");
			}

			// The two flags split the call into four cases: a first caption, a changed caption, a
			// cleared caption, and an empty caption for an unknown control, which changes nothing.
			bool hasAdvToolTip = false;
			bool noCaption = false;

			if (tools.ContainsKey(control)) 
			{
				hasAdvToolTip = true;
			}


			if (caption == null || caption.Length == 0) 
			{
				noCaption = true;
			}


			// Clearing the caption removes the control from tools. An empty caption for a control
			// that is not in the table leaves the table unchanged.
			if (hasAdvToolTip && noCaption) 
			{
				tools.Remove(control);
			} 
			else 
			{
				if (!noCaption)
				{
					tools[control] = caption;
				}
			}

			// For a first caption, the handle events are hooked so the tool is registered whenever
			// the control's handle appears.
			if (!hasAdvToolTip && !noCaption)
			{
				// Recreate the native tooltip handle, registering the controls again...
				if (nativeWindow.IsHandleCreated) 
				{
					RecreateHandle();
				}

				control.HandleCreated += new EventHandler(control_HandleCreated);
				control.HandleDestroyed += new EventHandler(control_HandleDestroyed);

				if (control.IsHandleCreated)
				{
					// The control's HandleCreated event has already passed, so the handler is
					// called directly to register the tool now.
					control_HandleCreated(control, EventArgs.Empty);
				}
			} 
			else 
			{
				// Updating a live tool needs the control's handle, the top-level window's handle
				// and runtime mode.
				bool handlesAreCreated = control.IsHandleCreated && TopLevelControl != null && TopLevelControl.IsHandleCreated;

				if (hasAdvToolTip && !noCaption && handlesAreCreated && !DesignMode)
				{
					HandleRef hwndTip = new HandleRef(this, Handle);
					TOOLINFO ti = GetTOOLINFO(control, caption);

					int ret = NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_SETTOOLINFO, 0, ref ti);

					if (ret != 0) 
					{
						throw new InvalidOperationException("Failed to add the tip to the native balloon tool tip control.");
					}

                    if (showAlways)
                    {
                        // The tracking balloon is repositioned and reactivated so the new text
                        // shows at once.
                        SetTrackActive(control);
                    }
				} 
				else if (hasAdvToolTip) 
				{
					if (noCaption && !DesignMode) 
					{
						// Removing a caption unhooks all three handlers, then DestroyRegion
						// deletes the native tool while the control's handle still exists.
						control.HandleCreated -= new System.EventHandler(this.control_HandleCreated);
						control.HandleDestroyed -= new System.EventHandler(this.control_HandleDestroyed);
						control.VisibleChanged -= new System.EventHandler(this.control_VisibleChanged);

						if (control.IsHandleCreated)
						{
							control_HandleDestroyed(control, EventArgs.Empty);
						}
					}
				}
			}
		}

		private void CreateHandle() 
		{
			nativeWindow.CreateHandle(TopLevelControl);

			HandleRef hwndTip = new HandleRef(this, Handle);
			// The stored activation state is sent right after creation, so a tooltip set inactive
			// before its handle existed stays inactive.
			NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_ACTIVATE, active, 0);
		}

		private void RecreateHandle() 
		{
			// ShowAlways changes the tool flags, which are fixed when a tool is added. Clearing
			// created makes every control register again on the new window.
			if (!base.DesignMode) 
			{
				if (nativeWindow.IsHandleCreated) 
				{
					nativeWindow.DestroyHandle();
				}

				created.Clear();
				CreateHandle();
				CreateAllRegions();
			}
		}

		/// <summary>
		/// The tool is identified by the control's own window handle (TTF_IDISHWND), with flags
		/// derived from absolute and showAlways.
		/// </summary>
		private TOOLINFO GetTOOLINFO(System.Windows.Forms.Control control, string text) 
		{
			TOOLINFO toolInfo = new TOOLINFO();
			toolInfo.cbSize = Marshal.SizeOf(toolInfo);

			toolInfo.uFlags = NativeMethods.TTF_IDISHWND;

			// Set absoulute positioning if required
			if (absolute)
			{
				toolInfo.uFlags |= NativeMethods.TTF_ABSOLUTE;
			}


			if (showAlways) 
			{
				toolInfo.uFlags |= NativeMethods.TTF_TRACK;
			} 
			else 
			{
				// Without tracking, TTF_SUBCLASS lets the tooltip watch the control's mouse
				// messages itself, and TTF_TRANSPARENT passes mouse messages through the tip.
				toolInfo.uFlags |= (NativeMethods.TTF_SUBCLASS | NativeMethods.TTF_TRANSPARENT);
			}



			toolInfo.hwnd = IntPtr.Zero;
			// Reading control.Handle creates the control's handle if it does not exist yet.
			toolInfo.uId = control.Handle;
			toolInfo.lpszText = text;
			return toolInfo;
		}

		/// <summary>
		/// Works out an anchor point in client coordinates, keeping 5 pixels in from the left and
		/// right edges and 8 from the top and bottom. It then converts the point to screen
		/// coordinates and moves and activates the tracking balloon. For example, a 100x40 control
		/// with BottomRight gives (95, 32) before conversion.
		/// </summary>
		private void SetTrackActive(System.Windows.Forms.Control control) 
		{
			TOOLINFO ti = GetTOOLINFO(control, null);
			POINT pt = new POINT();

			// Determine horizontal position...
			switch (alignment) 
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					pt.x = 5; 
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					pt.x = control.Width / 2;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					pt.x = control.Width - 5;
					break;
			}

			// Determine vertical position...
			switch(alignment) 
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					pt.y = 8; 
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					pt.y = control.Height / 2; 
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					pt.y = control.Height - 8; 
					break;
			}

			NativeMethods.ClientToScreen(control.Handle, ref pt);

			// Track changes to visibility... Removing before adding keeps one handler of each.
			control.VisibleChanged -= new EventHandler(control_VisibleChanged);
			control.VisibleChanged += new EventHandler(control_VisibleChanged);

			// Hide the balloons when the top level window moves or is deactivated...
			topLevelControl.Move -= new EventHandler(topLevelControl_Move);
			topLevelControl.Move += new EventHandler(topLevelControl_Move);

			if (topLevelControl is System.Windows.Forms.Form)
			{
				Form parentForm = (Form)topLevelControl;
				parentForm.Deactivate -= new EventHandler(topLevelForm_Deactivate);
				parentForm.Deactivate += new EventHandler(topLevelForm_Deactivate);
			}

			// TTM_TRACKPOSITION takes y in the high word and x in the low word. A screen point of
			// (300, 200) packs to 200 * 65536 + 300 = 13107500.
			int xy = pt.y << 16;
			xy += pt.x;
			HandleRef hwndTip = new HandleRef(this, Handle);
			NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_TRACKPOSITION, 0, xy);
			// showAlways is the activation flag, so this shows the balloon only in tracking mode.
			NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_TRACKACTIVATE, showAlways, ref ti);
		}

		/// <summary>
		/// Deletes every tool from the native window, unhooks the per-control and top-level events,
		/// empties both tables and destroys the tooltip window, so the next SetToolTip starts from
		/// nothing.
		/// </summary>
		public void RemoveAll() 
		{
			TOOLINFO ti;
			HandleRef hwndTip;

			// Remove all entries from tool tip...
			foreach (System.Windows.Forms.Control control in tools.Keys) 
			{
				ti = GetTOOLINFO(control, null);
				hwndTip = new HandleRef(nativeWindow, nativeWindow.Handle);

				NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_DELTOOL, 0, ref ti);
				control.HandleCreated -= new System.EventHandler(control_HandleCreated);
				control.HandleDestroyed -= new System.EventHandler(control_HandleDestroyed);
				control.VisibleChanged -= new System.EventHandler(control_VisibleChanged);
			}

			created.Clear();
			tools.Clear();

			ClearTopLevelControlEvents();

			topLevelControl = null;

			// Destroy tool tip handle...
			if (nativeWindow.IsHandleCreated) 
			{
				nativeWindow.DestroyHandle();
			}
		}

		[ DefaultValue( ContentAlignment.BottomRight ), Category( "Appearance" ),
		  Description( "The alignment of the balloon relative to the parent control." ) ]

		public ContentAlignment Alignment
		{
			get 
			{ 
				return alignment; 
			}
			set 
			{ 
				alignment = value; 
			}
		}

		[ Category( "Appearance" ), DefaultValue( false ), 
		  Description( "Indicates whether absolute positioning should be used." ) ]

		public bool Absolute
		{
			get 
			{ 
				return absolute; 
			}
			set 
			{ 
				absolute = value; 
			}
		}

		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Determines if the tool tip is active. A tip will only appear if the tool tip has been activated.")]
		public bool Active 
		{
			get 
			{
				return active;
			}
			set 
			{
				// Only a real change is sent. At design time, or before the handle exists, the
				// value is just stored and CreateHandle applies it later.
				if (active != value)
				{
					active = value;

					if (!DesignMode && nativeWindow.IsHandleCreated)
					{
						HandleRef hwndTip = new HandleRef(nativeWindow, nativeWindow.Handle);
						NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_ACTIVATE, value, 0);
					}
				}
			}
		}
	
		
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Indicates whether tooltips should always be displayed, even if the mouse is not over the control.")]
		public bool ShowAlways 
		{
			get 
			{
				return showAlways;
			}
			set 
			{
				if (value != showAlways) 
				{
					showAlways = value;

					// If no native window exists yet, the new flag is used when tools are first
					// added.
					if (nativeWindow.IsHandleCreated) 
					{
						RecreateHandle();
					}
				}
			}
		}

		[ DefaultValue( null ), Category( "Appearance" ),
		  Description( "The title displayed in the balloon. This cannot be longer than 100 characters." ) ]

		public string Title
		{
			get 
			{ 
				return title; 
			}
			set 
			{
				if (value != this.title) 
				{
					title = value;
              
					if (nativeWindow.IsHandleCreated) 
					{
						foreach (Control c in tools.Keys) 
						{
							if (c.IsHandleCreated) 
							{
								HandleRef hwndTip = new HandleRef(this, Handle);
								// TTM_SETTITLE sets the icon (wParam) and title (lParam) for the
								// whole tooltip window, not for one tool.
								NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_SETTITLE, (int)icon, title);
							}
						}
					}
				}
			}
		}

		[ Category( "Appearance" ), DefaultValue( BalloonIcon.None ), 
		  Description( "The icon displayed in the balloon." ) ]

		public BalloonIcon Icon
		{
			get 
			{ 
				return icon; 
			}
			set 
			{
				if (value != icon)
				{
					icon = value;
              
					if (nativeWindow.IsHandleCreated) 
					{
						foreach (Control c in tools.Keys) 
						{
							if (c.IsHandleCreated) 
							{
								HandleRef hwndTip = new HandleRef(this, Handle);

								// Stupid API doesn't have a GetTitle! :-(
								GetTOOLINFO(c, (string)tools[c]);
								
								// Change icon and title...
								NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_SETTITLE, (int)icon, title);
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// When handles are not ready, it only hooks MouseMove, and only if the control has a
		/// handle and no top-level control is cached yet; this retries registration on the first
		/// mouse movement.
		/// </summary>
		private void CreateRegion(System.Windows.Forms.Control control) 
		{
			string regionToolTip = GetToolTip(control);
			bool hasToolTip = regionToolTip.Length > 0;
			// Reading TopLevelControl may resolve the top-level window and hook its events as a
			// side effect.
			bool handlesAreCreated = control.IsHandleCreated && TopLevelControl != null && TopLevelControl.IsHandleCreated;

			if (!created.ContainsKey(control)) 
			{
				if (hasToolTip) 
				{
					if (handlesAreCreated && !DesignMode) 
					{
						// Native tooltip window.
						HandleRef hwndTip = new HandleRef(this, Handle);
						TOOLINFO ti = GetTOOLINFO(control, regionToolTip);
						int ret = NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_ADDTOOL, 0, ref ti);

						if (ret == 0) 
						{
							throw new InvalidOperationException("Failed to add the tip to the native balloon tool tip control.");
						}

						// Add balloon tip title and icon...
						if ((title != null) && (title.Length > 0) && ((int)icon != 0)) 
						{
							NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_SETTITLE, (int)icon, title);
						}

						created[control] = control;
					} 
				}
			}

			// In tracking mode the balloon is repositioned on every call, even for a control that
			// was registered earlier, once the handles that place it exist.
			if (showAlways && handlesAreCreated)
			{
				SetTrackActive(control);
			}

			if (control.IsHandleCreated && topLevelControl == null) 
			{
				// Removing before adding keeps exactly one MouseMove handler, however often this
				// runs.
				control.MouseMove -= new System.Windows.Forms.MouseEventHandler(control_MouseMove);
				control.MouseMove += new System.Windows.Forms.MouseEventHandler(this.control_MouseMove);
			}
		}

		private void CreateAllRegions() 
		{
			foreach (System.Windows.Forms.Control control in tools.Keys) 
			{
				CreateRegion(control);
			}
		}

		private void DestroyRegion(System.Windows.Forms.Control control) 
		{
			bool handlesAreCreated = control.IsHandleCreated 
				&& nativeWindow.IsHandleCreated 
				&& topLevelControl != null 
				&& topLevelControl.IsHandleCreated;

			// The tool is deleted only while all handles still exist. Otherwise the control stays
			// in created.
			if (created.ContainsKey(control)) 
			{
				if (handlesAreCreated && !DesignMode) 
				{
					TOOLINFO ti = GetTOOLINFO(control, null);
					HandleRef hwndTip = new HandleRef(this, Handle);
					NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_DELTOOL, 0, ref ti);

					created.Remove(control);
				}
			}
		}

		/// <summary>
		/// A tools key that is a top-level Form is used directly. Otherwise the first key that has
		/// a parent is walked up to its root. Parentless controls that are not forms are skipped.
		/// </summary>
		private System.Windows.Forms.Control TopLevelControl 
		{
			get 
			{
				if (topLevelControl != null) 
				{
					return topLevelControl;
				}

				foreach (System.Windows.Forms.Control control in tools.Keys) 
				{
					if (control != null && control is Form)
					{
						Form form = (Form)control;
						if (form.TopLevel) 
						{
							topLevelControl = control;
							break;
						}
					}

					if (control != null && control.Parent != null) 
					{
						Control p;
						// The loop has no body; it only climbs until p is the root.
						for (p = control; p.Parent != null; p = p.Parent) 
						{
						
						}

						topLevelControl = p;

						if (topLevelControl != null) 
						{
							break;
						}
					}

				}

				if (topLevelControl == null) 
				{
					return null;
				}

				topLevelControl.HandleCreated += new EventHandler(topLevelControl_HandleCreated);
				topLevelControl.HandleDestroyed += new EventHandler(topLevelControl_HandleDestroyed);

				if (topLevelControl.IsHandleCreated) 
				{
					// topLevelControl is already set at this point, so the nested CreateRegion
					// calls get the cached value instead of resolving it again.
					topLevelControl_HandleCreated(topLevelControl, EventArgs.Empty);
				}
			
				// A change of parent makes the cached root stale, so it is watched.
				topLevelControl.ParentChanged += new EventHandler(topLevelControl_ParentChanged);

				return topLevelControl;
			}
		}

		private void DestroyHandle() 
		{
			if (nativeWindow.IsHandleCreated) 
			{
				nativeWindow.DestroyHandle(); 
			}
		}

		private void ClearTopLevelControlEvents() 
		{
			if (topLevelControl != null) 
			{
				topLevelControl.ParentChanged -= new EventHandler(topLevelControl_ParentChanged);
				topLevelControl.HandleCreated -= new EventHandler(topLevelControl_HandleCreated);
				topLevelControl.HandleDestroyed -= new EventHandler(topLevelControl_HandleDestroyed);
				topLevelControl.Move -= new EventHandler(topLevelControl_Move);

				if (topLevelControl is System.Windows.Forms.Form)
				{
					Form parentForm = (Form)topLevelControl;
					parentForm.Deactivate -= new EventHandler(topLevelForm_Deactivate);
				}
			}
		}
    
		private void HideAll() 
		{
			// Turns tracking off for every registered tool. The balloons return only when
			// SetTrackActive runs again.
			foreach (System.Windows.Forms.Control control in created.Keys) 
			{
				HandleRef hwndTip = new HandleRef(this, Handle);
				TOOLINFO ti = GetTOOLINFO(control, (string)tools[control]);
				NativeMethods.SendMessage(hwndTip, NativeMethods.TTM_TRACKACTIVATE, false, ref ti);						
			}
		}

		#region Control Events

		private void control_VisibleChanged(object sender, EventArgs e) 
		{
			System.Windows.Forms.Control control = (System.Windows.Forms.Control)sender;
			// Only the change to hidden is handled here, by deleting the tool.
			if (!control.Visible) 
			{
				DestroyRegion(control);
			}
		}

		private void control_HandleCreated(object sender, EventArgs e) 
		{
			CreateRegion((System.Windows.Forms.Control)sender);
		}

		private void control_HandleDestroyed(object sender, EventArgs e) 
		{
			DestroyRegion((System.Windows.Forms.Control)sender);
		}

		private void control_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			System.Windows.Forms.Control control = (System.Windows.Forms.Control)sender;

			// Retries registration on mouse movement. Once the control is in created, the handler
			// removes itself.
			if (!created.ContainsKey(control))
			{
				if (control.IsHandleCreated && TopLevelControl != null)
				{
					CreateRegion(control);
				}
			}

			if (created.ContainsKey(control))
			{
				control.MouseMove -= new MouseEventHandler(this.control_MouseMove);
			}
		}
		#endregion

		#region TopLevel Control Events

		private void topLevelControl_HandleCreated(object sender, EventArgs e) 
		{
			CreateAllRegions();
		}

		private void topLevelControl_HandleDestroyed(object sender, EventArgs e) 
		{
			// The tooltip window is owned by this window, so it is destroyed with it, and its tools
			// with it. The Handle property rebuilds it on demand, and the tools are added again.
			DestroyHandle();
			created.Clear();
		}

		private void topLevelControl_ParentChanged(object sender, EventArgs e) 
		{
			// The root has moved under another parent, so its events are unhooked and the new root
			// is resolved and hooked.
			ClearTopLevelControlEvents();
			topLevelControl = null;
			topLevelControl = TopLevelControl;
		}

		private void topLevelControl_Move(object sender, EventArgs e) 
		{
			// Tracking balloons are placed in screen coordinates and would be left behind when the
			// window moves, so they are hidden.
			if (showAlways)
			{
				HideAll();
			}
		}

		private void topLevelForm_Deactivate(object sender, EventArgs e) 
		{
			if (showAlways)
			{
				HideAll();
			}
		}
		#endregion

		public bool CanExtend(object extendee) 
		{
			// Every Control gets a ToolTip property in the designer.
			if (extendee is System.Windows.Forms.Control) 
			{
				return true;
			}

			return false;
		}

		private IntPtr Handle 
		{
			get 
			{
				// Reading this creates the native window on demand, owned by TopLevelControl.
				if (!nativeWindow.IsHandleCreated) 
				{
					CreateHandle();
				}
				return nativeWindow.Handle;
			}
		}

		private sealed class ToolTipNativeWindow : NativeWindow 
		{
			private BalloonToolTip control;

			public ToolTipNativeWindow(BalloonToolTip control) 
			{
				this.control = control;
			}

			public bool IsHandleCreated 
			{
				get 
				{
					return (Handle != IntPtr.Zero);
				}
			}

			public void CreateHandle(IWin32Window topLevelControl) 
			{
				CreateParams cp = GetCreateParams(topLevelControl);
				base.CreateHandle(cp);

				// Place on top of all windows
				HandleRef hwndTip = new HandleRef(this, Handle);
				// HWND_TOPMOST with NOACTIVATE, NOSIZE and NOMOVE raises the tip above other
				// windows without taking focus or changing its size or position.
				NativeMethods.SetWindowPos(hwndTip, NativeMethods.HWND_TOPMOST, 0, 0, 0, 0, NativeMethods.SWP_NOACTIVATE | NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOMOVE);
			}

			/// <summary>
			/// Mono's Windows Forms away from Windows destroys only the windows of controls and
			/// throws InvalidCastException for this one; its handle is then released instead, so
			/// that the next tooltip window is created afresh.
			/// </summary>
			public override void DestroyHandle()
			{
				try
				{
					base.DestroyHandle();
				}
				catch (InvalidCastException)
				{
					this.ReleaseHandle();
				}
			}

			public CreateParams GetCreateParams(IWin32Window topLevelControl) 
			{
				CreateParams cp = new CreateParams();
				// For a popup window the parent acts as owner, so the tip is destroyed along with
				// the top-level window.
				cp.Parent = topLevelControl.Handle;
				cp.ClassName = NativeMethods.TOOLTIPS_CLASS;
				cp.Style = NativeMethods.WS_POPUP | NativeMethods.TTS_BALLOON;
				cp.ExStyle = 0;
				// An empty caption, as null gives on Windows; Mono's Windows Forms refuses null.
				cp.Caption = string.Empty;

				return cp;
			}
		}
	}

}
