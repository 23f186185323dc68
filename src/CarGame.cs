/*
 * Runs a lane-dodging round: Start gives each obstacle a random child, sends those showing a car
 * down the road, and scrolls toMove to y -147.8 over 30 seconds, with that tween ending in
 * endGameGood. Update follows the scroll on the progress bar and moves the taxi one lane per key
 * or arrow press, keeping canClick locked until the tilt tween calls backTheRotate. A reported
 * collision sets isDead and leads to die(0) after the crash sound; reaching the end instead clears
 * the road, drives the taxi off and calls die(1).
 */
using EduUtils.Events;
using EduUtils.Interface;
using UnityEngine.SceneManagement;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.Sound;
using UnityEngine;
using DG.Tweening;

public class CarGame : MainGameScript
{
	public GameObject[] obstacles = new GameObject[26];
	public GameObject[] arrows = new GameObject[2];

	public GameObject toMove;
	public GameObject bangEffect;
	public Transform bar;
	public GameObject taxi;
	public AudioClip bg;
	public AudioClip goodEndFX;
	public AudioClip badFX;
	public AudioClip wheelFX;

	private bool goingLeft;
	private bool goingRight;
	private bool canClick = true;
	private bool isDead;

	/// <summary>
	/// Lane x positions; posNr indexes them, so it stays within 0..3 and starts on the second lane.
	/// </summary>
	private float[] taxiPosX = new float[4] {-5.15f, -1.4f, 2.38f, 6.12f};
	private int posNr = 1;
	private float progressBarInitialY;

	private SoundManager sManager;
	private SoundClip goodEndFXClip;
	private SoundClip badFXClip;
	private SoundClip wheelFXClip;
	private SoundClip bgClip;

	// Use this for initialization
	void Start()
	{
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodEndFXClip = sManager.addSound(goodEndFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        wheelFXClip = sManager.addSound(wheelFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

		progressBarInitialY = bar.localPosition.y;

		for (int i = 0; i < 2; ++i)
		{
			arrows[i].SetActive(false);
		}

		for (int i = 0; i < obstacles.Length; ++i)
		{
			Randomizer carRand = new Randomizer(3, 7, false);
			int type = carRand.getRandom(false);
			obstacles[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)type;
			// Only obstacles whose chosen child has "car" in its name get the 60-unit, 35-second
			// downward tween.
			if (obstacles[i].GetComponent<ObjectSequence>().CurrentChild.name.Contains("car"))
			{
				obstacles[i].transform.DOMove(new Vector3(obstacles[i].transform.position.x, obstacles[i].transform.position.y - 60.0f, 0.0f), 35.0f).SetEase(Ease.Linear);
			}
		}

		toMove.transform.DOMove(new Vector3(toMove.transform.position.x, -147.8f, 0.0f), 30.0f).SetEase(Ease.Linear).OnComplete(endGameGood);
		
	}
	/// <summary>
	/// Turns press and release of the on-screen arrows into the goingLeft and goingRight flags that
	/// Update reads. A target named "left" steers left and any other target steers right. Nothing
	/// changes while canClick is false.
	/// </summary>
	void moveLeftOrRight(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN)
		{
			if (canClick)
			{
				
				if (target.name == "left")
				{
					goingLeft = true;
				}
				else
				{
					goingRight = true;
				}
			}
		}

		if (type == MouseEventType.UP)
		{
			if (canClick)
			{
				
				if (target.name == "left")
				{
					goingLeft = false;
				}
				else
				{
					goingRight = false;
				}
			}
		}
	}

	public void hitSomething(GameObject other)
	{
		// Lane arrow objects share this path and are not obstacles; after a crash the taxi
		// neither steers nor hits again.
		if (other.name == "left" || other.name == "right" || isDead)
			return;
		isDead = true;
        
		GameObject curBang = Instantiate(bangEffect);
		curBang.transform.position = new Vector3(taxi.transform.position.x, taxi.transform.position.y + 3.6f, 0.0f);
		other.GetComponent<BoxCollider2D>().enabled = false;
		other.SetActive(false);
        Debug.Log("end game bad");
        sManager.Play(badFXClip);
        // die(0) is delayed by the crash sound's length, so the sound plays out before it runs.
        Invoke("doDie", badFXClip.Length);


	}

    private void doDie()
    {
        die(0);
    }

	void endGameGood()
	{
		// A crash already ends the game as lost.
		if (isDead)
			return;
		for (int i = 0; i < obstacles.Length; ++i)
		{
			Destroy(obstacles[i]);
		}
		// Locking input and switching off the taxi's collider keeps the exit drive from steering
		// or crashing.
		canClick = false;
		taxi.GetComponent<BoxCollider2D>().enabled = false;
		taxi.transform.DOMove(new Vector3(taxi.transform.position.x, taxi.transform.position.y + 12.0f, 0.0f), 2.0f).SetEase(Ease.Linear);
        sManager.Play(goodEndFXClip);
		// This fires after the 2-second drive above has finished.
		Invoke("theEnd", 2.5f);
	}

	private void theEnd()
	{
        Debug.Log("END GAME GOOD");
        die(1);
	}

	void backTheRotate()
	{
		taxi.transform.DORotate(new Vector3(0.0f, 0.0f, 0.0f), 0.1f, RotateMode.Fast).SetEase(Ease.Linear);
		canClick = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (!isDead)
		{
			// toMove's y divided by -147 gives the fraction travelled, so y -73.5 gives 0.5. The
			// bar then runs from progressBarInitialY at fraction 0 to 0 at fraction 1; with an
			// initial y of -4 it sits at -2 halfway.
			float barPercentage = toMove.transform.position.y * 100.0f / -147.0f / 100.0f; 
			float scaledValue = (progressBarInitialY) + (((-1.0f) * progressBarInitialY) * barPercentage);
			bar.localPosition = new Vector3(bar.localPosition.x, scaledValue, 0.0f);

			// Left wins when both directions are requested. GetKeyDown fires once per key press
			// and goingLeft is cleared after the step, so each press moves the taxi one lane at
			// most.
			if ((Input.GetKeyDown(KeyCode.LeftArrow) && posNr > 0 && canClick) || (goingLeft && posNr > 0 && canClick))
			{
				sManager.Play(wheelFXClip);
                canClick = false;
                taxi.transform.DOMove(new Vector3(taxiPosX[posNr - 1], taxi.transform.position.y, 0.0f), 0.4f);
                posNr--;

                // canClick stays false until this 15-degree tilt completes and calls
                // backTheRotate.
                taxi.transform.DORotate(new Vector3(0.0f, 0.0f, 15.0f), 0.2f, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(backTheRotate);

                goingLeft = false;


			}
			else if ((Input.GetKeyDown(KeyCode.RightArrow) && posNr < 3 && canClick) || (goingRight && posNr < 3 && canClick))
			{
				sManager.Play(wheelFXClip);

                    canClick = false;
                    taxi.transform.DOMove(new Vector3(taxiPosX[posNr + 1], taxi.transform.position.y, 0.0f), 0.4f);
                    posNr++;

                    taxi.transform.DORotate(new Vector3(0.0f, 0.0f, -15.0f), 0.2f, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(backTheRotate);

                    goingRight = false;
			}

			if (toMove.transform.position.y < -147.8f)
			{
				isDead = true;
				canClick = false;
				endGameGood();
			}
		}
	}
}
