using System;
using System.Globalization;
using System.Threading;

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

	/// <summary>
	/// Runs in the en-US culture for the life of the object, as the number controls read their
	/// symbols from the current culture.
	/// </summary>
	internal sealed class EnglishCulture : IDisposable
	{
		private readonly CultureInfo previous = Thread.CurrentThread.CurrentCulture;

		public EnglishCulture()
		{
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		}

		public void Dispose()
		{
			Thread.CurrentThread.CurrentCulture = this.previous;
		}
	}
}
