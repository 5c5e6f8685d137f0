/*
 * Shows a scrollable list of channel rows and passes user actions to the owning MainForm. Each row
 * holds a 25×20 thumbnail of a downsampled curve, a toggle showing the channel name, and a delete
 * button. AddChannel appends a row to five parallel lists that share one position index, also
 * stored in each control's Tag. RemoveChannel removes a row at that position and renumbers the
 * rest. Menu and colour-picker actions act on selectedIndex, which the last thumbnail click or
 * right-click on a toggle sets. The Owner must be a MainForm, since each action casts it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
public sealed class ChannelListForm : Form
{
    /// <summary>
    /// A struct, so changing a list element means copying it out, editing the copy and storing it
    /// back, as RemoveChannel and the handlers do.
    /// </summary>
    private struct ChannelInfo
    {
        public bool IsEnabled;
        public int Index;
        public string Name;
        public Color Color;
        public double[] Curve;
    }

    private IContainer components = null;
    private Panel scrollPanel;
    private ContextMenuStrip contextMenu;
    private ToolStripMenuItem renameMenuItem;
    private Button addButton;
    private ToolStripMenuItem applyNameMenuItem;
    private Panel channelPanel;
    private ToolStripSeparator separator1;
    private ToolStripMenuItem redrawMenuItem;
    private ToolStripMenuItem copyMenuItem;
    private ToolStripMenuItem colorMenuItem;
    private ToolStripSeparator separator2;
    /// <summary>
    /// These five lists stay in step: entry i of each belongs to the row at position i.
    /// </summary>
    private List<ChannelListForm.ChannelInfo> channels = new List<ChannelListForm.ChannelInfo>();
    private List<Bitmap> thumbnails = new List<Bitmap>();
    private List<PictureBox> pictureBoxes = new List<PictureBox>();
    private List<Button> deleteButtons = new List<Button>();
    private List<ToggleSwitch> toggles = new List<ToggleSwitch>();
    /// <summary>
    /// Stays -1 until a thumbnail is clicked or a toggle right-clicked; the menu and picker
    /// handlers index the lists with it directly.
    /// </summary>
    private int selectedIndex = -1;
    private ColorPicker colorPicker = new ColorPicker(220);

    public ChannelListForm()
    {
        this.InitializeComponent();
        this.MouseWheel += new MouseEventHandler(this.ChannelListForm_MouseWheel);
        if (!AppConfig.IsWindows)
        {
            this.BackColor = Color.FromArgb(240, 240, 240);
            AppConfig.ApplyControlStyles(this.Controls);
        }
    }

    private void ChannelListForm_MouseWheel(object sender, MouseEventArgs e)
    {
        // Moves focus to the auto-scrolling panel so later wheel input goes to it.
        this.scrollPanel.Focus();
    }

    private void ChannelListForm_Load(object sender, EventArgs e)
    {
        // Registered at load time; the handler recolours the row in selectedIndex.
        this.colorPicker.AddChangedHandler(new EventHandler(this.ColorPicker_Changed));
    }

    public void AddChannel(int index, string name, Color color, double[] curve, int length, bool isEnabled)
    {
        ChannelListForm.ChannelInfo channel;
        channel.IsEnabled = true;
        channel.Index = index;
        channel.Name = name;
        channel.Color = color;
        channel.Curve = new double[25];
        Bitmap bitmap = new Bitmap(25, 20);
        PictureBox pictureBox = new PictureBox();
        Button button = new Button();
        ToggleSwitch toggle = new ToggleSwitch();
        // p is the current row count, and it becomes the new row's list position and Tag.
        int p = this.toggles.Count<ToggleSwitch>();
        int ptY = 2;
        if (p > 0)
        {
            // Rows are spaced by the delete button height plus 5. The first row sits at y=2 and
            // the second at 2 + 20 + 5 = 27.
            ptY = checked(this.deleteButtons[p - 1].Top + this.deleteButtons[p - 1].Height + 5);
        }
        // The curve is downsampled before drawing, because DrawThumbnail reads the downsampled
        // values.
        this.DownsampleCurve(ref channel.Curve, ref curve, length);
        this.DrawThumbnail(ref bitmap, ref channel.Curve, channel.Color);
        this.thumbnails.Add(bitmap);
        this.channels.Add(channel);
        pictureBox.Name = ResourceStrings.GetString(-838960465) + p.ToString();
        pictureBox.Size = new Size(25, 20);
        pictureBox.Location = new Point(0, checked(ptY + 1));
        pictureBox.Tag = p;
        // Refers to the bitmap just added at position p. ColorPicker_Changed later redraws this
        // same object in place.
        pictureBox.Image = this.thumbnails[p];
        pictureBox.MouseDown += new MouseEventHandler(this.Thumbnail_MouseDown);
        pictureBox.Cursor = Cursors.Hand;
        pictureBox.Visible = true;
        this.pictureBoxes.Add(pictureBox);
        toggle.Name = ResourceStrings.GetString(-838960488) + p.ToString();
        toggle.Location = new Point(checked(pictureBox.Left + pictureBox.Width + 5), ptY);
        // With the designer's panel width of 189 this gives 189 − 30 − 5 − 20 = 134 px, leaving
        // room for the delete button on the right.
        toggle.Size = new Size(checked(this.channelPanel.Width - (pictureBox.Left + pictureBox.Width + 5) - 5 - 20), 22);
        toggle.Text = name;
        toggle.Checked(true);
        toggle.Tag = p;
        toggle.Click += new EventHandler(this.Toggle_Click);
        toggle.MouseDown += new MouseEventHandler(this.Toggle_MouseDown);
        toggle.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
        toggle.Cursor = Cursors.Hand;
        toggle.Visible = true;
        // The final toggle state comes from isEnabled and overrides the Checked(true) above.
        toggle.Checked(isEnabled);
        toggle.BackColor = this.BackColor;
        this.toggles.Add(toggle);
        button.Name = ResourceStrings.GetString(-838960498) + p.ToString();
        button.Size = new Size(20, 20);
        button.Location = new Point(checked(this.channelPanel.Width - 20), ptY);
        button.Text = string.Empty;
        button.Image = new Bitmap(ResourceStrings2.BitmapResource09());
        button.TextImageRelation = TextImageRelation.ImageBeforeText;
        button.Tag = p;
        button.Click += new EventHandler(this.DeleteButton_Click);
        button.Anchor = (AnchorStyles.Right | AnchorStyles.Top);
        button.Visible = true;
        this.deleteButtons.Add(button);
        Control[] items = new Control[]
        {
            pictureBox,
            toggle,
            button
        };
        this.channelPanel.Controls.AddRange(items);
        // Grows the inner panel to just below the new row. Once this exceeds the auto-scrolling
        // outer panel, that panel can scroll.
        this.channelPanel.Height = checked(pictureBox.Location.Y + pictureBox.Height + 5);
    }

    /// <summary>
    /// Takes the maximum of each block of length/20 samples, then scales so the largest block
    /// maximum becomes 19, fitting the 20 px thumbnail. For example, length 1000 gives blocks of
    /// 50, and with a top peak of 500 a peak of 250 becomes 9.5. The block size is rounded up, so
    /// at most 20 blocks are filled; a length below 20 gives blocks of 1 and fewer columns.
    /// </summary>
    private void DownsampleCurve(ref double[] target, ref double[] source, int length)
    {
        int j = 0;
        double blockMax = -0.0;
        double highest = -0.0;
        double lowest = 99000000512.0;
        // Length 0 gives a block size of 0. The loop then never runs, so the size is never used as
        // a divisor, and all 20 slots end at 0.
        int blockSize = checked((int) Math.Ceiling(length/20f));
        int i;
        for (i = 0; i < length; i = checked(i + 1))
        {
            // blockMax restarts at −0.0, so negative samples never raise it and a block of only
            // negative values stores 0.
            if (source[i] > blockMax)
            {
                blockMax = source[i];
            }
            // The sample at each multiple of blockSize joins its block before the block is stored.
            // With length 1000, the first block spans 0..50 and the next 51..100.
            if (i%blockSize == 0 && i > 0)
            {
                target[j] = blockMax;
                if (target[j] > highest)
                {
                    highest = target[j];
                }
                if (target[j] < lowest)
                {
                    lowest = target[j];
                }
                j = checked(j + 1);
                blockMax = -0.0;
            }
        }
        // Stores the still-open last block in the next of the 20 slots.
        if (j < 20)
        {
            target[j] = blockMax;
            if (target[j] > highest)
            {
                highest = target[j];
            }
            if (target[j] < lowest)
            {
                lowest = target[j];
            }
        }
        if (highest > 0.0)
        {
            for (int k = 0; k < 20; k = checked(k + 1))
            {
                target[k] = target[k]*19.0/highest;
            }
            return;
        }
        for (int l = 0; l < 20; l = checked(l + 1))
        {
            target[l] = 0.0;
        }
    }

    /// <summary>
    /// Paints over the existing bitmap without clearing it. Redrawing the same curve covers the
    /// same pixels, so only the colour changes.
    /// </summary>
    private void DrawThumbnail(ref Bitmap bitmap, ref double[] curve, Color color)
    {
        Pen pen = new Pen(color);
        Graphics graphics = Graphics.FromImage(bitmap);
        for (int i = 0; i < bitmap.Width; i = checked(i + 1))
        {
            checked
            {
                // Draws column i from y = Height − curve[i] − 1 down to Height − 2. A value of 19
                // spans rows 0 to 18, and 0 gives a 2 px stub at the bottom.
                graphics.DrawLine(pen, i, (int)unchecked((double)bitmap.Height - curve[i] - 1.0), i, bitmap.Height - 2);
            }
        }
        checked
        {
            // A baseline across the bottom row.
            graphics.DrawLine(pen, 0, bitmap.Height - 1, bitmap.Width, bitmap.Height - 1);
        }
        graphics.Dispose();
        pen.Dispose();
    }

    /// <summary>
    /// index is a list position, not the caller's channel index. The loop re-lays the remaining
    /// rows from y=2, resets each Tag and Index to the new position, and shrinks the panel.
    /// </summary>
    public void RemoveChannel(int index)
    {
        this.channelPanel.Controls.Remove(this.pictureBoxes[index]);
        this.channelPanel.Controls.Remove(this.toggles[index]);
        this.channelPanel.Controls.Remove(this.deleteButtons[index]);
        this.pictureBoxes.RemoveAt(index);
        this.toggles.RemoveAt(index);
        this.deleteButtons.RemoveAt(index);
        this.channels.RemoveAt(index);
        this.thumbnails.RemoveAt(index);
        int top = 2;
        int i;
        for (i = 0; i < this.channels.Count; i = checked(i + 1))
        {
            this.pictureBoxes[i].Top = checked(top + 1);
            this.toggles[i].Top = checked(top);
            this.deleteButtons[i].Top = checked(top + 1);
            top = checked(top + (this.deleteButtons[i].Height + 5));
            this.pictureBoxes[i].Tag = i;
            this.toggles[i].Tag = i;
            this.deleteButtons[i].Tag = i;
            ChannelListForm.ChannelInfo value = this.channels[i];
            value.Index = i;
            this.channels[i] = value;
        }
        this.channelPanel.Height = top;
        if (this.channels.Count<ChannelListForm.ChannelInfo>() == 0)
        {
            // The form closes once its last row is removed.
            base.Close();
        }
    }

    private void DeleteButton_Click(object sender, EventArgs e)
    {
        // Asks for confirmation only. This handler does not remove the row itself; it passes the
        // channel's stored Index to the owner's RemoveSeries.
        int num = (int)((Button)sender).Tag;
        if (MessageBox.Show(this, ResourceStrings.GetString(-838961794) + this.channels[num].Name + ResourceStrings.GetString(-838961848), ResourceStrings.GetString(-838961849), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
            return;
        }
        ((MainForm)base.Owner).RemoveSeries(this.channels[num].Index);
    }

    private void Thumbnail_MouseDown(object sender, MouseEventArgs e)
    {
        int num = (int)((PictureBox)sender).Tag;
        this.selectedIndex = num;
        Point point = this.pictureBoxes[num].PointToScreen(e.Location);
        this.colorPicker.SelectedColor = this.channels[num].Color;
        // Opens the picker 2 px below the click point, in screen coordinates, starting from the
        // row's current colour.
        this.colorPicker.ShowPopup(point.X, checked(point.Y + 2), this);
    }

    private void ColorPicker_Changed(object sender, EventArgs e)
    {
        ChannelListForm.ChannelInfo value = this.channels[this.selectedIndex];
        value.Color = this.colorPicker.SelectedColor;
        this.channels[this.selectedIndex] = value;
        Bitmap bitmap = this.thumbnails[this.selectedIndex];
        // The picture box shows this bitmap object, so the Refresh below displays the redraw. The
        // owner receives the list position, not the channel's Index.
        this.DrawThumbnail(ref bitmap, ref value.Curve, value.Color);
        this.thumbnails[this.selectedIndex] = bitmap;
        this.pictureBoxes[this.selectedIndex].Refresh();
        ((MainForm)base.Owner).RecolorSeries(this.selectedIndex, this.colorPicker.SelectedColor);
        this.Refresh();
    }

    private void Toggle_MouseDown(object sender, MouseEventArgs e)
    {
        // Only a right click opens the menu; left clicks are handled by Toggle_Click.
        if (e.Button != MouseButtons.Right)
        {
            return;
        }
        int num = (int)((ToggleSwitch)sender).Tag;
        this.copyMenuItem.Enabled = ((MainForm)base.Owner).IsSeriesPlottable(num);
        this.selectedIndex = num;
        // e.Location is relative to the toggle. Adding its Left and Top gives panel coordinates,
        // which are then converted to screen coordinates.
        this.contextMenu.Show(this.channelPanel.PointToScreen(new Point(checked(e.Location.X + this.toggles[num].Left), checked(e.Location.Y + this.toggles[num].Top))));
    }

    private void Toggle_Click(object sender, EventArgs e)
    {
        int num = (int)((ToggleSwitch)sender).Tag;
        // Reads the toggle state after the click and passes it with the channel's stored Index.
        bool flag = ((ToggleSwitch)sender).Checked();
        ((MainForm)base.Owner).SetSeriesVisible(this.channels[num].Index, flag);
    }

    private void RenameMenuItem_Click(object sender, EventArgs e)
    {
        string text = this.channels[this.selectedIndex].Name;
        // Cancel leaves the name unchanged. Otherwise the struct, the toggle text and the owner's
        // series are all updated.
        if (AppConfig.ShowInputBox(this, ResourceStrings.GetString(-838961871), ResourceStrings.GetString(-838961895) + this.channels[this.selectedIndex].Name + ResourceStrings.GetString(-838961674), ref text, false) == DialogResult.Cancel)
        {
            return;
        }
        ChannelListForm.ChannelInfo value = this.channels[this.selectedIndex];
        value.Name = text;
        this.channels[this.selectedIndex] = value;
        this.toggles[this.selectedIndex].Text = text;
        ((MainForm)base.Owner).RenameSeries(this.selectedIndex, text);
    }

    private void ColorMenuItem_Click(object sender, EventArgs e)
    {
        // Opens the same picker for the row chosen by the context menu, so ColorPicker_Changed
        // applies the colour to that selectedIndex.
        Point point = this.pictureBoxes[this.selectedIndex].PointToScreen(this.pictureBoxes[this.selectedIndex].Location);
        this.colorPicker.SelectedColor = this.channels[this.selectedIndex].Color;
        this.colorPicker.ShowPopup(point.X, checked(point.Y + 2), this);
    }

    private void ApplyNameMenuItem_Click(object sender, EventArgs e)
    {
        ((MainForm)base.Owner).ApplySeriesName(this.selectedIndex);
    }

    private void AddButton_Click(object sender, EventArgs e)
    {
        ((MainForm)base.Owner).AddSeries(string.Empty);
    }

    private void RedrawMenuItem_Click(object sender, EventArgs e)
    {
        ((MainForm)base.Owner).RedrawSeries(this.selectedIndex);
    }

    private void CopyMenuItem_Click(object sender, EventArgs e)
    {
        ((MainForm)base.Owner).CopySeriesToClipboard(this.selectedIndex);
    }

    private void ChannelListForm_DragEnter(object sender, DragEventArgs e)
    {
        // When these conditions fail, the effect stays at its default and the drop is refused.
        if (this.Enabled && this.CanFocus && e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            e.Effect = DragDropEffects.Copy;
        }
    }

    private void ChannelListForm_DragDrop(object sender, DragEventArgs e)
    {
        string[] array = (string[])e.Data.GetData(DataFormats.FileDrop);
        if (array.Length == 0)
        {
            return;
        }
        ((MainForm)base.Owner).AddSeries(array[0]);
    }

    protected override void Dispose(bool disposing)
    {
        // The picker is disposed whether or not disposing is true.
        this.colorPicker.Dispose();
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The row panel sits inside an auto-scrolling panel and grows as rows are added. Only the
    /// toggles open the context menu; the thumbnails open the colour picker.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        this.scrollPanel = new Panel();
        this.channelPanel = new Panel();
        this.contextMenu = new ContextMenuStrip(this.components);
        this.renameMenuItem = new ToolStripMenuItem();
        this.separator1 = new ToolStripSeparator();
        this.colorMenuItem = new ToolStripMenuItem();
        this.separator2 = new ToolStripSeparator();
        this.applyNameMenuItem = new ToolStripMenuItem();
        this.redrawMenuItem = new ToolStripMenuItem();
        this.copyMenuItem = new ToolStripMenuItem();
        this.addButton = new Button();
        this.scrollPanel.SuspendLayout();
        this.contextMenu.SuspendLayout();
        base.SuspendLayout();
        this.scrollPanel.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom);
        this.scrollPanel.AutoScroll = true;
        this.scrollPanel.Controls.Add(this.channelPanel);
        this.scrollPanel.Location = new Point(12, 12);
        this.scrollPanel.Name = ResourceStrings.GetString(-838961683);
        this.scrollPanel.Size = new Size(192, 130);
        this.scrollPanel.TabIndex = 3;
        this.channelPanel.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
        this.channelPanel.Location = new Point(0, 0);
        this.channelPanel.Margin = new Padding(0);
        this.channelPanel.Name = ResourceStrings.GetString(-838961710);
        this.channelPanel.Size = new Size(189, 103);
        this.channelPanel.TabIndex = 6;
        this.contextMenu.Items.AddRange(new ToolStripItem[]
        {
            this.renameMenuItem,
            this.separator1,
            this.colorMenuItem,
            this.separator2,
            this.applyNameMenuItem,
            this.redrawMenuItem,
            this.copyMenuItem
        });
        this.contextMenu.Name = ResourceStrings.GetString(-838961727);
        this.contextMenu.Size = new Size(242, 126);
        this.renameMenuItem.Name = ResourceStrings.GetString(-838961742);
        this.renameMenuItem.Size = new Size(241, 22);
        this.renameMenuItem.Text = ResourceStrings.GetString(-838961768);
        this.renameMenuItem.Click += new EventHandler(this.RenameMenuItem_Click);
        this.separator1.Name = ResourceStrings.GetString(-838961778);
        this.separator1.Size = new Size(238, 6);
        this.colorMenuItem.Name = ResourceStrings.GetString(-838962059);
        this.colorMenuItem.Size = new Size(241, 22);
        this.colorMenuItem.Text = ResourceStrings.GetString(-838962094);
        this.colorMenuItem.Click += new EventHandler(this.ColorMenuItem_Click);
        this.separator2.Name = ResourceStrings.GetString(-838962113);
        this.separator2.Size = new Size(238, 6);
        this.applyNameMenuItem.Name = ResourceStrings.GetString(-838962138);
        this.applyNameMenuItem.Size = new Size(241, 22);
        this.applyNameMenuItem.Text = ResourceStrings.GetString(-838962164);
        this.applyNameMenuItem.Click += new EventHandler(this.ApplyNameMenuItem_Click);
        this.redrawMenuItem.Name = ResourceStrings.GetString(-838961927);
        this.redrawMenuItem.Size = new Size(241, 22);
        this.redrawMenuItem.Text = ResourceStrings.GetString(-838961952);
        this.redrawMenuItem.Click += new EventHandler(this.RedrawMenuItem_Click);
        this.copyMenuItem.Name = ResourceStrings.GetString(-838961962);
        this.copyMenuItem.Size = new Size(241, 22);
        this.copyMenuItem.Text = ResourceStrings.GetString(-838962005);
        this.copyMenuItem.Click += new EventHandler(this.CopyMenuItem_Click);
        this.addButton.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
        this.addButton.Location = new Point(12, 153);
        this.addButton.Name = ResourceStrings.GetString(-838962035);
        this.addButton.Size = new Size(192, 26);
        this.addButton.TabIndex = 4;
        this.addButton.Text = ResourceStrings.GetString(-838961293);
        this.addButton.UseVisualStyleBackColor = true;
        this.addButton.Click += new EventHandler(this.AddButton_Click);
        this.AllowDrop = true;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new Size(214, 187);
        base.Controls.Add(this.addButton);
        base.Controls.Add(this.scrollPanel);
        this.DoubleBuffered = true;
        base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
        this.Name = ResourceStrings.GetString(-838961320);
        base.ShowInTaskbar = false;
        base.StartPosition = FormStartPosition.Manual;
        this.Text = ResourceStrings.GetString(-838961329);
        base.Load += new EventHandler(this.ChannelListForm_Load);
        this.DragDrop += new DragEventHandler(this.ChannelListForm_DragDrop);
        this.DragEnter += new DragEventHandler(this.ChannelListForm_DragEnter);
        this.scrollPanel.ResumeLayout(false);
        this.contextMenu.ResumeLayout(false);
        base.ResumeLayout(false);
    }
}
