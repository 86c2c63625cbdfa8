/*
 * Checks Rgb keeps red in the low byte, clamping 300 to 255.
 */
using LanteRia.Components.WindowsUI;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class GdiHelpersTests
	{
		[Fact]
		public void RgbPacksRedLowAndClampsFromAbove()
		{
			Assert.Equal(255 + 128 * 256, GdiHelpers.Rgb(300, 128, 0));
		}
	}
}
