// Stand-in for the maker's TDDraw message, help and info windows: plain modal Windows Forms
// windows that show a text and, for the info window, an image.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TDDraw
{
	public static class TDMessageLineWindow
	{
		public static bool IsVisible;

		public static void ShowError(string Title, string Text)
		{
			IsVisible = true;
			ShowText(Title, Text, null);
			IsVisible = false;
		}

		// A modal window with the text, the image where there is one, and a close button.
		internal static void ShowText(string Title, string Text, Image Image)
		{
			using (Form f = new Form())
			{
				Button b = new Button();
				b.Text = TDDrawControlLanguage.ControlText[4];
				b.DialogResult = DialogResult.OK;
				b.AutoSize = true;
				Label l = new Label();
				l.Text = Text;
				l.AutoSize = true;
				l.MaximumSize = new Size(TDGlobalSetting.ZoomInt32(500), 0);
				FlowLayoutPanel p = new FlowLayoutPanel();
				p.FlowDirection = FlowDirection.TopDown;
				p.AutoSize = true;
				p.Padding = new Padding(TDGlobalSetting.ZoomInt32(10));
				if (Image != null)
				{
					PictureBox i = new PictureBox();
					i.Image = Image;
					i.Size = Image.Size;
					p.Controls.Add(i);
				}
				p.Controls.Add(l);
				p.Controls.Add(b);
				f.Text = Title;
				f.AutoSize = true;
				f.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				f.FormBorderStyle = FormBorderStyle.FixedDialog;
				f.StartPosition = FormStartPosition.CenterScreen;
				f.AcceptButton = b;
				f.Controls.Add(p);
				f.ShowDialog();
			}
		}
	}

	// The command-line help.
	public class TDHelpMessageWindow
	{
		string MyText;

		public void Install()
		{
			string[] t = TDDrawControlLanguage.ControlText;
			MyText = t[6] + "\n" + t[7] + "\n" + t[8];
		}

		public void Show()
		{
			TDMessageLineWindow.ShowText(TDDrawControlLanguage.ControlText[5], MyText, null);
		}
	}

	public class TDMainInfoArgs
	{
		public string Title;
		public string Version;
		public Image Image;
	}

	public static class TDMainInfoWindow
	{
		public static void ShowDialog(TDMainInfoArgs Args)
		{
			TDMessageLineWindow.ShowText(Args.Title, Args.Title + " " + Args.Version, Args.Image);
		}
	}

	public static class TDHelpReaderWindow
	{
		// Shows the help file from beside the program.
		public static void ShowDialog(string Title, string File, object Owner)
		{
			TDMessageLineWindow.ShowText(Title, System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, File)), null);
		}
	}
}
