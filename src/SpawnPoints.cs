/*
 * Keeps one SpawnPoints object alive across scene loads; an Awake that finds another copy destroys
 * its own object.
 */
using UnityEngine;

public class SpawnPoints : MonoBehaviour
{
    private void Awake()
    {
        if (FindObjectsOfType<SpawnPoints>().Length > 1)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
