/*
 * Drives the round flow from the start menu to the win or lose screens and the scene reload.
 * Health reports deaths to RemoveFromListDeadPlayer and kills to AddDestroyedByPlayerEnemie. The
 * game ends when the player dies or only one tracked racer remains. Pausing sets Time.timeScale to
 * 0, and both start paths set it back to 1. RestartCheker's static flags carry the restart and
 * mute state across the reload so Start can skip the menu.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverChecker : MonoBehaviour
{
    [SerializeField] private AudioSource[] _audios;
    [SerializeField] private List<Health> _allPlayers;

    [SerializeField] private GameObject _winGO;
    [SerializeField] private GameObject _loseGO;

    [SerializeField] private TMP_Text _winText;

    [SerializeField] private GameObject _menuGameObject;
    [SerializeField] private Button _menuStartGameButton;
    [SerializeField] private Button[] _finalStartGameButtons;

    [SerializeField] private Button[] _rateButtons;
    [SerializeField] private TMP_Text[] _rateTexts;

    [SerializeField] private Toggle _audioToggle;

    private int _numberEnemiesDestroyedByThePlayer;

    private void Start()
    {
        _audioToggle.onValueChanged.AddListener(SetAudioMute);
        _menuStartGameButton.onClick.AddListener(StartNewGameFromMenu);

        for (int i = 0; i < _finalStartGameButtons.Length; i++)
        {
            _finalStartGameButtons[i].onClick.AddListener(StartNewGame);
        }

        // After a reload the menu is skipped and the music resumes at once.
        if (RestartCheker.IsRestart)
        {
            // The listener is added above, so if this value differs, SetAudioMute runs and
            // reapplies the volume.
            _audioToggle.isOn = RestartCheker.AudioIsDisable;

            _menuGameObject.SetActive(false);

            for (int i = 0; i < _audios.Length; i++)
            {
                _audios[i].Play();
            }
        }
    }

    public void AddDestroyedByPlayerEnemie()
    {
        _numberEnemiesDestroyedByThePlayer++;
    }

    public void RemoveFromListDeadPlayer(Health health)
    {
        // Removal comes first so Count holds only survivors, e.g. with three entries the second
        // enemy death leaves 1 and wins.
        _allPlayers.Remove(health);

        if (health.isPlayerHealth)
        {
            GameOver();

            _loseGO.SetActive(true);
        }
        else
        {
            if (_allPlayers.Count == 1)
            {
                GameOver();

                _winText.text = $"Вы вышли победителем! \n\nУничтожено врагов - {_numberEnemiesDestroyedByThePlayer}";

                _winGO.SetActive(true);
            }
        }
    }

    private void GameOver()
    {
        // A time scale of zero freezes physics and scaled time until a start method sets it back
        // to 1.
        Time.timeScale = 0;

        for (int i = 0; i < _audios.Length; i++)
        {
            _audios[i].Stop();
        }
    }

    public void StartNewGameFromMenu()
    {
        Time.timeScale = 1;

        _menuGameObject.SetActive(false);

        for (int i = 0; i < _audios.Length; i++)
        {
            _audios[i].Play();
        }
    }

    public void StartNewGame()
    {
        // The reloaded scene's Start reads this flag to hide the menu.
        RestartCheker.IsRestart = true;

        Time.timeScale = 1;

        SceneManager.LoadScene("Racing");
    }

    public void SetAudioMute(bool isOn)
    {
        RestartCheker.AudioIsDisable = isOn;
        // When the toggle is on, all audio is silenced; when it is off, full volume is restored.
        AudioListener.volume = isOn ? 0f : 1f;
    }
}
