using UnityEngine;

public class ParrotBehavior : MonoBehaviour {
	
	public Animator parrot;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Restarts the idle_papagal state on base layer 0.
	/// </summary>
	public void backToIdle()
	{
		parrot.Play("idle_papagal", 0);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
