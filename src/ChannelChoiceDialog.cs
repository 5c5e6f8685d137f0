/*
 * Shows a choice list beside a preview picture and records which row the user accepts. The caller
 * fills the list with AddChoice, and optionally AddHeaderItem first, while the choices array given
 * to the constructor is read back by row position in SelectionList1_Click. That handler decides
 * whether the row may be accepted, picks its preview, sets selectedIndex and enables or disables
 * OK. OK and double-click set DialogResult to OK only once selectedIndex is not -1, and Escape or
 * Cancel set it to Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public sealed class ChannelChoiceDialog : Form
{
	public string[] choices;
	private bool hasHeaderItem;
	private bool _AllowUnavailable;
	private IContainer components;
	private Panel Panel1;
	private SelectionList SelectionList1;
	private PictureBox PicBx1;
	private Button btnCancel;
	private Button btnOk;
	private Label lblHint;
	/// <summary>
	/// Row index in SelectionList1 of the accepted row, not an index into choices; -1 while no
	/// acceptable row is selected.
	/// </summary>
	public int selectedIndex = -1;

	public ChannelChoiceDialog(string title, string[] items)
	{
		InitializeComponent();

		// ''This call is required by the Windows Form Designer.
		if (AppConfig.IsWindows == false)
		{
			BackColor = Color.FromArgb(240, 240, 240);
			AppConfig.ApplyControlStyles(Controls);
			Panel1.BackColor = Color.FromArgb(240, 240, 240);
			SelectionList1.BackColor = Color.FromArgb(240, 240, 240);
			SelectionList1.SetItemBackColor(Color.FromArgb(240, 240, 240));
		}

		// ''Add any initialization after the InitializeComponent() call.
		Text = title;
		choices = items;
	}

	private void FormLoadHandler(object sender, EventArgs e)
	{
		// Fits the form to the bottom of the buttons plus a 49-pixel margin and stretches the
		// preview to the full form height.
		Height = btnCancel.Top + btnCancel.Height + 49;
		PicBx1.Height = Height;
	}

	private void KeyUpHandler(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Escape)
		{
			DialogResult = DialogResult.Cancel;
		}
	}

	private void btnCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
	}

	private void SelectionList1_Click(object sender, EventArgs e)
	{
		string PicName;
		bool ShowDefaultImage = true;
		var TheseParams = new string[] { "_1ms", "_10ms", "_100ms" };
		if (SelectionList1.GetSelectedIndex() == -1) return;
		if (SelectionList1.GetSelectedIndex() > 0)
		{
			// Without a header row, list row i reads choices[i + 1], so choices[0] lines up with
			// no row.
			PicName = (hasHeaderItem ? choices[SelectionList1.GetSelectedIndex()] : choices[SelectionList1.GetSelectedIndex() + 1]).ToUpper();
			if (PicName.Contains("INSTRUMENT") == false)
			{
				string[] Items = PicName.Split(new char[] { ' ' });
				if (Items.Length >= 3)
				{
					if (Array.IndexOf(TheseParams, Items[2].ToLower()) == -1)
					{
						ShowDefaultImage = false;
					}
				}
			}
		}
		if (SelectionList1.GetSelectedIndex() == 0 && hasHeaderItem)
		{
			selectedIndex = 0;
			PicBx1.Image = (Image)ResourceStrings2.BitmapResource04();
			btnOk.Enabled = true;
			return;
		}
		PicName = hasHeaderItem ? choices[SelectionList1.GetSelectedIndex()] : choices[SelectionList1.GetSelectedIndex() + 1];
		// A row whose text contains INSTRUMENT in any case is refused unless
		// SetAllowUnavailable(true) was called: the selection is cleared and OK is disabled.
		if (PicName.ToUpper().Contains("INSTRUMENT") && _AllowUnavailable == false)
		{
			selectedIndex = -1;
			if (ShowDefaultImage)
			{
				PicBx1.Image = (Image)ResourceStrings2.BitmapResource06();
			}
			btnOk.Enabled = false;
			return;
		}
		selectedIndex = SelectionList1.GetSelectedIndex();
		if (PicName.ToUpper().Contains("INSTRUMENT"))
		{
			if (ShowDefaultImage)
			{
				PicBx1.Image = (Image)ResourceStrings2.BitmapResource06();
			}
		}
		else
		{
			string[] Items = PicName.Split(new char[] { ' ' });
			if (Items.Length >= 3)
			{
				// This lookup is case-sensitive on the unchanged text, so a row "CH A _10ms" loads
				// the resource "SpecImg51_10ms"; if the third word matches none of the suffixes,
				// the previous picture stays.
				int found = Array.IndexOf(TheseParams, Items[2]);
				if (found != -1)
				{
					PicBx1.Image = ResourceStrings2.GetResourceManager().GetObject("SpecImg51" + TheseParams[found]) as Image;
				}
			}
		}
		btnOk.Enabled = true;
	}

	private void SelectionList1DoubleClick(object sender, EventArgs e)
	{
		// Runs the click logic first so that selectedIndex and OK's state match the double-clicked
		// row before accepting it.
		SelectionList1_Click(sender, e);
		if (btnOk.Enabled)
		{
			btnOk.PerformClick();
		}
	}

	public void AddChoice(string t)
	{
		SelectionList1.AddItem(t);
	}

	public void SetAllowUnavailable(bool a)
	{
		_AllowUnavailable = a;
	}

	public void AddHeaderItem()
	{
		SelectionList1.AddItem("Instrument Default Parameters");
		// Call this before AddChoice so the header becomes row 0, as SelectionList1_Click assumes
		// when hasHeaderItem is set.
		hasHeaderItem = true;
	}

	private void btnOK_Click(object sender, EventArgs e)
	{
		if (selectedIndex == -1) return;
		DialogResult = DialogResult.OK;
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
		Panel1 = new Panel();
		btnCancel = new Button();
		btnOk = new Button();
		PicBx1 = new PictureBox();
		lblHint = new Label();
		SelectionList1 = new SelectionList();
		Panel1.SuspendLayout();
		((ISupportInitialize)PicBx1).BeginInit();
		SuspendLayout();
		// Panel1
		Panel1.AutoScroll = true;
		Panel1.Controls.Add(SelectionList1);
		Panel1.Location = new Point(274, 0);
		Panel1.Name = "Panel1";
		Panel1.Size = new Size(471, 189);
		Panel1.TabIndex = 8;
		// btnCancel
		btnCancel.Image = (Image)ResourceStrings2.BitmapResource17();
		btnCancel.Location = new Point(651, 195);
		btnCancel.Name = "btnCancel";
		btnCancel.Size = new Size(94, 28);
		btnCancel.TabIndex = 47;
		btnCancel.UseVisualStyleBackColor = true;
		btnCancel.Click += btnCancel_Click;
		// btnOk
		btnOk.Enabled = false;
		btnOk.Image = (Image)ResourceStrings2.BitmapResource20();
		btnOk.Location = new Point(551, 195);
		btnOk.Name = "btnOk";
		btnOk.Size = new Size(94, 28);
		btnOk.TabIndex = 46;
		btnOk.UseVisualStyleBackColor = true;
		btnOk.Click += btnOK_Click;
		// PicBx1
		PicBx1.BackColor = Color.White;
		PicBx1.Image = (Image)ResourceStrings2.BitmapResource05();
		PicBx1.Location = new Point(0, 0);
		PicBx1.Name = "PicBx1";
		PicBx1.Size = new Size(268, 234);
		PicBx1.SizeMode = PictureBoxSizeMode.CenterImage;
		PicBx1.TabIndex = 9;
		PicBx1.TabStop = false;
		// lblHint
		lblHint.AutoSize = true;
		lblHint.ForeColor = Color.FromArgb(36, 111, 132);
		lblHint.Location = new Point(274, 210);
		lblHint.Name = "lblHint";
		lblHint.Size = new Size(103, 13);
		lblHint.TabIndex = 48;
		lblHint.Text = "Double-click to select";
		// SelectionList1
		SelectionList1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		SelectionList1.Location = new Point(3, 3);
		SelectionList1.Name = "SelectionList1";
		SelectionList1.SetItemBackColor(SystemColors.Control);
		SelectionList1.SetHoverBackColor(Color.Blue);
		SelectionList1.SetSelectedBackColor(Color.BlueViolet);
		SelectionList1.SetItemCursor(Cursors.Hand);
		SelectionList1.SetItemFont(new Font(Spectrometer_frontend.Properties.Settings.GetInstance().SpecFontName, 8.25f));
		SelectionList1.SetItemHeight(28);
		SelectionList1.SetItemForeColor(SystemColors.ControlText);
		SelectionList1.SetHoverForeColor(Color.White);
		SelectionList1.SetSelectedForeColor(Color.White);
		SelectionList1.SetSelectedText(string.Empty);
		SelectionList1.Size = new Size(465, 150);
		SelectionList1.TabIndex = 0;
		SelectionList1.Click += SelectionList1_Click;
		SelectionList1.DoubleClick += SelectionList1DoubleClick;
		// ChannelChoiceDialog
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(757, 233);
		ControlBox = false;
		Controls.Add(lblHint);
		Controls.Add(btnCancel);
		Controls.Add(btnOk);
		Controls.Add(PicBx1);
		Controls.Add(Panel1);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "ChannelChoiceDialog";
		StartPosition = FormStartPosition.CenterParent;
		Text = string.Empty;
		Load += FormLoadHandler;
		KeyUp += KeyUpHandler;
		Panel1.ResumeLayout(false);
		((ISupportInitialize)PicBx1).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
