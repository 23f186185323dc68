using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Common;
using EduUtils.Sound;
using EduUtils.Interface;
using DG.Tweening;

public class FeatherFall : MainGameScript
{

	public GameObject aiurel;
	public Animator animator;
	public GameObject[] arrows = new GameObject[2];
	public GameObject[] numbers = new GameObject[3];
	public GameObject featherPrefab, effectPrefab;
	public GameObject[] mainSmallFeathers = new GameObject[3];
	public GameObject[] smallFeathers0 = new GameObject[9];
	public GameObject[] smallFeathers1 = new GameObject[9];
	public GameObject[] smallFeathers2 = new GameObject[9];
	private bool canClick = true, goingLeft, goingRight, isDead;
	public LifeHUD lifeHUD;

	private Randomizer posXrand = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(-817, +524), askFrameRand = new Randomizer(0, 5);
	private int posX, askFrameNr, countGr0, countGr1, countGr2;
	private List<int> frames = new List<int>(), numberFrames = new List<int>();
	private List<GameObject[]> allSmallFeathers = new List<GameObject[]>();
	private List<int> featherPrefabFrames = new List<int>();
	private bool done0, done1, done2;

	public AudioClip bg, goodFX, goodEndFX, badFX;
	SoundManager sManager;
	SoundClip goodFXClip, goodEndFXClip, badFXClip, bgClip;

	// Use this for initialization
	void Start () {
		#if !UNITY_EDITOR
		SoundManager.reset();
		#endif
		sManager = SoundManager.getInstance();
		bgClip = sManager.addSound(bg, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFX, "SFX");
		goodEndFXClip = sManager.addSound(goodEndFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

		// 25.09.2020 Fade the bg...
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

		// start BACKGROUND SOUND for this game in loop
		sManager.Play(bgClip).loop = true;

		// 18.01.2021 hide all the useless arrow because we don't need them anymore in this game
		for(int j = 0; j < 2; j++ )
        {
			arrows[j].SetActive(false);
        }

		// 28.09.2020 start the animation for aiurel
		animator.Play("idle_aiurel", 0);

		if (DificultyLevel.SelectedDifficulty == 0)
		{
			Randomizer numFrRandom = new Randomizer(0, 4);

			for (int i = 0; i < 3; ++i)
			{
				int numFrNr = numFrRandom.getRandom();
				numberFrames.Add(numFrNr);
			}

		}
		else
		{
			Randomizer numFrRandom = new Randomizer(0, 8);

			for (int i = 0; i < 3; ++i)
			{
				int numFrNr = numFrRandom.getRandom();
				numberFrames.Add(numFrNr);
			}
		}

		for (int i = 0; i < 3; i++)
		{
			askFrameNr = askFrameRand.getRandom();
			frames.Add(askFrameNr);
			featherPrefabFrames.Add(askFrameNr);
		}

		//spawn some new feather with random frame, to fool the player, as well
		askFrameNr = askFrameRand.getRandom();
		featherPrefabFrames.Add(askFrameNr);

		ArrayUtils.printList(featherPrefabFrames);
		// add the three small feather structures
		allSmallFeathers.Add(smallFeathers0);
		allSmallFeathers.Add(smallFeathers1);
		allSmallFeathers.Add(smallFeathers2);

		doGame();

	}

	private void doGame()
	{

		for (int i = 0; i < 3; i++)
		{
			// apply numbers frame for 4 or 9 feathers
			numbers[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)numberFrames[i];
			mainSmallFeathers[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frames[i];
			for (int j = 0; j < allSmallFeathers[i].Length; j++)
			{
				allSmallFeathers[i][j].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frames[i];
				allSmallFeathers[i][j].SetActive(false);
			}
		}

		InvokeRepeating("sendFeather", 0, 2);
	}


	private void sendFeather()
	{
		// RANDOMLY GENERATED X BETWEEN LIMITS
		GameObject feather = Instantiate(featherPrefab);
		posX = posXrand.getRandom();
		feather.transform.position = new Vector3(posX / 100.0f, +5.8f, 0);
		Randomizer featherPrefabRand = new Randomizer(0, 3);
		int featherPrefabIndex = featherPrefabRand.getRandom();
		feather.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)featherPrefabFrames[featherPrefabIndex];
		feather.transform.DOMove(new Vector3(feather.transform.position.x, -5.8f, 0), 4.0f).SetEase(Ease.Linear).OnComplete(() =>
		{
			destroyFeather(feather);
		});
		feather.transform.DOPunchRotation(new Vector3(0, 0, 10), 2.0f, 1, .3f).SetEase(Ease.Linear).SetLoops(7); 

	}

	private void destroyFeather(GameObject feather)
	{
		Destroy(feather);
	}

	public void hitSomething(GameObject other)
	{
		// Get the index sequence number and compare it
		Debug.Log(other.GetComponent<ObjectSequence>().CurrentChildIndex);

		if (other.GetComponent<ObjectSequence>().CurrentChildIndex == frames[0] && countGr0 < numberFrames[0] + 1)
		{
			smallFeathers0[countGr0].SetActive(true);
			// 25.09.2020 good fx
			sManager.Play(goodFXClip);
			// 28.09.2020 aiurel nods
			animator.Play("down_aiurel", 0);
			countGr0++;

			// DONE
			if (countGr0 == numberFrames[0] + 1)
			{
				Debug.Log("DONE gr 0");
				done0 = true;
			}
		}
		else if (other.GetComponent<ObjectSequence>().CurrentChildIndex == frames[1] && countGr1 < numberFrames[1] + 1)
		{
			smallFeathers1[countGr1].SetActive(true);
			// good fx
			sManager.Play(goodFXClip);
			// 28.09.2020 aiurel nods
			animator.Play("down_aiurel", 0);

			countGr1++;

			// DONE
			if (countGr1 == numberFrames[1] + 1)
			{
				Debug.Log("DONE gr 1");
				done1 = true;
			}
		}
		else if (other.GetComponent<ObjectSequence>().CurrentChildIndex == frames[2] && countGr2 < numberFrames[2] + 1)
		{
			smallFeathers2[countGr2].SetActive(true);
			// good fx
			sManager.Play(goodFXClip);
			// 28.09.2020 aiurel nods
			animator.Play("down_aiurel", 0);

			countGr2++;

			// DONE
			if (countGr2 == numberFrames[2] + 1)
			{
				Debug.Log("DONE gr 2");
				done2 = true;
			}
		}
		else
		{
			// BAD
			Debug.Log("BAD FEATHER");
			// 28.09.2020 aiurel sad
			animator.Play("sad_aiurel", 0);

			// lifes decrement
			if (lifeHUD.decreaseLifes() == 0)
			{
				Debug.Log("end game bad");

				// end bad fx
				sManager.Play(badFXClip);
				isDead = true;
				canClick = false;
				Invoke("badEnd", 1.0f);
			}
			else
				{
					Debug.Log("bad hit");
					// bad hit univeral fx
					sManager.Play(badFXClip);
				}
		}

		GameObject trace = Instantiate(effectPrefab);
		trace.transform.position = other.transform.position;
		Destroy(other);
	}

	private void badEnd()
	{
		die(0);
	}

	// each time you click an arrow AIUREL will move towards that direction
	private void moveLeftOrRight(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && canClick)
		{
			if (target.name == "left_arrow")
				goingLeft = true;
			else
				goingRight = true;
		}

		if (type == MouseEventType.UP && canClick)
		{
			if (target.name == "left_arrow")
				goingLeft = false;
			else
				goingRight = false;
		}

	}

	private void endGame()
	{
		canClick = false;
		CancelInvoke();
		// DISABLE COLLIDER (TRIGGER) TO STOP SETTING OFF SOME MORE SOUNDS WHEN THE GAME IS OVER
		aiurel.GetComponent<BoxCollider2D>().enabled = false;
		Debug.Log("END GAME GOOD");
		// playsound only once at the end
		sManager.Play(goodEndFXClip);
		Invoke("theEnd", 1.0f);
	}

	private void theEnd()
	{
		die(1);
	}

	// Update is called once per frame
	void Update ()
	{

		if(!isDead)
		{
		// keyboard as long as the limits are clear to start with, so for example AIUREL can stay at beginning from the limits of the collider
		if ((Input.GetKey(KeyCode.LeftArrow) && aiurel.transform.position.x > -8.09f) || (goingLeft && aiurel.transform.position.x > -8.09f))
		{
			aiurel.transform.position = new Vector3(aiurel.transform.position.x - 0.07f, aiurel.transform.position.y);
		}
		else if ((Input.GetKey(KeyCode.RightArrow) && aiurel.transform.position.x < 5.27f) || (goingRight && aiurel.transform.position.x < 5.27f))
		{
			aiurel.transform.position = new Vector3(aiurel.transform.position.x + 0.07f, aiurel.transform.position.y);
		}

		// GAME FINISHED
		if (done0 && done1 && done2)
		{
			isDead = true;
			endGame();
		}
		}

	}
}
