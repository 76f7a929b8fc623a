/*
 * Moves its object each frame along its facing and turns it about the vertical axis, scaling the
 * inputs last given to SetInputs by speed, turn rate and frame time.
 */
using UnityEngine;

public class ArcadeBikeController : MonoBehaviour
{
    [SerializeField] private float _speed = 30f;
    [SerializeField] private float _turnSpeed = 90f;

    private float _verticalInput;
    private float _horizontalInput;

    public void SetInputs(float vertical, float horizontal)
    {
        _verticalInput = vertical;
        _horizontalInput = horizontal;
    }

    private void Update()
    {
        transform.position += transform.forward * (_verticalInput * _speed * Time.deltaTime);
        transform.Rotate(0f, _horizontalInput * _turnSpeed * Time.deltaTime, 0f);
    }
}
