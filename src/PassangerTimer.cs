/*
 * Runs a countdown for one drop-off and, when it expires, tells the assigned parking instance that
 * its passengers were missed. Elapsed time is level time since start, minus the paused time added
 * up so far. Update writes the remaining whole seconds to the PTimer text and polls Toggle.
 * SetTimeDuration must be called before StartTimer, and _Parking must be set before the first
 * expiry.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassangerTimer : MonoBehaviour
{
	public parking _Parking 
	{
		set;get;
	}
  double start;
  double startTime;
  double seconds;
  bool isStarted;
  
  double start_paused_seconds;
  double paused_seconds;
  bool isPaused;
  
  float timeDelay;
  float totalTime;


  GameObject TimerDisplay;

	public void reset(){
		isStarted = false;
	  start_paused_seconds = 0;
	  paused_seconds = 0;
	  isPaused = false;
	  
		start = Time.timeSinceLevelLoad;
		startTime = 0;
		TimerDisplay.GetComponent<Text>().text = "00";
	}

	public void StartTimer()
	{
		reset();
		startTime = 0;
		start = Time.timeSinceLevelLoad;
		isStarted = true;
		isPaused = false;
	}
	
	void Start(){
	  TimerDisplay = GameObject.Find("PTimer");
	}
	void Update(){
		if(isStarted){
		// Shows totalTime minus elapsed, each rounded on its own: with 30 and 12.4 seconds elapsed
		// it shows 18.
		TimerDisplay.GetComponent<Text>().text = (Mathf.RoundToInt(totalTime) - Mathf.RoundToInt((float)seconds)).ToString();
		}
		if(Toggle() && GameController.IsGameOver == false && isStarted ){
			_Parking.PassangersMissed();
			isStarted = false;		
		}
	}
	
	public void pause()
	{
	  start_paused_seconds = Time.timeSinceLevelLoad;
	  isPaused  = true;
	}
	
	public void resume()
	{
	  isPaused  = false;
	  // Adds the length of the pause that just ended, so elapsed time leaves it out.
	  paused_seconds += Time.timeSinceLevelLoad - start_paused_seconds;
	}
  
	public void SetTimeDuration(float t){
		timeDelay = t;
		totalTime = t;
	}
  
	public void Increment(float t)
	{
	  start += t;
	  
	  if(start > Time.timeSinceLevelLoad)
	  {
	    reset();
	    
	  }
	}

	public void Decrement(float t)
	{
	  start -= t;
	  if(start < 0)
	    reset();// how can you render a frame in the past?
	}

	public int GetElapsedTime()
	{
	  if(!isPaused)
	  {
	  seconds = Time.timeSinceLevelLoad - start - paused_seconds;
	  return (int) seconds;
	  }
	  
	  // While paused, returns the last computed value, so the reading stays frozen.
	  return (int) seconds;
	}
	
	
	public float GetElapsedSeconds()
	{
		if(!isPaused)
		{
		  seconds = Time.timeSinceLevelLoad - start - paused_seconds;
		  return (float)seconds;
		}
		return (float)seconds;
	}

	public bool Toggle()
	{
	  if(!isPaused && isStarted){
	  seconds = Time.timeSinceLevelLoad - start - paused_seconds;
	  // startTime moves to the moment of firing, so with timeDelay 30, a tick at 30.1 seconds
	  // would next fire at 60.1 or later.
	  if( seconds - startTime >= timeDelay)
	  {
	    startTime =  seconds;
	    return true;
	  } else
	  {
	    return false;
	  }}else{
	  	return false;
	  }
	}
}
