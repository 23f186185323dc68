/*
 * Forwards every 2D trigger entry to mainReference.hitSomething. sad and isDown each wait one
 * second via Invoke, then play the idle_aiurel or up_aiurel animation state.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;

public class AiurelHitBoxAndAnimControler : MonoBehaviour
{
    public FeatherFall mainReference;
    public Animator animator;
	// Use this for initialization
	void Start ()
    {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        mainReference.hitSomething(other.gameObject);
    }

    public void sad()
    {
        Invoke("play_idle", 1);
    }

    public void play_idle()
    {
        animator.Play("idle_aiurel");
    }

    public void isDown()
    {
        Invoke("putUp", 1);
    }

    void putUp()
    {
        animator.Play("up_aiurel");
    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
