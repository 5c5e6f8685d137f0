using System.Windows.Forms;
using Xunit;
using static DeviceJobTests;

/// <summary>
/// Dialogs that no job of the main window opens, tried on their own.
/// </summary>
public class DialogTests
{
	[Fact]
	public void ImageChoiceStartsOnTheCurrentMode()
	{
		using (ImageChoiceDialog binning = new ImageChoiceDialog(true))
		{
			Assert.True(Field<RadioButton>(binning, "rb2").Checked);
			Assert.Equal(BorderStyle.FixedSingle, Field<PictureBox>(binning, "pbPciBinningMode").BorderStyle);
			Assert.Equal(BorderStyle.None, Field<PictureBox>(binning, "pbMatrixMode").BorderStyle);
		}
	}
}
