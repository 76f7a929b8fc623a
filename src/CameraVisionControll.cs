/*
 * Each frame casts a ray up to 3 units along the negated camera offset on the chosen layers, and
 * draws a red debug line.
 */
using Cinemachine;
using UnityEngine;

public class CameraVisionControll : MonoBehaviour
{
    [SerializeField] private CinemachineCameraOffset _cinemachineCameraOffset;
    [SerializeField] private LayerMask _layer;

    private void Update()
    {
        Physics.Raycast(transform.position, -_cinemachineCameraOffset.m_Offset, 3f, _layer);
        Debug.DrawRay(transform.position, _cinemachineCameraOffset.m_Offset, Color.red, 3f);
    }
}
