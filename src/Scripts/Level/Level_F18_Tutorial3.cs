/*
 * Runs a flight tutorial in this order: pitch down, pitch up, bank right, bank left, then fly
 * through a rectangle three times. SetStep sets each step's message and pointer, and decides
 * whether the aircraft takes input. FixedUpdate advances message steps when the message closes and
 * advances manoeuvre steps when an altitude or heading threshold is met, while holding the other
 * axes fixed. The rectangle steps move on only through the FlyingRect RectHit event that
 * InitMission subscribes to NextStep. After step 16, NextStep calls Win.
 */
using UnityEngine;

public class Level_F18_Tutorial3 : Level 
{
	/// <summary>
	/// The one flying rectangle in the level: InitMission creates it, and steps 13 to 15 move it
	/// ahead of the aircraft.
	/// </summary>
	Transform rect;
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
		
		// Aircraft input stays off until step 3 hands over pitch control.
		ActiveAircraft.ControlsDisabled=true;
	}
	
	public override void  SetStep ( int  StepIndex )
	{
		CurrentStepIndex=StepIndex;
		switch ( CurrentStepIndex )
		{			
			case 1:
				SetRadarTarget(ActiveCarrier.GetComponentInChildren<TargetTag>());					
				ShowMessage("This is the instructor. I have the aircraft.",8.0f,0.5f);				
				break;
			case 2:
				ShowMessage("This tutorial will get you acquainted with aircraft flight.",10.0f,0.5f);
				break;
			case 3:
				ShowMessage("You have the pitch control.\nPitch down below 1.000ft and stabilize.",0.0f,0.5f);
				
				Gui.GetComponentInChildren<GUIIndicator>().transform.position=new Vector3(0.5f,0.85f,180.0f);
				Gui.GetComponentInChildren<GUIIndicator>().enabled=true;
				Gui.GetComponentInChildren<GUIIndicator>().SetIcon(0);
				ActiveAircraft.ControlsDisabled=false;
				break;
			case 4:
				Gui.GetComponentInChildren<GUIIndicator>().enabled=false;
				// Steps 4, 6, 9 and 11 take control back while FixedUpdate eases the aircraft
				// level. They show no message and advance once the angle is within 5 degrees.
				ActiveAircraft.ControlsDisabled=true;
				break;
			case 5:
				ActiveAircraft.ControlsDisabled=false;
				Gui.GetComponentInChildren<GUIIndicator>().enabled=true;
				Gui.GetComponentInChildren<GUIIndicator>().transform.position=new Vector3(0.5f,0.45f,0.0f);
				ShowMessage("Well done. Now pitch up above 2.000ft then stabilize again.",0.0f,0.5f);
				ActiveAircraft.ControlsDisabled=false;
				break;
			case 6:
				Gui.GetComponentInChildren<GUIIndicator>().enabled=false;
				ActiveAircraft.ControlsDisabled=true;	
				break;
			case 7:
				// Zeroing every angle gives a known heading of 0, which the bank checks in steps 8
				// to 11 measure against.
				ActiveAircraft.transform.eulerAngles=new Vector3(0.0f,0.0f,0.0f);
				ShowMessage("Not too bad, now we are going to learn steering.",10.0f,0.5f);
				break;
			case 8:				
				ActiveAircraft.ControlsDisabled=false;
				ShowMessage("Bank to the right then stabilize.",0.0f,0.5f);
				Gui.GetComponentInChildren<GUIIndicator>().transform.position=new Vector3(0.8f,0.5f,90.0f);
				Gui.GetComponentInChildren<GUIIndicator>().enabled=true;
				break;			
			case 9:
				Gui.GetComponentInChildren<GUIIndicator>().enabled=false;
				ActiveAircraft.ControlsDisabled=true;
				break;
			case 10:
				Gui.GetComponentInChildren<GUIIndicator>().enabled=true;
				ActiveAircraft.ControlsDisabled=false;
				Gui.GetComponentInChildren<GUIIndicator>().transform.position=new Vector3(0.2f,0.5f,-90.0f);
				ShowMessage("Well done. Now bank to the left then stabilize.",0.0f,0.5f);				
				break;				
			case 11:
				Gui.GetComponentInChildren<GUIIndicator>().enabled=false;
				ActiveAircraft.ControlsDisabled=true;				
				break;
			case 12:								
				Gui.GetComponentInChildren<GUIIndicator>().enabled=false;
				ActiveAircraft.ControlsDisabled=true;
				// Keeps the current heading but zeroes pitch and roll, so the rectangles that
				// follow are placed along a level forward direction.
				ActiveAircraft.transform.eulerAngles=new Vector3(0.0f,ActiveAircraft.transform.eulerAngles.y,0.0f);
				ShowMessage("Ok, you are ready now.\nTime to fly through rectangles.",10.0f,0.5f);
				break;			
			case 13:
				// Throttle, airbrake and gear are unlocked for the free-flight part; flaps stay
				// locked from InitMission.
				Gui.GetComponentInChildren<GUIThrottleSlider>().ControlsDisabled=false;
				Gui.GetComponentInChildren<GUIBrakeSlider>().ControlsDisabled=false;
				Gui.GetComponentInChildren<GUIGear>().ControlsDisabled=false;
				ActiveAircraft.ControlsDisabled=false;
				ShowMessage("You have full controls. Look at the radar for the next target.",0.0f,0.5f);				
				// The rectangle is placed 2000 units along the aircraft's forward direction and
				// turned to its heading only, so its pitch and roll are 0.
				rect.position=ActiveAircraft.transform.position+ActiveAircraft.transform.forward*2000.0f;				
				rect.eulerAngles=new Vector3(0.0f,ActiveAircraft.transform.eulerAngles.y,0.0f);
				SetRadarTarget(rect.GetComponentInChildren<TargetTag>());
				break;			
			case 14:
				ShowMessage("Look at the radar for the next target.",0.0f,0.5f);				
				// Each later target is offset from the current flight direction: 200 units to the
				// right here, then 200 to the left and 200 up at step 15.
				rect.position=ActiveAircraft.transform.position+ActiveAircraft.transform.forward*2000.0f+ActiveAircraft.transform.right*200.0f;				
				rect.eulerAngles=new Vector3(0.0f,ActiveAircraft.transform.eulerAngles.y,0.0f);
				SetRadarTarget(rect.GetComponentInChildren<TargetTag>());
				break;
			case 15:
				rect.position=ActiveAircraft.transform.position+ActiveAircraft.transform.forward*2000.0f-ActiveAircraft.transform.right*200.0f+ActiveAircraft.transform.up*200.0f;
				rect.eulerAngles=new Vector3(0.0f,ActiveAircraft.transform.eulerAngles.y,0.0f);
				SetRadarTarget(rect.GetComponentInChildren<TargetTag>());
				break;
			case 16:
				// Step 16 is reached only by passing the third rectangle. When its message closes,
				// NextStep calls Win.
				ShowMessage("Thank you, this tutorial has ended.",8.0f,0.5f);								
				break;				
		}
	}	
	
	/// <summary>
	/// Handler for FlyingRect's RectHit event. Each time the event is raised, the sequence moves
	/// exactly one step, whatever the current step is.
	/// </summary>
	void RectHit ( object  sender ,   System.EventArgs e )
	{			
		NextStep();		
	}	
	
	void RectHit ()
	{			
		NextStep();		
	}	
	
	
	public override void  NextStep (  )
	{
		if ( CurrentStepIndex < 16 )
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
		
		// Loads the FlyingRect prefab and parks it 1000 units below the origin until step 13 moves
		// it into place.
		rect=(Instantiate(Resources.Load("Scene/FlyingRect"),new Vector3(0.0f,-1000,0.0f),Quaternion.identity) as GameObject).transform;		
		rect.parent=transform;
		// This subscription is what lets steps 13 to 15 advance, because FixedUpdate has no case
		// for them.
		rect.GetComponentInChildren<FlyingRect>().RectHit+=new System.EventHandler(RectHit);
		
		Gui.GetComponentInChildren<GUIFlapsSlider>().ControlsDisabled=true;
		Gui.GetComponentInChildren<GUIThrottleSlider>().ControlsDisabled=true;
		Gui.GetComponentInChildren<GUIBrakeSlider>().ControlsDisabled=true;
		Gui.GetComponentInChildren<GUIGear>().ControlsDisabled=true;
		
	}	
	
	protected override void  FixedUpdate (  )
	{	
		if ( Master.GameState == eGameState.PLAYING )		
		{			
			LevelTime+=Time.deltaTime;
			//Aereo in esplosione... esci
			if ( ActiveAircraft.Stato == eAereoState.ESPLOSO || ActiveAircraft.Stato == eAereoState.COLLISIONETERRA )	
			{			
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
				case 0:
				case 1:
				case 2:							
				case 7:											
				case 12:		
				case 16:				
					if ( !Gui.GetComponentInChildren<GUIMessage>().enabled )					
					{
						NextStep();
					}
					break;
				case 3:	
					// While pitching, heading and roll are forced to 0 on every tick, so only
					// pitch changes. Altitude divided by 0.3048 gives feet, so step 3 ends below
					// 304.8 m, which is 1000 ft.
					ActiveAircraftGo.transform.eulerAngles=new Vector3(ActiveAircraftGo.transform.eulerAngles.x,0.0f,0.0f);
					if ( ActiveAircraft.Altitude/0.3048f <1000 )					
					{
						NextStep();
					}
					break;				
				case 4:										
					// LerpAngle with Time.deltaTime moves pitch a small part of the way to 0 on
					// each tick. For example, with a 0.02 s step and 30 degrees of pitch, it moves
					// about 0.6 degrees. The step ends once DeltaAngle puts pitch within 5 degrees
					// either side of 0.
					ActiveAircraftGo.transform.eulerAngles=new Vector3(Mathf.LerpAngle(ActiveAircraftGo.transform.eulerAngles.x,0.0f,Time.deltaTime),0.0f,0.0f);
					if ( Mathf.Abs( Mathf.DeltaAngle(ActiveAircraftGo.transform.eulerAngles.x,0.0f)) <5.0f )					
					{
						NextStep();
					}
					break;			
				case 5:
					ActiveAircraftGo.transform.eulerAngles=new Vector3(ActiveAircraftGo.transform.eulerAngles.x,0.0f,0.0f);
					// The 2000 ft threshold is 609.6 metres.
					if ( ActiveAircraft.Altitude/0.3048f >2000 )					
					{
						NextStep();
					}
					break;
				case 6:
					ActiveAircraftGo.transform.eulerAngles=new Vector3(Mathf.LerpAngle(ActiveAircraftGo.transform.eulerAngles.x,0.0f,Time.deltaTime),0.0f,0.0f);
					if ( Mathf.Abs( Mathf.DeltaAngle(ActiveAircraftGo.transform.eulerAngles.x,0.0f)) <5.0f )					
					{
						NextStep();
					}
					break;
				case 8:					
					// Pitch is held at 0 while heading and bank are left to the pilot.
					ActiveAircraftGo.transform.eulerAngles=new Vector3(0.0f,ActiveAircraftGo.transform.eulerAngles.y,ActiveAircraft.transform.eulerAngles.z);
					
					// eulerAngles.y runs from 0 to 360. A right turn passes 55, while a left turn
					// wraps round to values near 360, for example 350, which the under-180 bound
					// excludes.
					if ( ActiveAircraftGo.transform.eulerAngles.y >55.0f )					
					{
						if ( ActiveAircraftGo.transform.eulerAngles.y <180.0f )
						{
							NextStep();
						}
					}
					break;			
				case 9:				
					// Heading and roll are both eased back to 0, but the check waits on heading
					// alone.
					ActiveAircraftGo.transform.eulerAngles=new Vector3(0.0f,Mathf.LerpAngle(ActiveAircraftGo.transform.eulerAngles.y,0.0f,Time.deltaTime),Mathf.LerpAngle(ActiveAircraft.transform.eulerAngles.z,0.0f,Time.deltaTime));
					if ( Mathf.Abs( Mathf.DeltaAngle(ActiveAircraftGo.transform.eulerAngles.y,0.0f)) <5.0f )					
					{
						NextStep();
					}
					break;
				case 10:				
					ActiveAircraftGo.transform.eulerAngles=new Vector3(0.0f,ActiveAircraftGo.transform.eulerAngles.y,ActiveAircraft.transform.eulerAngles.z);
					// A left turn from 0 wraps to 360 and counts down. The step ends once heading
					// drops under 305, which is 55 degrees left; the over-180 bound ignores
					// headings on the right-hand side.
					if ( ActiveAircraftGo.transform.eulerAngles.y <305.0f )					
					{
						if ( ActiveAircraftGo.transform.eulerAngles.y >180.0f )
						{
							NextStep();
						}
					}
					break;
				case 11:
					ActiveAircraftGo.transform.eulerAngles=new Vector3(0.0f,Mathf.LerpAngle(ActiveAircraftGo.transform.eulerAngles.y,0.0f,Time.deltaTime),Mathf.LerpAngle(ActiveAircraft.transform.eulerAngles.z,0.0f,Time.deltaTime));
					if ( Mathf.Abs( Mathf.DeltaAngle(ActiveAircraftGo.transform.eulerAngles.y,0.0f)) <5.0f )					
					{
						NextStep();
					}
					break;					
			}			
		}
	}
}
