/*
 * Gives buttons and labels under one registered parent control unique keyboard access keys by
 * inserting an ampersand before a character that no other control uses. SetUseAutoMnemonics
 * registers the parent and triggers Apply. Apply first records the ampersand mnemonics already
 * present anywhere in the tree into existingMnemonics, then walks the tree again, assigning new
 * keys and recording them in dynamicMnemonics. Unregistering strips the added ampersands and
 * empties dynamicMnemonics. Both tables are keyed by the lower-cased character, so 'S' and 's'
 * count as one key. Between BeginInit and EndInit, and always at design time, no text is changed;
 * EndInit runs the deferred Apply.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;

namespace LanteRia.Components.WindowsUI
{
	#region ControlMnemonicProvider (previously MnemonicProvider)

	/// <summary>
	/// The two ProvideProperty attributes pair with the Get/Set methods below. The designer shows
	/// UseAutoMnemonics and ExcludeAutoMnemonics on every object for which CanExtend returns true,
	/// and calls those methods to read and write the values.
	/// </summary>
	[ToolboxItemFilterAttribute("System.Windows.Forms")]
	[ProvideProperty("ExcludeAutoMnemonics", typeof(Control))]
	[ProvideProperty("UseAutoMnemonics", typeof(Control))]
	[ToolboxBitmap(typeof(ControlMnemonicProvider), "MnemonicProvider.bmp")]
	public sealed class ControlMnemonicProvider :
        MnemonicProvider,			
        IExtenderProvider,
        ISupportInitialize
    {
        #region Fields

        private IContainer container;

        /// <summary>
        /// The control to apply mnemonics to.
        /// </summary>
        private Control parentControl;

        /// <summary>
        /// Used as a set: the keys are controls excluded from automatic keys and the values are
        /// always null.
        /// </summary>
        private Hashtable excludedControls = new Hashtable();

        /// <summary>
        /// Orders sibling controls in Apply, so its ordering decides which control gets first pick
        /// of a contested character.
        /// </summary>
        TabIndexComparer tabIndexComparer = new TabIndexComparer();

        /// <summary>
        /// True between BeginInit and EndInit. While it is set, registering or unregistering a
        /// parent only records the change and alters no text.
        /// </summary>
        private bool isInitializing = false;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlMnemonicProvider"/> class.
        /// Use the UseAutoMnemonics and ExcludeAutoMnemonics properties to set the controls you want automatically mnemonicized.
        /// </summary>
        /// <example>
        /// This example shows how to set the controls to be mnemonicized with the provider.
        /// <code>
        ///	ControlMnemonicProvider provider = new ControlMnemonicProvider();
        ///provider.SetUseAutoMnemonics(somePanel, true);
        /// </code>
        /// In this example, the panel and all its child controls will be automagically mnemonicized.  Play with the
        /// ExcludeAutoMnemonics function for greater control of the process.
        /// </example>
        public ControlMnemonicProvider()
		{

		}


        public ControlMnemonicProvider(IContainer container)
        {
            this.container = container;  
        }

        #endregion

        #region Private Methods

		/// <summary>
		/// Recursively scans every descendant. For each button, and each label with UseMnemonic, it
		/// records the character after the first ampersand. Example: "Sa&amp;ve" gives position 2
		/// and key 'v'. Text ending in '&amp;' and a doubled "&amp;&amp;", which displays a literal
		/// ampersand, are skipped. If two controls share a key, only the first one met keeps the
		/// entry. The Contains check also stops a repeated scan from calling Hashtable.Add with a
		/// key already present, which would throw.
		/// </summary>
		private void GetExistingMnemonics(Control parentControl)
		{
			int mnemonicPos;
			char key;
			foreach (Control control in parentControl.Controls)
			{
				mnemonicPos = 0;
				// Get controls with UseMnemonic set to true
				if ((control is ButtonBase) ||
					(control is Label && ((Label)control).UseMnemonic))
				{
					mnemonicPos = control.Text.IndexOf('&');

					// If there is a mnemonic and it's not the last character
					// and it's a unique mnemonic
					if (mnemonicPos != -1 && mnemonicPos < (control.Text.Length -1) &&
						!existingMnemonics.Contains(key = char.ToLower(control.Text[mnemonicPos+1])) &&
						key != '&')
					{
						existingMnemonics.Add(key, control);
					}
				}

				GetExistingMnemonics(control);
			}
		}

		/// <summary>
		/// Assigns keys one sibling level at a time and recurses into every child. Each eligible
		/// control gets an ampersand before its first letter or digit that is in neither table.
		/// Excluded controls, and controls already recorded with their own mnemonic, are left
		/// alone. Example: siblings "Save" then "Send" become "&amp;Save" (key 's') and "S&amp;end"
		/// ('s' is taken, so 'e' is used). A control with no free letter or digit gets no key.
		/// </summary>
		private void Apply(Control parentControl)
		{
			Control[] controls = new Control[parentControl.Controls.Count];
			parentControl.Controls.CopyTo(controls, 0);
			Array.Sort(controls, tabIndexComparer);

			foreach (Control control in controls)
			{
				if (!excludedControls.ContainsKey(control) && !existingMnemonics.ContainsValue(control))
				{
                    // Buttons whose text is exactly "OK" or "Cancel", and all LinkLabels, never
                    // get a key. The comparison is case-sensitive, so a button reading "Ok" is
                    // still eligible.
                    if ( (control is ButtonBase && control.Text != "OK" && control.Text != "Cancel") ||
                        (control is Label && !(control is LinkLabel) && ((Label)control).UseMnemonic) )
                    {
                        for (int i = 0; i < control.Text.Length; i++)
                        {
                            char key = char.ToLower(control.Text[i]);
                            if (!existingMnemonics.Contains(key) && char.IsLetterOrDigit(key) &&
                                !dynamicMnemonics.Contains(key))
                            {
                                control.Text  = control.Text.Insert(i, "&");
                                // The key blocks reuse, and the control tells ClearDynamicMnemonics
                                // whose text holds the ampersand.
                                dynamicMnemonics.Add(key, control);
                                break;
                            }
                        }
                    }
				}
                // Recurses even into controls skipped above, so children of an ineligible
                // container are still processed.
                Apply(control);
			}
		}
        
        /// <summary>
        /// Recursively visits every descendant. For each dynamic key recorded for that control,
        /// it removes the ampersand of the first "&amp;" plus key match found in the lower-cased
        /// text, so other texts keep their ampersands. Example: "S&amp;end" lowers to
        /// "s&amp;end", "&amp;e" is found at position 1, and removing that one character restores
        /// "Send". The search runs on lower-cased text because the keys were stored lower-cased.
        /// </summary>
        private void ClearDynamicMnemonics(Control parentControl)
		{
			foreach (Control control in parentControl.Controls)
			{
				foreach (char mnemonic in dynamicMnemonics.Keys)
				{
					int mnemonicPos;
					if (dynamicMnemonics[mnemonic] == control && (mnemonicPos = control.Text.ToLower().IndexOf("&" + mnemonic)) > -1)
					{
						control.Text = control.Text.Remove(mnemonicPos, 1);
					}
				}
                ClearDynamicMnemonics(control);
			}
		}

        #endregion
        #region Public Methods

        [ Category("Behavior")]
		[DefaultValue(false)]
        [Description("Indicates whether to automatically apply mnemonics to the control and all child controls.")]
        public bool GetUseAutoMnemonics(Control control)
        {
            // Only one control is registered at a time, so this is true only for the control most
            // recently set to true.
            return parentControl == control;
        }

        /// <summary>
        /// Setting true on a second control replaces the first as parentControl. Setting false
        /// strips the added keys from whichever control is registered, not necessarily the one
        /// passed in, and then unregisters it.
        /// </summary>
        public void SetUseAutoMnemonics(Control control, bool useAutoMnemonics)
        {
            if (useAutoMnemonics)
            {
                this.parentControl = control;
                if (!isInitializing && !this.DesignMode)
                {
                    Apply();
                }
            }
            else
            {
                // The null check matters because the clear walks parentControl's tree.
                if (!isInitializing && !this.DesignMode && this.parentControl != null)
                {
                    this.ClearDynamicMnemonics();
                }
                this.parentControl = null;
            }
        }

        /// <summary>
        /// Indicates whether to exclude the controls from mnemonics.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether to exclude the specified control and all child controls from automatic mnemonics.")]
        [DefaultValue(false)]
        public bool GetExcludeAutoMnemonics(Control control)
        {
            return excludedControls.ContainsKey(control);
        }

        /// <summary>
        /// Excludes or re-includes the control and its direct children only; grandchildren keep
        /// their own setting. The change affects later Apply runs only; ampersands already inserted
        /// stay in place.
        /// </summary>
        public void SetExcludeAutoMnemonics(Control control, bool excludeAutoMnemonics)
        {
            if (excludeAutoMnemonics)
            {
                if (!excludedControls.ContainsKey(control))
                    excludedControls.Add(control, null);

                foreach (Control c in control.Controls)
                {
                    if (!excludedControls.ContainsKey(c))
						excludedControls.Add(c, null);
                }
            }
            else
            {
                excludedControls.Remove(control);
                
                foreach (Control c in control.Controls)
                {
					excludedControls.Remove(c);
                }
            }
        }


        protected override void GetExistingMnemonics()
        {
            // Both overloads work on parentControl, so a control must be registered before they
            // run.
            GetExistingMnemonics(parentControl);
        }

        protected override void Apply()
        {
            // Existing mnemonics are scanned afresh before assigning, so keys present in the text
            // at this point are respected, and none from an earlier scan linger.
            existingMnemonics.Clear();
            GetExistingMnemonics(parentControl);
            Apply(parentControl);
        }

        protected override void ClearDynamicMnemonics()
        {
            ClearDynamicMnemonics(parentControl);
			// Emptied only after the texts are stripped, because stripping needs the keys.
			// Afterwards those characters are free for the next Apply.
			dynamicMnemonics.Clear();
        }

        #endregion
        #region Interfaces

        #region IExtenderProvider

        /// <summary>
		/// Indicates whether the property provider can extend an object.
		/// </summary>
		/// <param name="extendee">The object to extend.</param>
		/// <returns>True if the provider can extend the object; otherwise false.</returns>
		public bool CanExtend(object extendee)
		{
			// Accepts any Control, including types that Apply never changes.
			return extendee is Control;
		}
						
        #endregion
        #region ISupportInitialize

        public void BeginInit()
        {
            // Nested initialization is rejected: a second BeginInit without an EndInit throws.
            if (isInitializing)
            {
                throw new InvalidOperationException("BeginInit() has already been called without an EndInit().");
            }
            isInitializing = true;
        }

        public void EndInit()
        {
            // The flag is cleared first so the deferred Apply runs once, on whichever control was
            // registered last during initialization.
            this.isInitializing = false;
            if (parentControl != null && !DesignMode)
                Apply();
        }

        #endregion

        #endregion
    }


    #endregion
}
