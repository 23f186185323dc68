using UnityEngine;


/// <summary>
/// Forwards trigger contacts from the lantern collider to the game script.
/// </summary>
public class LampionHitBox : MonoBehaviour {

	// Use this for initialization
	private LampionGame mainReference;
	void Start () {
		// Needs a scene object named "SCRIPT" that carries a LampionGame component.
		mainReference = GameObject.Find("SCRIPT").GetComponent<LampionGame>();
	}
	
    void OnTriggerEnter2D(Collider2D other){
        mainReference.hitSomething(other.gameObject);
    }
	// Update is called once per frame
	void Update () {
		
	}
}
