using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class PreviewForm : Form
{
	private IContainer components;

	private TextPreviewPanel previewPanel;

	public PreviewForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The window text is a fixed prefix followed by title. ClearMarker is called before page is
	/// passed to ShowValue.
	/// </summary>
	public void SetTitleAndPage(int page, string title)
	{
		Text = string.Concat(ResourceStrings.bpn(-838988480), title);
		previewPanel.ClearMarker();
		previewPanel.ShowValue(page);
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
		ComponentResourceManager resources = new ComponentResourceManager(typeof(PreviewForm));
		previewPanel = new TextPreviewPanel();
		SuspendLayout();
		previewPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		previewPanel.BackgroundImage = (Image)resources.GetObject(ResourceStrings.bpn(-838988484));
		previewPanel.BackgroundImageLayout = ImageLayout.None;
		previewPanel.Location = new Point(12, 12);
		previewPanel.Name = ResourceStrings.bpn(-838988527);
		previewPanel.Size = new Size(102, 234);
		previewPanel.TabIndex = 0;
		previewPanel.SetTextFont(new Font(ResourceStrings.bpn(-838976129), 8f));
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(120, 262);
		Controls.Add(previewPanel);
		DoubleBuffered = true;
		FormBorderStyle = FormBorderStyle.FixedToolWindow;
		Name = ResourceStrings.bpn(-838988538);
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.Manual;
		Text = ResourceStrings.bpn(-838988303);
		ResumeLayout(false);
	}
}
