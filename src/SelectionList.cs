/*
 * Draws a vertical list of text rows and tracks at most one selected row. Each row is a Label
 * placed at its index times the item height. AddItem, RemoveItem and ClearItems keep ListItems,
 * the child controls and the control's height in step. The label handlers recolour rows on hover
 * and selection and forward a click or double-click as the list's own event, so a host can read
 * GetSelectedIndex from its Click handler. The Set methods store a style and apply it to the
 * existing rows it concerns; hover colours and the item height take effect only on the next hover
 * or the next added row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public sealed class SelectionList : UserControl
{
	private IContainer components;
	private List<Label> ListItems = new List<Label>();
	private int _ItemHeight = 20;
	private Color _ItemColorNormal = SystemColors.ButtonFace;
	private Color _ItemColorHover = Color.Blue;
	private Color _ItemColorSelected = Color.BlueViolet;
	private Color _ItemForeColorNormal = SystemColors.ControlText;
	private Color _ItemForeColorHover = Color.White;
	private Color _ItemForeColorSelected = Color.White;
	private Font _ItemFont = new Font(Spectrometer_frontend.Properties.Settings.GetInstance().SpecFontName, 8.25f);
	// The font made above, the only one the list disposes of; a font from SetItemFont stays its
	// caller's.
	private Font _OwnItemFont;
	private Cursor _ItemCursor = Cursors.Hand;
	/// <summary>
	/// Index into ListItems of the selected row, or -1 when none; the click handlers restore the
	/// old row's normal colours before moving it.
	/// </summary>
	private int _Selected = -1;

	public SelectionList()
	{
		_OwnItemFont = _ItemFont;
		InitializeComponent();
	}

	private void FormLoadHandler(object sender, EventArgs e)
	{
	}

	private float MeasureStringHeight(string s)
	{
		using (Graphics graphics = CreateGraphics())
		{
			return graphics.MeasureString(s, _ItemFont).Height;
		}
	}

	private string FindUniqueControlName(string s)
	{
		bool Found = false;
		// With no child controls the first name is "LV[0]"; after that it tries s0 up to s199 and
		// returns the first one not in use, e.g. "LV0" for the second row. Once all 200 are taken
		// it falls back to s itself.
		if (Controls.Count == 0) return s + "[0]";
		for (int i = 0; i < 200; i++)
		{
			Found = false;
			for (int j = 0; j < Controls.Count; j++)
			{
				if (Controls[j].Name == s + i.ToString())
				{
					Found = true;
					break;
				}
			}
			if (Found == false) return s + i.ToString();
		}
		return s;
	}

	public void AddItem(string Item)
	{
		int i = ListItems.Count();
		SuspendLayout();
		ListItems.Add(new Label());
		// Rows stack top-down: with a 28-pixel height, the fourth row (i = 3) starts at y = 84 and
		// the control grows to 112.
		ListItems[i].Location = new Point(0, i * _ItemHeight);
		ListItems[i].Name = FindUniqueControlName("LV");
		ListItems[i].AutoSize = false;
		ListItems[i].Size = new Size(ClientRectangle.Width, _ItemHeight);
		ListItems[i].TabIndex = 0;
		ListItems[i].TextAlign = ContentAlignment.MiddleLeft;
		ListItems[i].Text = Item;
		ListItems[i].BackColor = _ItemColorNormal;
		ListItems[i].ForeColor = _ItemForeColorNormal;
		ListItems[i].Cursor = _ItemCursor;
		// The item font and the centring top padding, as SetItemFont gives the rows it finds.
		ListItems[i].Font = _ItemFont;
		// Top padding centres the text vertically: a 28-pixel row with text measuring 13 pixels
		// gets floor(7.5) = 7, and text taller than the row gets 0.
		ListItems[i].Padding = new Padding(3, Math.Max(0, (int)Math.Floor((_ItemHeight - MeasureStringHeight(Item)) / 2.0f)), 0, 0);
		ListItems[i].MouseEnter += LabelMouseEnter;
		ListItems[i].MouseLeave += LabelMouseLeave;
		ListItems[i].MouseClick += LabelMouseClick;
		ListItems[i].Click += ListItemsClick;
		ListItems[i].DoubleClick += ListItemsDoubleClick;
		ListItems[i].Visible = true;
		Controls.Add(ListItems[i]);
		ResumeLayout(false);
		PerformLayout();
		Height = _ItemHeight * ListItems.Count();
		Refresh();
	}

	public void RemoveItem(int index)
	{
		// Indexes at or past the end are ignored. The row is found among the child controls by the
		// name FindUniqueControlName gave it.
		if (index >= ListItems.Count()) return;
		for (int i = 0; i < Controls.Count; i++)
		{
			if (Controls[i].Name == ListItems[index].Name) Controls.Remove(Controls[i]);
		}
		ListItems.RemoveAt(index);
		if (ListItems.Count() > 0)
		{
			for (int i = 0; i < ListItems.Count(); i++)
			{
				ListItems[i].Location = new Point(0, (i * _ItemHeight) + 1);
			}
		}
		// Keeps the selection on the same row: removing row 1 while row 3 is selected leaves row 2
		// selected, and removing the selected row clears the selection.
		if (_Selected == index) _Selected = -1;
		else if (_Selected != -1 && index < _Selected) _Selected -= 1;
		Height = _ItemHeight * ListItems.Count();
		Refresh();
	}

	public void ClearItems()
	{
		for (int i = ListItems.Count() - 1; i >= 0; i--)
		{
			Controls.Remove(ListItems[i]);
		}
		ListItems.Clear();
		_Selected = -1;
		Height = 1;
		Refresh();
	}

	/// <summary>
	/// Matches by reference and returns -1 for a label not in ListItems.
	/// </summary>
	private int LabelToNumber(ref Label lbl)
	{
		for (int i = 0; i < ListItems.Count(); i++)
		{
			if (ListItems[i] == lbl) return i;
		}
		return -1;
	}

	private void LabelMouseEnter(object sender, EventArgs e)
	{
		(sender as Label).ForeColor = _ItemForeColorHover;
		(sender as Label).BackColor = _ItemColorHover;
	}

	private void LabelMouseLeave(object sender, EventArgs e)
	{
		var lbl = sender as Label;
		if (LabelToNumber(ref lbl) == _Selected)
		{
			lbl.ForeColor = _ItemForeColorSelected;
			lbl.BackColor = _ItemColorSelected;
			return;
		}
		lbl.ForeColor = _ItemForeColorNormal;
		lbl.BackColor = _ItemColorNormal;
	}

	/// <summary>
	/// A single mouse click raises both this and ListItemsClick, and both set the same selection;
	/// this one raises the list's MouseClick.
	/// </summary>
	private void LabelMouseClick(object sender, MouseEventArgs e)
	{
		var lbl = sender as Label;
		if (_Selected != -1)
		{
			Label lblOld = ListItems[_Selected];
			lblOld.ForeColor = _ItemForeColorNormal;
			lblOld.BackColor = _ItemColorNormal;
		}
		_Selected = LabelToNumber(ref lbl);
		lbl.ForeColor = _ItemForeColorSelected;
		lbl.BackColor = _ItemColorSelected;
		base.OnMouseClick(e);
	}

	private void ListItemsClick(object sender, EventArgs e)
	{
		var lbl = sender as Label;
		if (_Selected != -1)
		{
			Label lblOld = ListItems[_Selected];
			lblOld.ForeColor = _ItemForeColorNormal;
			lblOld.BackColor = _ItemColorNormal;
		}
		_Selected = LabelToNumber(ref lbl);
		lbl.ForeColor = _ItemForeColorSelected;
		lbl.BackColor = _ItemColorSelected;
		// Raises the list's Click, which ChannelChoiceDialog handles to react to a new selection.
		base.OnClick(e);
	}

	private void ListItemsDoubleClick(object sender, EventArgs e)
	{
		var lbl = sender as Label;
		if (_Selected != -1)
		{
			Label lblOld = ListItems[_Selected];
			lblOld.ForeColor = _ItemForeColorNormal;
			lblOld.BackColor = _ItemColorNormal;
		}
		_Selected = LabelToNumber(ref lbl);
		lbl.ForeColor = _ItemForeColorSelected;
		lbl.BackColor = _ItemColorSelected;
		// Raises the list's DoubleClick after the double-clicked row has become the selected one.
		base.OnDoubleClick(e);
	}

	public string GetItemText(int Index)
	{
		return ListItems[Index].Text;
	}

	public int GetSelectedIndex()
	{
		return _Selected;
	}

	public string GetSelectedText()
	{
		if (_Selected != -1) return ListItems[_Selected].Text;
		return string.Empty;
	}

	public void SetSelectedText(string s)
	{
		// Does nothing when no row is selected; otherwise it changes that row's text, not which
		// row is selected.
		if (_Selected != -1) ListItems[_Selected].Text = s;
	}

	public int GetItemCount()
	{
		return ListItems.Count();
	}

	public Font GetItemFont()
	{
		return _ItemFont;
	}

	public void SetItemFont(Font t)
	{
		_ItemFont = t;
		for (int i = 0; i < ListItems.Count(); i++)
		{
			Label lbl = ListItems[i];
			lbl.Font = t;
			float fontHeight = MeasureStringHeight(lbl.Text);
			// Uses the same centring as AddItem, recomputed because the measured text height
			// changes with the font.
			int Top = (int)Math.Floor((_ItemHeight - fontHeight) / 2.0f);
			if (Top < 0) Top = 0;
			lbl.Padding = new Padding(3, Top, 0, 0);
		}
	}

	public Cursor GetItemCursor()
	{
		return _ItemCursor;
	}

	public void SetItemCursor(Cursor t)
	{
		_ItemCursor = t;
		for (int i = 0; i < ListItems.Count(); i++)
		{
			ListItems[i].Cursor = t;
		}
	}

	public Color GetItemBackColor()
	{
		return _ItemColorNormal;
	}

	public void SetItemBackColor(Color t)
	{
		_ItemColorNormal = t;
		for (int i = 0; i < ListItems.Count(); i++)
		{
			Label lbl = ListItems[i];
			// The selected row keeps its selected colour and takes the new normal colour only
			// after it loses the selection.
			if (i != GetSelectedIndex()) lbl.BackColor = t;
		}
	}

	public Color GetHoverBackColor()
	{
		return _ItemColorHover;
	}

	public void SetHoverBackColor(Color t)
	{
		// The value is only stored; rows pick up the new hover colour on their next MouseEnter.
		_ItemColorHover = t;
	}

	public Color GetSelectedBackColor()
	{
		return _ItemColorSelected;
	}

	public void SetSelectedBackColor(Color t)
	{
		_ItemColorSelected = t;
		if (GetSelectedIndex() != -1) ListItems[GetSelectedIndex()].BackColor = t;
	}

	public Color GetItemForeColor()
	{
		return _ItemForeColorNormal;
	}

	public void SetItemForeColor(Color t)
	{
		_ItemForeColorNormal = t;
		for (int i = 0; i < ListItems.Count(); i++)
		{
			Label lbl = ListItems[i];
			if (i != GetSelectedIndex()) lbl.ForeColor = t;
		}
	}

	public Color GetHoverForeColor()
	{
		return _ItemForeColorHover;
	}

	public void SetHoverForeColor(Color t)
	{
		_ItemForeColorHover = t;
	}

	public Color GetSelectedForeColor()
	{
		return _ItemForeColorSelected;
	}

	public void SetSelectedForeColor(Color t)
	{
		_ItemForeColorSelected = t;
		if (GetSelectedIndex() != -1) ListItems[GetSelectedIndex()].ForeColor = t;
	}

	public int GetItemHeight()
	{
		return _ItemHeight;
	}

	public void SetItemHeight(int t)
	{
		// The value is only stored; existing rows keep their size and position, and only rows
		// added later use the new height.
		_ItemHeight = t;
		Invalidate();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing) _OwnItemFont.Dispose();
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		SuspendLayout();
		// SelectionList
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		DoubleBuffered = true;
		Name = "SelectionList";
		Load += FormLoadHandler;
		ResumeLayout(false);
	}
}
