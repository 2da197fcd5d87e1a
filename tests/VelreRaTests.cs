/*
 * Drives the program end to end. Run writes a settings file, queues Find and the test's act with
 * Later, and then blocks in VelreRaWindow.Run until the act ends the program. Find and the
 * reflection helpers reach private members so a test can press controls, fire ticks and fake
 * elapsed time. Errors raised in the message loop wait in MyError and are rethrown afterwards. The
 * command-line and privilege tests start VelreRa.exe under mono and look for window titles.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IOSystem;
using TDDraw;
using TDDrawUser;
using VelreRa;
using Xunit;

// Each test runs one use of the program as the program joins it: VelreRaWindow.Run() (or
// ShowDialog()) with a settings file beside the tests, driving the controls as the user's mouse
// and keys do.
public class VelreRaTests
{
	static string Dir = AppDomain.CurrentDomain.BaseDirectory;
	static string SettingFile = Path.Combine(Dir, "TDSetting.xml");
	static string LanguageFile = Path.Combine(Dir, "TDMultiLanguage.xml");
	Exception MyError;

	TDWindowUser Window;
	TDMainFrameControl Frame;
	VelreRaWindow Program;
	TDValueControl Minutes;
	TDColumnControl List;
	TDCheckedControl[] Options;

	/// <summary>
	/// The loop climbs the base types because GetField does not return private fields declared on a
	/// base class. A name that no type in the chain declares walks past object to null and throws.
	/// </summary>
	static object Field(object Item, string Name)
	{
		for (Type t = Item.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = t.GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null)
			{
				return f.GetValue(Item);
			}
		}
	}

	/// <summary>
	/// NonPublic also finds inherited protected methods such as OnMouseDown and OnClick, as well as
	/// the program's private handlers.
	/// </summary>
	static object Call(object Item, string Name, params object[] Args)
	{
		return Item.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Item, Args);
	}

	/// <summary>
	/// Sends down, up and then click at x 3, in the order a real click arrives. On the list, Y
	/// picks the row; on a check box, OnClick toggles it.
	/// </summary>
	static void Click(Control Item, int Y = 3)
	{
		MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 3, Y, 0);
		Call(Item, "OnMouseDown", e);
		Call(Item, "OnMouseUp", e);
		Call(Item, "OnClick", e);
	}

	// Moves the countdown's start back, as if that many milliseconds had passed.
	void Elapse(long Milliseconds)
	{
		// The value is in IOTime.MilliTicks, so Elapse(125000) on a five-minute countdown leaves
		// 175 seconds.
		typeof(VelreRaWindow).GetField("MyTimeTick", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Program, IOTime.MilliTicks - Milliseconds);
	}

	TDMainToolItem Tool(int Index)
	{
		// Spacers from AddToolEmpty are skipped. Index 0 is Start/Stop and index 1 is Exit
		// program.
		return Frame.Controls.OfType<TDMainToolItem>().ElementAt(Index);
	}

	ToolStripItem TrayItem(int Index)
	{
		// In these tests, item 0 starts or stops, item 1 shows the window and item 2 ends the
		// program.
		return ((ContextMenuStrip)Field(Program, "MyTaskMenu")).Items[Index];
	}

	int Selected
	{
		get { return (int)Field(List, "MySelected"); }
	}

	// Runs Act once the message loop runs; an error in it ends the loop and fails the test.
	void Later(Action Act)
	{
		// A Windows Forms timer ticks on the UI thread. It disposes itself at the first tick so
		// Act runs once, and MyError keeps the earliest failure.
		Timer t = new Timer();
		t.Interval = 200;
		t.Tick += (s, e) =>
		{
			t.Dispose();
			try
			{
				Act();
			}
			catch (Exception x)
			{
				MyError = MyError ?? x;
				Application.Exit();
			}
		};
		t.Start();
	}

	void Find()
	{
		Window = Application.OpenForms.OfType<TDWindowUser>().Last();
		Frame = (TDMainFrameControl)Window.Device.MainControl;
		// The program object is the target of its handler on the frame's ToolClickEvent, read from
		// the event's backing field.
		Program = (VelreRaWindow)((Delegate)Field(Frame, "ToolClickEvent")).Target;
		Minutes = Frame.MainControl.Controls.OfType<TDValueControl>().Single();
		List = Frame.MainControl.Controls.OfType<TDColumnControl>().Single();
		// LogOff, PowerHibernate, Reboot, Shutdown, as the panel shows them.
		Options = Frame.MainControl.Controls.OfType<TDCheckedControl>().ToArray();
	}

	// Starts the program with this settings file (none: English, no stored values).
	void Run(string Setting, Action Act)
	{
		File.WriteAllText(SettingFile, Setting ?? "<TDSetting DisplayISOLanguage=\"en\" />");
		Later(() =>
		{
			Find();
			Act();
		});
		// Blocks in the program's message loop, so every act must end the program for this call to
		// return.
		VelreRaWindow.Run();
		Window?.Dispose();
		if (MyError != null)
		{
			throw new Exception("In the window", MyError);
		}
	}

	static Process Start(string Arguments)
	{
		// Uses a separate process because the program reads its own process's command line.
		return Process.Start(new ProcessStartInfo("mono", Path.Combine(Dir, "VelreRa.exe") + " " + Arguments) { UseShellExecute = false });
	}

	// Whether a window of that title shows on the display within ten seconds.
	static bool Shows(string Title)
	{
		for (int i = 0; i < 50; i++)
		{
			// xdotool exits with 0 once a window with exactly that title exists. A window that
			// never shows costs the full ten seconds.
			Process p = Process.Start(new ProcessStartInfo("xdotool", "search --name \"^" + Title + "$\"") { UseShellExecute = false, RedirectStandardOutput = true });
			p.WaitForExit();
			if (p.ExitCode == 0)
			{
				return true;
			}
			System.Threading.Thread.Sleep(200);
		}
		return false;
	}

	[Fact]
	public void StartShowsPresetsAndStoredDefaults()
	{
		Run(null, () =>
		{
			Assert.Equal("TimeShutdown", Window.Text);
			Assert.Equal(new[] { "Start", "Exit program" }, new[] { Tool(0).TipText, Tool(1).TipText });
			Assert.Equal("5", Minutes.Text);
			Assert.Equal(0, Selected);
			Assert.Equal(new[] { false, false, false, true }, Options.Select(o => o.Checked));
			Assert.Equal(new[] { "Log out user", "Save energy", "Restart", "Shut down" }, Options.Select(o => o.Text));
			Assert.True(((NotifyIcon)Field(Program, "MyTaskIcon")).Visible);
			Assert.True(Window.Visible);
			Click(Tool(1));
		});
	}

	[Fact]
	public void PresetClickSetsMinutesAndHeaderClickChangesNothing()
	{
		Run(null, () =>
		{
			// Two pixels into row 6 below the header: (6 * RowHeight + 2) / RowHeight is 6, the
			// 60-minute preset.
			Click(List, List.ColumnHeight + 6 * List.RowHeight + 2);
			Assert.Equal("60", Minutes.Text);
			// Y 2 falls in the header and gives row -1, so nothing changes.
			Click(List, 2);
			Assert.Equal("60", Minutes.Text);
			Assert.Equal(6, Selected);
			Click(Tool(1));
		});
	}

	[Fact]
	public void TypedMinutesSelectTheirPresetAndKeepToTheRange()
	{
		Run(null, () =>
		{
			Minutes.Text = "60";
			Assert.Equal(6, Selected);
			Minutes.Text = "7";
			Assert.Equal(-1, Selected);
			// 999 is held to the maximum of 240, which is preset row 9.
			Minutes.Text = "999";
			Assert.Equal("240", Minutes.Text);
			Assert.Equal(9, Selected);
			// Empty text is no number and is not taken; 0 is then raised to 1.
			Minutes.Text = "";
			Minutes.Text = "0";
			Assert.Equal("1", Minutes.Text);
			Click(Tool(1));
		});
	}

	[Fact]
	public void ActionsActAsOneRadioGroup()
	{
		Run(null, () =>
		{
			Click(Options[0]);
			Assert.Equal(new[] { true, false, false, false }, Options.Select(o => o.Checked));
			Click(Options[0]);
			Assert.Equal(new[] { true, false, false, false }, Options.Select(o => o.Checked));
			Click(Tool(1));
		});
	}

	[Fact]
	public void StartCountsDownAndStopPutsBackTheMinutes()
	{
		Run(null, () =>
		{
			Click(Tool(0));
			Assert.Equal(new[] { false, false, false }, new[] { Minutes.Enabled, List.Enabled, Options[2].Enabled });
			Assert.Equal(new object[] { 1, "Stop", "Stop" }, new object[] { Tool(0).Symbol, Tool(0).TipText, TrayItem(0).Text });
			Elapse(125000);
			// Elapsed time counts only at a tick, fired here by hand; 175 seconds left show as 3.
			Call(Program, "Timer_Tick", null, EventArgs.Empty);
			Assert.Equal("3", Minutes.Text);
			TrayItem(0).PerformClick();
			Assert.Equal(new object[] { "5", true, 0, "Start" }, new object[] { Minutes.Text, Minutes.Enabled, Tool(0).Symbol, TrayItem(0).Text });
			Click(Tool(1));
		});
	}

	[Fact]
	public void CountdownEndSavesAndAsksForTheAction()
	{
		StringWriter Out = new StringWriter();
		// The stub IOShutDown.Run only writes the action to the console, which is captured here.
		Console.SetOut(Out);
		Run(null, () =>
		{
			Click(Options[2]);
			Click(Tool(0));
			// All five minutes are used up, and the program's own timer then ends the countdown.
			Elapse(300000);
		});
		Assert.Contains("IOShutDown: Reboot", Out.ToString());
		Assert.Contains("<ShutDownEnum>2</ShutDownEnum>", File.ReadAllText(SettingFile));
	}

	[Fact]
	public void ExitStoresMinutesAndActionAndClampsStoredValues()
	{
		// Stored action 3 is PowerHibernate, shown as Save energy in Options[1]; 999 stored
		// minutes come back as 240.
		Run("<TDSetting DisplayISOLanguage=\"en\"><VelreRaWindow><ShutDownEnum>3</ShutDownEnum><ShutDownTime>999</ShutDownTime></VelreRaWindow></TDSetting>", () =>
		{
			Assert.Equal("240", Minutes.Text);
			Assert.True(Options[1].Checked);
			Minutes.Text = "7";
			Click(Options[0]);
			TrayItem(2).PerformClick();
		});
		Run(File.ReadAllText(SettingFile), () =>
		{
			Assert.Equal("7", Minutes.Text);
			Assert.True(Options[0].Checked);
			Click(Tool(1));
		});
	}

	[Fact]
	public void ClosedWindowComesBackFromTheTray()
	{
		Run(null, () =>
		{
			Window.Close();
			Assert.False(Window.Visible);
			Call(Program, "TaskIcon_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
			Assert.True(Window.Visible);
			Window.Close();
			TrayItem(1).PerformClick();
			Assert.True(Window.Visible);
			Click(Tool(1));
		});
	}

	[Fact]
	public void HelpButtonShowsTheHelpFile()
	{
		Run(null, () =>
		{
			// Set before the click, this fires inside the modal help window's own message loop.
			// The help text is the first control of that window's panel.
			Later(() =>
			{
				Form f = Application.OpenForms.Cast<Form>().Last();
				Assert.Contains("tray", f.Controls[0].Controls[0].Text);
				f.Close();
			});
			Click(Frame.Controls.OfType<Button>().First());
			Click(Tool(1));
		});
	}

	[Fact]
	public void ImageShowsInfoAndEndsWithUseRestart()
	{
		Run("<TDSetting DisplayISOLanguage=\"en\" UseRestart=\"true\" />", () =>
		{
			Later(() =>
			{
				Form f = Application.OpenForms.Cast<Form>().Last();
				Assert.Equal("TimeShutdown", f.Text);
				f.Close();
			});
			// No exit click follows: with UseRestart set, the run is expected to end once the info
			// window closes.
			Click(Frame.Controls.OfType<PictureBox>().Single());
		});
		Assert.Contains("<ShutDownTime>5</ShutDownTime>", File.ReadAllText(SettingFile));
	}

	[Fact]
	public void HelpOnTheCommandLineShowsOnlyTheHelp()
	{
		Process p = Start("Help");
		Assert.True(Shows("Command line"));
		Assert.False(Shows("TimeShutdown"));
		p.Kill();
	}

	[Fact]
	public void LanguageFileIsWrittenAndItsTextsShow()
	{
		File.Delete(LanguageFile);
		Process p = Start("MultiLanguage=Save");
		Assert.True(p.WaitForExit(30000));
		string s = File.ReadAllText(LanguageFile);
		Assert.Contains("Hilfe", s);
		// The changed German title shows that the window takes its texts from the file.
		File.WriteAllText(LanguageFile, s.Replace(">Zeitsteuerung<", ">Zeitsteuerung 2<"));
		try
		{
			Run("<TDSetting DisplayISOLanguage=\"de\" />", () =>
			{
				Assert.Equal("Zeitsteuerung 2", Window.Text);
				Assert.Equal("Herunterfahren", Options[3].Text);
				Click(Tool(1));
			});
		}
		finally
		{
			File.Delete(LanguageFile);
		}
	}

	[Fact]
	public void LanguageTextsFollowTheLanguage()
	{
		VelreRaLanguage.TwoLetterISOLanguageName = "de";
		Assert.Equal("Minuten", VelreRaLanguage.TimeShutdownWindowText[10]);
		VelreRaLanguage.TwoLetterISOLanguageName = "fr";
		Assert.Equal("Minutes", VelreRaLanguage.TimeShutdownWindowText[10]);
	}

	[Fact]
	public void WithoutPrivilegeOnlyAnErrorShows()
	{
		string d = Path.Combine(Path.GetTempPath(), "VelreRaUser");
		Directory.CreateDirectory(d);
		foreach (string f in Directory.GetFiles(Dir).Where(f => f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith(".config")))
		{
			File.Copy(f, Path.Combine(d, Path.GetFileName(f)), true);
		}
		// setpriv runs the copy as user nobody, so the stub's RunPrivilege sees a non-zero
		// effective user id.
		Process p = Process.Start(new ProcessStartInfo("setpriv", "--reuid=nobody --regid=nogroup --clear-groups mono " + Path.Combine(d, "VelreRa.exe")) { UseShellExecute = false });
		Assert.True(Shows("The program can not be started."));
		Assert.False(Shows("TimeShutdown"));
		p.Kill();
	}

	[Fact]
	public void ShowDialogOpensWithStoredValuesAndRuns()
	{
		File.WriteAllText(SettingFile, "<TDSetting />");
		TDGlobalSetting.LoadValues();
		Later(() =>
		{
			Find();
			Assert.Equal("5", Minutes.Text);
			Click(Tool(0));
			Assert.Equal("Stop", TrayItem(0).Text);
			Click(Tool(0));
			Window.Close();
		});
		Assert.False(VelreRaWindow.ShowDialog());
		Window?.Dispose();
		Assert.Null(MyError);
	}
}
