using System;

namespace LanteRia.Components.WindowsUI.Tests
{
	/// <summary>
	/// Chooses the Windows API stand-in's look for the life of the object: visual styles on, or
	/// the classic look.
	/// </summary>
	internal sealed class ThemeSetting : IDisposable
	{
		private readonly string previous = Environment.GetEnvironmentVariable("WIN32STUB_THEME");

		public ThemeSetting(bool themed)
		{
			Environment.SetEnvironmentVariable("WIN32STUB_THEME", themed ? "themed" : "classic");
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("WIN32STUB_THEME", this.previous);
		}
	}
}
