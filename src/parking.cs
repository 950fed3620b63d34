/*
 * Drives a bus through a list of missions, each a pick-up station followed by a drop-off station.
 * Each frame it adds up distance driven and raycasts down to detect when the bus stands still and
 * aligned on the current station. It then freezes the car, plays the door animation and hands
 * boarding or alighting to that station's WorkerManager. ResetAll reverses the animation and
 * advances the stage. GameOver_Decision then moves to the next mission or ends the game with a
 * score.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;
public class parking : MonoBehaviour {

	public Passangers[] passanger;
    public List<Workers> passangersOnbus; 
	public List<Transform> seatPosition;
	public bool parked;
	public GameObject Controls;
	/// <summary>
	/// Receives (0,0) at a pick-up when seats or objectives run out, and (1,2) otherwise.
	/// </summary>
	public Action<int,int> setinfo;

	public string animationName;

	RaycastHit hit;
	int perMissionTask;
	int missioncounter,objectivecounter , skippedPassangers;
	/// <summary>
	/// Objective count per level, read in Start at the loaded level minus 3, so level 3 gets 1 and
	/// level 12 gets the last 4.
	/// </summary>
	int[] objectiveperlevel =  new int[]  {1,2,2,3,3,4,4,4,4,4};
	GameObject currentStation;
	List<Transform> currentSeats;

	RCC_CarControllerV3 rccar;
	RCC_Camera rcCamera;
	RCC_UIDashboardDisplay rcdash;
	double distanceCovered;
	float totalSeats;

	Vector3 startpos;
	bool passangersskipped;
	PassangerTimer passangerTimer;
	GameObject ptimer;
	ChassisEffect chassisEffect;
	
	void OnEnable(){
	// calulate distance covered
	startpos = this.transform.position;
		
		parked = false;
		rccar = GetComponent<RCC_CarControllerV3>();
		rcCamera = GameObject.Find("RCCMainCamera").GetComponent<RCC_Camera>();
		rcdash = FindObjectOfType<RCC_UIDashboardDisplay>();
	
	}
	
	void Start(){
		objectivecounter = objectiveperlevel[  Application.loadedLevel - 3 ];
		passangersOnbus = new List<Workers>();
		missioncounter = 0;
		perMissionTask = 0;
		totalSeats = seatPosition.Count;
		
		currentStation = passanger[missioncounter].pickpoint.gameObject;
			
		ptimer  = 	new GameObject("PassangerTimer");
		passangerTimer = ptimer.AddComponent<PassangerTimer>();
		
		chassisEffect = GetComponentInChildren<ChassisEffect>();
	}

	void Update () {
		 // Falling below y = -6 ends the game with message 2, the same code used when deliveries
		 // were missed.
		 if(this.transform.position.y < -6 && GameController.IsGameOver == false){
			 GameObject.Find("RCCMainCamera").GetComponent<GameController>().GameOverMessage(2);
		}  
		
		DistanceCovered();
		// checks the position player have to stand to playe the traing 
		if (Physics.Raycast (transform.position, -Vector3.up , out hit, 20) && GameController.IsGameOver == false && GameController.IsGamePaused == false){
			if(hit.collider.transform.parent != null && hit.collider.transform.parent.gameObject == currentStation.gameObject && GameController.IsGameOver == false) {
				// Requires the bus to face within about 26 degrees of the station's forward
				// direction (dot above 0.9) and to move at a speed under 1.
				if(Vector3.Dot(transform.forward, hit.collider.transform.parent.transform.forward)  > 0.9f && rccar.speed < 1 ){
 
					if(currentStation.tag.Contains(hit.collider.transform.parent.tag))
					{
						// parked stops this block from running again every frame while the bus
						// waits; ResetAll clears it.
						if(parked){return;}
						
						StartStop = true;
						rcCamera.SetOutSideCameraView();
						GetComponent<Animation>()[animationName].speed = 1;
						GetComponent<Animation>().Play();
						Controls.SetActive(false);
						CurrentTag(currentStation);

						parked = true;
					}
				}
			}
		}
	}
	
	void CurrentTag(GameObject selectedobject){
		//change the property of current station based on the tag 
	switch(selectedobject.transform.tag){
			case "Drop":
				 currentStation.GetComponent<WorkerManager>().workers = passangersOnbus.ToArray();
				 StartCoroutine(currentStation.GetComponent<WorkerManager>().WaitforeachWorker(GetComponentInChildren<Paths>().gameObject,currentStation.GetComponent<WorkerManager>().dropPos.ToList()));
				 currentStation.GetComponent<WorkerManager>().SetInstance(this);
				 // The workers array handed over is a copy, so clearing the bus list does not
				 // empty it; resetting the timer leaves isStarted false, which ends the countdown.
				 passangersOnbus.Clear();
				 passangerTimer.reset();
				break;
			case "Pick":
			// With fewer than two seats left, no one boards and ResetAll is scheduled after 3
			// seconds.
			if(seatPosition.Count < 2){
				setinfo(0,0);
				GameObject.Find("RCCMainCamera").GetComponent<GameManager>().Resetallpanels(false);
				Invoke("ResetAll" ,3);
			}else{	
				CreateSeatCapacity();
				StartCoroutine(currentStation.GetComponent<WorkerManager>().WaitforeachWorker(GetComponentInChildren<Paths>().gameObject,currentSeats));
				currentStation.GetComponent<WorkerManager>().SetInstance(this);
				objectivecounter -- ;
				if(objectivecounter <= 0){
					setinfo(0,0);
					GameObject.Find("RCCMainCamera").GetComponent<GameManager>().Resetallpanels(false);
				}else{
					setinfo(1,2);
					GameObject.Find("RCCMainCamera").GetComponent<GameManager>().Resetallpanels(true);
				}
			} 
			break;
		}
	}
	
	public void ResetAll(){
		//check the game ison or not then invoke start next level 
		if(GameController.IsGameOver == false && GameController.IsGamePaused == false){
		parked = false;
		rcCamera.SetIndSideCameraView() ;
		
		// Playing at speed -1 from the clip's end runs the parking animation in reverse.
		GetComponent<Animation>()[animationName].speed = -1;
		GetComponent<Animation>()[animationName].time = GetComponent<Animation>()[animationName].length;
		GetComponent<Animation>().Play();
		CancelInvoke("ResetAll");
		
		//set new station and reset parking bool to checlk nect station
			if(perMissionTask < 1){
				perMissionTask ++;
				currentStation.gameObject.SetActive(false);
				currentStation = passanger[missioncounter].dropPoint.gameObject;
				currentStation.gameObject.SetActive(true);
				
				passangerTimer.SetTimeDuration(passanger[missioncounter].dropTime);
				
				passangerTimer.StartTimer();
				
				passangerTimer._Parking = this;
			}else{
				GameOver_Decision();
			}
		
		Controls.SetActive(true);
		StartStop = false;
		}
	}
	
	// check the posibity to move the car
	public bool StartStop {
		set{
			transform.GetComponent<Rigidbody>().isKinematic = value;
		}
	}
	
	void CreateSeatCapacity(){
	
	currentSeats = new List<Transform>();
		for (int i = 0; i < 2; i++) {
				currentSeats.Add(seatPosition[i]);
		}
		
		// Removes the chosen seats from the front of seatPosition. With A,B,C,D and chosen A,B: A
		// goes, then B, then the index wraps to 0 and C differs from A, which ends the loop. With
		// only A,B left, the count check breaks out.
		for (int i = 0 ; seatPosition[0] == currentSeats[i] ;) {
			
			seatPosition.Remove(currentSeats[i]);
			if(seatPosition.Count == 0){
				break;
			}
			
			i++;
			if(i >= currentSeats.Count){
				i = 0;
			}
		}
		
		passangersOnbus = currentStation.GetComponent<WorkerManager>().workers.ToList();
	}
	// calulate distance covered
	void DistanceCovered(){
		
		float dist = Vector3.Distance(transform.position , startpos);
		
		// Adds this frame's displacement divided by 1000 and shows the total rounded to one
		// decimal; startpos then moves to the current position.
		distanceCovered += dist * (1/1000f);
		
		rcdash.showDistanceText( System.Math.Round( distanceCovered , 1 ));
		startpos = transform.position;
	}
	
	public void PassangersMissed(){
		passangersskipped = true;
		// increase skiped passanger
		foreach (Workers  p  in passangersOnbus ){
			Destroy(p.gameObject);
		}
			// Counts missed deliveries, not passengers; any nonzero count makes the final message
			// 2 instead of 1.
			skippedPassangers ++;
			chassisEffect.ShowEffect();
			GameObject.Find("RCCMainCamera").GetComponent<GameController>().ShowPassangerMissed();
			//// clear passangerslist
			passangersOnbus.Clear();
		GameOver_Decision();
	}
	private void GameOver_Decision(){
		
		perMissionTask = 0;
		currentStation.gameObject.SetActive(false);
		missioncounter++ ;
		if(missioncounter > passanger.Length -1 ){
			// score calculation
			GameController controller = FindObjectOfType<GameController>();
			controller.ScoreCalculator();
			GameObject.Find("RCCMainCamera").GetComponent<GameController>().GameOverMessage( skippedPassangers > 0 ? 2 : 1 );
			
			// none left
		}else{
			currentStation = passanger[missioncounter].pickpoint.gameObject;
			currentStation.gameObject.SetActive(true);
			// After a missed delivery, the flag is cleared and ScoreCalculator is skipped for that
			// mission; the last mission is scored either way.
			if(passangersskipped){
				passangersskipped = false;
				return;
			}
			// score calculation
			GameController controller = FindObjectOfType<GameController>();
			controller.ScoreCalculator();
		}
	}
}

/// <summary>
/// Serializable, so each mission's pick point, drop point and drop countdown in seconds can be set
/// in the inspector.
/// </summary>
[System.Serializable]
public class Passangers
{
  public Transform pickpoint;
  public Transform dropPoint;
  public float dropTime;
}
