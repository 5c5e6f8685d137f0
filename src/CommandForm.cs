/*
 * Runs a command console window: typed lines are echoed into a read-only rich-text output pane,
 * kept in a 40-entry recall history and sent through AppConfig.Preferences.SendCommand, while
 * AppendOutput also takes reply text (isReply true, shown in blue). One recognised command form
 * also changes AppConfig.BaudRate and reconnects through the owning MainForm, with polling stopped
 * and restarted around it. The input box shows a grey hint string when empty and unfocused; the
 * hint is cleared on Enter and restored on Leave. Copy, paste and cut are handled by hand in key
 * handlers because the output box has shortcuts turned off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

   public sealed class CommandForm : Form
    {
        private void InputTextBox_Enter(object sender, EventArgs e)
        {
            // The hint is compared by value, so if the user has typed exactly the hint string it
            // is cleared as well.
            if (inputTextBox.Text == ResourceStrings.Get(-838934487))
            {
                this.inputTextBox.Text = string.Empty;
                this.inputTextBox.ForeColor = SystemColors.WindowText;
            }
        }

        private void InputTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            int shift;
            int option;
            int wait;
            bool reconnect = false;
            // A carriage return submits the line; the form shows a wait cursor and is disabled for
            // the whole send, and both exit paths below set them back.
            if (e.KeyChar == '\r')
            {
                // An Enter on an empty box does nothing and is not marked handled.
                if (this.inputTextBox.Text.Length > 0)
                {
                    this.AppendOutput(this.inputTextBox.Text, false);
                    Cursor = Cursors.WaitCursor;
                    Enabled = false;
                    // A line is stored only if it differs from the newest entry, so repeating the
                    // last command adds no duplicate; older duplicates further back are kept.
                    if (this.inputTextBox.Text != this.history[0])
                    {
                        if (this.historyCount > 0)
                        {
                            // Shifts every slot one place older, dropping whatever sat in the last
                            // of the 40 slots; with historyCount 0 there is nothing to shift and
                            // the text goes straight into slot 0.
                            for (shift = checked(this.history.Length - 1); shift > 0; shift = checked(shift - 1))
                            {
                                this.history[shift] = this.history[checked(shift - 1)];
                            }
                        }
                        if (this.historyCount < this.history.Length)
                        {
                            this.historyCount = checked(this.historyCount + 1);
                        }
                        this.history[0] = this.inputTextBox.Text;
                    }
                    // Submitting resets navigation so the next key value 38 starts again from the
                    // newest entry.
                    this.historyIndex = 0;
                    this.historyDirection = 0;
                    if (this.inputTextBox.Text.ToUpper().Contains(ResourceStrings.Get(-838966172)))
                    {
                        // Eight accepted suffixes; the trimmed, upper-cased input must equal the
                        // prefix followed by one of them exactly, not merely contain it.
                        string[] rates = { ResourceStrings.Get(-838934508), ResourceStrings.Get(-838934527), ResourceStrings.Get(-838934275), ResourceStrings.Get(-838934295), ResourceStrings.Get(-838934299), ResourceStrings.Get(-838934320), ResourceStrings.Get(-838934333), ResourceStrings.Get(-838934338) };
                        bool isKnownRate = false;
                        option = 0;
                        while (option < Enumerable.Count<string>(rates))
                        {
                            if (this.inputTextBox.Text.ToUpper().Trim() == ResourceStrings.Get(-838966172) + rates[option])
                            {
                                isKnownRate = true;
                                break;
                            }
                            option = checked(option + 1);
                        }
                        int newRate;
                        // This needs the input to match the prefix plus one of the listed suffixes
                        // and to have a number from character 7 on. That number must differ from
                        // AppConfig.BaudRate, and the user must confirm. int.TryParse accepts
                        // surrounding whitespace.
                        if (isKnownRate && this.inputTextBox.Text.Length > 7 && int.TryParse(this.inputTextBox.Text.Substring(7), out newRate) && newRate != AppConfig.BaudRate && MessageBox.Show(this, ResourceStrings.Get(-838934359), ResourceStrings.Get(-838933703), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            reconnect = true;
                        }
                    }
                    ((MainForm)base.Owner).StartPolling();
                    // The command goes out over the current connection before any disconnect, so
                    // it is sent at the old rate.
                    AppConfig.Preferences.SendCommand(this.inputTextBox.Text);
                    e.Handled = true;
                    if (reconnect)
                    {
                        // Parsed again from the same text, which the TryParse above has already
                        // accepted.
                        AppConfig.BaudRate = int.Parse(this.inputTextBox.Text.Substring(7));
                        Enabled = false;
                        // Lets queued window messages run for about 300 ms (10 × 30 ms) before
                        // polling stops and the connection is closed.
                        wait = 0;
                        while (wait < 10)
                        {
                            Application.DoEvents();
                            Thread.Sleep(30);
                            wait = checked(wait + 1);
                        }
                        ((MainForm)base.Owner).StopPolling();
                        AppConfig.Preferences.Disconnect();
                        // The entry is read into a local, given the new rate and written back into
                        // AppConfig.Entries, so the stored entry keeps the new rate.
                        AppConfig.ConfigEntry value = AppConfig.Entries[AppConfig.ConnectedEntry];
                        value.BaudRate = AppConfig.BaudRate;
                        AppConfig.Entries[AppConfig.ConnectedEntry] = value;
                        Thread.Sleep(200);
                        // On failure the input text is left in place and MainForm's disconnect
                        // action runs; on success polling resumes and the title is refreshed.
                        if (!AppConfig.Preferences.Connect(AppConfig.Entries[AppConfig.ConnectedEntry].Key, AppConfig.BaudRate))
                        {
                            MessageBox.Show(this, ResourceStrings.Get(-838933724), ResourceStrings.Get(-838979145), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            ((MainForm)base.Owner).TriggerDisconnectClick();
                            Cursor = Cursors.Default;
                            Enabled = true;
                            return;
                        }
                        ((MainForm)base.Owner).StartPolling();
                        ((MainForm)base.Owner).UpdateTitle();
                    }
                    this.inputTextBox.Text = string.Empty;
                    Cursor = Cursors.Default;
                    Enabled = true;
                    return;
                }
            }
            else if (e.KeyChar == '\u0016')
            {
                if (Clipboard.ContainsText())
                {
                    this.inputTextBox.SelectedText = Clipboard.GetText();
                }
                e.Handled = true;
                return;
            }
            else
            {
                // Control character 0x18 (Ctrl+X) cuts the selection to the clipboard; with
                // nothing selected the key is just swallowed.
                if (e.KeyChar == '\u0018')
                {
                    if (this.inputTextBox.SelectedText.Length > 0)
                    {
                        Clipboard.SetText(this.inputTextBox.SelectedText);
                        this.inputTextBox.SelectedText = string.Empty;
                    }
                    e.Handled = true;
                    return;
                }
                // Whitelist: codes below newline (backspace, 8, among them) and most printable
                // ASCII pass and reset history navigation; space, '!', '"', apostrophe, ',',
                // control codes from 10 up and anything above '~' are dropped. Example: 'a' (97)
                // is typed, ' ' (32) is not.
                if ((e.KeyChar >= '#' && e.KeyChar <= '&') || (e.KeyChar >= '(' && e.KeyChar <= '+') || (e.KeyChar >= '-' && e.KeyChar <= '~') || e.KeyChar < '\n')
                {
                    this.historyIndex = 0;
                    this.historyDirection = 0;
                    return;
                }
                e.Handled = true;
            }
        }

       private void InputTextBox_Leave(object sender, EventArgs e)
       {
           // Compared with the empty string only, so a box holding just spaces keeps them and
           // shows no hint.
           if (this.inputTextBox.Text == string.Empty)
           {
               this.inputTextBox.Text = ResourceStrings.Get(-838934487);
               this.inputTextBox.ForeColor = Color.Gray;
           }
       }

       /// <summary>
       /// With isReply true, text is appended in blue with carriage returns trimmed from both ends
       /// and no newline added, so consecutive reply chunks run together; with false, a black echo
       /// line is written that starts on a fresh line and ends with a newline.
       /// </summary>
       public void AppendOutput(string text, bool isReply)
       {
           // Any exception thrown while editing the box is swallowed, and the text is then not
           // shown.
           try
           {
               // Every occurrence of one resource string is removed from replies and echoes alike
               // before display.
               text = text.Replace(ResourceStrings.Get(-838975960), string.Empty);
               if (isReply)
               {
                   // Putting the caret at the end and then setting SelectionColor and SelectedText
                   // appends text in its own colour.
                   this.outputTextBox.SelectionStart = this.outputTextBox.Text.Length;
                   this.outputTextBox.SelectionColor = Color.Blue;
                   text = text.Trim(new char[]
                   {
                       '\r'
                   });
                   this.outputTextBox.SelectedText = text;
               }
               else
               {
                   if (this.outputTextBox.Text.Length > 0)
                   {
                       char c = this.outputTextBox.Text[checked(this.outputTextBox.Text.Length - 1)];
                       // If the pane does not end in a line break, one is inserted first so the
                       // echo does not share a line with a pending reply.
                       if (c != '\n' && c != '\r')
                       {
                           this.outputTextBox.SelectionStart = this.outputTextBox.Text.Length;
                           this.outputTextBox.SelectedText = Environment.NewLine;
                       }
                   }
                   this.outputTextBox.SelectionStart = this.outputTextBox.Text.Length;
                   this.outputTextBox.SelectionColor = Color.Black;
                   this.outputTextBox.SelectedText = text + Environment.NewLine;
               }
               this.outputTextBox.SelectionStart = this.outputTextBox.Text.Length;
               this.outputTextBox.ScrollToCaret();
           }
           catch
           {
           }
       }

       private void CommandForm_FormClosing(object sender, FormClosingEventArgs e)
       {
       }

       private void OutputTextBox_MouseDown(object sender, MouseEventArgs e)
       {
           if (e.Button == MouseButtons.Right)
           {
               // Copy is offered only when text is selected.
               if (this.outputTextBox.SelectionLength > 0)
               {
                   this.copyMenuItem.Enabled = true;
               }
               else
               {
                   this.copyMenuItem.Enabled = false;
               }
               // The menu position adds the form's location, the mouse offset inside the output
               // box and the box's offset in the form.
               this.outputContextMenu.Show(new Point(checked(checked(base.Location.X + e.X) + this.outputTextBox.Location.X), checked(checked(base.Location.Y + e.Y) + this.outputTextBox.Location.Y)));
           }
       }

       private void SelectAllMenuItem_Click(object sender, EventArgs e)
       {
           this.outputTextBox.Focus();
           this.outputTextBox.SelectAll();
       }

       private void ClearMenuItem_Click(object sender, EventArgs e)
       {
           if (MessageBox.Show(this, ResourceStrings.Get(-838933575), ResourceStrings.Get(-838933621), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
           {
               this.outputTextBox.Clear();
           }
       }

       private void CopyMenuItem_Click(object sender, EventArgs e)
       {
           if (this.outputTextBox.SelectionLength > 0)
           {
               Clipboard.SetText(this.outputTextBox.SelectedText);
           }
       }

       private void InputTextBox_KeyDown(object sender, KeyEventArgs e)
       {
           // Key value 38 steps to older entries: the first press after a reset (historyDirection
           // 0) shows the newest entry without advancing, later presses move back to the oldest
           // stored one. With three entries: [0], [1], [2], then [2] again.
           if (e.KeyValue == 38)
           {
               if (this.historyCount == 0)
               {
                   return;
               }
               if (this.historyDirection > 0 && this.historyCount > 1 && this.historyIndex < checked(this.historyCount - 1))
               {
                   this.historyIndex = checked(this.historyIndex + 1);
               }
               this.inputTextBox.Text = this.history[this.historyIndex];
               // The caret goes after the recalled text so typing continues at its end.
               this.inputTextBox.SelectionStart = this.history[this.historyIndex].Length;
               this.historyDirection = 1;
               e.Handled = true;
               return;
           }
           else if (e.KeyValue == 40)
           {
               // Key value 40 is ignored until navigation has started and stops at index 0 instead
               // of clearing the box; continuing the example, it goes from [2] to [1].
               if (this.historyCount == 0 || this.historyDirection == 0)
               {
                   return;
               }
               if (this.historyCount > 1 && this.historyIndex > 0)
               {
                   this.historyIndex = checked(this.historyIndex - 1);
               }
               this.inputTextBox.Text = this.history[this.historyIndex];
               this.inputTextBox.SelectionStart = this.history[this.historyIndex].Length;
               this.historyDirection = 2;
               e.Handled = true;
           }
       }

       private void OutputTextBox_KeyUp(object sender, KeyEventArgs e)
       {
           // The output box has shortcuts off, so copying is done here on key-up: with Control
           // held, key value 67 or 99 copies any selection.
           if (e.Control && (e.KeyValue == 67 || e.KeyValue == 99))
           {
               if (this.outputTextBox.SelectionLength > 0)
               {
                   Clipboard.SetText(this.outputTextBox.SelectedText);
               }
               this.outputTextBox.Tag = 0;
           }
           else if (e.KeyValue == 67 || e.KeyValue == 99)
           {
               try
               {
                   // A lone 67 or 99 copies only if the previous key-up value kept in Tag was 17.
                   // While Tag is still null the unboxing throws, and an empty selection makes
                   // SetText throw; the empty catch absorbs both.
                   if ((int)this.outputTextBox.Tag == 17)
                   {
                       Clipboard.SetText(this.outputTextBox.SelectedText);
                   }
               }
               catch
               {
               }
               this.outputTextBox.Tag = 0;
           }
           else
           {
               // Any other key records its value in Tag for the check above.
               this.outputTextBox.Tag = e.KeyValue;
           }
           e.Handled = true;
       }

       public void AppendInput(string text)
       {
           // Text is appended to whatever the box holds, the grey hint included; the Focus call
           // then does not clear it, because the text no longer equals the hint.
           if (this.inputTextBox.Enabled)
           {
               this.inputTextBox.Text += text;
               this.inputTextBox.SelectionStart = this.inputTextBox.Text.Length;
               this.inputTextBox.Focus();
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

       public CommandForm(MainForm owner)
       {
           this.InitializeComponent();
           // Off Windows, colours are set explicitly and AppConfig.ApplyControlStyles runs over
           // the form's controls before the input box is made white again.
           if (!AppConfig.IsWindows)
           {
               this.BackColor = Color.FromArgb(240, 240, 240);
               AppConfig.ApplyControlStyles(Controls);
               this.inputTextBox.BackColor = Color.White;
           }
           this.mainForm = owner;
       }

       /// <summary>
       /// The output box is read-only with shortcuts disabled, and the input box starts in grey
       /// showing the hint string.
       /// </summary>
       private void InitializeComponent()
       {
           this.components = new Container();
           this.inputTextBox = new TextBox();
           this.outputContextMenu = new ContextMenuStrip(this.components);
           this.selectAllMenuItem = new ToolStripMenuItem();
           this.copyMenuItem = new ToolStripMenuItem();
           this.clearMenuItem = new ToolStripMenuItem();
           this.outputTextBox = new RichTextBox();
           this.outputContextMenu.SuspendLayout();
           SuspendLayout();
           this.inputTextBox.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
           this.inputTextBox.Font = new Font(ResourceStrings.Get(-838976947), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
           this.inputTextBox.ForeColor = Color.Gray;
           this.inputTextBox.Location = new Point(2, 364);
           this.inputTextBox.Name = ResourceStrings.Get(-838933894);
           this.inputTextBox.Size = new Size(372, 22);
           this.inputTextBox.TabIndex = 1;
           this.inputTextBox.Text = ResourceStrings.Get(-838934487);
           this.inputTextBox.Enter += this.InputTextBox_Enter;
           this.inputTextBox.KeyDown += this.InputTextBox_KeyDown;
           this.inputTextBox.KeyPress += this.InputTextBox_KeyPress;
           this.inputTextBox.Leave += this.InputTextBox_Leave;
           this.outputContextMenu.Items.AddRange(new ToolStripItem[]
           {
               this.selectAllMenuItem,
               this.copyMenuItem,
               this.clearMenuItem
           });
           this.outputContextMenu.Name = ResourceStrings.Get(-838933911);
           this.outputContextMenu.Size = new Size(125, 70);
           this.selectAllMenuItem.Name = ResourceStrings.Get(-838933935);
           this.selectAllMenuItem.Size = new Size(124, 22);
           this.selectAllMenuItem.Text = ResourceStrings.Get(-838933953);
           this.selectAllMenuItem.Click += this.SelectAllMenuItem_Click;
           this.copyMenuItem.Name = ResourceStrings.Get(-838933970);
           this.copyMenuItem.Size = new Size(124, 22);
           this.copyMenuItem.Text = ResourceStrings.Get(-838933999);
           this.copyMenuItem.Click += this.CopyMenuItem_Click;
           this.clearMenuItem.Name = ResourceStrings.Get(-838934002);
           this.clearMenuItem.Size = new Size(124, 22);
           this.clearMenuItem.Text = ResourceStrings.Get(-838933771);
           this.clearMenuItem.Click += this.ClearMenuItem_Click;
           this.outputTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
           this.outputTextBox.BackColor = Color.FromArgb(251, 253, 225);
           this.outputTextBox.Font = new Font(ResourceStrings.Get(-838933787), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
           this.outputTextBox.Location = new Point(2, 2);
           this.outputTextBox.Name = ResourceStrings.Get(-838933813);
           this.outputTextBox.ReadOnly = true;
           this.outputTextBox.ShortcutsEnabled = false;
           this.outputTextBox.Size = new Size(372, 360);
           this.outputTextBox.TabIndex = 5;
           this.outputTextBox.Text = string.Empty;
           this.outputTextBox.KeyUp += this.OutputTextBox_KeyUp;
           this.outputTextBox.MouseDown += this.OutputTextBox_MouseDown;
           AutoScaleDimensions = new SizeF(6f, 13f);
           AutoScaleMode = AutoScaleMode.Font;
           ClientSize = new Size(376, 389);
           Controls.Add(this.outputTextBox);
           Controls.Add(this.inputTextBox);
           FormBorderStyle = FormBorderStyle.SizableToolWindow;
           MaximumSize = new Size(475, 576);
           Name = ResourceStrings.Get(-838964184);
           ShowIcon = false;
           ShowInTaskbar = false;
           Text = ResourceStrings.Get(-838933832);
           FormClosing += this.CommandForm_FormClosing;
           this.outputContextMenu.ResumeLayout(false);
           ResumeLayout(false);
           PerformLayout();
       }

       /// <summary>
       /// Number of filled history slots, 0 to 40.
       /// </summary>
       private int historyCount;

       /// <summary>
       /// Index of the entry currently recalled; 0 is the newest.
       /// </summary>
       private int historyIndex;

       /// <summary>
       /// 0 when not navigating, 1 after a step back, 2 after a step forward; only zero versus
       /// non-zero changes behaviour.
       /// </summary>
       private int historyDirection;

       private MainForm mainForm;

       private IContainer components;

       private TextBox inputTextBox;

       private ContextMenuStrip outputContextMenu;

       private ToolStripMenuItem selectAllMenuItem;

       private ToolStripMenuItem clearMenuItem;

       private ToolStripMenuItem copyMenuItem;

       private RichTextBox outputTextBox;

       /// <summary>
       /// Newest command at index 0; slots beyond historyCount stay null.
       /// </summary>
       private string[] history = new string[40];
    }
