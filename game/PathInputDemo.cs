using UnityEngine;
using SWS;
using DG.Tweening;

/// <summary>
/// Input example for slider control.
/// </summary>
public class PathInputDemo: MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Attached animator.
    /// </summary>
    private Animator animator;

    /// <summary>
    /// Attached moving script.
    /// </summary>
    private splineMove move;

    /// <summary>
    /// Starting position.
    /// </summary>
    public float progress = 0.0f;

    /// <summary>
    /// Moving speed.
    /// </summary>
    public float speedMultiplier = 10f;
    #endregion

    #region Main Methods

    void Start()
    {
        //assign the components
        animator = this.GetComponent<Animator>();
        move = this.GetComponent<splineMove>();
        //start movement
        move.StartMove();
        // Pausing straight away leaves the tween still, so the keys drive it by hand through
        // fullPosition.
        move.Pause(0f);
        progress = 0f;
    }

    /// <summary>
    /// Progress is measured in tween seconds. With speedMultiplier 10, the factor is 0.1, so
    /// progress moves 10 × 0.1 = 1 second of path per real second, clamped to 0 through the
    /// duration.
    /// </summary>
    void Update()
    {
        //convert the speed multiplier
        float speedFactor = speedMultiplier / 100.0f;
        //get path duration
        float pathDuration = move.tween.Duration();

        //handle manual right movement
        if (Input.GetKey("right"))
        {
            //increase progress
            progress += (Time.deltaTime * 10.0f * speedFactor);
            //stop at path end
            progress = Mathf.Clamp(progress, 0f, pathDuration);
            //update tween progress
            move.tween.fullPosition = progress;
        }

        //handle manual left movement
        if (Input.GetKey("left"))
        {
            //decrease progress
            progress -= (Time.deltaTime * 10.0f * speedFactor);
            //stop at path start
            progress = Mathf.Clamp(progress, 0f, pathDuration);
            //update tween progress
            move.tween.fullPosition = progress;
        }

        //update the animator if any key is pressed and progress not 0 or end
        if ((Input.GetKey("right") || Input.GetKey("left")) && 
            progress != 0f && progress != pathDuration)
            animator.SetFloat("Speed", move.speed);
        else
            animator.SetFloat("Speed", 0f);
    }

    /// <summary>
    /// Global rotation container.
    /// </summary>
    void LateUpdate()
    {
        // Runs after Update has placed the model, turning it 180° so it faces the way it moves
        // when going back.
        if (Input.GetKey("left"))
        {
            Vector3 euler = transform.localEulerAngles;
            euler.y += 180f;
            transform.localEulerAngles = euler;
        }
    }
    #endregion
}
