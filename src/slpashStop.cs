/*
 * Freezes the assigned Animator by disabling it when stopIt is called.
 */
using UnityEngine;

public class slpashStop : MonoBehaviour
{
	public Animator animator;
	
	
	public void stopIt()
	{
		animator.enabled = false;
	}
}
