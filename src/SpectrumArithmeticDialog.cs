/*
 * Shows the same items in two side-by-side lists with two toggles and, on OK, packs the chosen
 * indices and an operation code into Result. The constructor fills both lists and checks the
 * second toggle; OnOkClick validates the picks before setting Result. Escape or Cancel closes with
 * Cancel and leaves Result empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

/// <summary>
/// Picks two spectra, one in each list, and whether they are added (first toggle) or subtracted.
/// </summary>
public sealed class SpectrumArithmeticDialog : Form {
    private IContainer components;
    private Label titleLabel;
    private Button cancelButton;
    private Button okButton;
    private Panel firstPanel;
    private SelectionList firstList;
    private RoundedToggleButton firstOptionToggle;
    private RoundedToggleButton secondOptionToggle;
    private Panel secondPanel;
    private SelectionList secondList;
    private Label firstLabel;
    private Label secondLabel;
    /// <summary>
    /// Holds {first index, operation code, second index} after a valid OK; for example, items 2 and
    /// 0 with the first toggle checked give {2, 0, 0}.
    /// </summary>
    public int[] Result = new int[] { };
    public SpectrumArithmeticDialog(List<string> items) {
        InitializeComponent();
        if (!AppConfig.IsWindows) {
            BackColor = Color.FromArgb(240, 240, 240);
            AppConfig.ApplyControlStyles(Controls);
            firstPanel.BackColor = Color.White;
            secondPanel.BackColor = Color.White;
            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            // The new height is the cancel button's bottom edge plus 35 pixels.
            Height = cancelButton.Top + cancelButton.Height + 35;
        }
        // Both lists get the items in the same order, so one index names the same entry in either
        // list.
        firstList.ClearItems();
        secondList.ClearItems();
        foreach (string item in items) {
            firstList.AddItem(item);
            secondList.AddItem(item);
        }
        secondOptionToggle.Checked = true;
    }
    private void OnFormKeyUp(object sender, KeyEventArgs e) {
        // KeyPreview is set in InitializeComponent, so the form sees Escape before its child
        // controls do.
        if (!Enabled || !KeyPreview) { return; }
        if (e.KeyCode == Keys.Escape) { DialogResult = DialogResult.Cancel; }
    }
    private void OnOkClick(object sender, EventArgs e) {
        if (firstList.GetSelectedIndex() == -1 || secondList.GetSelectedIndex() == -1) {
            MessageBox.Show(this, ResourceStrings.GetString(-838961351), ResourceStrings.GetString(-838961398), MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return;
        }
        // Equal indices mean the same entry, so picking one spectrum twice is refused.
        if (firstList.GetSelectedIndex() == secondList.GetSelectedIndex()) {
            MessageBox.Show(this, ResourceStrings.GetString(-838961166), ResourceStrings.GetString(-838961196), MessageBoxButtons.OK, MessageBoxIcon.Exclamation); return;
        }
        DialogResult = DialogResult.OK;
        // The code is 0 only when the first toggle is checked and 1 otherwise, whatever the second
        // toggle shows.
        if (firstOptionToggle.Checked) {
            Result = new int[] { firstList.GetSelectedIndex(), 0, secondList.GetSelectedIndex() };
        } else {
            Result = new int[] { firstList.GetSelectedIndex(), 1, secondList.GetSelectedIndex() };
        }
        DialogResult = DialogResult.OK;
    }
    protected override void Dispose(bool disposing) { if (disposing && components != null) components.Dispose(); base.Dispose(disposing); }
    private void InitializeComponent() {
        titleLabel = new Label();
        cancelButton = new Button();
        okButton = new Button();
        firstPanel = new Panel();
        firstList = new SelectionList();
        secondPanel = new Panel();
        secondList = new SelectionList();
        secondOptionToggle = new RoundedToggleButton();
        firstOptionToggle = new RoundedToggleButton();
        firstLabel = new Label();
        secondLabel = new Label();
        firstPanel.SuspendLayout();
        secondPanel.SuspendLayout();
        this.SuspendLayout();
        titleLabel.AutoSize = true;
        titleLabel.Location = new Point(0xC, 0xE);
        titleLabel.Name = ResourceStrings.GetString(-838959555);
        titleLabel.Size = new Size(0xe2, 13);
        titleLabel.TabIndex = 2;
        titleLabel.Text = ResourceStrings.GetString(-838961221);
        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Image = (Image)ResourceStrings2.BitmapResource17();
        cancelButton.Location = new Point(0xFA, 0x93);
        cancelButton.Name = ResourceStrings.GetString(-838960835);
        cancelButton.Size = new Size(0x4b, 0x1c);
        cancelButton.TabIndex = 28;
        cancelButton.UseVisualStyleBackColor = true;
        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.Image = (Image)ResourceStrings2.BitmapResource20();
        okButton.Location = new Point(0xA9, 0x93);
        okButton.Name = ResourceStrings.GetString(-838960850);
        okButton.Size = new Size(0x4b, 0x1c);
        okButton.TabIndex = 27;
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += new EventHandler(OnOkClick);
        firstPanel.AutoScroll = true;
        firstPanel.BackColor = Color.White;
        firstPanel.BorderStyle = BorderStyle.FixedSingle;
        firstPanel.Controls.Add(firstList);
        firstPanel.Location = new Point(0xC, 0x37);
        firstPanel.Name = ResourceStrings.GetString(-838960974);
        firstPanel.Size = new Size(0x87, 0x50);
        firstPanel.TabIndex = 30;
        firstList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        firstList.AutoSize = true;
        firstList.Location = new Point(0x3, 0x3);
        firstList.Name = ResourceStrings.GetString(-838961265);
        firstList.SetItemBackColor(Color.White);
        firstList.SetHoverBackColor(Color.LightCyan);
        firstList.SetSelectedBackColor(Color.Blue);
        firstList.SetItemCursor(Cursors.Hand);
        firstList.SetItemFont(new Font(ResourceStrings.GetString(-838976947), 8.25f));
        firstList.SetItemHeight(0x18);
        firstList.SetItemForeColor(SystemColors.ControlText);
        firstList.SetHoverForeColor(SystemColors.ControlText);
        firstList.SetSelectedForeColor(Color.White);
        firstList.SetSelectedText(string.Empty);
        firstList.Size = new Size(0x7f, 0x48);
        firstList.TabIndex = 0;
        secondPanel.AutoScroll = true;
        secondPanel.BackColor = Color.White;
        secondPanel.BorderStyle = BorderStyle.FixedSingle;
        secondPanel.Controls.Add(secondList);
        secondPanel.Location = new Point(0xBD, 0x37);
        secondPanel.Name = ResourceStrings.GetString(-838961538);
        secondPanel.Size = new Size(0x87, 0x50);
        secondPanel.TabIndex = 34;
        secondList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        secondList.AutoSize = true;
        secondList.Location = new Point(0x3, 0x3);
        secondList.Name = ResourceStrings.GetString(-838961559);
        secondList.SetItemBackColor(Color.White);
        secondList.SetHoverBackColor(Color.Azure);
        secondList.SetSelectedBackColor(Color.Blue);
        secondList.SetItemCursor(Cursors.Hand);
        secondList.SetItemFont(new Font(ResourceStrings.GetString(-838976947), 8.25f));
        secondList.SetItemHeight(0x18);
        secondList.SetItemForeColor(SystemColors.ControlText);
        secondList.SetHoverForeColor(SystemColors.ControlText);
        secondList.SetSelectedForeColor(Color.White);
        secondList.SetSelectedText(string.Empty);
        secondList.Size = new Size(0x7f, 0x48);
        secondList.TabIndex = 0;
        secondOptionToggle.Appearance = Appearance.Button;
        secondOptionToggle.SetAutoScaleMode(AutoScaleMode.None);
        secondOptionToggle.BackColor = Color.Gainsboro;
        secondOptionToggle.CheckAlign = ContentAlignment.MiddleCenter;
        secondOptionToggle.SetFillColor(Color.PaleGoldenrod);
        secondOptionToggle.Cursor = Cursors.Hand;
        secondOptionToggle.FlatAppearance.BorderColor = Color.Silver;
        secondOptionToggle.FlatAppearance.CheckedBackColor = Color.PaleGoldenrod;
        secondOptionToggle.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
        secondOptionToggle.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
        secondOptionToggle.FlatStyle = FlatStyle.Flat;
        secondOptionToggle.Font = new Font(ResourceStrings.GetString(-838976947), 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
        secondOptionToggle.Location = new Point(0x98, 0x61);
        secondOptionToggle.Margin = new Padding(0x2);
        secondOptionToggle.Name = ResourceStrings.GetString(-838961576);
        secondOptionToggle.SetDisabledColor(Color.FromArgb(238, 233, 233));
        secondOptionToggle.SetCornerRadius(0x3);
        secondOptionToggle.Size = new Size(0x20, 0x20);
        secondOptionToggle.TabIndex = 33;
        secondOptionToggle.TabStop = true;
        secondOptionToggle.Text = ResourceStrings.GetString(-838977382);
        secondOptionToggle.TextAlign = ContentAlignment.MiddleCenter;
        secondOptionToggle.UseVisualStyleBackColor = false;
        firstOptionToggle.Appearance = Appearance.Button;
        firstOptionToggle.SetAutoScaleMode(AutoScaleMode.None);
        firstOptionToggle.BackColor = Color.Gainsboro;
        firstOptionToggle.CheckAlign = ContentAlignment.MiddleCenter;
        firstOptionToggle.SetFillColor(Color.PaleGoldenrod);
        firstOptionToggle.Cursor = Cursors.Hand;
        firstOptionToggle.FlatAppearance.BorderColor = Color.Silver;
        firstOptionToggle.FlatAppearance.CheckedBackColor = Color.PaleGoldenrod;
        firstOptionToggle.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
        firstOptionToggle.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
        firstOptionToggle.FlatStyle = FlatStyle.Flat;
        firstOptionToggle.Font = new Font(ResourceStrings.GetString(-838976947), 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
        firstOptionToggle.Location = new Point(0x98, 0x3d);
        firstOptionToggle.Margin = new Padding(0x2);
        firstOptionToggle.Name = ResourceStrings.GetString(-838961589);
        firstOptionToggle.SetDisabledColor(Color.FromArgb(238, 233, 233));
        firstOptionToggle.SetCornerRadius(0x3);
        firstOptionToggle.Size = new Size(0x20, 0x20);
        firstOptionToggle.TabIndex = 32;
        firstOptionToggle.TabStop = true;
        firstOptionToggle.Text = ResourceStrings.GetString(-838961594);
        firstOptionToggle.TextAlign = ContentAlignment.MiddleCenter;
        firstOptionToggle.UseVisualStyleBackColor = false;
        firstLabel.AutoSize = true;
        firstLabel.Location = new Point(0xD, 0x27);
        firstLabel.Name = ResourceStrings.GetString(-838960979);
        firstLabel.Size = new Size(0x31, 13);
        firstLabel.TabIndex = 35;
        firstLabel.Text = ResourceStrings.GetString(-838961602);
        secondLabel.AutoSize = true;
        secondLabel.Location = new Point(0xBE, 0x27);
        secondLabel.Name = ResourceStrings.GetString(-838961617);
        secondLabel.Size = new Size(0x31, 13);
        secondLabel.TabIndex = 36;
        secondLabel.Text = ResourceStrings.GetString(-838961638);
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        CancelButton = cancelButton;
        ClientSize = new Size(0x151, 0xb9);
        ControlBox = false;
        this.Controls.Add(secondLabel);
        this.Controls.Add(firstLabel);
        this.Controls.Add(secondPanel);
        this.Controls.Add(secondOptionToggle);
        this.Controls.Add(firstOptionToggle);
        this.Controls.Add(firstPanel);
        this.Controls.Add(cancelButton);
        this.Controls.Add(okButton);
        this.Controls.Add(titleLabel);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        this.Name = ResourceStrings.GetString(-838961653);
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        this.Text = ResourceStrings.GetString(-838961421);
        this.KeyUp += new KeyEventHandler(OnFormKeyUp);
        firstPanel.ResumeLayout(false);
        firstPanel.PerformLayout();
        secondPanel.ResumeLayout(false);
        secondPanel.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
