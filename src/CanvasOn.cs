/*
 * Turns on the assigned canvas's GameObject when the scene starts.
 */
using UnityEngine;

public class CanvasOn : MonoBehaviour
{
    [SerializeField] private Canvas _canvas;

    private void Start()
    {
        _canvas.gameObject.SetActive(true);
    }
}
