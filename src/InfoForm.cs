/*
 * Shows a fixed two-column name/value table in a disabled, read-only DataGridView running in
 * virtual mode, so the grid reads its cells from the cellValues array instead of storing them. The
 * constructor fixes the row names and their order once. Callers then update values or hide rows by
 * name through SetValue and SetRowVisible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

    public sealed class InfoForm : Form
    {
        private void InfoForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Linear search of column 0 for an exact name match; an unknown key changes nothing.
        /// InvalidateCell makes the grid ask CellValueNeeded for the new value on its next paint.
        /// </summary>
        public void SetValue(string key, string value)
        {
            int row = 0;
            checked
            {
                while (row < this.infoGrid.Rows.Count)
                {
                    if ((string)this.cellValues[row, 0] == key)
                    {
                        this.cellValues[row, 1] = value;
                        this.infoGrid.InvalidateCell(1, row);
                        break;
                    }
                    row++;
                }
            }
        }

        public void SetRowVisible(string key, bool visible)
        {
            checked
            {
                for (int i = 0; i < this.infoGrid.Rows.Count; i++)
                {
                    if ((string)this.cellValues[i, 0] == key)
                    {
                        // Visible is set only when it actually changes.
                        if (this.infoGrid.Rows[i].Visible != visible)
                        {
                            this.infoGrid.Rows[i].Visible = visible;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Column 0 holds the row name, column 1 the last value set, null until SetValue runs for
        /// that row.
        /// </summary>
        private void InfoGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            e.Value = this.cellValues[e.RowIndex, e.ColumnIndex];
        }

        private void InfoGrid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            this.cellValues[e.RowIndex, e.ColumnIndex] = e.Value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public InfoForm()
        {
            InitializeComponent();
            if (!AppConfig.IsWindows)
            {
                this.BackColor = Color.FromArgb(240, 240, 240);
                AppConfig.ApplyControlStyles(Controls);
                this.infoGrid.BackgroundColor = Color.White;
            }
            checked
            {
                int index = 0;
                // Dictionary.Add throws on a repeated name, so every row name must be distinct;
                // the stored index values are not read elsewhere in this form.
                this.rowKeys.Add(ResourceStrings.Get(-838963151), index++);
                this.rowKeys.Add(ResourceStrings.Get(-838983124), index++);
                this.rowKeys.Add(ResourceStrings.Get(-838963162), index++);
                this.rowKeys.Add(ResourceStrings.Get(-838988303), index++);
                this.rowKeys.Add(ResourceStrings.Get(-838963178), index++);
                this.rowKeys.Add(ResourceStrings.Get(-838963199), index++);
                this.rowKeys.Add(ResourceStrings.Get(-838962968), index++);
                this.rowKeys.Add(ResourceStrings.Get(-838962989), index++);
                this.rowKeys.Add(ResourceStrings.Get(-838963001), index++);
                // One grid row per name; row i's name is the i-th key in the dictionary's
                // enumeration.
                this.cellValues = new object[this.rowKeys.Count, 2];
                int num = 0;
                while (num < this.rowKeys.Count)
                {
                    this.infoGrid.Rows.Add();
                    this.cellValues[num, 0] = this.rowKeys.ElementAt(num).Key;
                    num++;
                }
                // The client height is set to the grid's height once the rows are added.
                ClientSize = new Size(ClientSize.Width, this.infoGrid.Height);
            }
        }

        private void InitializeComponent()
        {
            this.infoGrid = new DataGridView();
            this.nameColumn = new DataGridViewTextBoxColumn();
            this.valueColumn = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)this.infoGrid).BeginInit();
            SuspendLayout();
            this.infoGrid.AllowUserToAddRows = false;
            this.infoGrid.AllowUserToDeleteRows = false;
            this.infoGrid.AllowUserToResizeRows = false;
            this.infoGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.infoGrid.BackgroundColor = SystemColors.Window;
            this.infoGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.infoGrid.Columns.AddRange(new DataGridViewColumn[]
            {
                this.nameColumn,
                this.valueColumn
            });
            this.infoGrid.Dock = DockStyle.Fill;
            this.infoGrid.Enabled = false;
            this.infoGrid.GridColor = Color.FromArgb(224, 224, 224);
            this.infoGrid.Location = new Point(0, 0);
            this.infoGrid.Margin = new Padding(3, 2, 3, 2);
            this.infoGrid.MultiSelect = false;
            this.infoGrid.Name = ResourceStrings.Get(-838963019);
            this.infoGrid.ReadOnly = true;
            this.infoGrid.RowHeadersVisible = false;
            this.infoGrid.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 255, 200);
            this.infoGrid.RowTemplate.DefaultCellStyle.SelectionForeColor = SystemColors.WindowText;
            this.infoGrid.RowTemplate.Height = 19;
            this.infoGrid.RowTemplate.Resizable = DataGridViewTriState.False;
            this.infoGrid.ScrollBars = ScrollBars.Horizontal;
            this.infoGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.infoGrid.Size = new Size(291, 236);
            this.infoGrid.TabIndex = 9;
            this.infoGrid.VirtualMode = true;
            this.infoGrid.CellValueNeeded += this.InfoGrid_CellValueNeeded;
            this.infoGrid.CellValuePushed += this.InfoGrid_CellValuePushed;
            this.nameColumn.HeaderText = ResourceStrings.Get(-838963034);
            this.nameColumn.Name = ResourceStrings.Get(-838963053);
            this.nameColumn.ReadOnly = true;
            this.nameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.nameColumn.Width = 135;
            this.valueColumn.HeaderText = ResourceStrings.Get(-838963059);
            this.valueColumn.Name = ResourceStrings.Get(-838962310);
            this.valueColumn.ReadOnly = true;
            this.valueColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.valueColumn.Width = 150;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(291, 236);
            Controls.Add(this.infoGrid);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = ResourceStrings.Get(-838962325);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = ResourceStrings.Get(-838962332);
            Load += this.InfoForm_Load;
            ((ISupportInitialize)this.infoGrid).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Backing store for the virtual grid, indexed [row, column] with two columns.
        /// </summary>
        private object[,] cellValues;

        private IContainer components;

        private DataGridView infoGrid;

        private DataGridViewTextBoxColumn nameColumn;

        private DataGridViewTextBoxColumn valueColumn;

        private Dictionary<string, int> rowKeys = new Dictionary<string, int>();
    }
