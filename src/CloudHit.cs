using UnityEngine;

/// <summary>
/// Forwards trigger hits from the flyer to FlyUp, ignoring the steering arrow objects.
/// </summary>
public class CloudHit : MonoBehaviour {

    public FlyUp mainReference;

	// Use this for initialization
	void Start () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // The arrows follow the flyer's height, so their colliders would otherwise be reported as
        // clouds.
        if (other.gameObject.name == "left" || other.gameObject.name == "right")
        {
            return;
        }
        mainReference.hitCloud(other.gameObject);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
