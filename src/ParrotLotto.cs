/*
 * Runs a five-round matching game. The top row holds five target cards, each showing one of 20
 * frames that fall into five blocks of four (0-3, 4-7, 8-11, 12-15, 16-19). Each round the current
 * target blinks and five bottom cards are filled, one matching it and four near-misses. Clicking
 * the match shows the full card and, after two delays, moves to the next round. A wrong click
 * costs a life. Difficulty 1 adds numbered circles, and then both frame and number must match.
 * After five correct rounds die(1) is called, and when lives run out die(0) is called.
 */
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;

using UnityEngine;

public class ParrotLotto : MainGameScript
{

    public Animator parrot;
    public GameObject effect;

    public GameObject[] fullCardUp = new GameObject[5];

    public GameObject[] halfCardUp = new GameObject[5];
    public GameObject[] halfCardDown = new GameObject[5];

    public GameObject[] numbersUpperUp = new GameObject[5];
    public GameObject[] circlesUpperUp = new GameObject[5];
    public GameObject[] numbersUpperDown = new GameObject[5];
    public GameObject[] circlesUpperDown = new GameObject[5];

    public GameObject[] numbersDown = new GameObject[5];
    public GameObject[] circlesDown = new GameObject[5];

    public LifeHUD lifeHUD;

    // Audio clips
    public AudioClip bg;
    private SoundManager sManager;

    public AudioClip goodFX;
    public AudioClip badFX;

    private SoundClip bgClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private bool canClick = true;
    private Randomizer upCardRand = new Randomizer(0, 19, false);
    private List<int> correctFrames = new List<int>();
    /// <summary>
    /// One effect position per round, picked with counter when a correct card is clicked.
    /// </summary>
    private Vector3[] effectPos = new Vector3[] { new Vector3(-0.9118168f, 0.14f, 0f), new Vector3(0.27f, -1.45f, 0f),
        new Vector3(2.26f, -2f, 0f), new Vector3(4.29f, -1.17f, 0f), new Vector3(5.12f, 0.41f, 0f)
    };
    private Randomizer numbersFrRand = new Randomizer(0, 9, false);
    private List<int> correctNumbers = new List<int>();
    private int upCardFrNr;
    /// <summary>
    /// Index of the current round into correctFrames, correctNumbers, effectPos and the top-row
    /// arrays; reloadGame advances it.
    /// </summary>
    private int counter;
    /// <summary>
    /// Wrong cards already clicked this round; doGame clears it. checkCard ignores these cards, so
    /// one wrong card costs at most one life.
    /// </summary>
    private List<GameObject> clickedAlready;
    private int rounds;
    private int numbersFr;

	void Start ()
	{
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

		for (int i = 0; i < 5; i++)
		{
			fullCardUp[i].SetActive(false);
			numbersUpperDown[i].SetActive(false);
			circlesUpperDown[i].SetActive(false);
			// The handler is attached to the card objects, so it stays with them when doGame
			// reorders the halfCardDown array.
			halfCardDown[i].AddComponent<MouseEventSystem>().MouseEvent += checkCard;

		}

		startGame();
}

	void startGame()
	{
		for (int i = 0; i < 5; i++)
		{
			// All five target frames are chosen once, before the first round; later rounds read
			// them back by counter.
			upCardFrNr = upCardRand.getRandom();
			correctFrames.Add(upCardFrNr);

			halfCardUp[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)upCardFrNr;
			// Turns off the outline on each target, so blink starts from a known off state.
			halfCardUp[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = false;

			if (DificultyLevel.SelectedDifficulty == 1)
			{
				// Numbers exist only on difficulty 1; on difficulty 0 correctNumbers stays empty
				// and is never read.
				numbersFr = numbersFrRand.getRandom();
				numbersUpperUp[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)numbersFr;
				correctNumbers.Add(numbersFr);
			}

		}

		doGame();
	}

	void doGame()
	{
		clickedAlready = new List<GameObject>();
		canClick = true;
		// Toggles the current target's outline every 0.4 seconds until checkCard cancels it on a
		// correct answer.
		InvokeRepeating("blink", 0, 0.4f);
		// The array is reordered before frames are set, so the slot given the correct frame, slot
		// 0, lands on an unpredictable card.
		ArrayUtils.randomize(ref halfCardDown);
		if (DificultyLevel.SelectedDifficulty == 1)
		{
			ArrayUtils.randomizeSameOrder(ref circlesDown);
		}

		if (DificultyLevel.SelectedDifficulty == 0)
		{
			doGameMiddle();
		}
		else
		{
			doGameBig();
		}

	}

	/// <summary>
	/// Slot 0 gets the correct frame, slot 1 another frame from the same block, and slot 2 the same
	/// place in the next block (four higher, or four lower for the last block). Slots 3 and 4 get
	/// frames outside the correct block, and never the slot-2 frame. For example, frame 5 gives
	/// slot 1 a frame from 4-7 other than 5, slot 2 frame 9, and slots 3 and 4 frames from 0-3 or
	/// from 8-19 other than 9.
	/// </summary>
	void doGameMiddle()
	{
		for (int i = 0; i < 5; i++)
		{
			numbersDown[i].SetActive(false);
			circlesDown[i].SetActive(false);
			numbersUpperUp[i].SetActive(false);
			circlesUpperUp[i].SetActive(false);
		}

		halfCardDown[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter];

		if (correctFrames[counter] < 4)
		{
			Randomizer rand1 = new Randomizer(0, 3);
			int fr1 = rand1.getRandom();

			// Redraws until the frame differs from the correct one, so slot 1 is never a second
			// correct card.
			while (fr1 == correctFrames[counter])
			{
				fr1 = rand1.getRandom();
			}

			halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr1;
			halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 4);

			Randomizer rand2 = new Randomizer(4, 19);
			int fr2 = 0;

			for (int i = 3; i < 5; i++)
			{
				fr2 = rand2.getRandom();
				if (fr2 != correctFrames[counter] + 4)
				{
					halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr2;
				}
				else
				{
					// Stepping i back retries the same slot when the draw hits the slot-2 frame.
					i--;
				}

			}

		}
		else if (correctFrames[counter] < 8 && correctFrames[counter] > 3)
		{
			Randomizer rand1 = new Randomizer(4, 7);
			int fr1 = rand1.getRandom();

			while (fr1 == correctFrames[counter])
			{
				fr1 = rand1.getRandom();
			}

			halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr1;
			halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 4);

			for (int i = 3; i < 5; i++)
			{
				// A coin flip picks whether the distractor comes from the blocks below or above
				// the correct block.
				Randomizer r = new Randomizer(0, 1);
				int frR = r.getRandom();
				if (frR == 0)
				{

					Randomizer rand2 = new Randomizer(0, 3);
					int fr2 = rand2.getRandom();

					halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr2;

				}
				else
				{
					Randomizer rand2 = new Randomizer(8, 19);
					int fr2 = rand2.getRandom();
					if (fr2 != correctFrames[counter] + 4)
					{
						halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr2;
					}
					else
					{
						i--;
					}
				}
			}

		}
		else if (correctFrames[counter] < 12 && correctFrames[counter] > 7)
		{
			Randomizer rand1 = new Randomizer(8, 11);
			int fr1 = rand1.getRandom();

			while (fr1 == correctFrames[counter])
			{
				fr1 = rand1.getRandom();
			}

			halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr1;
			halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 4);

			for (int i = 3; i < 5; i++)
			{
				Randomizer r = new Randomizer(0, 1);
				int frR = r.getRandom();
				if (frR == 0)
				{

					Randomizer rand2 = new Randomizer(0, 7);
					int fr2 = rand2.getRandom();

					halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr2;

				}
				else
				{
					Randomizer rand2 = new Randomizer(12, 19);
					int fr2 = rand2.getRandom();
					if (fr2 != correctFrames[counter] + 4)
					{
						halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr2;
					}
					else
					{
						i--;
					}
				}
			}

		}
		else if (correctFrames[counter] < 16 && correctFrames[counter] > 11)
		{
			Randomizer rand1 = new Randomizer(12, 15);
			int fr1 = rand1.getRandom();

			while (fr1 == correctFrames[counter])
			{
				fr1 = rand1.getRandom();
			}

			halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr1;
			halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 4);

			for (int i = 3; i < 5; i++)
			{
				Randomizer r = new Randomizer(0, 1);
				int frR = r.getRandom();
				if (frR == 0)
				{

					Randomizer rand2 = new Randomizer(0, 11);
					int fr2 = rand2.getRandom();

					halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr2;

				}
				else
				{
					Randomizer rand2 = new Randomizer(16, 19);
					int fr2 = rand2.getRandom();
					if (fr2 != correctFrames[counter] + 4)
					{
						halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr2;
					}
					else
					{
						i--;
					}
				}
			}

		}
		else
		{
			Randomizer rand1 = new Randomizer(16, 19);
			int fr1 = rand1.getRandom();

			while (fr1 == correctFrames[counter])
			{
				fr1 = rand1.getRandom();
			}

			halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(fr1);
			// The last block has no block after it, so slot 2 uses the frame four below instead.
			halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] - 4);

			Randomizer rand2 = new Randomizer(0, 15);
			int fr2 = 0;

			for (int i = 3; i < 5; i++)
			{
				fr2 = rand2.getRandom();
				if (fr2 != correctFrames[counter] - 4)
				{
					halfCardDown[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)fr2;
				}
				else
				{
					i--;
				}

			}

		}

	}

	/// <summary>
	/// Only slot 0 matches both frame and number. Slot 1 has the right frame with the number one
	/// off, slot 2 the frame four apart with the right number, slot 3 the next frame in the block
	/// with the right number, and slot 4 the frame eight apart with the number two off. checkCard
	/// pairs each card with the circle at the same index.
	/// </summary>
	void doGameBig()
	{
		for (int i = 0; i < 5; i++)
		{
			numbersDown[i].SetActive(false);
			circlesUpperUp[i].SetActive(false);
		}

		halfCardDown[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctFrames[counter];
		circlesDown[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter];

		halfCardDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter]);
		// The step goes down near the top so the number stays within 0-9; for example, 9 gives 8,
		// and 8 gives 9.
		if (correctNumbers[counter] > 8)
		{
			circlesDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctNumbers[counter] - 1);
		}
		else
		{
			circlesDown[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctNumbers[counter] + 1);
		}

		// For example, 9 gives 7 and 5 gives 7.
		if (correctNumbers[counter] > 7)
		{
			circlesDown[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctNumbers[counter] - 2);
		}
		else
		{
			circlesDown[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctNumbers[counter] + 2);
		}
		circlesDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter];

		if (correctFrames[counter] < 16)
		{
			halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 4);
		}
		else
		{
			halfCardDown[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] - 4);
		}

		circlesDown[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter];

		// Frames in the first three places of a block get the next frame; the last frame of a
		// block (3, 7, 11, 15 or 19) gets the one before, so slot 3 stays in the same block. For
		// example, 2 gives 3 and 19 gives 18.
		if (correctFrames[counter] < 3 || (correctFrames[counter] < 7 && correctFrames[counter] > 3) || (correctFrames[counter] < 11 && correctFrames[counter] > 7)
		    || (correctFrames[counter] < 15 && correctFrames[counter] > 11) || (correctFrames[counter] < 19 && correctFrames[counter] > 15))
		{
			halfCardDown[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter]+1);
		}
		else if (correctFrames[counter] == 3 || correctFrames[counter] == 7 || correctFrames[counter] == 11
		         || correctFrames[counter] == 15 || correctFrames[counter] == 19)
		{
			halfCardDown[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] - 1);
		}

		// Eight steps keep the frame within 0-19; for example, 14 gives 6 and 3 gives 11.
		if (correctFrames[counter] >= 12)
		{
			halfCardDown[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] - 8);
		}
		else
		{
			halfCardDown[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(correctFrames[counter] + 8);
		}

	}

	/// <summary>
	/// Switches the current target's outline on or off at each call from InvokeRepeating.
	/// </summary>
	void blink()
	{
		if (!halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled)
		{
			halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = true;
		}
		else
		{
			halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = false;
		}
	}

	void checkCard(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.UP && canClick && !clickedAlready.Contains(target))
		{

			// Used only on difficulty 1, to find the circle paired with the clicked card.
			int i = System.Array.IndexOf(halfCardDown, target);

			if (DificultyLevel.SelectedDifficulty == 0)
			{
				if (target.GetComponent<ObjectSequence>().CurrentChildIndex == (uint)correctFrames[counter])
				{
					Debug.Log("ok");
					canClick = false;
					// Stops the blink repeating, and the next line turns the outline off so the
					// finished target is not left lit.
					CancelInvoke();
					parrot.Play("good_papagal");
					sManager.Play(goodFXClip);
					halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = false;
					target.SetActive(false);
					var eff = Instantiate(effect);
					eff.transform.position = effectPos[counter];
					// The result is shown after a short pause, and it chains on to the next round.
					Invoke("showUp", 0.5f);
				}
				else
				{
					// Remembering the wrong card keeps the same card from costing a second life.
					clickedAlready.Add(target);
					parrot.Play("bad_papagal");
					// When this returns 0, clicks are locked and badEnd runs after the delay; no
					// sound is played in that case.
					if (lifeHUD.decreaseLifes() == 0)
					{
						canClick = false;
						Debug.Log("end game bad");
						Invoke("badEnd", 1.5f);
					}
					else
					{
						Debug.Log("bad hit");
						sManager.Play(badFXClip);
					}
				}
			}
			else
			{
				//first check the big number card
				if (target.GetComponent<ObjectSequence>().CurrentChildIndex == (uint)correctFrames[counter] && circlesDown[i].GetComponent<ObjectSequence>().CurrentChildIndex == (uint)correctNumbers[counter])
				{
					Debug.Log("ok");
					canClick = false;
					CancelInvoke();
					parrot.Play("good_papagal");
					sManager.Play(goodFXClip);
					halfCardUp[counter].GetComponent<ObjectSequence>().CurrentChild.GetComponent<_2dxFX_Outline>().enabled = false;
					target.SetActive(false);
					circlesDown[i].SetActive(false);
					var eff = Instantiate(effect);
					eff.transform.position = effectPos[counter];
					Invoke("showUp", 0.5f);
				}
				else
				{
					clickedAlready.Add(target);
					parrot.Play("bad_papagal");
					if (lifeHUD.decreaseLifes() == 0)
					{
						canClick = false;
						Debug.Log("end game bad");
						Invoke("badEnd", 1.0f);
					}
					else
					{
						Debug.Log("bad hit");
						sManager.Play(badFXClip);
					}
				}
			}

		}
	}

	void badEnd()
	{
		die(0);
	}

	void showUp()
	{
		// The full card's index is the target's block, that is the frame divided by four; for
		// example, frame 10 shows child 2.
		fullCardUp[counter].SetActive(true);
		if (correctFrames[counter] < 4)
		{
			fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
		}
		else if (correctFrames[counter] < 8 && correctFrames[counter] > 3)
		{
			fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 1;
		}
		else if (correctFrames[counter] < 12 && correctFrames[counter] > 7)
		{
			fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 2;
		}
		else if (correctFrames[counter] < 16 && correctFrames[counter] > 11)
		{
			fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 3;
		}
		else
		{
			fullCardUp[counter].GetComponent<ObjectSequence>().CurrentChildIndex = 4;
		}

		if (DificultyLevel.SelectedDifficulty == 1)
		{
			circlesUpperDown[counter].SetActive(true);
			circlesUpperDown[counter].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)correctNumbers[counter];
		}

		// Leaves the revealed card visible for a moment before the round advances.
		Invoke("reloadGame", 1.0f);

	}

	void reloadGame()
	{
		// After the fifth correct round the game ends instead of advancing, so counter never
		// passes 4.
		rounds++;
		if (rounds == 5)
		{
		    Debug.Log("END GAME GOOD");
			Invoke("theEnd", 1.0f);
		}
		else
		{
			counter++;
			for (int i = 0; i < 5; i++)
			{
				// Cards hidden by correct clicks this round are shown again before the next round
				// is filled.
				halfCardDown[i].SetActive(true);
			}
			if (DificultyLevel.SelectedDifficulty == 1)
			{
				for (int i = 0; i < 5; i++)
				{
					circlesDown[i].SetActive(true);
				}
			}
			doGame();
		}
	}

	void theEnd()
	{
		die(1);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
