/*
 * Static checks that the controls call before theming: an OS version test, whether theming is
 * active for the system and the process, and whether version 6 of the common controls is loaded.
 * It also picks a password character by OS version.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Useful tools for building Windows Themed (XP only) user interfaces.
	/// </summary>
	public sealed class ThemeHelpers
	{
		private ThemeHelpers()
		{
		}

		#region Public Properties
		public static bool IsCompatibleOS()
		{
			//Windows XP or better
			Version leastVersion = new Version("5.1.2600");
			Version currentVersion = Environment.OSVersion.Version;
			// Versions compare field by field, so 6.0 or 10.0 also passes.
			return currentVersion >= leastVersion;
		}

		public static bool IsApplicationThemed()
		{
			return ThemeHelpers.IsSystemThemed() && ThemeHelpers.IsAppUsingComCtrl6();
		}
		#endregion

		internal static bool IsAppUsingComCtrl6()
		{
			DLLVERSIONINFO verInfo = new DLLVERSIONINFO();

			verInfo.cbSize = Marshal.SizeOf(verInfo);
			NativeMethods.DllGetVersion(ref verInfo);
			
			return verInfo.dwMajorVersion >= 6;
		}

		public static bool IsSystemThemed()
		{
			return NativeMethods.IsThemeActive() && NativeMethods.IsAppThemed();
		}

		public static char PasswordChar
		{
			get
			{
				if (IsCompatibleOS())
				{
					return '●';
				}

				return '*'; // Asterisk
			}
		}
	}
}
