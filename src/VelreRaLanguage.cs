/*
 * Supplies the display strings for a shutdown-timer window as a cached string array, indexed by
 * the public int constants. The static constructor takes the language code from the current
 * culture's two-letter ISO name. Setting TwoLetterISOLanguageName drops the cached array, so the
 * next read of TimeShutdownWindowText rebuilds it in the new language. Only "de" yields German
 * text, and every other code, including null, yields English.
 */
using System.Globalization;
namespace VelreRa
{
	public class VelreRaLanguage
	{
		/// <summary>
		/// These constants are indices into TimeShutdownWindowText. Only 0 through 14 are filled,
		/// and the array has 20 slots, so indices 15 to 19 stay null.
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
				// Clearing the cache is what makes a language change take effect. Without it, the
				// getter would keep returning the array built for the previous language.
				VelreRaLanguage.MyTimeShutdownWindowText = null;
			}
		}

		public static string[] TimeShutdownWindowText
		{
			get
			{
				// The array is built on the first read after startup or after a language change.
				// Later reads return the same shared instance, so any element a caller overwrites
				// is seen by every other caller.
				if (VelreRaLanguage.MyTimeShutdownWindowText == null)
				{
					VelreRaLanguage.SetTimeShutdownWindowText();
				}
				return VelreRaLanguage.MyTimeShutdownWindowText;
			}
		}

		static VelreRaLanguage()
		{
			// This runs once, before the class is first used. For example, a German culture gives
			// "de" and an English culture gives "en".
			VelreRaLanguage.MyTwoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
		}

		private static void SetTimeShutdownWindowText()
		{
			// An existing array is reused. Otherwise, 20 slots are allocated and cached before any
			// element is filled.
			string[] array = VelreRaLanguage.MyTimeShutdownWindowText;
			if (array == null)
			{
				array = new string[20];
				VelreRaLanguage.MyTimeShutdownWindowText = array;
			}
			// String == is an ordinal, case-sensitive comparison, so "DE" or "de-AT" falls through
			// to English.
			if (VelreRaLanguage.MyTwoLetterISOLanguageName == "de")
			{
				//translate to German if that's the current language
				array[TimeShutdownWindowTitel] = "Zeitsteuerung";
				array[TimeShutdownWindowMessageInstallError] = "Das Programm kann nicht gestartet werden.";
				array[TimeShutdownWindowMessageInstallErrorTip] = "Die Privilegien zum Herunterfahren wurden nicht installiert.";
				array[TimeShutdownWindowToolTipRun] = "Starten";
				array[TimeShutdownWindowToolTipStop] = "Anhalten";
				array[TimeShutdownWindowToolTipExit] = "Programm beenden";
				array[TimeShutdownWindowTaskMenuRun] = "Starten";
				array[TimeShutdownWindowTaskMenuStop] = "Anhalten";
				array[TimeShutdownWindowTaskMenuShow] = "Anzeigen";
				array[TimeShutdownWindowTaskMenuExit] = "Beenden";
				array[TimeShutdownWindowColumnMinutes] = "Minuten";
				array[TimeShutdownWindowCheckedLogOff] = "Benutzer abmelden";
				array[TimeShutdownWindowCheckedShutdown] = "Herunterfahren";
				array[TimeShutdownWindowCheckedReboot] = "Neu starten";
				array[TimeShutdownWindowCheckedPowerHibernate] = "Energie sparen";
				return;
			}
			// English is the fallback for every language code other than "de".
			array[TimeShutdownWindowTitel] = "TimeShutdown";
			array[TimeShutdownWindowMessageInstallError] = "The program can not be started.";
			array[TimeShutdownWindowMessageInstallErrorTip] = "The shutdown privileges were not installed.";
			array[TimeShutdownWindowToolTipRun] = "Start";
			array[TimeShutdownWindowToolTipStop] = "Stop";
			array[TimeShutdownWindowToolTipExit] = "Exit program";
			array[TimeShutdownWindowTaskMenuRun] = "Start";
			array[TimeShutdownWindowTaskMenuStop] = "Stop";
			array[TimeShutdownWindowTaskMenuShow] = "Show";
			array[TimeShutdownWindowTaskMenuExit] = "Exit";
			array[TimeShutdownWindowColumnMinutes] = "Minutes";
			array[TimeShutdownWindowCheckedLogOff] = "Log out user";
			array[TimeShutdownWindowCheckedShutdown] = "Shut down";
			array[TimeShutdownWindowCheckedReboot] = "Restart";
			array[TimeShutdownWindowCheckedPowerHibernate] = "Save energy";
		}
	}
}
