using UnityEngine;

public class AiurelAnimControler : MonoBehaviour {

	public PopcornCatcher mainReference;
	public Animator animator;
	
	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Passes every 2D trigger contact to the main game, which decides what was hit.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		mainReference.hitSomething(other.gameObject);
	}

	public void goToIdle()
	{
		animator.Play("idle_aiurel",0);
	}

	/// <summary>
	/// Returns to idle 1.5 seconds later; calling this again before then schedules a second return.
	/// </summary>
	public void waitForIdle()
	{
		Invoke("goToIdle", 1.5f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
