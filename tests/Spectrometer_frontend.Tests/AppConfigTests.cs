using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The number, text, time and colour rules the measurement, file and remote-control jobs rest on,
/// and the series settings asked before a run.
/// </summary>
public class AppConfigTests
{
	[Fact]
	public void ParseScaledAppliesEachSiPrefix()
	{
		string[] prefixes = { "y", "z", "a", "f", "p", "n", "µ", "m", "c", "d", "", "da", "h", "k", "M", "G", "T", "P", "E", "Z", "Y" };
		int[] exponents = { -24, -21, -18, -15, -12, -9, -6, -3, -2, -1, 0, 1, 2, 3, 6, 9, 12, 15, 18, 21, 24 };
		// Prefixes and exponents are paired by index. The check is on the ratio, since an absolute
		// tolerance would pass anything near 1e-24.
		for (int i = 0; i < prefixes.Length; i++)
		{
			Assert.True(Math.Abs(AppConfig.ParseScaled("2.5 " + prefixes[i] + "W") / (2.5 * Math.Pow(10.0, exponents[i])) - 1.0) < 1e-9, prefixes[i]);
		}
		// A lone letter after the number is read as the unit, not as a prefix, so "2.5 m" stays
		// 2.5.
		Assert.Equal(2.5, AppConfig.ParseScaled("2.5 m"));
	}

	[Fact]
	public void NumbersReadWithEitherDecimalSeparatorUnderCommaCulture()
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		// The culture has a decimal comma. The finally block restores the previous culture so
		// later tests on this thread are unaffected.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.Equal("1,5", AppConfig.NormalizeDecimal("1.5"));
			Assert.Equal("1,5", AppConfig.NormalizeDecimal("1,5"));
			Assert.Equal(12.5, AppConfig.ParseSuffixedValue("12.5 nm"));
			// Text before the number is skipped and either separator is accepted.
			Assert.Equal(12.5, AppConfig.ParseSuffixedValue("it   Val: 12,5 nm"));
			// Without a number the result is 0, not an exception.
			Assert.Equal(0.0, AppConfig.ParseSuffixedValue("nm"));
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}

	[Fact]
	public void SplitArgumentsKeepsQuotedCommas()
	{
		// Quotes keep a comma inside a field and are removed. The space after each separator stays
		// in the next field.
		Assert.Equal(new[] { "Done, next", " Title", " WARNING" }, AppConfig.SplitArguments("\"Done, next\", Title, WARNING"));
		// Empty input still gives one empty field.
		Assert.Equal(new[] { "" }, AppConfig.SplitArguments(""));
	}

	[Fact]
	public void TryParseBoolReadsTheSwitchWords()
	{
		bool value;
		Assert.True(AppConfig.TryParseBool("TRUE", out value) && value);
		Assert.True(AppConfig.TryParseBool("ON", out value) && value);
		Assert.True(AppConfig.TryParseBool("1", out value) && value);
		Assert.True(AppConfig.TryParseBool("FALSE", out value) && !value);
		Assert.True(AppConfig.TryParseBool("OFF", out value) && !value);
		Assert.True(AppConfig.TryParseBool("0", out value) && !value);
		Assert.False(AppConfig.TryParseBool("MAYBE", out value));
	}

	[Fact]
	public void CurveFileTimeStampReadsBack()
	{
		DateTime created = new DateTime(2024, 5, 6, 7, 8, 9);
		// The stamp keeps whole seconds only, so the extra 400 ms are dropped and the value reads
		// back as created.
		Assert.Equal(created, AppConfig.ToDateTime(long.Parse(AppConfig.FormatTimeStamp(created.AddMilliseconds(400)))));
	}

	[Fact]
	public void ConvertCoordinatesGivesUvOfD65()
	{
		float u = 0f, v = 0f;
		// These are the CIE 1976 u′v′ of D65: the denominator is −2·0.3127 + 12·0.3290 + 3 =
		// 6.3226. So u = 1.2508/6.3226 ≈ 0.1978 and v = 2.961/6.3226 ≈ 0.4683.
		AppConfig.ConvertCoordinates(0.3127f, 0.3290f, ref u, ref v);
		Assert.Equal(0.1978, u, 4);
		Assert.Equal(0.4683, v, 4);
	}

	[Fact]
	public void PurityIsZeroAtWhiteAndOneOnTheLocus()
	{
		Assert.Equal(0.0, Geometry.ComputePurity(1.0 / 3.0, 1.0 / 3.0));
		// IndexOf gives -1 unless the table holds exactly 520f.
		int green = Array.IndexOf(SpectrumChart.cieWavelengths, 520f);
		Assert.Equal(1.0, Geometry.ComputePurity(SpectrumChart.cieX[green], SpectrumChart.cieY[green]), 4);
		// The point halfway between white and the locus gives 0.5, so purity grows linearly with
		// the distance from white.
		Assert.Equal(0.5, Geometry.ComputePurity((SpectrumChart.cieX[green] + 1.0 / 3.0) / 2.0, (SpectrumChart.cieY[green] + 1.0 / 3.0) / 2.0), 4);
	}

	[Fact]
	public void OptionsDialogWritesTheSeriesSettings()
	{
		DateTime end = DateTime.Now.AddHours(1);
		using (OptionsDialog dialog = new OptionsDialog())
		{
			dialog.Shown += (sender, e) =>
			{
				// The inputs are taken in the dialog's control order: the first sets the
				// repetitions and the second the pause, as the asserts below show.
				NumericUpDown[] inputs = dialog.Controls.OfType<NumericUpDown>().ToArray();
				inputs[0].Value = 3;
				inputs[1].Value = 20;
				dialog.Controls.OfType<CheckBox>().Single().Checked = true;
				dialog.Controls.OfType<DateTimePicker>().Single().Value = end;
				((Button)dialog.AcceptButton).PerformClick();
			};
			// ShowDialog returns only after the Shown handler has clicked the accept button.
			Assert.Equal(DialogResult.OK, dialog.ShowDialog());
		}
		Assert.Equal(3, AppConfig.RepetitionCount);
		long ticks = AppConfig.SeriesEndTicks;
		// The series settings go back to a single run, as the next tests' runs expect.
		AppConfig.SeriesEndTicks = 0;
		AppConfig.RepetitionCount = 1;
		Assert.Equal(20, AppConfig.PauseSeconds);
		AppConfig.PauseSeconds = 0;
		// The end time is compared in whole seconds.
		Assert.Equal(end.Ticks / TimeSpan.TicksPerSecond, ticks / TimeSpan.TicksPerSecond);
	}
}
