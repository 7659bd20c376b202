// Stand-in of the game and of its .NET script hook, no part of them: it loads script assemblies as the hook
// does and plays the player's side from typed commands, with just the world's members that the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
namespace GTA
{
	public static class Game
	{
		private const string Commands = "commands: enter MODEL, leave, lights on|off, press KEY, release KEY, tick [N]";
		internal static Player Player = new Player();
		private static List<Script> scripts = new List<Script>();
		private static readonly HashSet<Keys> held = new HashSet<Keys>();

		public static bool isKeyPressed(Keys key)
		{
			return held.Contains(key);
		}
		// Creates each public class in the assemblies that derives from Script; the player starts on foot.
		public static void Load(params string[] assemblies)
		{
			Player = new Player();
			held.Clear();
			scripts = assemblies.SelectMany(a => Assembly.LoadFrom(Path.GetFullPath(a)).GetExportedTypes())
				.Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract).Select(t => (Script)Activator.CreateInstance(t)).ToList();
		}
		// Plays one command and tells the player's state after it.
		public static string Do(string command)
		{
			var w = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			var car = Player.Character.CurrentVehicle;
			var arg = w.Length == 2 ? w[1] : null;
			Keys key;
			int n = 1;
			if(w.Length == 2 && w[0] == "enter") Player.Character.CurrentVehicle = new Vehicle { Model = new Model(arg) };
			else if(w.Length == 1 && w[0] == "leave") Player.Character.CurrentVehicle = null;
			else if(car != null && w.Length == 2 && w[0] == "lights" && (arg == "on" || arg == "off")) car.GameLights = arg == "on";
			else if(w.Length == 2 && (w[0] == "press" || w[0] == "release") && Enum.TryParse(arg, true, out key)) {
				if(w[0] == "press") held.Add(key); else held.Remove(key);
				foreach(var s in scripts) s.RaiseKey(key, w[0] == "press");
			} else if(w.Length > 0 && w[0] == "tick" && (w.Length == 1 || w.Length == 2 && int.TryParse(arg, out n))) {
				for(var i = 0; i < n; i++) foreach(var s in scripts) s.RaiseTick();
			} else return Commands;
			car = Player.Character.CurrentVehicle;
			return car == null ? "on foot" : car.Model.Name + " doors " + string.Join(" ", car.Doors.Select(d => d.Angle))
				+ " lights " + (car.LightsOn ? "on" : "off") + " forced " + car.Forced;
		}
		private static void Main(string[] args)
		{
			Load(args);
			string line;
			while((line = Console.ReadLine()) != null) Console.WriteLine(Do(line));
		}
	}

	public class Player
	{
		public readonly Ped Character = new Ped();
	}
	public class Ped
	{
		public Vehicle CurrentVehicle;
	}
	public enum VehicleDoor { LeftFront, RightFront, LeftRear, RightRear, Hood, Trunk }
	public class CarDoor
	{
		// From 0, shut, to 1, fully open.
		public float Angle;
	}
	public class Vehicle
	{
		public Model Model;
		// The lights as the game would have them, and the last mode of FORCE_CAR_LIGHTS: 0, the game's, at first.
		internal bool GameLights;
		public int Forced;
		public bool LightsOn { get { return Forced == 0 ? GameLights : Forced == 2; } }
		internal readonly CarDoor[] Doors = Enumerable.Range(0, 6).Select(i => new CarDoor()).ToArray();

		public CarDoor Door(VehicleDoor door)
		{
			return Doors[(int)door];
		}
	}
	public struct Model
	{
		public readonly string Name;

		public Model(string name)
		{
			Name = name;
		}
		// The game's model names compare regardless of case.
		public static bool operator ==(Model a, Model b)
		{
			return string.Equals(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
		}
		public static bool operator !=(Model a, Model b)
		{
			return !(a == b);
		}
	}
}
namespace GTA.Native
{
	public static class Function
	{
		// Does the natives that the scripts call on the stand-in's cars; a native on no car does nothing.
		public static void Call(string name, params object[] args)
		{
			if(name != "CONTROL_CAR_DOOR" && name != "FORCE_CAR_LIGHTS") throw new NotSupportedException(name);
			var car = args[0] as Vehicle;
			if(car == null) return;
			if(name == "CONTROL_CAR_DOOR") car.Door((VehicleDoor)Convert.ToInt32(args[1])).Angle = Math.Max(0f, Math.Min(1f, Convert.ToSingle(args[3])));
			// 1 keeps the lights off, 2 on, 0 hands them back to the game.
			else car.Forced = Convert.ToInt32(args[1]);
		}
	}
}
