/*
 * Maps game events to sound resource paths and forwards them to AudioManager through a lazily
 * created single instance. Button, tool, popup and minigame methods each play one fixed path, and
 * several buttons share the common click. PlayRandomSound throttles praise lines so that one plays
 * on the first call and then on every third call, never repeating the previous pick.
 * PlayRandomSoundOnce plays a random entry on each call. PlayVO picks a voice line by its 1-based
 * number.
 */
using System;
using UnityEngine;

public class GameAudio
{
	private static GameAudio uniqueInstance = null;
    protected string[] sounds_random = {
		"VO/random/Amazing",
		"VO/random/Awesome",
		"VO/random/Fabulous",
		"VO/random/Fantastic",
		"VO/random/Good choice",
		"VO/random/Gorgeous",
		"VO/random/I love it",
		"VO/random/Perfect",
		"VO/random/Try more",
		"VO/random/Wow",
    };
    /// <summary>
    /// Index of the last random line played; -1 means none yet, so any first pick is accepted.
    /// </summary>
    private int m_soundIndex = -1;
    /// <summary>
    /// randCount is the throttle period and m_randCount the running counter. Starting the counter
    /// at the period makes the very first call wrap to 0 and play.
    /// </summary>
    protected int randCount = 3;
    private int m_randCount = 3;

    /// <summary>
    /// PlayVO(n) reads entry n-1. Numbers 1 to 59 are the numbered lines and 60 to 69 repeat the
    /// random praise paths, so 69 is the highest valid number.
    /// </summary>
    private string[] m_voPaths = {
		"VO/1-Unicorn Makeo",
		"VO/2-Let's play",
		"VO/3-Paris Facial",
		"VO/4-Beijing Hair",
		"VO/5-Tokyo Body Ca",
		"VO/6-New York Waxi",
		"VO/7-Milan Nail Sa",
		"VO/8-London Makeup",
		"VO/9-LA Dress Up",
		"VO/10-Let's clean",
		"VO/11-Nice and cle",
		"VO/12-Oh, I really",
		"VO/13-Ouch",
		"VO/14-I hate pimpl",
		"VO/15-Ouch",
		"VO/16-Create your",
		"VO/17-Good job! No",
		"VO/18-Say goodbye",
		"VO/19-Love bubbles",
		"VO/20-Emmm~ Nice!",
		"VO/21-Choose a hai",
		"VO/22-Wow, so many",
		"VO/23-Let's choose",
		"VO/24-Fabulous",
		"VO/25-I need a cle",
		"VO/26-I hate pimpl",
		"VO/27-Ouch",
		"VO/28-Much better",
		"VO/29-An oil massa",
		"VO/30-Emmm~ This i",
		"VO/31-Ugh oh, I ne",
		"VO/32-Emmm~ Nice a",
		"VO/33-Let's make a",
		"VO/34-Choose a pat",
		"VO/35-Emmm~ Much b",
		"VO/36-I don't reme",
		"VO/37-My skin is s",
		"VO/38-Oh this is e",
		"VO/39-Choose one t",
		"VO/40-Let’s make m",
		"VO/41-Let's apply",
		"VO/42-Which color",
		"VO/43-Wow, so many",
		"VO/44-These are am",
		"VO/45-Don't forget",
		"VO/46-Unicorn styl",
		"VO/47-A little bit",
		"VO/48-Let's design",
		"VO/49-Wipe it clea",
		"VO/50-Fix these cr",
		"VO/51-Wow, so many",
		"VO/52-Which one sh",
		"VO/53-Choose a col",
		"VO/54-Choose a per",
		"VO/55-They all loo",
		"VO/56-A unicorn dr",
		"VO/57-Haha, these",
		"VO/58-Yay! Unicorn",
		"VO/59-Let take a s",

		"VO/random/Amazing",//60
		"VO/random/Awesome",
		"VO/random/Fabulous",
		"VO/random/Fantastic",
		"VO/random/Good choice",
		"VO/random/Gorgeous",
		"VO/random/I love it",
		"VO/random/Perfect",
		"VO/random/Try more",
		"VO/random/Wow",//69
    };


    private GameAudio()
    {
    }

    public static GameAudio Instance
    {
        get
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new GameAudio();
            }
            return uniqueInstance;
        }
    }

    /// <summary>
    /// Every Play method goes through here, passing the path unchanged to AudioManager with full
    /// volume and no delay by default.
    /// </summary>
    public void PlaySound(string path, float volume = 1.0f, float delay = 0.0f)
    {
        AudioManager.Instance.PlaySoundEffect(path, volume, delay);
    }
    public void PlaySlideIn(float delay = 0.0f)
    {
        this.PlaySound("Sound/swish3",1f,delay);

    }

    public void PlayCommonButton()
    {
		this.PlaySound ("Sound/button_common");
    }
    public void PlayTouchButton()
    {
        this.PlayCommonButton();
    }

    public void PlayCloseButton()
    {
        this.PlayCommonButton();
    }

    public void PlayToggleButton()
    {
        this.PlayCommonButton();
    }

    public void PlayMenuItemButton()
    {
		this.PlaySound ("Sound/button_item");
    }
	public void PlayCameraButton()
	{
		this.PlaySound ("Sound/camera");
	}
    public void PlayNextButton()
    {
		this.PlaySound ("Sound/button_next");
    }

    public void PlayToolPickup()
    {
        this.PlaySound("Sound/tool_pickup");
    }
    public void PlayToolDrop()
    {
        this.PlaySound("Sound/tool_drop");
    }
    public void PlayToolComplete()
    {
        this.PlaySound("Sound/tool_complete");
    }
    public void PlayToolTick()
    {
        this.PlaySound("UI/key_unlock");
    }
    public void PlaySidebar()
    {
        this.PlaySound("Sound/sidebar");
    }
    public void PlayPopupOpen()
    {
        this.PlaySound("Sound/popup_open");
    }
    public void PlayPopupClose()
    {
        this.PlaySound("Sound/popup_close");

    }
    public void PlayMinigameClickRight()
    {
        this.PlaySound("Sound/bounce10");
    }
    public void PlayMinigameClickError()
    {
        this.PlaySound("Sound/wrongitem");
    }
	public void PlayBenchChangePage()
	{
		this.PlaySound("Sound/swish3");
	}

    public void ResetSoundRandCount()
    {
    }

    public  void PlayRandomSound()
    {
        
        string[] aSounds = this.sounds_random;
        if (aSounds == null)
            return;

        // Trace with period 3: the counter goes from 3 to 4, wraps to 0 and plays; then 1 and 2
        // stay silent; then 3 wraps to 0 and plays again.
        m_randCount++;
        if (m_randCount >= randCount)
        {
            m_randCount = 0;
        }

        if (m_randCount == 0)
        {
            // Draws again until the index differs from the last one played, so the same line never
            // plays twice in a row.
            while (true)
            {
                int randomIndex = UnityEngine.Random.Range(0, aSounds.Length);
                if (m_soundIndex != randomIndex)
                {
                    m_soundIndex = randomIndex;
                    break;
                }
            }

            this.PlaySound(aSounds[m_soundIndex]);
        }
        

    }
    public void PlayRandomSoundImmediately()
    {
        
    }
    /// <summary>
    /// No throttle or repeat check here; an empty array returns silently.
    /// </summary>
    public void PlayRandomSoundOnce(string[] aSounds)
    {
        if (aSounds.Length <= 0)
            return;
        int randomIndex = UnityEngine.Random.Range(0, aSounds.Length);
        this.PlaySound(aSounds[randomIndex]);
    }

    /// <summary>
    /// A call with one int argument binds to this overload, which passes volume 1 and delay 0
    /// explicitly to the three-parameter version.
    /// </summary>
    public void PlayVO(int index)
    {
        PlayVO(index, 1, 0);
    }

    public void PlayVO(int index, float volume = 1.0f, float delay = 0.0f)
    {
        // Numbers are 1-based: 0, negatives and anything above the table length only log a message
        // and play nothing.
        if (index <= 0 || index > m_voPaths.Length)
        {
            UnityEngine.Debug.Log("####  No VO found ####");
            return;
        }

        AudioManager.Instance.PlaySoundEffect(m_voPaths[index - 1], volume,delay);
    }
}
