/*
 * Each collision with anything not tagged Ground costs one life, spawns an explosion tinted like
 * the trail and updates the label. With lives left, Respawner returns the object to its starting
 * pose. Otherwise GameOverChecker is told, and both the object and its label's parent are
 * destroyed.
 */
using TMPro;
using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField] private int _health = 5;
    [SerializeField] private GameOverChecker _gameOverChecker;
    [SerializeField] private Respawner _respawner;
    private Vector3 _spawnPosition;
    private Quaternion _spawnRotation;
    [SerializeField] private TMP_Text _healthText;
    [SerializeField] private TrailController _trailController;
    [SerializeField] private ParticleSystem _explosion;
    [field: SerializeField] public bool isPlayerHealth { get; private set; }

    private void Start()
    {
        // The pose is taken once at Start, so every respawn returns to the same place.
        _spawnPosition = transform.position;
        _spawnRotation = transform.rotation;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!collision.gameObject.CompareTag("Ground"))
        {
            _trailController.StartRemoveTrailWithoutHost();

            var explosion = Instantiate(_explosion, transform.position, Quaternion.identity).main;

            explosion.startColor = _trailController.trailMaterial.color;

            _health--;

            _healthText.text = $"- {_health}";

            // Any hit by a Player-tagged object counts as a kill for the score, even when this
            // object survives.
            if (collision.gameObject.CompareTag("Player"))
            {
                _gameOverChecker.AddDestroyedByPlayerEnemie();
            }

            // With the default of 5, the fifth crash reaches 0 and takes the removal branch.
            if (_health > 0)
            {
                _respawner.StartRespawn(gameObject, _spawnPosition, _spawnRotation, isPlayerHealth);
            }
            else
            {
                _gameOverChecker.RemoveFromListDeadPlayer(this);

                Destroy(_healthText.transform.parent.gameObject);
                Destroy(gameObject);
            }
        }
    }
}
