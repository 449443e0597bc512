/*
 * Persists across scene loads and drives the game flow. Awake resets the shared Game state, and
 * Start loops the title music and shows the instructions. StartGame loads the Arena scene and
 * switches to combat music, and EndGame shows a random good or bad ending depending on Game.won.
 * Escape quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public string[] goodEndings;
    public string[] badEndings;
    public GameObject healthDisplay;
    public GameObject player;
    public Text bigText;
    public Text littleText;
    public Text instructions;
    public AudioClip title;
    public AudioClip combat;
    public AudioClip boss;

    private Image endingImage;
    private AudioSource mAudio;

    void Start()
    {
        mAudio = GetComponent<AudioSource>();
        mAudio.clip = title;
        // Started by name so that StopCoroutine with the same string in StartGame can stop it.
        StartCoroutine("LoopMusic");
        instructions.text = "Right click to place your spell\nLeft click to draw your spell";
        bigText.text = string.Empty;
        littleText.text = string.Empty;
        // Clears any leftover time slow so the scene starts at normal speed.
        Time.timeScale = 1f;

    }

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        Game.won = false;
        Game.currentWave = 0;
        Game.playing = true;
    }

    public void StartGame()
    {
        SceneManager.LoadScene("Arena");
        bigText.text = string.Empty;
        instructions.text = string.Empty;
        // The wave count resets here too, so spawning begins again from the first entry of the
        // wave list.
        Game.currentWave = 0;
        StopCoroutine("LoopMusic");
        mAudio.clip = combat;
        StartCoroutine("LoopMusic");

        player.SetActive(true);
        healthDisplay.SetActive(true);
    }

    public void EndGame()
    {
        if(Game.won)
        {
            bigText.text = goodEndings[Random.Range(0, goodEndings.Length)];
        }
        else
        {
            bigText.text = badEndings[Random.Range(0, badEndings.Length)];
        }
        littleText.text = "Thanks for playing!";
    }

    public void NextWave()
    {
        Game.currentWave++;
    }

    IEnumerator LoopMusic()
    {
        mAudio.Play();
        // Restarts the clip whenever it finishes, checked every frame, for as long as Game.playing
        // stays true.
        while (Game.playing)
        {
            if(!mAudio.isPlaying)
            {
                mAudio.Play();
            }

            yield return null;
        }
        mAudio.Stop();
    }

    // quit game
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
