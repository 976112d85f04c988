/*
 * Drives the menu's options panel and music toggle, and every frame refreshes the death and
 * completion texts and the mixer volume from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Audio;
using TMPro;

public class ToggleOptions : MonoBehaviour
{

    public GameObject panel;
    public bool set = true;
    public GameObject MusicButton;
    public AudioMixer BGmusicMixer;
    public TextMeshProUGUI text;
    public TextMeshProUGUI textComplete;
    private int musicState;

    // Start is called before the first frame update
    void Start()
    {   if(PlayerPrefs.GetInt("MusicState", 1) == 1)
        {
            MusicButton.SetActive(false);
        }
        else
        {
            MusicButton.SetActive(true);
        }
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {
            // Counts of 0 or 1 show no text.
            if(PlayerPrefs.GetInt("DeathCounter", 0) > 1)
        {
            text.SetText("" + PlayerPrefs.GetInt("DeathCounter", 0) + " DEATHS");

        }
        else
        {
            text.SetText(string.Empty);
        }

        if(PlayerPrefs.GetInt("Complete",0) != 0)
        {


            textComplete.SetText(PlayerPrefs.GetString("CompleteText", string.Empty));
        }
        else
        {
            textComplete.SetText(string.Empty);
        }
        musicState= PlayerPrefs.GetInt("MusicState", 1);
        // MusicState 1 means music on at -10 dB; any other value gives -80 dB, which is
        // effectively silent.
        if(musicState == 1)
        {
            BGmusicMixer.SetFloat("Volume", -10);
        }
        else
        {
            BGmusicMixer.SetFloat("Volume", -80);
        }
    }

    public void ToggleOp()
    {
        // Shows the panel on the first call, since set starts true, and alternates hide and show
        // after that.
        panel.SetActive(set);
        set = !set;
    }
    public void MusicOFF()
    {   musicState = -musicState;
        if (musicState == 1)
        {
             MusicButton.SetActive(false);
        }
        else
        {
            MusicButton.SetActive(true);
        }
        
        PlayerPrefs.SetInt("MusicState", musicState);


    }
}
