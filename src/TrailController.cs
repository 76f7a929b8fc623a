/*
 * Leaves a line of sphere colliders behind its object, one each time the object has moved a
 * spacing from the last drop, each tagged like the object, and removes them all on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrailController : MonoBehaviour
{
    public Material trailMaterial;

    [SerializeField] private float _pieceSpacing = 3f;

    private readonly List<GameObject> _pieces = new List<GameObject>();
    private Vector3? _lastPosition;

    // A piece goes where the bike was a spacing ago, so it never touches its bike.
    private void Update()
    {
        if (_lastPosition == null)
        {
            _lastPosition = transform.position;
        }

        if (Vector3.Distance(transform.position, _lastPosition.Value) >= _pieceSpacing)
        {
            var piece = new GameObject("Trail");
            piece.tag = gameObject.tag;
            piece.transform.position = _lastPosition.Value;
            piece.AddComponent<SphereCollider>().radius = _pieceSpacing / 2f;
            _pieces.Add(piece);

            _lastPosition = transform.position;
        }
    }

    public void StartRemoveTrailWithoutHost()
    {
        _pieces.ForEach(Destroy);
        _pieces.Clear();
        // Clearing the last position makes the next frame start afresh from wherever the bike then
        // is, so no piece is dropped across a jump.
        _lastPosition = null;
    }
}
