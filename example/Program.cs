/*
 * Starts the example window.
 */
using System;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI.Example
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			// Called before the first form is created, so its controls draw with visual styles.
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
