using UnityEngine;

/// <summary>
/// Forwards taxi trigger contacts to CarGame, ignoring the lane arrow objects.
/// </summary>
public class TaxiHitBox : MonoBehaviour 
{
	public CarGame mainReference;

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.gameObject.name == "left" || other.gameObject.name == "right")
			return;
		mainReference.hitSomething(other.gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
