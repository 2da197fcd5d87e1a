using System.Globalization;
namespace VelreRa
{
	public class VelreRaLanguage
	{
		/// <summary>
		/// Index into TimeShutdownWindowText; each constant must match the slot
		/// SetTimeShutdownWindowText fills, and every index must stay below the array length of 20.
		/// </summary>
		public const int TimeShutdownWindowTitel = 0;
		public const int TimeShutdownWindowMessageInstallError = 1;
		public const int TimeShutdownWindowMessageInstallErrorTip = 2;
		public const int TimeShutdownWindowToolTipRun = 3;
		public const int TimeShutdownWindowToolTipStop = 4;
		public const int TimeShutdownWindowToolTipExit = 5;
		public const int TimeShutdownWindowTaskMenuRun = 6;
		public const int TimeShutdownWindowTaskMenuStop = 7;
		public const int TimeShutdownWindowTaskMenuShow = 8;
		public const int TimeShutdownWindowTaskMenuExit = 9;

		public const int TimeShutdownWindowColumnMinutes = 10;
		public const int TimeShutdownWindowCheckedLogOff = 11;
		public const int TimeShutdownWindowCheckedShutdown = 12;
		public const int TimeShutdownWindowCheckedReboot = 13;
		public const int TimeShutdownWindowCheckedPowerHibernate = 14;
		private static string MyTwoLetterISOLanguageName;
		private static string[] MyTimeShutdownWindowText;

		public static string TwoLetterISOLanguageName
		{
			get
			{
				return VelreRaLanguage.MyTwoLetterISOLanguageName;
			}
			set
			{
				VelreRaLanguage.MyTwoLetterISOLanguageName = value;
				// Clearing the cache makes the next TimeShutdownWindowText read rebuild the texts
				// in the new language, so a runtime switch takes effect without restarting.
				VelreRaLanguage.MyTimeShutdownWindowText = null;
			}
		}

		public static string[] TimeShutdownWindowText
		{
			get
			{
				// Texts are built lazily on first read and after each language change.
				if (VelreRaLanguage.MyTimeShutdownWindowText == null)
				{
					VelreRaLanguage.SetTimeShutdownWindowText();
				}
				return VelreRaLanguage.MyTimeShutdownWindowText;
			}
		}

		static VelreRaLanguage()
		{
			// Starts from the system culture, so German systems get German texts until the setter
			// overrides it.
			VelreRaLanguage.MyTwoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
		}

		private static void SetTimeShutdownWindowText()
		{
			string[] array = VelreRaLanguage.MyTimeShutdownWindowText;
			if (array == null)
			{
				// Slots 15 to 19 are never filled and stay null.
				array = new string[20];
				VelreRaLanguage.MyTimeShutdownWindowText = array;
			}
			string text = VelreRaLanguage.MyTwoLetterISOLanguageName;
			string text2 = text;
			// Only the exact lowercase code "de" selects German; null or any other value falls
			// through to English.
			if (text != null && text2 == "de")
			{
				//translate to German if that's the current language
				array[0] = "Zeitsteuerung";
				array[1] = "Das Programm kann nicht gestartet werden.";
				array[2] = "Die Privilegien zum Herunterfahren wurden nicht installiert.";
				array[3] = "Starten";
				array[4] = "Anhalten";
				array[5] = "Programm beenden";
				array[6] = "Starten";
				array[7] = "Anhalten";
				array[8] = "Anzeigen";
				array[9] = "Beenden";
				array[10] = "Minuten";
				array[11] = "Benutzer abmelden";
				array[12] = "Herunterfahren";
				array[13] = "Neu starten";
				array[14] = "Energie sparen";
				return;
			}
			array[0] = "TimeShutdown";
			array[1] = "The program can not be started.";
			array[2] = "The shutdown privileges were not installed.";
			array[3] = "Start";
			array[4] = "Stop";
			array[5] = "Exit program";
			array[6] = "Start";
			array[7] = "Stop";
			array[8] = "Show";
			array[9] = "Exit";
			array[10] = "Minutes";
			array[11] = "Log out user";
			array[12] = "Shut down";
			array[13] = "Restart";
			array[14] = "Save energy";
		}
		public VelreRaLanguage()
		{
		}
	}
}
