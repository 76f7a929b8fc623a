/*
 * Places this object at the player's position plus a fixed offset every frame, without rotating
 * it.
 */
using UnityEngine;

public class FollowCameraToPlayer : MonoBehaviour
{
    private Transform _playerTransform;

    [SerializeField] private Vector3 _offset;

    /// <summary>
    /// SetPlayerTransform must run before the first frame, since the transform is read without a
    /// null check.
    /// </summary>
    private void Update()
    {
        transform.position = _playerTransform.position + _offset;
    }

    public void SetPlayerTransform(Transform player)
    {
        _playerTransform = player;
    }
}
