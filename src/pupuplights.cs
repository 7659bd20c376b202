/*
 * Raises and lowers a configured vehicle door as pop-up headlights on the player's car. Every 10
 * ms tick, CheckCar compares the current vehicle with numbered model entries in the settings,
 * moving NumberModel on by one each tick it finds no match; on a match it caches the door and
 * turns on AutoPopUpLights. That handler opens the door when the car's lights come on and closes
 * it when they go off. The bound key (popup) and the key down and up handlers change the shared
 * flags luzH, dianoche and Count, which decide whether the lights are forced and whether the door
 * moves. Each door move steps the angle by 0.101 with 50 ms waits, and the script stays inside
 * that loop until the move ends.
 */
using System;
using GTA;
using GTA.Native;
using System.Windows.Forms;
namespace popuplights.net
{
	public class pupuplights : GTA.Script
	{
		private Vehicle myCar;
		private Model CarModel;
		/// <summary>
		/// A 1-based settings section index, reset to 1 whenever the player is on foot.
		/// </summary>
		private int NumberModel;
		/// <summary>
		/// Cached door angle; the loops treat 0 as closed and 1 as fully open.
		/// </summary>
		private float doorangle;
		private int doortime;
		/// <summary>
		/// Set when the automatic logic opens the door because the lights came on; cleared after
		/// the door closes, when the player leaves the car, or when the key is released after Count
		/// passes 1.
		/// </summary>
		private bool dianoche;
		private int DoorID;
		private string str;
		private int DoorStr;
		private bool AutoPopUp;
		private Keys Key1;
		/// <summary>
		/// Manual override flag; while it is set, the automatic logic neither forces the lights off
		/// nor closes the door.
		/// </summary>
		private bool luzH;
		/// <summary>
		/// Counts ticks in which Key1 was held with the lights on; each one adds a 1 s wait.
		/// </summary>
		private int Count;
		private void msg(string sMsg, int time)
		{
		    Function.Call("PRINT_STRING_WITH_LITERAL_STRING_NOW", "STRING", sMsg, time, 5);
		}
		
		public pupuplights()
		{
			Tick += AutoPopUpLights;
			KeyUp += this.HotkeyUp;
			KeyDown += this.HotkeyDown;
			Tick += CheckCar;
		    NumberModel = 1;
		    doortime = 0;
		    dianoche = false;
		    AutoPopUp = false;
		    // Falls back to H when no key is configured.
		    Key1 = Settings.GetValueKey("LightsControl", "Keys", Keys.H);
        	luzH = false;
        	Count = 0;
			Interval = 10;
			BindKey(Key1, new KeyPressDelegate(popup));
		}
		private void CheckCar(object sender, EventArgs e)
		{
		    if(Exists(Player.Character.CurrentVehicle)) {
		        
                myCar = Player.Character.CurrentVehicle;
		        
		        // Sections are named by their number as text, for example "1" or "2".
		        str = Convert.ToString(NumberModel);
		        
				CarModel = Settings.GetValueModel(str, "CarsModel");
                
                if( myCar.Model == CarModel ) {
                	// Only values 0 to 5 update DoorStr; any other value leaves DoorStr unchanged.
                	DoorID = Convert.ToInt32(Settings.GetValueString(str, "DoorID"));
                    if(DoorID == 0) {
                    	DoorStr = 0;
                    }
                    if(DoorID == 1) {
                    	DoorStr = 1;
                    }
                    if(DoorID == 2) {
                    	DoorStr = 2;
                    }
                    if(DoorID == 3) {
                    	DoorStr = 3;
                    }
                    if(DoorID == 4) {
                    	DoorStr = 4;
                    }
                    if(DoorID == 5) {
                    	DoorStr = 5;
                    }
                    // Reading the real angle lets the door loops start from the door's current
                    // position.
                    doorangle = myCar.Door((VehicleDoor)DoorStr).Angle;
                    AutoPopUp = true;
                } else { 
                	NumberModel += 1;
                }
            } else { 
                NumberModel = 1;
                dianoche = false;
                AutoPopUp = false;
            }
		}
		
		private void AutoPopUpLights(object sender, EventArgs e)
		{
			if(AutoPopUp) { 
				
				if(myCar.LightsOn) {
		            dianoche = true;
		            
					// Each pass adds 0.101, so a closed door needs about 10 passes (roughly 500
					// ms) to reach 1.
					while( doorangle < 1f ) {
		                Function.Call("CONTROL_CAR_DOOR", myCar, DoorID, true, myCar.Door((VehicleDoor)DoorStr).Angle + 0.101 );
		                Wait(50);
		                doorangle = myCar.Door((VehicleDoor)DoorStr).Angle;
		            }
		            if(!luzH) Function.Call("FORCE_CAR_LIGHTS", myCar, 0);
		            
		            // Once this has counted twice and there is no override, the lights are forced
		            // to 1, the door is closed and luzH is set.
		            if( Game.isKeyPressed(Key1) ){
		            	Wait(1000);
		            	Count += 1;
		            }
		            
					if((!luzH && Count > 1 )) {
		            	Function.Call("FORCE_CAR_LIGHTS", Player.Character.CurrentVehicle ,1 );
		            	while( doorangle > 0.0f ) {
		                	Function.Call("CONTROL_CAR_DOOR", myCar , DoorID , true, myCar.Door((VehicleDoor)DoorStr).Angle - 0.101 );
		                	Wait(50);
		                	doorangle = myCar.Door((VehicleDoor)DoorStr).Angle;
		            	}
		            	luzH = true;
		            }
		            
		        }
		        // Closes the door when the lights go off, but only after an automatic open and
		        // only without a manual override.
		        if( (!myCar.LightsOn && !luzH && doorangle > 0.0f ) && dianoche ) {
		            while( doorangle > 0.0f ) {
		                Function.Call("CONTROL_CAR_DOOR", myCar , DoorID , true, myCar.Door((VehicleDoor)DoorStr).Angle - 0.101 );
		                Wait(50);
		                doorangle = myCar.Door((VehicleDoor)DoorStr).Angle;
		            }
		            dianoche = false;
		            Function.Call("FORCE_CAR_LIGHTS", myCar , 0 );
		        }
			}
		}
		public void popup()
		{
		    // When the door was not opened automatically, the key toggles it: an open door is
		    // closed with luzH cleared, and a closed door is opened with luzH set and the lights
		    // forced to 2.
		    if(Exists(myCar) && myCar.Model == CarModel  ) {
		       
			    if(  !dianoche  ) {
		        	if( doorangle > 0.0f ) {
		               
			            luzH = false;
			            Function.Call("FORCE_CAR_LIGHTS", Player.Character.CurrentVehicle ,1);
			            while( doorangle > 0.0f ) {
			                Function.Call("CONTROL_CAR_DOOR", myCar , DoorID , true, myCar.Door((VehicleDoor)DoorStr).Angle - 0.101 );
			                Wait (50);
			                doorangle = myCar.Door((VehicleDoor)DoorStr).Angle;
			            }
			            Function.Call("FORCE_CAR_LIGHTS", Player.Character.CurrentVehicle , 0 );
				    } else if(doorangle < 1.0f) {
				        luzH = true;
				        while( doorangle < 1.0f ) {
				            Function.Call("CONTROL_CAR_DOOR", myCar , DoorID , true, myCar.Door((VehicleDoor)DoorStr).Angle + 0.101 );
				            Wait (50);
				            doorangle = myCar.Door((VehicleDoor)DoorStr).Angle;
				        }
				        Function.Call("FORCE_CAR_LIGHTS", Player.Character.CurrentVehicle , 2 );
				    }
				 } else if( !myCar.LightsOn && dianoche && luzH && doorangle > 0.0f ) {
		        	Function.Call("FORCE_CAR_LIGHTS", Player.Character.CurrentVehicle , 0 );
		        	luzH = false;
		        } else if( (!myCar.LightsOn && !luzH && doorangle > 0.0f ) && dianoche ) {
		        	dianoche = false;
		        	Function.Call("FORCE_CAR_LIGHTS", Player.Character.CurrentVehicle  , 0 );
		        	while( doorangle > 0.0f ) {
		        	    Function.Call("CONTROL_CAR_DOOR", myCar , DoorID , true, myCar.Door((VehicleDoor)DoorStr).Angle - 0.101 );
		        	    Wait (50);
		        	    doorangle = myCar.Door((VehicleDoor)DoorStr).Angle;
		        	}
		        }
		    }
		}
		private void HotkeyDown(System.Object sender, GTA.KeyEventArgs e) {
            // While the door is auto-opened and the lights are on, each press flips the override.
            if(Exists(myCar) && myCar.Model == CarModel && dianoche && myCar.LightsOn && e.Key == Key1) {
                luzH = !luzH;
            }
        }
	   	
        private void HotkeyUp(System.Object sender, GTA.KeyEventArgs e) {
        	if(Exists(myCar) && myCar.Model == CarModel && Count > 1 && dianoche && e.Key == Key1)
        	{
        		Count = 0;
        		dianoche = false;
        	}
        }
        
	}
}
