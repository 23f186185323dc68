/*
 * Drives the character's Animator and reports back to the DesertRunner it references. The jump and
 * slide holds pause the Animator for one second before the landing or rising state plays.
 * backToRun restores the upper collider and clicks. Any trigger contact is passed to hitObstacle.
 */
using UnityEngine;
using DG.Tweening;

public class AiurelAnimator : MonoBehaviour {
	public DesertRunner mainRef;


	public Animator aiurel;

	// Use this for initialization
	void Start () {
	
	}

	public void backToRun(){
		mainRef.upCol.SetActive (true);
		mainRef.downCol.SetActive (false);

		aiurel.Play ("aiurel_running", 0);
		mainRef.canClick = true;
	}

	public void delayJumpAnim(){
		aiurel.gameObject.GetComponent<Animator> ().enabled = false;
		Invoke ("afterJump", 1);
	}

	private void afterJump(){
		aiurel.gameObject.GetComponent<Animator> ().enabled = true;
		// Drops the character 1.3 units over 0.3 seconds while the landing state plays.
		aiurel.gameObject.transform.DOMove (new Vector3 (aiurel.gameObject.transform.position.x, aiurel.gameObject.transform.position.y - 1.3f, 0), 0.3f).SetEase (Ease.Linear);
		aiurel.Play ("aiurel_jumping_down", 0);
	}

	public void delaySlideAnim(){
		aiurel.gameObject.GetComponent<Animator> ().enabled = false;
		Invoke ("afterSlide", 1);
	}

	private void afterSlide(){
		aiurel.gameObject.GetComponent<Animator> ().enabled = true;
		aiurel.Play ("aiurel_pe_fund_up", 0);
	}

	void OnTriggerEnter2D(Collider2D other) {
		mainRef.hitObstacle (other.gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
