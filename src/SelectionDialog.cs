/*
 * Modal picker that lists every AppConfig entry and closes as soon as one is clicked. On load it
 * fills the list and sizes both the list and the window to fit. A click stores the clicked
 * position in SelectedIndex and returns OK. The Cancel button or Escape returns Cancel and leaves
 * SelectedIndex at -1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public sealed class SelectionDialog : Form
{
	private IContainer components;

	private Label chooseLabel;

	private SelectionList itemList;

	private Button cancelButton;

	public int SelectedIndex = -1;

	private void SelectionDialog_Load(object sender, EventArgs e)
	{
		this.itemList.ClearItems();
		checked
		{
			for (int i = 0; i < AppConfig.Entries.Count<AppConfig.ConfigEntry>(); i++)
			{
				if (AppConfig.ProbePorts)
				{
					// With ProbePorts the entry value is shown in brackets before its key.
					this.itemList.AddItem("[" + AppConfig.Entries[i].Value + "] " + AppConfig.Entries[i].Key);
				}
				else
				{
					this.itemList.AddItem(AppConfig.Entries[i].Key);
				}
			}

			// The list grows with the entries: 3 entries at 28 pixels give 84. The window height
			// then becomes 35 + 84 + 15 + 28 + 15 = 177, with the list at 35 and a 28-pixel
			// button. The Cancel button is anchored bottom-right, so it moves with the new height.
			this.itemList.Height = AppConfig.Entries.Count<AppConfig.ConfigEntry>() * this.itemList.GetItemHeight();
			base.ClientSize = new System.Drawing.Size(base.ClientSize.Width, this.itemList.Top + this.itemList.Height + 15 + this.cancelButton.Height + 15);
		}
	}

	private void cancelButton_Click(object sender, EventArgs e)
	{
		base.DialogResult = DialogResult.Cancel;
	}

	private void itemList_Click(object sender, EventArgs e)
	{
		this.SelectedIndex = this.itemList.GetSelectedIndex();
		base.DialogResult = DialogResult.OK;
	}

	private void SelectionDialog_KeyUp(object sender, KeyEventArgs e)
	{
		// KeyPreview lets the form see keys before the focused list does, so Escape works
		// whichever control has focus.
		if (!this.Enabled || !base.KeyPreview)
		{
			return;
		}

		if (e.KeyCode == Keys.Escape)
		{
			base.DialogResult = DialogResult.Cancel;
		}
	}

	public SelectionDialog()
	{
		this.InitializeComponent();
		checked
		{
			// Theming is skipped in the designer. The list background is set back to white after
			// ApplyControlStyles so the theme does not change it.
			if (!AppConfig.IsWindows)
			{
				this.BackColor = Color.FromArgb(240, 240, 240);
				AppConfig.ApplyControlStyles(this.Controls);
				this.itemList.BackColor = Color.White;
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}

		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.chooseLabel = new Label();
		this.cancelButton = new Button();
		this.itemList = new SelectionList();
		base.SuspendLayout();
		this.chooseLabel.AutoSize = true;
		this.chooseLabel.Location = new System.Drawing.Point(12, 9);
		this.chooseLabel.Name = "lblChoose";
		this.chooseLabel.Size = new System.Drawing.Size(239, 13);
		this.chooseLabel.TabIndex = 0;
		this.chooseLabel.Text = "Please choose the Spectrometer to use:";
		this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.cancelButton.Image = ResourceStrings2.BitmapResource17();
		this.cancelButton.Location = new System.Drawing.Point(154, 145);
		this.cancelButton.Name = "btnCancel";
		this.cancelButton.Size = new System.Drawing.Size(94, 28);
		this.cancelButton.TabIndex = 46;
		this.cancelButton.UseVisualStyleBackColor = true;
		this.cancelButton.Click += this.cancelButton_Click;
		this.itemList.BackColor = Color.White;
		this.itemList.Location = new System.Drawing.Point(12, 35);
		this.itemList.Name = "cobMain";
		this.itemList.SetItemBackColor(Color.White);
		this.itemList.SetHoverBackColor(Color.RoyalBlue);
		this.itemList.SetSelectedBackColor(Color.RoyalBlue);
		this.itemList.SetItemCursor(Cursors.Hand);
		this.itemList.SetItemFont(new Font("Courier New", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0));
		this.itemList.SetItemHeight(28);
		this.itemList.SetItemForeColor(SystemColors.ControlText);
		this.itemList.SetHoverForeColor(Color.White);
		this.itemList.SetSelectedForeColor(Color.White);
		this.itemList.SetSelectedText(string.Empty);
		this.itemList.Size = new System.Drawing.Size(236, 102);
		this.itemList.TabIndex = 1;
		this.itemList.Click += this.itemList_Click;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(261, 184);
		base.ControlBox = false;
		base.Controls.Add(this.cancelButton);
		base.Controls.Add(this.itemList);
		base.Controls.Add(this.chooseLabel);
		base.FormBorderStyle = FormBorderStyle.FixedSingle;
		base.KeyPreview = true;
		this.Name = "frmChoose";
		base.ShowInTaskbar = false;
		base.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Hardware selection";
		base.Load += this.SelectionDialog_Load;
		base.KeyUp += this.SelectionDialog_KeyUp;
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
