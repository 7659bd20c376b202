// Stand-in of the game's .NET script hook, no part of it: the script side, with just what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
namespace GTA
{
	public delegate void KeyPressDelegate();
	public delegate void KeyEventHandler(object sender, KeyEventArgs e);
	public class KeyEventArgs : EventArgs
	{
		public Keys Key;
	}

	public class Script
	{
		public event EventHandler Tick;
		public event KeyEventHandler KeyDown, KeyUp;
		public int Interval;
		public readonly SettingsFile Settings;
		private readonly List<KeyValuePair<Keys, KeyPressDelegate>> bound = new List<KeyValuePair<Keys, KeyPressDelegate>>();
		public Player Player { get { return Game.Player; } }

		public Script()
		{
			Settings = new SettingsFile(Regex.Replace(new Uri(GetType().Assembly.CodeBase).LocalPath, @"(\.net)?\.dll$", ".ini", RegexOptions.IgnoreCase));
		}
		public void BindKey(Keys key, KeyPressDelegate method)
		{
			bound.Add(new KeyValuePair<Keys, KeyPressDelegate>(key, method));
		}
		// Sleeps the script while the game goes on.
		public void Wait(int ms)
		{
			System.Threading.Thread.Sleep(ms);
		}
		/// <summary>
		/// Only a null check in this stub, unlike the hook, where a vehicle gone from the game
		/// world no longer exists.
		/// </summary>
		public bool Exists(Vehicle vehicle)
		{
			return vehicle != null;
		}
		internal void RaiseTick()
		{
			Tick?.Invoke(this, EventArgs.Empty);
			Wait(Interval);
		}
		internal void RaiseKey(Keys key, bool down)
		{
			var e = new KeyEventArgs { Key = key };
			if(down) {
				KeyDown?.Invoke(this, e);
				foreach(var b in bound) if(b.Key == key) b.Value();
			} else KeyUp?.Invoke(this, e);
		}
	}

	// The script's .ini file: [category] sections of name=value lines.
	public class SettingsFile
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public SettingsFile(string path)
		{
			var category = "";
			if(File.Exists(path)) foreach(var line in File.ReadAllLines(path)) {
				var l = line.Trim();
				var eq = l.IndexOf('=');
				if(l.StartsWith("[") && l.EndsWith("]")) category = l.Substring(1, l.Length - 2);
				else if(eq > 0) values[category + "]" + l.Substring(0, eq).Trim()] = l.Substring(eq + 1).Trim();
			}
		}
		public string GetValueString(string name, string category)
		{
			string v;
			return values.TryGetValue(category + "]" + name, out v) ? v : "";
		}
		public Keys GetValueKey(string name, string category, Keys defaultValue)
		{
			Keys k;
			return Enum.TryParse(GetValueString(name, category), true, out k) ? k : defaultValue;
		}
		public Model GetValueModel(string name, string category)
		{
			return new Model(GetValueString(name, category));
		}
	}
}
