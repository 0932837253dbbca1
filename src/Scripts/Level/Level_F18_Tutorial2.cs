/*
 * Runs a scripted tutorial on throttle, airbrake and landing gear as a numbered chain of steps.
 * SetStep applies each step's message, the on-screen pointer and which GUI control is unlocked.
 * FixedUpdate checks the current step on every physics tick and calls NextStep once that step's
 * condition holds: either its message has closed, or a speed or gear state has been reached.
 * NextStep moves the index forward up to step 15 and then calls Win. InitMission and Start lock
 * the controls at the beginning, and later steps unlock them one at a time.
 */
using UnityEngine;

public class Level_F18_Tutorial2 : Level 
{
	public override int AircraftModel
	{
		get
		{
			return 0;
		}
	}
	
	protected override void  Start ()
	{
		base.Start();		
		
		// Nothing in this level turns the aircraft's own controls back on; later steps unlock
		// single GUI controls instead.
		ActiveAircraft.ControlsDisabled=true;
	}
	
	/// <summary>
	/// The index is stored first, so FixedUpdate's switch sees the new step on the next tick. An
	/// index with no case here only updates the index.
	/// </summary>
	public override void  SetStep ( int  StepIndex )
	{
		CurrentStepIndex=StepIndex;
		switch ( CurrentStepIndex )
		{
			case 1:				
				SetRadarTarget(ActiveCarrier.GetComponentInChildren<TargetTag>());	
				ShowMessage("This is the instructor. I have the aircraft.\nWhen you will see this icon act on\nrelative control.",8.0f,0.0f);
				Gui.GetComponentInChildren<GUIIndicator>().transform.position=new Vector3(0.8f,0.07f,0.0f);
				Gui.GetComponentInChildren<GUIIndicator>().enabled=true;
				Gui.GetComponentInChildren<GUIIndicator>().SetIcon(2);
				break;
			case 2:								
				Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
				Gui.GetComponentInChildren<GUIIndicator>().enabled=false;
				ShowMessage("This tutorial will get you acquainted with engine and gear controls.",10.0f,0.5f);
				break;
			case 3:				
				ShowMessage("First you will learn to control your speed.",8.0f,0.5f);
				break;
			case 4:								
				ShowMessage("The throttle controls the engines power.",10.0f,0.5f);
				Gui.GetComponentInChildren<GUIIndicator>().transform.position=new Vector3(0.06f,0.4f,180.0f);
				Gui.GetComponentInChildren<GUIIndicator>().enabled=true;
				// The throttle slider is made shown here, but it stays locked from InitMission
				// until step 5 sets ControlsDisabled to false.
				Gui.GetComponentInChildren<GUIThrottleSlider>().ForceShow=true;					
				break;
			case 5:								
				Gui.GetComponentInChildren<GUIIndicator>().SetIcon(1);				
				Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(1);				
				// A duration of 0 is used on the steps that wait for a flight condition.
				// FixedUpdate advances those steps on speed or gear state, not on the message
				// closing.
				ShowMessage("Slide up throttle to increse your speed and reach 400 knots.",0,0.5f);
				Gui.GetComponentInChildren<GUIThrottleSlider>().ControlsDisabled=false;									
				break;
			case 6:				
				ShowMessage("Ok, reduce throttle to slow down; slow down below 400 knots.",0,0.5f);
				break;
			case 7:								
				// Locks the throttle again and sets Potenza to a fixed 0.3. Step 9 lowers it to
				// 0.1 for the airbrake lesson, and step 10 puts it back to 0.3.
				Gui.GetComponentInChildren<GUIThrottleSlider>().ControlsDisabled=true;
				Gui.GetComponentInChildren<GUIThrottleSlider>().ForceShow=false;
				Gui.GetComponentInChildren<GUIThrottleSlider>().Potenza=0.3f;
				Gui.GetComponentInChildren<GUIIndicator>().enabled=false;
				ShowMessage("Well done.\nRemember, below 150 Knots your F/A-18 Hornet could stall.",8.0f,0.5f);
				break;
			case 8:				
				ShowMessage("Now airbrakes let you reduce your speed quickly and let your jet lose altitude without pitch down.",10.0f,0.5f);
				Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
				Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(-1);
				Gui.GetComponentInChildren<GUIIndicator>().transform.position=new Vector3(0.92f,0.6f,180.0f);
				Gui.GetComponentInChildren<GUIIndicator>().enabled=true;				
				Gui.GetComponentInChildren<GUITextureGear>().ForceShow=true;
				break;
			case 9:								
				Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(3);
				Gui.GetComponentInChildren<GUIIndicator>().SetIcon(1);
				ShowMessage("Slide down and hold the airbrake lever. Slow down below 300 knots.",0,0.5f);
				Gui.GetComponentInChildren<GUIThrottleSlider>().Potenza=0.1f;
				Gui.GetComponentInChildren<GUIBrakeSlider>().ControlsDisabled=false;								
				break;
			case 10:				
				ShowMessage("Ok, now landing gear switch.",10.0f,0.5f);
				Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(-1);
				Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
				Gui.GetComponentInChildren<GUIIndicator>().transform.position=new Vector3(0.7f,0.9f,90.0f);				
				Gui.GetComponentInChildren<GUIIndicator>().enabled=true;				
				Gui.GetComponentInChildren<GUIThrottleSlider>().Potenza=0.3f;
				Gui.GetComponentInChildren<GUIBrakeSlider>().ControlsDisabled=true;
				// The airbrake value is cleared as its lever is locked again, so it does not carry
				// over into the gear steps.
				Gui.GetComponentInChildren<GUIBrakeSlider>().AirBrake=0.0f;
				break;
			case 11:
				ShowMessage("Three lights report landing gear status. Red for moving, green for down.",10.0f,0.5f);
				break;
			case 12:				
				Gui.GetComponentInChildren<GUIIndicator>().SetIcon(1);
				Gui.GetComponentInChildren<GUIIndicator>().SetXPeriaIcon(2);
				ShowMessage("Lower your landing gear.",0.0f,0.5f);
				Gui.GetComponentInChildren<GUIGear>().ControlsDisabled=false;
				break;
			case 13:				
				Gui.GetComponentInChildren<GUIIndicator>().enabled=false;
				Gui.GetComponentInChildren<GUITextureGear>().ForceShow=false;
				// Clears the gear texture's moving flags along with ForceShow; step 15 repeats the
				// same reset.
				Gui.GetComponentInChildren<GUITextureGear>().MovingBrake=false;
				Gui.GetComponentInChildren<GUITextureGear>().MovingGear=false;
				ShowMessage("With landing gear down your speed will decrease.",10.0f,0.5f);
				break;
			case 14:				
				ShowMessage("Raise your landing gear.",0.0f,0.5f);
				Gui.GetComponentInChildren<GUITextureGear>().ForceShow=true;
				Gui.GetComponentInChildren<GUIIndicator>().transform.position=new Vector3(0.7f,0.9f,90.0f);				
				Gui.GetComponentInChildren<GUIIndicator>().enabled=true;								
				break;
			case 15:
				Gui.GetComponentInChildren<GUITextureGear>().ForceShow=false;
				Gui.GetComponentInChildren<GUIGear>().ControlsDisabled=true;
				Gui.GetComponentInChildren<GUIIndicator>().enabled=false;
				Gui.GetComponentInChildren<GUITextureGear>().MovingBrake=false;
				Gui.GetComponentInChildren<GUITextureGear>().MovingGear=false;
				ShowMessage("Thank you, this tutorial has ended.",8.0f,0.5f);
				break;
			
		}
	}
	
	public override void  NextStep (  )
	{
		// Step 15 is the last step. When its message closes, FixedUpdate calls this again and the
		// else branch calls Win.
		if ( CurrentStepIndex < 15 )
		{
			SetStep(CurrentStepIndex+1);
		}
		else
		{
			Win();
		}
	}
	
	public override void  InitMission (  )
	{
		base.InitMission();		
		
		
		// Every control starts locked. SetStep unlocks the throttle at step 5, the airbrake at
		// step 9 and the gear at step 12; flaps and view stay locked throughout.
		Gui.GetComponentInChildren<GUIThrottleSlider>().ControlsDisabled=true;
		Gui.GetComponentInChildren<GUIBrakeSlider>().ControlsDisabled=true;
		Gui.GetComponentInChildren<GUIFlapsSlider>().ControlsDisabled=true;
		Gui.GetComponentInChildren<GUIGear>().ControlsDisabled=true;
		Gui.GetComponentInChildren<GUIView>().ControlsDisabled=true;	
	}
	
	protected override void  FixedUpdate (  )
	{	
		// Nothing moves forward, LevelTime included, unless the game state is PLAYING.
		if ( Master.GameState == eGameState.PLAYING )		
		{	
			LevelTime+=Time.deltaTime;
			//Aereo in esplosione... esci
			if ( ActiveAircraft.Stato == eAereoState.ESPLOSO || ActiveAircraft.Stato == eAereoState.COLLISIONETERRA )	
			{			
				// After an explosion or a ground collision, endtimeLeft counts down by frame time
				// and GameOver fires once it reaches 0. The return keeps any step from advancing
				// in the meantime.
				if ( endtimeLeft <= 0 )
				{
					GameOver();
				}
				else
				{
					endtimeLeft -= Time.deltaTime;
				}
				return;
			}
			switch ( CurrentStepIndex )
			{				
				// Message-only steps advance as soon as the GUIMessage component is disabled. Step
				// 0 has no SetStep case, so it moves on to step 1 on the first tick the message is
				// off.
				case 0:
				case 1:
				case 2:
				case 3:					
				case 4:
				case 7:					
				case 8:						
				case 10:					
				case 11:						
				case 13:
				case 15:
					if ( !Gui.GetComponentInChildren<GUIMessage>().enabled )					
					{
						NextStep();
					}
					break;				
				case 5:
					// Dividing Velocita by 0.514444 turns metres per second into knots. For
					// example, 205.8 m/s gives about 400 knots and ends step 5.
					if ( ActiveAircraft.Velocita/0.514444f >=400 )					
					{
						NextStep();
					}
					break;
				case 6:
					// Step 6 waits for the opposite: speed falling back under 400 knots.
					if ( ActiveAircraft.Velocita/0.514444f <400 )					
					{
						NextStep();
					}
					break;
				case 9:
					if ( ActiveAircraft.Velocita/0.514444f <300 )					
					{
						NextStep();
					}
					break;
				case 12:
					// Advances when the aircraft's LandingGearState reaches DOWN, not when the
					// switch is touched.
					if ( ActiveAircraft.LandingGearState == eGearState.DOWN )
					{
						NextStep();
					}
					break;
				case 14:
					if ( ActiveAircraft.LandingGearState == eGearState.UP )
					{
						NextStep();
					}
					break;
			}			
		}
	}
}
