/*
 * Drives a player car on two front WheelColliders and runs a menu state machine in the menu
 * string, which Update and OnGUI both read and write. Each Update turns wheel speed into engine
 * RPM, lets ShiftGears pick a gear and sets the engine pitch. In the main menu and level list it
 * pins the car at its spawn pose; while playing it applies throttle, touch steering and a growing
 * brake. OnGUI draws the menus, picks a course by sliding levelsammlung along x, and counts
 * elapsed seconds. OnTriggerEnter runs as a coroutine that unlocks the next level at the finish
 * object or plays a crash and resets on a deadly one, keeping the unlocked level in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class PlayerCar : MonoBehaviour {
	//car wheels
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	//car gears
	public float[] GearRatio;
	public int CurrentGear;
	//car engine
	public float EngineTorque = 230.0f;
	public float MaxEngineRPM = 3000.0f;
	public float MinEngineRPM = 1000.0f;
	private float EngineRPM=0.0f;
	//erweiterung
	public GameObject levelsammlung;
	public int sekundengesamt;
	/// <summary>
	/// Highest unlocked level index, loaded in Start and saved when that course is finished;
	/// levelziel holds the index being driven.
	/// </summary>
	public int aktuelleslevel;
	public int levelziel;
	public float lenkung;
	public float maxeinschlag=14;
	public float lenkungsmultiplikator=1;
	public Texture2D lenkpfeil;
	public Texture2D gaspfeil;
	public GUIStyle but;
	public GUIStyle but2;
	public AudioClip impact;
	private Vector3 euler = Vector3.zero;
	public float bremsecounter;
	/// <summary>
	/// Possible states are "hauptmenu", "levels", "imspielplay" and "imspielpause".
	/// </summary>
	public string menu="hauptmenu";
	public float nextActionTime2;
	public float nextwarte2 = 1;
	public int sekunden=0;
	/// <summary>
	/// Throttle factor: -0.7 reverses and 0.7 drives forward; it stays set after the touch ends,
	/// until reset or a menu choice sets it to 0.
	/// </summary>
	private float vorwarts=0;
	public GameObject explosion;
	
	
	public virtual void Start () {sekundengesamt=PlayerPrefs.GetInt("sekundengesamt"); aktuelleslevel=PlayerPrefs.GetInt("aktuelleslevel");
	rigidbody.centerOfMass = rigidbody.centerOfMass + new Vector3(0,-1f,0);
	Main();
	}
	public virtual void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))if(menu=="hauptmenu")
			Application.Quit();
	if(Input.GetKeyDown(KeyCode.Escape))if(menu=="imspielplay")
			menu="imspielpause";
	
	if(Input.GetKeyDown(KeyCode.Escape))if(menu=="levels")
			menu="hauptmenu";
		//lenkrad erweiterung
		Vector3 accelerometer = Input.acceleration;
		euler.z 		= Mathf.Lerp (euler.z, -accelerometer.x*50f, .8f);
		
		//car engine calculations
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) /2 * GearRatio[CurrentGear];
		ShiftGears();
		//sound rpm
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM)+1;
		if(!(audio.pitch<=2.0f)){audio.pitch = 2.0f;}
		// Braking with 1000 also zeroes velocity, and resetting the pose every frame holds the car
		// still behind the menus.
		if(menu=="hauptmenu"||menu=="levels"){bremse(1000);
		transform.rotation=Quaternion.Euler(0,90,0);
		transform.position= new Vector3(0,0.4620857f,0);	
		}else{	
		bremse(0);
		FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * vorwarts;
		FrontRightWheel.motorTorque =  EngineTorque / GearRatio[CurrentGear] * vorwarts;
		
		//multitouchsteering
		bremsecounter+=3;
		if(!(bremsecounter<=55)){bremsecounter=55;}
		int erkennung=0;
		for(int touchind=0; touchind<Input.touches.Length;touchind++){
		if(Input.touches[touchind].phase==TouchPhase.Moved
	                               ||Input.touches[touchind].phase==TouchPhase.Stationary||Input.touches[touchind].phase==TouchPhase.Began){
			float einschlag=0;
			// A touch strictly between 50% and 75% of the width gives full left lock, and one from
			// 75% to the right edge gives full right lock.
			if(!(Input.touches[touchind].position.x<=Screen.width*0.5f))if(!(Input.touches[touchind].position.x>=Screen.width*0.75f)){
					einschlag=-(Screen.width*0.25f)/(Input.touches[touchind].position.x-Screen.width*0.5f)*2;
					if(!(einschlag>=-maxeinschlag)){einschlag=-maxeinschlag;} lenkung=-maxeinschlag;}
					
			if(!(Input.touches[touchind].position.x<=Screen.width*0.75f))if(!(Input.touches[touchind].position.x>=Screen.width*1f)){
					float df=Input.touches[touchind].position.x-Screen.width*0.75f;
					einschlag=(Screen.width*0.25f)/((Screen.width*0.25f)-df)*2;
					if(!(einschlag<=maxeinschlag)){einschlag=maxeinschlag;}lenkung=maxeinschlag;
			}
		
			// The left quarter of the screen is the pedal area: its bottom quarter reverses and
			// the quarter above it drives forward.
			if(!(Input.touches[touchind].position.x>=Screen.width*0.25f)){
			if(!(Input.touches[touchind].position.y<= Screen.height*0))if(!(Input.touches[touchind].position.y>= Screen.height*0.25)){vorwarts=-0.7f;										
																																										bremse(0);bremsecounter=0;}
			if(!(Input.touches[touchind].position.y<= Screen.height*0.25))if(!(Input.touches[touchind].position.y>= Screen.height*0.5)){vorwarts=0.7f;
																																										bremse(0);bremsecounter=0;}
			}
		erkennung++;
		}
		// Steering is centered only while fewer than two active touches have been counted. A lone
		// pedal touch therefore straightens the wheels, but a steering touch later in the same
		// frame sets them again.
		if(erkennung<2)if(!(Input.touches[touchind].position.x>=Screen.width*0.25f))lenkung=0;
		}
		if(Input.GetMouseButtonUp(0))lenkung=0;
		
		FrontLeftWheel.brakeTorque=bremsecounter;FrontRightWheel.brakeTorque=bremsecounter;
		}
		
		FrontLeftWheel.steerAngle = lenkung; FrontRightWheel.steerAngle = lenkung;
	}
	public virtual void  bremse (int t){
		FrontLeftWheel.brakeTorque = t;FrontRightWheel.brakeTorque = t;
		if(t!=0){
		FrontLeftWheel.motorTorque = 0;
		FrontRightWheel.motorTorque = 0;
		transform.rigidbody.velocity=Vector3.zero;
		}
	}
	public virtual void reset(){
		transform.rotation=Quaternion.Euler(0,90,0);
		transform.position= new Vector3(0,0.4620857f,0);
		vorwarts=0;bremse(1000);
	}
	public virtual void  OnGUI (){
	// Adds at most one second per OnGUI call. Time.time stops while timeScale is 0, so a pause
	// also stops the clock.
	if(Time.time>nextActionTime2){nextActionTime2+=nextwarte2;	sekunden+=1;}
	if(menu=="hauptmenu"){sekunden=0;
		if(GUI.Button(new Rect(10,Screen.height-200,Screen.width/2-25,100), "Freeride",but)){Singletone<AndroidAdMobController>.instance.LoadInterstitialAd();
				Vector3 c=levelsammlung.transform.position;c.x=-300;levelsammlung.transform.position=c;menu="imspielplay";vorwarts=0;
		}
		if(GUI.Button(new Rect(Screen.width/2,Screen.height-200,Screen.width/2-15,100), "Levels",but)){Singletone<AndroidAdMobController>.instance.LoadInterstitialAd();
			menu="levels";
		}
	}
	if(menu=="levels"){
	sekunden=0;string nover="";
	for(int i=0;i<5;i++){
	
		if(aktuelleslevel>=i){nover="";
			// Level i moves the course set to x = 1200 - 300*i, from 1200 for the first to 0 for
			// the fifth. Buttons appear only up to the unlocked index, so a fresh save shows only
			// "1".
			if(GUI.Button(new Rect(Screen.width/5*i,Screen.height/2,Screen.width/5,100),nover+(i+1),but)){
				Vector3 c=levelsammlung.transform.position;c.x=1200-i*300;levelsammlung.transform.position=c;menu="imspielplay";levelziel=i;vorwarts=0;
		}
		}else{nover="nein";}
	}
	}

	if(menu=="imspielplay"){
		// Only levels have x>=0, since Freeride uses -300. For example, 3725 seconds show 01:02:05.
		if(!(levelsammlung.transform.position.x<0)){int stunden=sekunden/3600;
		int minutenaktuel=((sekunden%3600)/60);
		int sekundeaktuel=(sekunden%3600)%60;
		string htext=stunden+"";
		string mtext=minutenaktuel+"";
		string stext=sekundeaktuel+"";
		if(stunden<10){htext="0"+stunden;}
		if(minutenaktuel<10){mtext="0"+minutenaktuel;}
		if(sekundeaktuel<10){stext="0"+sekundeaktuel;}
		
		GUI.Label(new Rect(Screen.width-Screen.width*0.9f,Screen.height-50,150,100),htext+":"+mtext+":"+stext,but2);}
		
		GUI.Label(new Rect(Screen.width*0.5f,Screen.height*0.8f,Screen.width*0.5f,Screen.height*0.2f),lenkpfeil);
		GUI.Label(new Rect(10,Screen.height*0.5f,Screen.width*0.2f,Screen.height*0.5f),gaspfeil);
		if(GUI.Button(new Rect(10,Screen.height*0.1f,150,70), "Reset",but)){
			reset();
			sekunden=0;
		}
		
	}
	// timeScale is set to 0 on every GUI pass while paused. Both exits restore it to 1, or physics
	// would stay frozen.
	if(menu=="imspielpause"){Time.timeScale=0;
	if(GUI.RepeatButton(new Rect(10,Screen.height-100,150,100), "Play",but)){
		Time.timeScale=1;
		menu="imspielplay";
	}	
		if(GUI.Button(new Rect(10,Screen.height-200,150,100), "HOME",but)){
			Time.timeScale=1;
			transform.rotation=Quaternion.Euler(0,90,0);
			// Once the menu is "hauptmenu", Update moves the car back to the spawn pose on its
			// next frame.
			transform.position= new Vector3(0,3f,0);		
			menu="hauptmenu";
		}
	}
	}

	//gear shifting
	public virtual void  ShiftGears (){
		int AppropriateGear;
		// With ratios {4,2,1}, a maximum of 3000 and 900 rpm at the left wheel in gear 0: 3600 is
		// not below 3000, then 1800 is, so gear 1 is chosen. If no ratio fits, the gear stays the
		// same.
		if(!(EngineRPM < MaxEngineRPM)){
		AppropriateGear = CurrentGear;
			for(int i=0;i<GearRatio.Length;i++){
				if(!(FrontLeftWheel.rpm * GearRatio[i] >= MaxEngineRPM)){
					AppropriateGear = i;
					break;
				}
			}
			CurrentGear = AppropriateGear;
			
		}
		if(!(EngineRPM > MinEngineRPM)){
			AppropriateGear = CurrentGear;
			for(int j=GearRatio.Length - 1;j>= 0;j--){
				if(!(FrontLeftWheel.rpm * GearRatio[j] <= MinEngineRPM)){
					AppropriateGear = j;
					break;
				}	
			}
			CurrentGear = AppropriateGear;
		}
	}
	
	//andere erweiterung
	public virtual IEnumerator  OnTriggerEnter (Collider other){
	if(other.transform.name=="ziel"){Singletone<AndroidAdMobController>.instance.ShowInterstitialAd();
		// Only finishing the highest unlocked level opens the next one; replaying an earlier level
		// changes nothing.
		if(aktuelleslevel==levelziel){PlayerPrefs.SetInt("aktuelleslevel",levelziel+1);aktuelleslevel=levelziel+1;}
		menu="levels";}
	if(other.transform.name=="tot"||other.gameObject.tag=="tot"){
		explosion.transform.particleEmitter.active=true;
		audio.PlayOneShot(impact, 0.7f);
		
		bremse(1000);Singletone<AndroidAdMobController>.instance.ShowInterstitialAd();
		// WaitForSeconds uses scaled time, so the explosion and brake hold last 0.8 seconds of
		// game time before the reset.
		yield return new WaitForSeconds (0.8f);
	explosion.transform.particleEmitter.active=false;
	reset();
	sekunden=0;
	Singletone<AndroidAdMobController>.instance.LoadInterstitialAd();
	}
	}
	
	public virtual void  Main (){
	// Called from Start, so the explosion stays hidden until a crash turns it on.
	explosion.transform.particleEmitter.active=false;
	}
}
