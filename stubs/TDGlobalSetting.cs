// Stand-in for the maker's TDDraw settings and command line: one XML settings file beside
// the program (TDSetting.xml), holding the global values and every TDSetting module.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TDDraw
{
	public static class TDGlobalSetting
	{
		static XElement MyRoot = new XElement("TDSetting");
		static float MyZoom = GetZoom();

		public static bool ShowWindow = true;
		public static bool UseRestart;
		public static string DisplayISOLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

		internal static string FileName
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TDSetting.xml"); }
		}

		internal static XElement Root
		{
			get { return MyRoot; }
		}

		public static void LoadValues()
		{
			MyRoot = File.Exists(FileName) ? XElement.Load(FileName) : new XElement("TDSetting");
			ShowWindow = (bool?)MyRoot.Attribute("ShowWindow") ?? true;
			UseRestart = (bool?)MyRoot.Attribute("UseRestart") ?? false;
			DisplayISOLanguage = (string)MyRoot.Attribute("DisplayISOLanguage") ?? CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}

		public static void SaveValues()
		{
			MyRoot.SetAttributeValue("ShowWindow", ShowWindow);
			MyRoot.SetAttributeValue("UseRestart", UseRestart);
			MyRoot.Save(FileName);
		}

		static float GetZoom()
		{
			using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
			{
				return g.DpiX / 96f;
			}
		}

		public static int ZoomInt32(int Value)
		{
			return (int)Math.Round(Value * MyZoom);
		}

		public static Size ZoomSize(int Width, int Height)
		{
			return new Size(ZoomInt32(Width), ZoomInt32(Height));
		}

		// The images are made for the scales 1, 1.5 and 2.
		public static Image ZoomImage(Image Small, Image Middle, Image Large, int Width, int Height)
		{
			return MyZoom < 1.25f ? Small : MyZoom < 1.75f ? Middle : Large;
		}
	}

	public class TDSetting
	{
		string MyName;

		TDSetting(string Name)
		{
			MyName = Name;
		}

		public static TDSetting GetModuleAlways(string Name)
		{
			return new TDSetting(Name);
		}

		// The module's element is looked up in the loaded file each time, and made where missing.
		XElement Module
		{
			get
			{
				XElement e = TDGlobalSetting.Root.Element(MyName);
				if (e == null)
				{
					e = new XElement(MyName);
					TDGlobalSetting.Root.Add(e);
				}
				return e;
			}
		}

		public int GetInt32(string Name, int Minimum, int Maximum, int Default)
		{
			int v;
			if (!int.TryParse((string)Module.Element(Name), out v))
			{
				return Default;
			}
			return Math.Max(Minimum, Math.Min(Maximum, v));
		}

		public void SetInt32(string Name, int Value)
		{
			Module.SetElementValue(Name, Value);
		}
	}

	// The process's arguments, each "Name=Value" or "Name".
	public class TDCommandLine
	{
		string[] MyArgs = Environment.GetCommandLineArgs().Skip(1).ToArray();

		public string GetValueString(string Name, string Default)
		{
			string s = MyArgs.FirstOrDefault(a => a.StartsWith(Name + "=", StringComparison.OrdinalIgnoreCase));
			return s == null ? Default : s.Substring(Name.Length + 1);
		}

		public bool ContainsValue(string Name)
		{
			return MyArgs.Any(a => a.Equals(Name, StringComparison.OrdinalIgnoreCase) || a.StartsWith(Name + "=", StringComparison.OrdinalIgnoreCase));
		}
	}
}
