using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Shows a measured calibration curve, value i at startNm + i * stepNm, over startNm to endNm.
/// OK accepts the curve; Cancel or Escape has the caller measure it again.
/// </summary>
public sealed class CurveDialog : Form
{
	private readonly double[] curve;

	private readonly int startNm;

	private readonly int endNm;

	private readonly int stepNm;

	private PictureBox curveBox;

	private Button okButton;

	private Button repeatButton;

	public CurveDialog(double[] curve, int startNm, int endNm, int stepNm)
	{
		this.curve = curve;
		this.startNm = startNm;
		this.endNm = endNm;
		this.stepNm = stepNm;
		InitializeComponent();
		if (!AppConfig.IsWindows)
		{
			BackColor = Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles(Controls);
			curveBox.BackColor = Color.White;
		}
	}

	/// <summary>
	/// The curve between its lowest and highest value, with the two ends labelled in nm.
	/// </summary>
	private void curveBox_Paint(object sender, PaintEventArgs e)
	{
		const int margin = 16;
		float width = curveBox.ClientSize.Width - 2 * margin, height = curveBox.ClientSize.Height - 2 * margin;
		double low = curve.Min(), span = Math.Max(curve.Max() - low, 1e-12);
		PointF[] points = new PointF[curve.Length];
		for (int i = 0; i < curve.Length; i++)
		{
			points[i] = new PointF(margin + width * (i * stepNm) / (endNm - startNm), (float)(margin + height * (1.0 - (curve[i] - low) / span)));
		}
		e.Graphics.DrawRectangle(Pens.Gray, margin, margin, width, height);
		if (points.Length > 1)
		{
			e.Graphics.DrawLines(Pens.Red, points);
		}
		e.Graphics.DrawString(startNm.ToString(), Font, Brushes.Black, margin, margin + height);
		e.Graphics.DrawString(endNm.ToString(), Font, Brushes.Black, margin + width - 24f, margin + height);
	}

	private void InitializeComponent()
	{
		curveBox = new PictureBox();
		okButton = new Button();
		repeatButton = new Button();
		SuspendLayout();
		curveBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		curveBox.Location = new Point(12, 12);
		curveBox.Size = new Size(476, 260);
		curveBox.Paint += curveBox_Paint;
		curveBox.Resize += (sender, e) => curveBox.Invalidate();
		okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		okButton.DialogResult = DialogResult.OK;
		okButton.Image = ResourceStrings2.BitmapResource20();
		okButton.Location = new Point(294, 282);
		okButton.Size = new Size(94, 28);
		okButton.TabIndex = 0;
		okButton.UseVisualStyleBackColor = true;
		repeatButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		repeatButton.DialogResult = DialogResult.Cancel;
		repeatButton.Image = ResourceStrings2.BitmapResource17();
		repeatButton.Location = new Point(394, 282);
		repeatButton.Size = new Size(94, 28);
		repeatButton.TabIndex = 1;
		repeatButton.UseVisualStyleBackColor = true;
		AcceptButton = okButton;
		CancelButton = repeatButton;
		ClientSize = new Size(500, 322);
		Controls.Add(curveBox);
		Controls.Add(okButton);
		Controls.Add(repeatButton);
		MinimizeBox = false;
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		ResumeLayout(false);
	}
}
