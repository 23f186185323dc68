using UnityEngine;
using EduUtils.Interface;

/// <summary>
/// The desert run: AiurelAnimator switches its colliders and input, and the first obstacle that
/// the runner touches ends the run as a loss.
/// </summary>
public class DesertRunner : MainGameScript
{
	public GameObject upCol;
	public GameObject downCol;
	public bool canClick = true;

	private bool isDead;

	public void hitObstacle(GameObject other)
	{
		if (isDead)
		{
			return;
		}
		isDead = true;
		canClick = false;
		Debug.Log("end game bad");
		die(0);
	}
}
