/*
 * Keeps its GameObject alive across scene loads from Awake onward.
 */
using UnityEngine;

public class PreventDestroy : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }
}
