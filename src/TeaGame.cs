using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Sound;
using EduUtils.Events;
using System;
using EduUtils.Interface;

public class TeaGame : MainGameScript
{
	public GameObject[] cans = new GameObject[4];
	public GameObject[] caps = new GameObject[4]; // 03.09.2020 to rotate them (open their caps)
	public GameObject[] teaBags = new GameObject[4];
	public LineRenderer[] linePoints = new LineRenderer[4];
	private bool[] isOpen = new bool[4];
	public GameObject steam;

	public LifeHUD lifeHUD;

	private bool canClick = true;
	private int openedCapNr, counter;

	public AudioClip bg, goodFX, badFX;
	SoundManager sManager;
	SoundClip goodFXClip, badFXClip, bgClip;
	




	// Use this for initialization
	void Start()
	{
		#if !UNITY_EDITOR
		SoundManager.reset();
		#endif
		sManager = SoundManager.getInstance();
		bgClip = sManager.addSound(bg, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");

		// 25.09.2020 Fade the bg...
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

		// start BACKGROUND SOUND for this game in loop
		sManager.Play(bgClip).loop = true;

		for (int i = 0; i < teaBags.Length; i++)
		{
			teaBags[i].AddComponent<MouseEventSystem>().MouseEvent += checkTheBag;
		}
		doGame();
	}

	private void doGame()
	{
		Randomizer rand = new Randomizer(0, 6);
		for (int i = 0; i < 4; i++)
		{
			int open = rand.getRandom();
			cans[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)open; //change each chan with a differnt frame
			caps[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)open; //again for the upper tea can (cap)
			teaBags[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)open; // for the tea bag frame
		}

		InvokeRepeating("openCap", 0, 3);
	}

	private void openCap()
	{
		// 25.09.2020 just get a random number of 0-3 where to drag the bag
		Randomizer rand = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 3);
		

		openedCapNr = rand.getRandom();

		// 03.09.2020 make the animation for open caps with DOTWEEn plugin
		// rotate the appropiate cap open
		caps[openedCapNr].transform.DORotate(new Vector3(0, 0, -90), 0.2f).SetEase(Ease.Linear);

  		isOpen[openedCapNr] = true;
		Invoke("closeCap", 2);
	}

	private void closeCap()
	{
		caps[openedCapNr].transform.DORotate(new Vector3(0, 0, 0), 0.2f).SetEase(Ease.Linear);
		isOpen[openedCapNr] = false;
	}


	//--------------------------- DRAGGING A TEA BAG -----------------------------

	private void checkTheBag(GameObject target, MouseEventType type)
	{

		if (type == MouseEventType.DOWN && canClick)
		{
			int index = Array.IndexOf(teaBags, target);
			if (isOpen[index])
			{
				canClick = false;
				// univeral good sfx
				sManager.Play(goodFXClip);
				// the tea bag falls
				target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y - 6.4f, 0), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
				{
					disappear(target, index);
				});
				CancelInvoke();

			}
			else
			{
				if (lifeHUD.decreaseLifes() == 0)
				{
					Debug.Log("end game bad");
					die(0);
				}
				else
				{
					Debug.Log("bad hit");
					// bad hit univeral fx
					sManager.Play(badFXClip);
				}
			}
		}
	}


	private void disappear(GameObject targetTea, int index)
	{
		// 25.09.2020 use smoking.png
		GameObject trace = Instantiate(steam);
		// 03.09.2020 position of prefab
		trace.transform.position = new Vector3(targetTea.transform.position.x, targetTea.transform.position.y - 1.5f, 0);
		
		targetTea.SetActive(false);
		targetTea.transform.position = new Vector3(targetTea.transform.position.x, 7.2f, 0);
		// 03.09.2020 made target tea disappear and change its frames' order
		Randomizer rand = new Randomizer(0, 7);
		int random = rand.getRandom();
		// changing tea bags order
		targetTea.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)random;

		isOpen = new bool[4];

		// close the cap
		caps[index].transform.DORotate(new Vector3(0, 0, 0), 0.2f).SetEase(Ease.Linear).SetDelay(.2f).OnComplete(() =>
		{
			hideTheCan(targetTea, index);
		});
	}

	private void hideTheCan(GameObject targetTea, int index)
	{
		counter++;
		if (counter == 15)
		{
			Debug.Log("END GAME GOOD");
			Invoke("goodEnd", 0.4f);
		}
		else
		{
			cans[index].transform.DOMove(new Vector3(cans[index].transform.position.x, -7.51f, 0), 0.2f).SetEase(Ease.Linear).SetDelay(.4f).OnComplete(() =>
			{
				// childrens are not affected by the moving
				goBack(targetTea, index);
			});
			caps[index].transform.DOMove(new Vector3(caps[index].transform.position.x, -6.41f, 0), 0.2f).SetEase(Ease.Linear).SetDelay(.4f);


		}

	}

	private void goodEnd()
	{
		die(1);
	}

	private void goBack(GameObject targetTea, int index)
	{
		Randomizer rand = new Randomizer(0, 6);
		int random = rand.getRandom();
		cans[index].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)random;
		caps[index].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)random;

		cans[index].transform.DOMove(new Vector3(cans[index].transform.position.x, -3.98f, 0), 0.2f).SetEase(Ease.Linear).SetDelay(.4f).OnComplete(click);
		caps[index].transform.DOMove(new Vector3(caps[index].transform.position.x, -2.88f, 0), 0.2f).SetEase(Ease.Linear).SetDelay(.4f);

		// childrens are not affected by the moving



		targetTea.SetActive(true);
		targetTea.transform.DOMove(new Vector3(targetTea.transform.position.x, 4.88f, 0), 0.2f).SetEase(Ease.Linear).SetDelay(.4f);



	}

	private void click()
	{
		canClick = true;
		InvokeRepeating("openCap", 0, 3);
	}

	// Update is called once per frame
	void Update()
	{
		for (int j = 0; j < 4; j++)
		{
			linePoints[j].SetPosition(1, teaBags[j].transform.position);
		}
	}
}
