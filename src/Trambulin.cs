using UnityEngine;

/// <summary>
/// Animation callbacks for the trampoline, likely called from animation events.
/// </summary>
public class Trambulin : MonoBehaviour {

    public Animator animator;

	// Use this for initialization
	void Start () {
	
	}

    public void nextStep()
    {
        animator.Play("trambulina_up");
    }

    public void idle()
    {
        animator.Play("trambulina_idle");
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
