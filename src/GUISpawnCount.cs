/*
 * Shows the wave counter and a countdown to the next wave, with a button that starts the wave at
 * once. StartSpawnTimer stores the absolute time the wave is due, and each GUI pass derives the
 * remaining seconds from it. The warning sound plays once inside the last 16 seconds, the text
 * flashes red in the last 4, and the text switches to the running wave when time runs out. The
 * spawning flag stays set until StartSpawnTimer is called again.
 */
using UnityEngine;
using WelreNo;

public class GUISpawnCount : GUIComponent {

	public	GUIPlacer		position;

    public float            TimerFlashing;

	DataManagerSpawnPoint	m_data;

	GameManager				gm;

	Rect					rect;
	GUIContent				content;

    bool                    spawning;

    float                   Timer;
    float                   tmpTimer;
    bool                    flash;
    bool                    warned = false;
	public	Font 			font;
    private Font			fontBase;
	void Reset()
	{
		position = new GUIPlacer("Spawn Count");
	}

	void Awake()
	{
      	gm = Singleton<GameManager>.Instance;
		content = new GUIContent();
        
		m_data = gm.GetComponent<DataManagerSpawnPoint>();
        tmpTimer = 0;
        flash = false;
        spawning = false;
	}

    public void StartSpawnTimer(float SpawnTime)
    {
        spawning = false;
        Timer = GameManager.time + SpawnTime;
        tmpTimer = 0;
        flash = false;
    }

	public override void OnNGNGUI()
	{
        float time = Timer - GameManager.time;

        fontBase = GUI.skin.font;
        GUI.skin.font = font;

        // The checks are chained, so the pass that plays the warning skips the rest. For example,
        // a first pass with 3 seconds left only plays the sound, and flashing starts on the next
        // pass.
        if (!spawning && time < 16 )
        {
            if(!warned)
            {
                gm.audioSources.nextWaveWarning.Play();
                warned = true;
            }
            else if(time <= 0)
            {
                warned = false;
                spawning = true;
                flash = false;
            }
            else if(time <= 4)
            {
                tmpTimer += GameManager.deltaTime;
                // The timer adds GameManager.deltaTime on every pass; each time it reaches
                // TimerFlashing it restarts at zero and flips the flash.
                if (tmpTimer >= TimerFlashing)
                {
                    tmpTimer = 0;
                    if (flash)
                    {
                        flash = false;
                    }
                    else
                    {
                        flash = true;
                    }
                }
            }
        }

		position.ProcessLoopData(1, ref rect);

        int baseFont = GUI.skin.label.fontSize;
        GUI.skin.label.fontSize = 18;

		content.text = ("Vague : " + (m_data.CurrentWave) + " sur " + m_data.WaveCount);
		GUI.Label(rect, content);

        GUI.skin.label.fontSize = 13;
        
        if(flash)
        {
            GUI.contentColor = Color.red;
        }
        else
        {
            GUI.contentColor = Color.white;
        }

        //Ajout bouton prêt
        rect.y += 5;

        if (!spawning)
        {
			content.text = ("\n Prochaine Vague dans " + (int)time + " secondes");

			// The button borrows the label rect, moved 30 pixels down and set to 200 wide; both
			// are restored before the countdown label reuses the rect.
			float width = rect.width;
			int baseFontButton = GUI.skin.button.fontSize;
			GUI.skin.button.fontSize = 26;

			rect.y += 30;
			rect.width = 200;

			if (GUI.Button(rect, "Prêt"))
			{
				gm.audioSources.readyWave.Play();

				warned = false;
				spawning = true;
				flash = false;

                Debug.Log("NextSlave GUISPAWNCOUNT boutton PRET");

				// Cancelling the scheduled NextSlave call before calling it directly keeps the
				// scheduled call from running as well.
				m_data.CancelInvoke("NextSlave");
				m_data.NextSlave();
			}

			rect.width = width;
			rect.y -= 30;
			GUI.skin.button.fontSize = baseFontButton;
        }
        else
        {
			content.text = ("\n Vague en cours");
        }

		GUI.Label(rect, content);

        GUI.contentColor = Color.white;
        GUI.skin.label.fontSize = baseFont;

        GUI.skin.font = fontBase;
	}
}
