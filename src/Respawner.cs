/*
 * Respawns a vehicle by hiding it, moving it to its spawn pose and showing it again five seconds
 * later. For the player it also runs a five-step countdown and swaps the cameras, then restarts
 * the audio.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Respawner : MonoBehaviour
{
    [SerializeField] private TMP_Text _timerText;
    [SerializeField] private AudioSource[] _audios;
    [SerializeField] private Camera[] _cameras;

    public void StartRespawn(GameObject moto, Vector3 spawnPosition, Quaternion spawnRotation, bool isPlayerRespawn)
    {
        // The coroutines run on this Respawner, so disabling the vehicle does not stop them.
        moto.SetActive(false);

        moto.transform.position = spawnPosition;
        moto.transform.rotation = spawnRotation;

        StartCoroutine(Respawn(moto));

        if (isPlayerRespawn)
        {
            StartCoroutine(StartRespawnTimer());
        }

    }

    private IEnumerator Respawn(GameObject moto)
    {
        yield return new WaitForSeconds(5);

        moto.SetActive(true);
    }


    private IEnumerator StartRespawnTimer()
    {
        // Each camera's state is flipped here and flipped back after the countdown, so every
        // camera returns to its earlier state.
        for (int i = 0; i < _cameras.Length; i++)
        {
            _cameras[i].enabled = !_cameras[i].enabled;
        }

        _timerText.enabled = true;

        float timer = 5;

        // With timer starting at 5, the label shows 5, 4, 3, 2 and 1 for one second each, matching
        // the five-second respawn delay.
        while (timer > 0)
        {
            _timerText.text = timer.ToString();
            yield return new WaitForSeconds(1);
            timer--;
        }

        for (int i = 0; i < _cameras.Length; i++)
        {
            _cameras[i].enabled = !_cameras[i].enabled;
        }

        _timerText.enabled = false;

        for (int i = 0; i < _audios.Length; i++)
        {
            _audios[i].Play();
        }
    }
}
