    public sealed class ListChoiceDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.Label helpLable;
        private System.Windows.Forms.Panel panel1;
        private SelectionList listBox1;
        /// <summary>
        /// Stays -1 when the dialog is cancelled or closed without picking an item.
        /// </summary>
        public int SelectedIndex = -1;

        public ListChoiceDialog(string caption, string labelText)
        {
            InitializeComponent();
            if (!AppConfig.IsWindows)
            {
                this.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                AppConfig.ApplyControlStyles(this.Controls);
                // Set after ApplyControlStyles so the list panel keeps its white background over
                // the shared styling.
                panel1.BackColor = System.Drawing.Color.White;
            }
            this.Text = caption;
            this.helpLable.Text = labelText;
        }

        private void InputBox_Load(object sender, System.EventArgs e)
        {

        }

        private void butCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void listBox1_Click(object sender, System.EventArgs e)
        {
            // A click that lands on no item reports -1 and is ignored, so the dialog stays open.
            if (listBox1.GetSelectedIndex() != -1)
            {
                SelectedIndex = listBox1.GetSelectedIndex();
                // On a modal dialog, setting DialogResult closes it.
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void InputBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees Escape even while the list has focus.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)//if press escape
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        public void AddItem(string value)
        {
            listBox1.AddItem(value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.butCancel = new System.Windows.Forms.Button();
            this.helpLable = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listBox1 = new SelectionList();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.Image = ((System.Drawing.Image)(ResourceStrings2.BitmapResource17()));
            this.butCancel.Location = new System.Drawing.Point(391, 256);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(92, 28);
            this.butCancel.TabIndex = 4;
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // helpLable
            // 
            this.helpLable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpLable.Location = new System.Drawing.Point(12, 6);
            this.helpLable.Name = "helpLable";
            this.helpLable.Size = new System.Drawing.Size(265, 32);
            this.helpLable.TabIndex = 5;
            this.helpLable.Text = "helpLable";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.listBox1);
            this.panel1.Location = new System.Drawing.Point(12, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(471, 218);
            this.panel1.TabIndex = 6;
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.Location = new System.Drawing.Point(3, 3);
            this.listBox1.Name = "listBox1";
            this.listBox1.SetItemBackColor(System.Drawing.Color.White);
            this.listBox1.SetHoverBackColor(System.Drawing.Color.Blue);
            this.listBox1.SetSelectedBackColor(System.Drawing.Color.BlueViolet);
            this.listBox1.SetItemCursor(System.Windows.Forms.Cursors.Hand);
            this.listBox1.SetItemFont(new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listBox1.SetItemHeight(24);
            this.listBox1.SetItemForeColor(System.Drawing.SystemColors.ControlText);
            this.listBox1.SetHoverForeColor(System.Drawing.Color.White);
            this.listBox1.SetSelectedForeColor(System.Drawing.Color.White);
            this.listBox1.SetSelectedText(string.Empty);
            this.listBox1.Size = new System.Drawing.Size(465, 150);
            this.listBox1.TabIndex = 0;
            this.listBox1.Click += new System.EventHandler(this.listBox1_Click);
            // 
            // InputBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 296);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.helpLable);
            this.Controls.Add(this.butCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.InputBox_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.InputBox_KeyUp);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
