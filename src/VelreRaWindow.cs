/*
 * Runs a countdown that, once a chosen number of minutes has passed, closes the application and
 * calls IOShutDown.Run with the selected action (log off, hibernate, reboot or shutdown). The
 * constructor builds the frame, the panel of inputs and a one-second timer. Install(Command) then
 * adds the tray icon and restores the saved action and minutes. ToolRun starts or stops the
 * countdown and locks the inputs while it runs, and Timer_Tick measures elapsed minutes from
 * MyTimeTick against MyMinutes, the value the list, the value control and the timer all share. Run
 * is the entry point: it loads settings and languages, checks the privilege and runs the message
 * loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using IOSystem;

namespace VelreRa
{
	public class VelreRaWindow
	{
		/// <summary>
		/// These IDs are passed as both symbol and tool ID; Symbol_Stop is only ever set as the Run
		/// button's symbol, so the button's ID stays Symbol_Run while the countdown runs.
		/// </summary>
		private const int Symbol_Run = 0;
		private const int Symbol_Stop = 1;
		private const int Symbol_Exit = 2;

		/// <summary>
		/// Index given to MyMinutesValue and matched in Value_ValueEvent.
		/// </summary>
		private const int Value_Minutes = 0;

		/// <summary>
		/// Indexes given to the four checked controls and dispatched in Checked_ChangedEvent; they
		/// are separate from the IOShutDownEnum values.
		/// </summary>
		private const int Checked_LogOff = 0;
		private const int Checked_Shutdown = 1;
		private const int Checked_Reboot = 2;
		private const int Checked_PowerHibernate = 3;

		/// <summary>
		/// Instance kept and reused by ShowDialog; Run creates its own local instance and does not
		/// use this field.
		/// </summary>
		static VelreRaWindow MyTimeShutdownWindow;

		public TDWindowUser WindowUser
		{
			get { return MyWindow; }
		}

		TDWindowUser MyWindow;

		TDMainFrameControl MyMainControl;
		TDPanelControl MyPanel;
		/// <summary>
		/// Filled in by InstallPanel and read by InstallMain for the window height, so InstallPanel
		/// must run before that size is computed.
		/// </summary>
		Size MyPanelMinimumSize;
		Size MyWindowSize;
		ToolStripMenuItem MyTaskMenuItemRun;
		ToolStripMenuItem MyTaskMenuItemShow;
		ToolStripMenuItem MyTaskMenuItemExit;
		ContextMenuStrip MyTaskMenu;
		NotifyIcon MyTaskIcon;
		TDColumnControl MyColumn;
		TDValueControl MyMinutesValue;
		TDCheckedControl MyLogOffChecked;
		TDCheckedControl MyShutdownChecked;
		TDCheckedControl MyRebootChecked;
		TDCheckedControl MyPowerHibernateChecked;
		TDMainToolItem MyToolRun;
		TDMainToolItem MyToolExit;

		TDSetting MySetting;
		String[] MyLanguage;
		/// <summary>
		/// Preset minute choices; each list row's Tag is an index into this array, and the last
		/// entry is passed to MyMinutesValue.
		/// </summary>
		int[] MyTimeArray;

		int MyMinutes;
		/// <summary>
		/// Start time in milliseconds, taken from IOTime.MilliTicks when the countdown starts.
		/// </summary>
		long MyTimeTick;
		IOShutDownEnum MyShutDownEnum;
		System.Windows.Forms.Timer MyTimer;

		public VelreRaWindow()
		{
			MyLanguage = VelreRaLanguage.TimeShutdownWindowText;

			MySetting = TDSetting.GetModuleAlways("VelreRaWindow");

			MyTimeArray = new int[10] { 5, 10, 15, 20, 25, 30, 60, 90, 120, 240 };

			// A Forms timer raises Tick on the UI thread, so Timer_Tick can change controls
			// directly; at a 1000 ms interval the action fires within about a second after the
			// last full minute.
			MyTimer = new System.Windows.Forms.Timer();
			MyTimer.Tick += new EventHandler(Timer_Tick);
			MyTimer.Interval = 1000;

			// Must run before the window is created, because the window takes MyMainControl, its
			// Region and MyWindowSize from it.
			InstallMain();

			MyWindow = new TDWindowUser(MyLanguage[VelreRaLanguage.TimeShutdownWindowTitel]);
			MyWindow.ShowInTaskbar = true;
			MyWindow.Icon = Properties.Resources.IconTimeShutdownWindow;
			MyWindow.Device.MainControl = MyMainControl;
			MyWindow.Device.Region = MyMainControl.Region;

			MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height);
		}

		private void InstallMain()
		{
			MyMainControl = new TDMainFrameControl(true, false, false, false, 200);
			MyMainControl.ClickEvent += new TDMainFrameControl.ClickHandle(MainControl_ClickEvent);
			MyMainControl.ToolClickEvent += new TDMainFrameControl.ToolClickHandle(MainControl_ToolClickEvent);
			MyMainControl.UseButtonApply = false;
			MyMainControl.UseButtonMinimum = false;
			MyMainControl.UseButtonMaximum = false;
			MyMainControl.ToolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageTimeShutdownWindowSmall, Properties.Resources.ImageTimeShutdownWindowMiddle, Properties.Resources.ImageTimeShutdownWindowLarge, 20, 20);
			MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(20, 20);
			MyMainControl.MainImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageSoftwareSmall, Properties.Resources.ImageSoftwareMiddle, Properties.Resources.ImageSoftwareLarge, 120, 29);
			MyMainControl.MainImageMode = TDDrawMode.Mean;
			MyMainControl.AddToolEmpty();
			// The symbol and the ID are both Symbol_Run; ToolRun later changes only the symbol, so
			// clicking the stop image still reaches the Symbol_Run case.
			MyToolRun = MyMainControl.AddToolImageButton(true, false, Symbol_Run, Symbol_Run, MyLanguage[VelreRaLanguage.TimeShutdownWindowToolTipRun]);
			MyToolExit = MyMainControl.AddToolImageButton(true, false, Symbol_Exit, Symbol_Exit, MyLanguage[VelreRaLanguage.TimeShutdownWindowToolTipExit]);

			InstallPanel();

			// Width is the frame's minimum width plus the tool strip width plus a 25 px margin;
			// height is the panel's minimum height plus the frame border.
			MyWindowSize = new Size(MyMainControl.MinimumSize.Width + MyMainControl.GetToolWidth() + 25, MyPanelMinimumSize.Height + MyMainControl.BorderSize.Height);
			MyMainControl.MainControl = MyPanel;
		}

		private void InstallPanel()
		{
			MyPanel = new TDPanelControl();

			MyColumn = new TDColumnControl();
			MyColumn.UseMultiUnselected = true;
			MyColumn.SelectEvent += new TDColumnControl.ClickHandler(Column_SelectEvent);
			MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.NoBorder, MyLanguage[VelreRaLanguage.TimeShutdownWindowColumnMinutes], null));
			int i;
			for (i = 0; i < MyTimeArray.Length; i++)
			{
				// The row index i is stored as the row item and read back by a cast to int in
				// Column_SelectEvent.
				TDRowItem Row = new TDRowItem(i);
				Row.AddRowSelectableText(MyTimeArray[i].ToString());
				MyColumn.AddRowItem(Row);
			}
			MyColumn.ColumnAutoSize();
			MyColumn.UpdateList();

			// The last preset, 240, is passed here and matches the 240 upper bound used when
			// ShutDownTime is read in Install.
			MyMinutesValue = new TDValueControl(true, false, false, false, TypeCode.Int32, 5, 1, MyTimeArray[MyTimeArray.Length - 1], null, null);
			MyMinutesValue.ValueEvent += new TDValueControl.ValueHandler(Value_ValueEvent);
			MyMinutesValue.Index = Value_Minutes;
			MyMinutesValue.UsePressEnter = false;

			// The boxes are created and laid out in the order LogOff, PowerHibernate, Reboot,
			// Shutdown, which is not the order of their Index values.
			MyLogOffChecked = new TDCheckedControl(true, false, TDControlStyle.RoundBorder, MyLanguage[VelreRaLanguage.TimeShutdownWindowCheckedLogOff], null);
			MyLogOffChecked.ChangedEvent += new TDCheckedControl.ChangedHandler(Checked_ChangedEvent);
			MyLogOffChecked.Index = Checked_LogOff;
			MyPowerHibernateChecked = new TDCheckedControl(true, false, TDControlStyle.RoundBorder, MyLanguage[VelreRaLanguage.TimeShutdownWindowCheckedPowerHibernate], null);
			MyPowerHibernateChecked.ChangedEvent += new TDCheckedControl.ChangedHandler(Checked_ChangedEvent);
			MyPowerHibernateChecked.Index = Checked_PowerHibernate;
			MyRebootChecked = new TDCheckedControl(true, false, TDControlStyle.RoundBorder, MyLanguage[VelreRaLanguage.TimeShutdownWindowCheckedReboot], null);
			MyRebootChecked.ChangedEvent += new TDCheckedControl.ChangedHandler(Checked_ChangedEvent);
			MyRebootChecked.Index = Checked_Reboot;
			MyShutdownChecked = new TDCheckedControl(true, false, TDControlStyle.RoundBorder, MyLanguage[VelreRaLanguage.TimeShutdownWindowCheckedShutdown], null);
			MyShutdownChecked.ChangedEvent += new TDCheckedControl.ChangedHandler(Checked_ChangedEvent);
			MyShutdownChecked.Index = Checked_Shutdown;

			// Every spacing is scaled with ZoomInt32; each control is placed at the running
			// TopPosition, with 10 between bands and 5 between checkboxes.
			int LeftPosition = TDGlobalSetting.ZoomInt32(5);
			int HorzBorder = TDGlobalSetting.ZoomInt32(5);
			int TopPosition = TDGlobalSetting.ZoomInt32(5);
			int VertBorder = TDGlobalSetting.ZoomInt32(5);
			int BandBorder = TDGlobalSetting.ZoomInt32(10);

			MyPanel.AddControl(true, HorzBorder, MyMinutesValue, new Point(LeftPosition, TopPosition), MyMinutesValue.Height);
			TopPosition += BandBorder + MyMinutesValue.Height;

			// The height is all ten rows plus the header, so the whole list shows at once.
			MyPanel.AddControl(true, HorzBorder, MyColumn, new Point(LeftPosition, TopPosition), (MyColumn.RowHeight * MyTimeArray.Length) + MyColumn.ColumnHeight);
			TopPosition += BandBorder + (MyColumn.RowHeight * MyTimeArray.Length) + MyColumn.ColumnHeight;

			MyPanel.AddControl(true, HorzBorder, MyLogOffChecked, new Point(LeftPosition, TopPosition), MyLogOffChecked.Height);
			TopPosition += VertBorder + MyLogOffChecked.Height;
			MyPanel.AddControl(true, HorzBorder, MyPowerHibernateChecked, new Point(LeftPosition, TopPosition), MyPowerHibernateChecked.Height);
			TopPosition += VertBorder + MyPowerHibernateChecked.Height;
			MyPanel.AddControl(true, HorzBorder, MyRebootChecked, new Point(LeftPosition, TopPosition), MyRebootChecked.Height);
			TopPosition += VertBorder + MyRebootChecked.Height;
			MyPanel.AddControl(true, HorzBorder, MyShutdownChecked, new Point(LeftPosition, TopPosition), MyShutdownChecked.Height);
			// This last step leaves a VertBorder of space below the final checkbox inside
			// MyPanelMinimumSize.
			TopPosition += VertBorder + MyShutdownChecked.Height;

			// The panel width comes from the widest checkbox, but at least 140 (not scaled):
			// widths 90, 120, 100 and 110 give 140, plus LeftPosition and HorzBorder.
			int tWidth = MyLogOffChecked.Width;
			if (tWidth < MyPowerHibernateChecked.Width)
			{
				tWidth = MyPowerHibernateChecked.Width;
			}
			if (tWidth < MyRebootChecked.Width)
			{
				tWidth = MyRebootChecked.Width;
			}
			if (tWidth < MyShutdownChecked.Width)
			{
				tWidth = MyShutdownChecked.Width;
			}
			if (tWidth < 140)
			{
				tWidth = 140;
			}
			MyPanelMinimumSize = new Size(tWidth + LeftPosition + HorzBorder, TopPosition);
		}

		private void InstallTaskSymbol()
		{
			// Builds the tray icon and its Run/Show/Exit menu; only Install(Command) calls this,
			// so the icon exists only for instances set up that way.
			MyTaskMenuItemRun = new ToolStripMenuItem();
			MyTaskMenuItemRun.Text = MyLanguage[VelreRaLanguage.TimeShutdownWindowTaskMenuRun];
			MyTaskMenuItemRun.Click += new EventHandler(TaskMenuItemRun_Click);
			MyTaskMenuItemShow = new ToolStripMenuItem();
			MyTaskMenuItemShow.Text = MyLanguage[VelreRaLanguage.TimeShutdownWindowTaskMenuShow];
			MyTaskMenuItemShow.Click += new EventHandler(TaskMenuItemShow_Click);
			MyTaskMenuItemExit = new ToolStripMenuItem();
			MyTaskMenuItemExit.Text = MyLanguage[VelreRaLanguage.TimeShutdownWindowTaskMenuExit];
			MyTaskMenuItemExit.Click += new EventHandler(TaskMenuItemExit_Click);
			MyTaskMenu = new ContextMenuStrip();
			MyTaskMenu.Items.Add(MyTaskMenuItemRun);
			MyTaskMenu.Items.Add(MyTaskMenuItemShow);
			MyTaskMenu.Items.Add(MyTaskMenuItemExit);

			MyTaskIcon = new NotifyIcon();
			MyTaskIcon.Icon = Properties.Resources.IconTimeShutdownTaskBar;
			MyTaskIcon.MouseClick += new MouseEventHandler(TaskIcon_MouseClick);
			MyTaskIcon.ContextMenuStrip = MyTaskMenu;
			MyTaskIcon.Visible = true;
		}

		/// <summary>
		/// Used only for the reused instance in ShowDialog, where the controls already hold their
		/// state and need only a redraw.
		/// </summary>
		private void Install()
		{
			MyMainControl.DrawControl();
		}

		private void Install(TDCommandLine Command)
		{
			InstallTaskSymbol();

			// The saved action and minutes are read with ranges 0–3 and 1–240 and defaults of
			// Shutdown and 5.
			MyShutDownEnum = (IOShutDownEnum)MySetting.GetInt32("ShutDownEnum", 0, 3, (int)IOShutDownEnum.Shutdown);
			MyMinutes = MySetting.GetInt32("ShutDownTime", 1, 240, 5);

			switch (MyShutDownEnum)
			{
				case IOShutDownEnum.Logoff:
					MyLogOffChecked.Checked = true;
					break;
				case IOShutDownEnum.PowerHibernate:
					MyPowerHibernateChecked.Checked = true;
					break;
				case IOShutDownEnum.Reboot:
					MyRebootChecked.Checked = true;
					break;
				case IOShutDownEnum.Shutdown:
					MyShutdownChecked.Checked = true;
					break;
			}
			int i;
			// If the saved minutes match no preset, for example 45, no row is selected, but the
			// value control still shows 45.
			for (i = 0; i < MyTimeArray.Length; i++)
			{
				if (MyTimeArray[i] == MyMinutes)
				{
					MyColumn.SelectRow(true, i);
					break;
				}
			}
			MyMinutesValue.Value = MyMinutes;

			MyMainControl.DrawControl();

			// With ShowWindow set, the window becomes modal and OpenEvent opens the info dialog.
			if (TDGlobalSetting.ShowWindow)
			{
				MyMainControl.OpenEvent += new TDMainFrameControl.OpenHandle(MainControl_OpenEvent);
				MyWindow.Device.UseModal = true;
			}
		}

		/// <summary>
		/// Saves the action and MyMinutes; it is called from the Apply handler, from ToolExit and
		/// from Timer_Tick before the system action.
		/// </summary>
		private void InstallSetting()
		{
			MySetting.SetInt32("ShutDownEnum", (int)MyShutDownEnum);
			MySetting.SetInt32("ShutDownTime", MyMinutes);
		}

		/// <summary>
		/// Locks or unlocks every input so the action and minutes cannot be edited during a
		/// countdown, then redraws the panel.
		/// </summary>
		private void EnabledControl(bool Enabled)
		{
			MyMinutesValue.Enabled = Enabled;
			MyColumn.Enabled = Enabled;
			MyLogOffChecked.Enabled = Enabled;
			MyPowerHibernateChecked.Enabled = Enabled;
			MyRebootChecked.Enabled = Enabled;
			MyShutdownChecked.Enabled = Enabled;

			MyPanel.DrawControl();
		}

		/// <summary>
		/// Toggles the countdown: the running flag is MyTimer.Enabled, and the tool button symbol,
		/// tooltip and tray menu text are switched to match.
		/// </summary>
		private void ToolRun()
		{
			if (MyTimer.Enabled)
			{
				MyTimer.Enabled = false;
				// Stopping puts the configured length back into the value control in place of the
				// remaining minutes shown during the countdown.
				MyMinutesValue.Value = MyMinutes;
				MyToolRun.Symbol = Symbol_Run;
				MyToolRun.TipText = MyLanguage[VelreRaLanguage.TimeShutdownWindowToolTipRun];
				MyTaskMenuItemRun.Text = MyLanguage[VelreRaLanguage.TimeShutdownWindowTaskMenuRun];
				MyMainControl.UpdateToolClip();
				EnabledControl(true);
			}
			else
			{
				// The start time is taken before the timer is enabled, so the first tick measures
				// from this moment.
				MyTimeTick = IOTime.MilliTicks;
				MyTimer.Enabled = true;
				MyToolRun.Symbol = Symbol_Stop;
				MyToolRun.TipText = MyLanguage[VelreRaLanguage.TimeShutdownWindowToolTipStop];
				MyTaskMenuItemRun.Text = MyLanguage[VelreRaLanguage.TimeShutdownWindowTaskMenuStop];
				MyMainControl.UpdateToolClip();
				EnabledControl(false);
			}
		}

		/// <summary>
		/// Disables the timer first so no tick can start the system action during teardown, removes
		/// the tray icon, saves the settings and ends the loop from Run.
		/// </summary>
		private void ToolExit()
		{
			MyTimer.Enabled = false;
			if (MyWindow.Visible)
			{
				MyWindow.Visible = false;
			}
			MyTaskMenu.Visible = false;
			MyTaskIcon.Visible = false;
			MyTaskMenu.Dispose();
			MyTaskIcon.Dispose();
			MyTaskMenu = null;
			MyTaskIcon = null;
			InstallSetting();
			System.GC.Collect();
			// Application.Run in Run returns after this, and Run then calls
			// TDGlobalSetting.SaveValues.
			Application.Exit();
		}

		/// <summary>
		/// Each of these four methods checks its own box and clears the other three whatever the
		/// Checked value, so exactly one action stays selected and MyShutDownEnum follows it.
		/// </summary>
		private void CheckedLogOff(bool Checked)
		{
			MyLogOffChecked.Checked = true;
			MyLogOffChecked.UpdatePaint(false);
			MyPowerHibernateChecked.Checked = false;
			MyPowerHibernateChecked.UpdatePaint(false);
			MyRebootChecked.Checked = false;
			MyRebootChecked.UpdatePaint(false);
			MyShutdownChecked.Checked = false;
			MyShutdownChecked.UpdatePaint(false);
			MyShutDownEnum = IOShutDownEnum.Logoff;
		}

		private void CheckedPowerHibernate(bool Checked)
		{
			MyLogOffChecked.Checked = false;
			MyLogOffChecked.UpdatePaint(false);
			MyPowerHibernateChecked.Checked = true;
			MyPowerHibernateChecked.UpdatePaint(false);
			MyRebootChecked.Checked = false;
			MyRebootChecked.UpdatePaint(false);
			MyShutdownChecked.Checked = false;
			MyShutdownChecked.UpdatePaint(false);
			MyShutDownEnum = IOShutDownEnum.PowerHibernate;
		}

		private void CheckedReboot(bool Checked)
		{
			MyLogOffChecked.Checked = false;
			MyLogOffChecked.UpdatePaint(false);
			MyPowerHibernateChecked.Checked = false;
			MyPowerHibernateChecked.UpdatePaint(false);
			MyRebootChecked.Checked = true;
			MyRebootChecked.UpdatePaint(false);
			MyShutdownChecked.Checked = false;
			MyShutdownChecked.UpdatePaint(false);
			MyShutDownEnum = IOShutDownEnum.Reboot;
		}

		private void CheckedShutdown(bool Checked)
		{
			MyLogOffChecked.Checked = false;
			MyLogOffChecked.UpdatePaint(false);
			MyPowerHibernateChecked.Checked = false;
			MyPowerHibernateChecked.UpdatePaint(false);
			MyRebootChecked.Checked = false;
			MyRebootChecked.UpdatePaint(false);
			MyShutdownChecked.Checked = true;
			MyShutdownChecked.UpdatePaint(false);
			MyShutDownEnum = IOShutDownEnum.Shutdown;
		}

		/// <summary>
		/// Keeps the list in step with a typed value: 60 selects row 6, while 45 matches no preset
		/// and clears the selection; MyMinutes takes the value either way.
		/// </summary>
		private void ValueMinutes(int Value)
		{
			int i = -1;
			for (int n = 0; n < MyTimeArray.Length; n++)
			{
				if (MyTimeArray[n] == Value)
				{
					i = n;
					break;
				}
			}
			if (i > -1)
			{
				MyColumn.SelectRow(true, i);
			}
			else
			{
				MyColumn.UnSelectAll();
			}
			MyColumn.UpdatePaint(false);
			MyMinutes = Value;
		}

		/// <summary>
		/// Only a left click shows the window, and only when no message line window is open and the
		/// window is hidden; a right click is handled by the ContextMenuStrip.
		/// </summary>
		private void TaskIcon_MouseClick(System.Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (TDMessageLineWindow.IsVisible)
				{
					return;
				}
				if (MyWindow.Visible)
				{
					return;
				}
				MyWindow.Visible = true;
			}
		}

		/// <summary>
		/// Toggles the countdown from the tray; a visible window gets a full redraw, a hidden one
		/// only UpdatePaint.
		/// </summary>
		private void TaskMenuItemRun_Click(System.Object sender, System.EventArgs e)
		{
			if (TDMessageLineWindow.IsVisible)
			{
				return;
			}
			ToolRun();
			if (MyWindow.Visible)
			{
				MyMainControl.DrawControl();
			}
			else
			{
				MyMainControl.UpdatePaint(false);
			}
		}

		private void TaskMenuItemShow_Click(System.Object sender, System.EventArgs e)
		{
			if (TDMessageLineWindow.IsVisible)
			{
				return;
			}
			if (MyWindow.Visible)
			{
				return;
			}
			MyWindow.Visible = true;
		}

		private void TaskMenuItemExit_Click(System.Object sender, System.EventArgs e)
		{
			if (TDMessageLineWindow.IsVisible)
			{
				return;
			}
			ToolExit();
		}

		/// <summary>
		/// Shows the info dialog; if TDGlobalSetting.UseRestart is set afterwards, the application
		/// exits through ToolExit.
		/// </summary>
		private void MainControl_OpenEvent()
		{
			TDMainInfoWindow.ShowDialog(MyMainControl.InfoArgs);
			if (TDGlobalSetting.UseRestart)
			{
				ToolExit();
			}
		}

		/// <summary>
		/// Acts on release only (Down is false); Help opens the help reader and Apply saves the
		/// settings.
		/// </summary>
		private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
		{
			if (Down) return;
			if (FieldType == TDWindowFieldType.ButtonHelp)
			{
				TDHelpReaderWindow.ShowDialog("TimeShutdown", "TimeShutdown.tdhr", null);
			}
			else if (FieldType == TDWindowFieldType.ButtonApply)
			{
				InstallSetting();
			}
		}

		/// <summary>
		/// Acts on release; since the Run button's ID stays Symbol_Run, the one case both starts
		/// and stops the countdown.
		/// </summary>
		private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
		{
			if (Down) return;
			switch (ID)
			{
				case Symbol_Run:
					ToolRun();
					break;
				case Symbol_Exit:
					ToolExit();
					break;
			}
		}

		/// <summary>
		/// Ignores the press and clicks that hit no row; the row's Tag is its index, so row 6 sets
		/// MyMinutes to 60 and copies it into the value control.
		/// </summary>
		private void Column_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
		{
			if (Down) return;
			if (RowItem == null) return;
			int i = (int)RowItem.Tag;
			MyMinutes = MyTimeArray[i];
			MyMinutesValue.Value = MyMinutes;
			MyMinutesValue.UpdatePaint(false);
		}

		private void Value_ValueEvent(TDValueControl Sender, object Value)
		{
			switch (Sender.Index)
			{
				case Value_Minutes:
					ValueMinutes((int)Value);
					break;
			}
		}

		private void Checked_ChangedEvent(TDCheckedControl Sender, bool Checked)
		{
			switch (Sender.Index)
			{
				case Checked_LogOff:
					CheckedLogOff(Checked);
					break;
				case Checked_PowerHibernate:
					CheckedPowerHibernate(Checked);
					break;
				case Checked_Reboot:
					CheckedReboot(Checked);
					break;
				case Checked_Shutdown:
					CheckedShutdown(Checked);
					break;
			}
		}

		/// <summary>
		/// Whole minutes elapsed, by integer division of milliseconds by 60000: with MyMinutes 5,
		/// at 299 s i is 4 and the control shows 1; at 300 s i reaches 5 and the action fires.
		/// </summary>
		private void Timer_Tick(Object sender, System.EventArgs e)
		{
			int i = Convert.ToInt32((IOTime.MilliTicks - MyTimeTick) / (1000 * 60));
			if (i >= MyMinutes)
			{
				MyTimer.Enabled = false;
				MyTaskMenu.Visible = false;
				MyTaskIcon.Visible = false;
				MyTaskMenu.Dispose();
				MyTaskIcon.Dispose();
				// Settings are saved while the application is still running; Application.Exit
				// returns to this handler, so IOShutDown.Run is still reached after it.
				InstallSetting();
				Application.Exit();
				IOShutDown.Run(MyShutDownEnum);
			}
			else
			{
				int s = MyMinutes - i;
				int t = (int)MyMinutesValue.Value;
				// The control is only redrawn when the shown remaining minute changes, not on
				// every one-second tick.
				if (t != s)
				{
					MyMinutesValue.Value = s;
					MyMinutesValue.DrawControl();
				}
			}
		}

		/// <summary>
		/// The first call creates the shared instance with a full Install(Command); later calls
		/// reuse it with a manual start position and only redraw. It returns true only when the
		/// dialog ends with DialogResult.OK.
		/// </summary>
		public static bool ShowDialog()
		{
			if (MyTimeShutdownWindow != null)
			{
				MyTimeShutdownWindow.MyWindow.StartPosition = FormStartPosition.Manual;
				MyTimeShutdownWindow.Install();
			}
			else
			{
				MyTimeShutdownWindow = new VelreRaWindow();
				MyTimeShutdownWindow.MyWindow.KeepAlive = true;
				MyTimeShutdownWindow.Install(new TDCommandLine());
			}

			if (MyTimeShutdownWindow.MyWindow.ShowDialog() == DialogResult.OK)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Loads global values first and the language texts next, so strings are set before any
		/// window reads VelreRaLanguage.TimeShutdownWindowText.
		/// </summary>
		public static void Run()
		{
			TDGlobalSetting.LoadValues();

			TDCommandLine Command = new TDCommandLine();

			// With MultiLanguage=Save the language XML for de and en is written, and the program
			// returns without opening a window.
			if (Command.GetValueString("MultiLanguage", null) == "Save")
			{
				TDMultiLanguage.SaveBeginXml("de,en", "en");
				TDMultiLanguage.SaveModule(typeof(TDDrawControlLanguage));
				TDMultiLanguage.SaveModule(typeof(VelreRaLanguage));
				TDMultiLanguage.SaveEndXml();
				return;
			}

			// When no language XML can be loaded, the language from the command line, or the
			// display language, is set on both language classes instead.
			if (TDMultiLanguage.LoadBeginXml())
			{
				String s = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
				TDMultiLanguage.LoadModule(typeof(TDDrawControlLanguage), s);
				TDMultiLanguage.LoadModule(typeof(VelreRaLanguage), s);
				TDMultiLanguage.LoadEndXml();
			}
			else
			{
				String s = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
				TDDrawControlLanguage.TwoLetterISOLanguageName = s;
				VelreRaLanguage.TwoLetterISOLanguageName = s;
			}

			if (Command.ContainsValue("Help"))
			{
				TDHelpMessageWindow e;
				e = new TDHelpMessageWindow();
				e.Install();
				e.Show();
			}
			else
			{
				// Without the privilege from IOShutDown.RunPrivilege an error line is shown and no
				// window or timer is created.
				if (IOShutDown.RunPrivilege() == false)
				{
					TDMessageLineWindow.ShowError(VelreRaLanguage.TimeShutdownWindowText[VelreRaLanguage.TimeShutdownWindowMessageInstallError], VelreRaLanguage.TimeShutdownWindowText[VelreRaLanguage.TimeShutdownWindowMessageInstallErrorTip]);
				}
				else
				{
					VelreRaWindow Window = new VelreRaWindow();
					Window.MyWindow.KeepAlive = true;
					Window.Install(Command);
					Window.MyWindow.Show();
					// Application.Run is given no form, so the loop runs until Application.Exit is
					// called from ToolExit or Timer_Tick, not when the window is hidden.
					Application.Run();
					TDGlobalSetting.SaveValues();
				}
			}
		}
	}
}
