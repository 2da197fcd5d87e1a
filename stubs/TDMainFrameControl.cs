// Stand-in for the maker's TDDraw window frame: a Windows Forms control with the program's
// image, the tool buttons and the frame buttons in a row above the panel it shows.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TDDraw
{
	public enum TDDrawMode
	{
		Mean
	}

	public enum TDWindowFieldType
	{
		ButtonHelp,
		ButtonApply,
		ButtonMinimum,
		ButtonMaximum
	}

	public class TDMainFrameControl : Control
	{
		public delegate void ClickHandle(bool Down, TDWindowFieldType FieldType);
		public delegate void ToolClickHandle(bool Down, TDMainToolItem Item, int ID);
		public delegate void OpenHandle();
		public event ClickHandle ClickEvent;
		public event ToolClickHandle ToolClickEvent;
		public event OpenHandle OpenEvent;

		public Image ToolImage;
		public Size ToolImageSize;
		public TDDrawMode MainImageMode;

		PictureBox MyMainImage = new PictureBox();
		List<Control> MyTools = new List<Control>();
		Button[] MyButtons = new Button[4];
		bool[] MyUse;
		ToolTip MyToolTip = new ToolTip();
		TDPanelControl MyMainControl;
		int MyBorder = TDGlobalSetting.ZoomInt32(3);

		public TDMainFrameControl(bool UseButtonHelp, bool UseButtonApply, bool UseButtonMinimum, bool UseButtonMaximum, int MinimumWidth)
		{
			string[] Symbols = { "?", "\u2713", "_", "\u25a1" };
			for (int i = 0; i < 4; i++)
			{
				TDWindowFieldType Field = (TDWindowFieldType)i;
				Button b = new Button();
				b.Text = Symbols[i];
				b.MouseDown += (s, e) => RaiseClick(true, Field);
				b.MouseUp += (s, e) => RaiseClick(false, Field);
				MyToolTip.SetToolTip(b, TDDrawControlLanguage.ControlText[i]);
				MyButtons[i] = b;
				Controls.Add(b);
			}
			MyToolTip.ShowAlways = true;
			MyUse = new bool[] { UseButtonHelp, UseButtonApply, UseButtonMinimum, UseButtonMaximum };
			MyMainImage.SizeMode = PictureBoxSizeMode.CenterImage;
			MyMainImage.Click += (s, e) =>
			{
				if (OpenEvent != null)
				{
					OpenEvent();
				}
			};
			Controls.Add(MyMainImage);
			MinimumSize = new Size(MinimumWidth, 0);
		}

		void RaiseClick(bool Down, TDWindowFieldType Field)
		{
			if (ClickEvent != null)
			{
				ClickEvent(Down, Field);
			}
		}

		internal void RaiseToolClick(bool Down, TDMainToolItem Item)
		{
			if (ToolClickEvent != null)
			{
				ToolClickEvent(Down, Item, Item.ID);
			}
		}

		public bool UseButtonApply
		{
			get { return MyUse[1]; }
			set { MyUse[1] = value; }
		}

		public bool UseButtonMinimum
		{
			get { return MyUse[2]; }
			set { MyUse[2] = value; }
		}

		public bool UseButtonMaximum
		{
			get { return MyUse[3]; }
			set { MyUse[3] = value; }
		}

		public Image MainImage
		{
			get { return MyMainImage.Image; }
			set { MyMainImage.Image = value; }
		}

		public TDPanelControl MainControl
		{
			get
			{
				return MyMainControl;
			}
			set
			{
				MyMainControl = value;
				Controls.Add(value);
			}
		}

		public TDMainInfoArgs InfoArgs
		{
			get
			{
				TDMainInfoArgs a = new TDMainInfoArgs();
				Form f = FindForm();
				a.Title = f == null ? Application.ProductName : f.Text;
				a.Version = Application.ProductVersion;
				a.Image = MainImage;
				return a;
			}
		}

		// The height of the row of images and buttons above the panel.
		int BarHeight
		{
			get { return System.Math.Max(MainImage == null ? 0 : MainImage.Height, ToolImageSize.Height + 2 * MyBorder) + 2 * MyBorder; }
		}

		// The frame's part of the window: the border around the panel and the row above it.
		public Size BorderSize
		{
			get { return new Size(2 * MyBorder, BarHeight + MyBorder); }
		}

		public void AddToolEmpty()
		{
			Control c = new Control();
			c.Width = TDGlobalSetting.ZoomInt32(10);
			MyTools.Add(c);
			Controls.Add(c);
		}

		public TDMainToolItem AddToolImageButton(bool Visible, bool Checked, int ID, int Symbol, string TipText)
		{
			TDMainToolItem t = new TDMainToolItem(this, ID);
			t.Symbol = Symbol;
			t.TipText = TipText;
			t.Size = ToolImageSize + new Size(2 * MyBorder, 2 * MyBorder);
			MyToolTip.SetToolTip(t, TipText);
			MyTools.Add(t);
			Controls.Add(t);
			return t;
		}

		public int GetToolWidth()
		{
			int w = 0;
			foreach (Control c in MyTools)
			{
				w += c.Width;
			}
			return w;
		}

		public void DrawControl()
		{
			int h = BarHeight;
			MyMainImage.Bounds = new Rectangle(MyBorder, MyBorder, MainImage == null ? 0 : MainImage.Width, h - 2 * MyBorder);
			int x = MyMainImage.Right + MyBorder;
			foreach (Control c in MyTools)
			{
				c.Bounds = new Rectangle(x, (h - c.Height) / 2, c.Width, c.Height);
				x += c.Width;
			}
			x = Width - MyBorder;
			for (int i = 0; i < 4; i++)
			{
				MyButtons[i].Visible = MyUse[i];
				MyButtons[i].Bounds = new Rectangle(MyUse[i] ? x -= h - 2 * MyBorder : 0, MyBorder, h - 2 * MyBorder, h - 2 * MyBorder);
			}
			if (MyMainControl != null)
			{
				MyMainControl.Bounds = new Rectangle(MyBorder, h, Width - 2 * MyBorder, Height - h - MyBorder);
				MyMainControl.DrawControl();
			}
			Invalidate(true);
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			DrawControl();
		}

		public void UpdatePaint(bool Now)
		{
			Invalidate(true);
			if (Now)
			{
				Update();
			}
		}

		public void UpdateToolClip()
		{
			foreach (Control c in MyTools)
			{
				TDMainToolItem t = c as TDMainToolItem;
				if (t != null)
				{
					MyToolTip.SetToolTip(t, t.TipText);
					t.Invalidate();
				}
			}
		}
	}

	// A tool button: the slice of the frame's ToolImage at Symbol.
	public class TDMainToolItem : Control
	{
		TDMainFrameControl MyFrame;
		internal int ID;
		public int Symbol;
		public string TipText;

		internal TDMainToolItem(TDMainFrameControl Frame, int ID)
		{
			MyFrame = Frame;
			this.ID = ID;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			MyFrame.RaiseToolClick(true, this);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			MyFrame.RaiseToolClick(false, this);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			ControlPaint.DrawButton(e.Graphics, ClientRectangle, ButtonState.Normal);
			Size s = MyFrame.ToolImageSize;
			if (MyFrame.ToolImage != null)
			{
				e.Graphics.DrawImage(MyFrame.ToolImage, new Rectangle((Width - s.Width) / 2, (Height - s.Height) / 2, s.Width, s.Height), new Rectangle(Symbol * s.Width, 0, s.Width, s.Height), GraphicsUnit.Pixel);
			}
		}
	}
}
