/*
 * Shows the given name in the assigned text field.
 */
using TMPro;
using UnityEngine;

public class PlayerUI : MonoBehaviour
{
    [SerializeField] private TMP_Text _playerText;

    public void SetPlayer(string name)
    {
        _playerText.text = name;
    }
}
