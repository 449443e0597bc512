/*
 * Lets the player place one spell circle at a time by releasing the right mouse button, and slows
 * game time while that circle's drawing surface exists. A sound plays until the surface is gone,
 * and both the slow and the sound end when curDrawController reads as null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CircleSpawner : MonoBehaviour
{
    public GameObject circlePrefab; // no additional behaviors

    private DrawOnTextureController curDrawController;

    // time slow
    private AudioSource drawAudio;
    private float curTimeSlow;
    private float timeSlowLength = 4;
    private float maxTimeSlow = 0.2f;

    // Start is called before the first frame update
    void Start()
    {
        drawAudio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // still updating once circle is done, but whatever
        if(curDrawController == null)
        {
            curTimeSlow = 0;
            Time.timeScale = 1f;
        }
        else
        {    
            // deltaTime is itself scaled, so the ramp runs in slowed time: after 2 counted seconds
            // t is 0.5 and timeScale is 0.6, and Lerp clamps t past 1 so the scale stays at 1.
            curTimeSlow += Time.deltaTime;
            Time.timeScale = Mathf.Lerp(maxTimeSlow, 1f, curTimeSlow/timeSlowLength);
        }

        if(Input.GetMouseButtonUp(1) && curDrawController == null)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The circle is placed on the z = 0 plane, not at the camera's depth.
            mousePos.z = 0;
            GameObject newCircle = Instantiate(circlePrefab);
            newCircle.transform.position = mousePos;
            // Unity reports a destroyed component as null, so this reference clears once the
            // circle is destroyed, which ends the slow and the sound.
            curDrawController = newCircle.GetComponentInChildren<DrawOnTextureController>();

            StartCoroutine(PlayDrawingSound());
        }

    }

    private IEnumerator PlayDrawingSound()
    {
        drawAudio.Play();
        while (curDrawController != null)
        {
            yield return null;
        }
        drawAudio.Stop();
        yield break;
    }
}
