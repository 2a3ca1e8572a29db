/*
 * Wraps the Animator on this object: it picks one movement state, passes float parameters straight
 * through, clears firing and reload state on respawn, and records death when a Die message
 * arrives.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {
	
	private Animator anim;
	[HideInInspector]
	public bool locked = false;
	[HideInInspector]
	public bool isdead = false;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	public void UpdateAnimation(AnimationType index)
	{
        // Relies on AnimationType values from walk to run being contiguous and matching Animator
        // bool names; for example, passing run sets only "run" true and every other name in that
        // range false.
        for (int i = (int)AnimationType.walk; i <= (int)AnimationType.run; i++)
        {
            AnimationType temp = (AnimationType)i;
            anim.SetBool(temp.ToString(), index == temp);
        }
	}

    public void UpdateAnimationFloatParameter(string name, float value)
    {
        anim.SetFloat(name, value);
    }

    public void UpdateAnimationFloatParameter(int id, float value)
    {
        anim.SetFloat(id, value);
    }

	public void SetUpRespawn()
	{
		locked = false;
        anim.SetBool(AnimationType.fire.ToString(), false);
        anim.SetBool(AnimationType.reload.ToString(), false);
	}

    private void Die()
    {
        isdead = true;
    }
}
