// Stand-in for the maker's TDDrawUser window: a plain Windows Forms window that shows one
// frame control.
using System.Drawing;
using System.Windows.Forms;

namespace TDDrawUser
{
	public class TDWindowUser : Form
	{
		public bool KeepAlive;
		public TDWindowDevice Device;

		public TDWindowUser(string Title)
		{
			Text = Title;
			Device = new TDWindowDevice(this);
		}

		// With KeepAlive the user's close only hides the window; a modal window closes as usual.
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (KeepAlive && !Modal && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}
	}

	public class TDWindowDevice
	{
		Form MyForm;
		Control MyMainControl;
		public bool UseModal;

		public TDWindowDevice(Form Window)
		{
			MyForm = Window;
		}

		public Control MainControl
		{
			get
			{
				return MyMainControl;
			}
			set
			{
				MyMainControl = value;
				value.Dock = DockStyle.Fill;
				MyForm.Controls.Add(value);
			}
		}

		public Region Region
		{
			get { return MyForm.Region; }
			set { MyForm.Region = value; }
		}

		public void ResizeWindow(int Left, int Top, int Width, int Height)
		{
			MyForm.Location = new Point(Left, Top);
			MyForm.ClientSize = new Size(Width, Height);
		}
	}
}
