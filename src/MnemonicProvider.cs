/*
 * Abstract component base for mnemonic providers. It declares the scan, apply and clear steps a
 * subclass implements, and holds the two tables those steps share, both keyed by lower-cased
 * mnemonic character. ControlMnemonicProvider fills existingMnemonics with controls that already
 * have a key, and dynamicMnemonics with keys it inserted itself.
 */
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace LanteRia.Components.WindowsUI
{
	#region MnemonicProvider

	/// <summary>
	/// Summary description for MnemonicProvider.
	/// </summary>
	public abstract class MnemonicProvider : 
		Component
	{
		/// <summary>
		/// Applies mnemonics to the controls.
		/// </summary>
		protected abstract void Apply();

        /// <summary>
		/// Gets controls with existing mnemonics.
        /// </summary>
        protected abstract void GetExistingMnemonics();

		/// <summary>
		/// Removes dynamically generated mnemonics from the controls
		/// </summary>
		protected abstract void ClearDynamicMnemonics();

		/// <summary>
		/// Holds existing mnemonics (mnemonic character is the key).
		/// </summary>
		protected Hashtable existingMnemonics = new Hashtable();

		/// <summary>
		/// Keys this provider inserted; the values are the controls given them. It is checked
		/// alongside existingMnemonics so no key is handed out twice, and read back when the
		/// inserted ampersands are stripped.
		/// </summary>
		protected Hashtable dynamicMnemonics = new Hashtable();

		protected MnemonicProvider()
		{
			
		}
	}

	#endregion
}
