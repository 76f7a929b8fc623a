/*
 * Drives a bike toward random points by passing throttle and steering values to an
 * ArcadeBikeController each frame. Start picks the first target. Update chooses forward or reverse
 * from where the target lies, and sets steering from three obstacle raycasts. If no ray hits, it
 * steers toward the target instead. Once the bike is within reach distance, it picks a new random
 * target.
 */
using UnityEngine;

public class AIBikeController : MonoBehaviour
{
    [SerializeField] private ArcadeBikeController _arcadeBikeController;

    [SerializeField] private float _reachedTargetDistance = 5f;
    
    private Vector3 _targetPosition;
    /// <summary>
    /// Reverse is used only when the target is behind and nearer than this; a target farther behind
    /// is approached by driving forward.
    /// </summary>
    private float _reverseDistance = 10f;
    private float _verticalAxe;
    private float _horizontalAxe;
    /// <summary>
    /// Builds up while no ray hits, so the turn toward the target is re-chosen only every 2
    /// seconds; between checks, steering keeps its last value.
    /// </summary>
    private float _timeToCheckTurn;

    [SerializeField] private Transform _transformForCheckObstacle;

    void Start()
    {
        UpdateTargetPosition();
    }

    void Update()
    {
        float distanceWithTarget = Vector3.Distance(transform.position, _targetPosition);
        if (distanceWithTarget > _reachedTargetDistance)
        {
            Vector3 direction = (_targetPosition - transform.position).normalized;

            // A positive dot product means the target lies in front of the bike.
            if (Vector3.Dot(transform.forward, direction) > 0f)
            {
                _verticalAxe = 1f;
            }
            else
            {
                if (distanceWithTarget > _reverseDistance)
                {
                    _verticalAxe = 1f;
                }
                else
                {
                    _verticalAxe = -1f;
                }
            }


            Debug.DrawRay(_transformForCheckObstacle.position, transform.forward * 50f, Color.red);
            Debug.DrawRay(_transformForCheckObstacle.position, (transform.forward + transform.right) / 2f * 100f, Color.red);
            Debug.DrawRay(_transformForCheckObstacle.position, (transform.forward - transform.right) / 2f * 100f, Color.red);


            if (Physics.Raycast(_transformForCheckObstacle.position, transform.forward, 50f))
            {
                // When blocked ahead, the bike steers -1 if the right diagonal is also blocked and
                // +1 otherwise.
                _horizontalAxe = Physics.Raycast(_transformForCheckObstacle.position, (transform.forward + transform.right) / 2f, 100f) ? -1 : 1;
            }
            else
            {
                if (Physics.Raycast(_transformForCheckObstacle.position, (transform.forward + transform.right) / 2f, 100f))
                {
                    _horizontalAxe = -1f;
                }
                else
                {
                    if (Physics.Raycast(_transformForCheckObstacle.position, (transform.forward - transform.right) / 2f, 100f))
                    {
                        _horizontalAxe = 1f;
                    }
                    else
                    {
                        _timeToCheckTurn += Time.deltaTime;
                        if(_timeToCheckTurn > 2f)
                        {
                            _timeToCheckTurn = 0f;
                            // The signed angle around world up is positive when the target is
                            // clockwise of forward, seen from above.
                            if(Vector3.SignedAngle(transform.forward, direction, Vector3.up) > 0f)
                            {
                                _horizontalAxe = 1f;
                            }
                            else
                            {
                                _horizontalAxe = -1f;
                            }
                        }
                    }
                }
            }
            
        }
        else
        {
            UpdateTargetPosition();
        }

        // On a frame that picks a new target, the previous inputs are sent again.
        _arcadeBikeController.SetInputs(_verticalAxe, _horizontalAxe);
    }

    void UpdateTargetPosition()
    {
        // Y follows the bike's height, so the reach check compares mostly horizontal distance.
        _targetPosition = new Vector3(Random.Range(-400, 400), transform.position.y, Random.Range(-400, 400));
    }
}
