// Stand-in for the maker's TDDraw language support: the language file beside the program
// (TDMultiLanguage.xml) holds, for each module and language, the texts of every public
// static string[] of the module, and the stub controls' own texts in German and English.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace TDDraw
{
	public static class TDMultiLanguage
	{
		static XElement MyRoot;

		static string FileName
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TDMultiLanguage.xml"); }
		}

		static PropertyInfo[] GetTexts(Type Module)
		{
			return Module.GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string[])).ToArray();
		}

		static void SetLanguage(Type Module, string Language)
		{
			Module.GetProperty("TwoLetterISOLanguageName").SetValue(null, Language);
		}

		public static void SaveBeginXml(string Languages, string Default)
		{
			MyRoot = new XElement("TDMultiLanguage", new XAttribute("Languages", Languages), new XAttribute("Default", Default));
		}

		public static void SaveModule(Type Module)
		{
			XElement m = new XElement("Module", new XAttribute("Name", Module.Name));
			foreach (string l in ((string)MyRoot.Attribute("Languages")).Split(','))
			{
				SetLanguage(Module, l);
				XElement e = new XElement("Language", new XAttribute("Name", l));
				foreach (PropertyInfo p in GetTexts(Module))
				{
					string[] t = (string[])p.GetValue(null);
					e.Add(new XElement(p.Name, t.Select((s, i) => s == null ? null : new XElement("Text", new XAttribute("Index", i), s))));
				}
				m.Add(e);
			}
			MyRoot.Add(m);
		}

		public static void SaveEndXml()
		{
			MyRoot.Save(FileName);
			MyRoot = null;
		}

		public static bool LoadBeginXml()
		{
			MyRoot = File.Exists(FileName) ? XElement.Load(FileName) : null;
			return MyRoot != null;
		}

		// A language that the file lacks takes the file's default language.
		public static void LoadModule(Type Module, string Language)
		{
			SetLanguage(Module, Language);
			XElement[] l = MyRoot.Elements("Module").Where(e => (string)e.Attribute("Name") == Module.Name).Elements("Language").ToArray();
			XElement Texts = l.FirstOrDefault(e => (string)e.Attribute("Name") == Language) ?? l.FirstOrDefault(e => (string)e.Attribute("Name") == (string)MyRoot.Attribute("Default"));
			if (Texts == null)
			{
				return;
			}
			foreach (PropertyInfo p in GetTexts(Module))
			{
				string[] t = (string[])p.GetValue(null);
				foreach (XElement e in Texts.Elements(p.Name).Elements("Text"))
				{
					int i = (int)e.Attribute("Index");
					if (i < t.Length)
					{
						t[i] = e.Value;
					}
				}
			}
		}

		public static void LoadEndXml()
		{
			MyRoot = null;
		}
	}

	public class TDDrawControlLanguage
	{
		private static string MyTwoLetterISOLanguageName = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
		private static string[] MyControlText;

		public static string TwoLetterISOLanguageName
		{
			get
			{
				return MyTwoLetterISOLanguageName;
			}
			set
			{
				MyTwoLetterISOLanguageName = value;
				MyControlText = null;
			}
		}

		public static string[] ControlText
		{
			get
			{
				if (MyControlText == null)
				{
					MyControlText = MyTwoLetterISOLanguageName == "de"
						? new string[] { "Hilfe", "Übernehmen", "Minimieren", "Maximieren", "Schließen", "Befehlszeile", "Help: zeigt diese Hilfe.", "MultiLanguage=Save: schreibt die Sprachdatei und beendet das Programm.", "MultiLanguage=de|en: startet in dieser Sprache." }
						: new string[] { "Help", "Apply", "Minimize", "Maximize", "Close", "Command line", "Help: shows this help.", "MultiLanguage=Save: writes the language file and ends the program.", "MultiLanguage=de|en: starts in that language." };
				}
				return MyControlText;
			}
		}
	}
}
