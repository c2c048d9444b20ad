/*
 * Plays an intro splash. After 0.5 s a sound starts, and at 1 s a full-screen texture fades in
 * through OnGUI, holds for 1.5 s, then fades out. When alpha drops below zero the sound stops and
 * the drone lights come on one by one in flashOrder, at shrinking intervals. All lights then dim
 * until the last reaches zero and MainMenu loads. Escape or Return skips straight to MainMenu.
 */
using UnityEngine;

public class fade : MonoBehaviour {
	
	//Fade increasing
	private bool guiJalvarel = false;
	private bool guiJalvarelStop = false;
	private bool guiLogoStart = false;
	private bool guiLogoOut = false;
	
	//texture to fade
	public Texture LogoJalvarel;	
	
	//fade alpha
	public float fadeSpeed;
	private float alpha = 0.0f;
	
	//Drone LogoLight
	public GameObject[] LightLogoDrone;
	public float timeFlasingLogoDrone;
	private float timeTmpFLash =0.00f;
	
	//order to flashing
	public int[] flashOrder;
	private int indexflash=-1;
	
	//speed to redomrize flashing LogoDrone	
	public float timered;
    private float fadeDir;
	
	public float fadeoutDroneSpeed;
	private int drawDepth = -1000;
	
	//Sound
	public AudioSource JalvarelSound;
	
	void Start () {		
		guiJalvarel = false;
		guiJalvarelStop = false;
		guiLogoStart =false;
		guiLogoOut =false;
		alpha=0.0f;
		fadeDir =1.0f;
		// start move sound
		Invoke ("StartSound",500/1000.0f);
		
		Invoke("StartLogo", 1.0f);
	}

	void Update(){
		if(guiLogoStart){
			timeTmpFLash+=Time.deltaTime;
			
			if( timeTmpFLash >= timeFlasingLogoDrone ){
				timeTmpFLash=0.0f;
				// Each step shortens the next interval by timered; e.g. 1.0 s with timered 0.1
				// gives 1.0, 0.9, 0.8 s.
				timeFlasingLogoDrone-=timered;
				// indexflash starts at -1, so the first tick only switches on a light; later ticks
				// fix the previous one at full intensity before advancing.
				if( indexflash >= 0 ){
					int f = flashOrder[indexflash];
					LightLogoDrone[f].gameObject.GetComponent<flickeringLight>().enabled = false;
					LightLogoDrone[f].gameObject.GetComponent<Light>().enabled=true;
					LightLogoDrone[f].gameObject.GetComponent<Light>().intensity=5.0f;
				}
				indexflash++;
				// After the last entry, flashing stops and the dimming phase begins 1.5 s later.
				if( indexflash >= flashOrder.Length ){
					guiLogoStart = false;
					Invoke("FadeOutLogo",1500/1000.0f);
				}
				else {
					int s = flashOrder[indexflash];
					LightLogoDrone[s].SetActive(true);
					LightLogoDrone[s].gameObject.GetComponent<flickeringLight>().enabled = true;
				}		
			}	
		}
		if(guiLogoOut){
			for(int i=0; i<LightLogoDrone.Length;i++){
   				LightLogoDrone[i].gameObject.GetComponent<Light>().intensity-=fadeoutDroneSpeed;
   				// Only the last light's intensity is tested, so the level loads when that one
   				// reaches zero.
   				if(i==LightLogoDrone.Length-1&&LightLogoDrone[i].gameObject.GetComponent<Light>().intensity<=0.0f){
   					Application.LoadLevel("MainMenu");
   				}
   			}
		}
	}
	
	void OnGUI(){		
		if(Event.current.isKey){
			if(Event.current.keyCode == KeyCode.Escape || Event.current.keyCode == KeyCode.Return){
				Application.LoadLevel("MainMenu");
			}
		}
		if(guiJalvarel)
		{	
			if(!guiJalvarelStop)
			{
				// On augment Alpha d'un pas à chaque frame (au repaint seulement)
				if(Event.current.type == EventType.Repaint)
					alpha += fadeDir * fadeSpeed* Time.deltaTime;	
				
				// Full opacity freezes the fade; HideLogo later reverses fadeDir and resumes it.
				if(alpha > 1.0f)
				{
					alpha = 1.0f;
					guiJalvarelStop = true;
					
					// ON Attends un peu avant de faire la transition au logo
					Invoke("HideLogo",1500/1000.0f);
					
				}
				
				// si l'alpha est trop bas on ferme le gui du logo d'jalvarel
				// et on commence le logo drone
				if(alpha < 0.0f)
				{
					guiJalvarel = false;
					Invoke("StartDroneLogo",1/10.0f);
				}
			}
	   		
	       	Color c = GUI.color;
	   		c.a = alpha;
	   		GUI.color = c;
	   		
	   		GUI.depth = drawDepth;
	   		
	       	GUI.DrawTexture(new Rect(0.0f,0.0f,Screen.width,Screen.height),LogoJalvarel);
		}
						
	}
	
	void StartLogo()
	{
		guiJalvarel = true;
	}
	
	void HideLogo()
	{
		fadeDir = -1.0f;
		guiJalvarelStop=false;		
	}
	
	void FadeOutLogo()
	{
		guiLogoOut =true;
	}
	
	void StartDroneLogo()
	{		
		JalvarelSound.Stop();
		guiLogoStart=true;
	}
	
	void StartSound(){
		JalvarelSound.Play();		
	}
}
