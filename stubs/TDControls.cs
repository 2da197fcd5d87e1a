// Stand-in for the maker's TDDraw controls: a panel that places its controls, a one-column
// list, a number field and a check box, built on Windows Forms. Each raises its event for
// the user's input only; values set from code raise nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TDDraw
{
	public enum TDControlStyle
	{
		RoundBorder
	}

	[Flags]
	public enum TDColumnStyleFlags
	{
		NoBorder = 1
	}

	public class TDPanelControl : Control
	{
		List<Point> MyLocations = new List<Point>();
		List<int> MyBorders = new List<int>();

		public void AddControl(bool Visible, int Border, Control Item, Point Location, int Height)
		{
			Item.Height = Height;
			MyLocations.Add(Location);
			MyBorders.Add(Border);
			Controls.Add(Item);
		}

		// Each control at its location and height, as wide as the panel less the border.
		public void DrawControl()
		{
			for (int i = 0; i < Controls.Count; i++)
			{
				Controls[i].SetBounds(MyLocations[i].X, MyLocations[i].Y, Width - MyLocations[i].X - MyBorders[i], Controls[i].Height);
				Controls[i].Invalidate();
			}
		}
	}

	public class TDColumnItem
	{
		public string Text;

		public TDColumnItem(TDColumnStyleFlags Style, string Text, object Tag)
		{
			this.Text = Text;
		}
	}

	public class TDRowSubItem
	{
		public string Text;
	}

	public class TDRowItem
	{
		public object Tag;
		internal List<TDRowSubItem> SubItems = new List<TDRowSubItem>();

		public TDRowItem(object Tag)
		{
			this.Tag = Tag;
		}

		public void AddRowSelectableText(string Text)
		{
			TDRowSubItem s = new TDRowSubItem();
			s.Text = Text;
			SubItems.Add(s);
		}
	}

	public class TDColumnControl : Control
	{
		public delegate void ClickHandler(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);
		public event ClickHandler SelectEvent;
		public bool UseMultiUnselected;

		List<TDColumnItem> MyColumns = new List<TDColumnItem>();
		List<TDRowItem> MyRows = new List<TDRowItem>();
		int MySelected = -1;

		public TDColumnControl()
		{
			DoubleBuffered = true;
			BackColor = SystemColors.Window;
		}

		public int RowHeight
		{
			get { return Font.Height + TDGlobalSetting.ZoomInt32(4); }
		}

		public int ColumnHeight
		{
			get { return Font.Height + TDGlobalSetting.ZoomInt32(6); }
		}

		public void AddColumnItem(TDColumnItem Item)
		{
			MyColumns.Add(Item);
		}

		public void AddRowItem(TDRowItem Item)
		{
			MyRows.Add(Item);
		}

		// The one column takes the list's whole width.
		public void ColumnAutoSize()
		{
			Invalidate();
		}

		public void UpdateList()
		{
			Invalidate();
		}

		public void SelectRow(bool Select, int Index)
		{
			if (Select)
			{
				MySelected = Index;
			}
			else if (MySelected == Index)
			{
				MySelected = -1;
			}
			Invalidate();
		}

		public void UnSelectAll()
		{
			MySelected = -1;
			Invalidate();
		}

		public void UpdatePaint(bool Now)
		{
			Invalidate();
			if (Now)
			{
				Update();
			}
		}

		// A press on a row selects it; a press below the rows selects nothing.
		void Mouse(bool Down, MouseEventArgs e)
		{
			int i = e.Y < ColumnHeight ? -1 : (e.Y - ColumnHeight) / RowHeight;
			TDRowItem Row = i >= 0 && i < MyRows.Count ? MyRows[i] : null;
			if (Row == null)
			{
				i = -1;
			}
			else if (Down)
			{
				MySelected = i;
				Invalidate();
			}
			if (SelectEvent != null)
			{
				SelectEvent(this, Down, e.Button, i, Row, Row == null ? -1 : 0, Row == null ? null : Row.SubItems[0]);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Mouse(true, e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Mouse(false, e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Color Fore = Enabled ? ForeColor : SystemColors.GrayText;
			Rectangle r = new Rectangle(0, 0, Width, ColumnHeight);
			e.Graphics.FillRectangle(SystemBrushes.Control, r);
			TextRenderer.DrawText(e.Graphics, MyColumns.Count > 0 ? MyColumns[0].Text : "", Font, r, Fore, TextFormatFlags.VerticalCenter);
			for (int i = 0; i < MyRows.Count; i++)
			{
				r = new Rectangle(0, ColumnHeight + i * RowHeight, Width, RowHeight);
				if (i == MySelected)
				{
					e.Graphics.FillRectangle(Enabled ? SystemBrushes.Highlight : SystemBrushes.ControlLight, r);
				}
				TextRenderer.DrawText(e.Graphics, MyRows[i].SubItems[0].Text, Font, r, i == MySelected && Enabled ? SystemColors.HighlightText : Fore, TextFormatFlags.VerticalCenter);
			}
		}
	}

	public class TDValueControl : TextBox
	{
		public delegate void ValueHandler(TDValueControl Sender, object Value);
		public event ValueHandler ValueEvent;
		public int Index;
		public bool UsePressEnter;

		TypeCode MyTypeCode;
		decimal MyMinimum;
		decimal MyMaximum;
		object MyValue;
		bool MyBusy;

		public TDValueControl(bool Visible, bool ReadOnly, bool UseSign, bool UseDecimal, TypeCode Type, object Value, object Minimum, object Maximum, object Format, object Tag)
		{
			MyTypeCode = Type;
			MyMinimum = Convert.ToDecimal(Minimum);
			MyMaximum = Convert.ToDecimal(Maximum);
			this.Value = Value;
		}

		// Shown at once; raises no ValueEvent.
		public object Value
		{
			get
			{
				return MyValue;
			}
			set
			{
				MyValue = Convert.ChangeType(value, MyTypeCode);
				MyBusy = true;
				Text = MyValue.ToString();
				MyBusy = false;
			}
		}

		// The user's entry, kept within minimum..maximum; one that is no number is not taken.
		void Take()
		{
			decimal d;
			if (MyBusy || !decimal.TryParse(Text, out d))
			{
				return;
			}
			decimal v = Math.Max(MyMinimum, Math.Min(MyMaximum, d));
			if (v != d)
			{
				Value = v;
				SelectionStart = Text.Length;
			}
			else
			{
				MyValue = Convert.ChangeType(d, MyTypeCode);
			}
			if (ValueEvent != null)
			{
				ValueEvent(this, MyValue);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (!UsePressEnter)
			{
				Take();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (UsePressEnter && e.KeyCode == Keys.Enter)
			{
				Take();
			}
		}

		public void UpdatePaint(bool Now)
		{
			Invalidate();
		}

		public void DrawControl()
		{
			Refresh();
		}
	}

	public class TDCheckedControl : CheckBox
	{
		public delegate void ChangedHandler(TDCheckedControl Sender, bool Checked);
		public event ChangedHandler ChangedEvent;
		public int Index;

		public TDCheckedControl(bool Visible, bool ThreeState, TDControlStyle Style, string Text, object Tag)
		{
			this.Text = Text;
			Size = PreferredSize;
		}

		// The user's click toggles the box and raises ChangedEvent with its new state.
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (ChangedEvent != null)
			{
				ChangedEvent(this, Checked);
			}
		}

		public void UpdatePaint(bool Now)
		{
			Invalidate();
		}
	}
}
