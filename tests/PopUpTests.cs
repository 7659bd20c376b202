using System;
using System.IO;
using GTA;
using Xunit;

// Drives the built script with its shipped pupuplights.ini as the start does; INFERNUS is its second car, door 2 its panel.
public class PopUpTests
{
	const string Shut = "INFERNUS doors 0 0 0 0 0 0 lights ", Open = "INFERNUS doors 0 0 1 0 0 0 lights ";

	public PopUpTests()
	{
		Game.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pupuplights.net.dll"));
		Play("enter INFERNUS", "tick 2");
	}
	static string Play(params string[] commands)
	{
		string state = null;
		foreach(var c in commands) state = Game.Do(c);
		return state;
	}

	[Fact]
	public void RecognisesListedCarsOnly()
	{
		Assert.Equal(Open + "on forced 0", Play("lights on", "tick"));
		Assert.Equal("FUTO doors 0 0 0 0 1 0 lights on forced 0", Play("leave", "tick", "enter FUTO", "tick", "lights on", "tick"));
		Assert.Equal("SULTAN doors 0 0 0 0 0 0 lights on forced 0", Play("leave", "tick", "enter SULTAN", "tick 2", "lights on", "tick", "press H", "release H", "tick"));
	}

	[Fact]
	public void LightsRaiseAndLowerThePanel()
	{
		Assert.Equal(Open + "on forced 0", Play("lights on", "tick"));
		Assert.Equal(Shut + "off forced 0", Play("lights off", "tick"));
		Assert.Equal(Open + "on forced 0", Play("lights on", "tick"));
	}

	[Fact]
	public void HotkeyOpensAndShutsThePanelWithTheLightsOff()
	{
		Assert.Equal(Open + "on forced 2", Play("press H", "release H"));
		Assert.Equal(Shut + "off forced 0", Play("press H", "release H"));
		Assert.Equal(Open + "on forced 2", Play("press H", "release H", "tick"));
	}

	[Fact]
	public void HoldingTheHotkeyLowersTheRaisedPanel()
	{
		// The first press takes the raised panel by hand, so holding it does not lower it; the next press hands it back.
		Assert.Equal(Open + "on forced 0", Play("lights on", "tick", "press H", "tick 2"));
		Assert.Equal(Shut + "off forced 1", Play("release H", "tick", "press H", "tick 2"));
		Assert.Equal(Shut + "off forced 1", Play("release H", "tick"));
	}
}
