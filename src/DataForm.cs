/*
 * A resizable tool window that plots fifteen values read from "name=value" lines. LoadValues
 * parses the text into a fixed array, hands it to the graph and then sets the caption around the
 * given title. The graph exists only after InitializeComponent, which the constructor runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

public sealed class DataForm : Form
{
	private IContainer components;

	private ValueGraph spectrumViewer;

	public DataForm()
	{
		InitializeComponent();
		if (!AppConfig.IsWindows)
		{
			BackColor = Color.FromArgb(240, 240, 240);
		}
	}

	private void DataForm_Load(object sender, EventArgs e)
	{
	}

	public void LoadValues(string spectraPoints, string title)
	{
		// Every slot starts at zero, so fewer than fifteen lines leave the rest plotted as zeros,
		// and lines after the fifteenth are ignored.
		float[] array = new float[15];
		for (int i = 0; i < 15; i++)
		{
			array[i] = 0f;
		}
		if (spectraPoints != null && spectraPoints.Length > 0)
		{
			string[] array2 = spectraPoints.Split(new char[2]
			{
				'\r',
				'\n'
			}, StringSplitOptions.RemoveEmptyEntries);
			for (int j = 0; j < 15 && j < array2.Length; j++)
			{
				// Only text between the first and second '=' is read, and a line without '=' leaves
				// its value 0. "a=1.5\r\nb=x" gives 1.5, then fourteen zeros.
				string[] parts = array2[j].Split('=');
				if (parts.Length > 1)
				{
					// A value that fails to parse also becomes 0, since TryParse writes 0 on
					// failure.
					float.TryParse(AppConfig.NormalizeDecimal(parts[1]), out array[j]);
				}
			}
		}
		spectrumViewer.SetValues(array);
		Text = ResourceStrings.GetString(-838988305) + title + ResourceStrings.GetString(-838978636);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(DataForm));
		spectrumViewer = new ValueGraph();
		SuspendLayout();
		spectrumViewer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		spectrumViewer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		spectrumViewer.BackgroundImage = (Image)resources.GetObject(ResourceStrings.GetString(-838988325));
		spectrumViewer.BackgroundImageLayout = ImageLayout.None;
		spectrumViewer.Font = new Font(ResourceStrings.GetString(-838976947), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		spectrumViewer.SetLineColor(Color.FromArgb(190, 190, 190));
		spectrumViewer.Location = new Point(3, 2);
		spectrumViewer.Name = ResourceStrings.GetString(-838988360);
		spectrumViewer.SetGridVisible(true);
		spectrumViewer.Size = new Size(391, 209);
		spectrumViewer.TabIndex = 0;
		spectrumViewer.SetAxisFont(new Font(ResourceStrings.GetString(-838976129), 8f));
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(397, 215);
		Controls.Add(spectrumViewer);
		Font = new Font(ResourceStrings.GetString(-838976947), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		FormBorderStyle = FormBorderStyle.SizableToolWindow;
		Name = ResourceStrings.GetString(-838966309);
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.Manual;
		Text = ResourceStrings.GetString(-838988392);
		Load += new EventHandler(DataForm_Load);
		ResumeLayout(false);
	}
}
