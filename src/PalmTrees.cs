/*
 * Runs a five-round counting game where each round picks a column and a tree count. It plays the
 * clip for that column and then the clip for that count, and the player plants that many trees in
 * that column and presses its check button. Start registers sounds and handlers and hides every
 * tree, counter and check button, then doGame starts the round. Flags gate each stage: canClick
 * opens only after both clips finish, canClickOnPlace only while the palm button is selected, and
 * canClickOnCheck after a planting click. A wrong column or wrong count costs a life through
 * lifeHUD, and five correct checks or zero lives end the game via die.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class PalmTrees : MainGameScript
{
	public GameObject soundReplayBtn, palmTreeBtn;
	public GameObject dustEffect;
    public LifeHUD lifeHUD;

    public AudioClip bg, goodFX, clickFX, badFX;

    /// <summary>
    /// canClick opens once both round clips have finished; canClickOnPlace follows the palm
    /// button's selection; canClickOnCheck is set by a planting click and cleared by each check
    /// press.
    /// </summary>
    private bool canClick, canClickOnPlace, isSelected, canClickOnCheck;
    /// <summary>
    /// colNr and treeNr are zero-based, as the +1 in the round log shows, so a target of three
    /// trees means treeNr 2; rounds counts correct checks and ends the game at 5.
    /// </summary>
    private int colNr, treeNr, rounds;
    /// <summary>
    /// Filled in Start so allCol[i][j] is slot j of column i and allTree[i][j] is the tree that
    /// slot shows; both use the same i and j.
    /// </summary>
    private List<GameObject[]> allCol = new List<GameObject[]>();
    private List<GameObject[]> allTree = new List<GameObject[]>();

	/// <summary>
	/// One counter and one check button per column, indexed like allCol.
	/// </summary>
	public GameObject[] numbers = new GameObject[5];
	public GameObject[] checkBtns = new GameObject[5];
	public GameObject[] col0 = new GameObject[5];
    public GameObject[] col1 = new GameObject[5];
    public GameObject[] col2 = new GameObject[5];
    public GameObject[] col3 = new GameObject[5];
    public GameObject[] col4 = new GameObject[5];

    public GameObject[] treeCol0 = new GameObject[5];
	public GameObject[] treeCol1 = new GameObject[5];
	public GameObject[] treeCol2 = new GameObject[5];
	public GameObject[] treeCol3 = new GameObject[5];
	public GameObject[] treeCol4 = new GameObject[5];

	public AudioClip[] firstSound = new AudioClip[5];
	public AudioClip[] secondSound = new AudioClip[5];

	/// <summary>
	/// Kept for the whole game, whereas the tree-count Randomizer in doGame is made anew each
	/// round.
	/// </summary>
	private Randomizer colRand = new Randomizer(0, 4);
	/// <summary>
	/// Per-column count of planted trees, kept in step with the placedTrees lists below; neither is
	/// cleared between rounds.
	/// </summary>
	private int placedTreesCol0, placedTreesCol1, placedTreesCol2, placedTreesCol3, placedTreesCol4;

	private List<GameObject> placedTrees0 = new List<GameObject>();
	private List<GameObject> placedTrees1 = new List<GameObject>();
	private List<GameObject> placedTrees2 = new List<GameObject>();
	private List<GameObject> placedTrees3 = new List<GameObject>();
	private List<GameObject> placedTrees4 = new List<GameObject>();
	/// <summary>
	/// Slots clicked in a wrong column this round; each costs a life once and is then ignored.
	/// doGame replaces the list each round.
	/// </summary>
	private List<GameObject> clickedAlready = new List<GameObject>();

	SoundManager sManager;

	SoundClip goodFXClip, badFXClip, clickFXClip, bgClip;
	AudibleSound curSound0, curSound1;
	/// <summary>
	/// allFirst is indexed by column and allSecond by tree count, registered in matching order from
	/// firstSound and secondSound in Start.
	/// </summary>
	SoundClip[] allFirst = new SoundClip[5];
	SoundClip[] allSecond = new SoundClip[5];

	void Start ()
	{
        SoundManager.reset();
		sManager = SoundManager.getInstance();
		bgClip = sManager.addSound(bg, "BACKGROUND");
		goodFXClip = sManager.addSound (goodFX, "SFX");
		badFXClip = sManager.addSound (badFX, "SFX");
		clickFXClip = sManager.addSound (clickFX, "SFX");

		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		// The returned playback is set to loop so the background keeps playing for the whole game.
		sManager.Play (bgClip).loop = true;

		// Requires firstSound and secondSound to hold five clips each, one per column and one per
		// count.
		for (int i = 0; i < 5; i++) {
			allFirst [i] = sManager.addSound (firstSound [i], "VOICE");
			allSecond [i] = sManager.addSound (secondSound [i], "VOICE");
		}

		allCol.Add (col0);
		allCol.Add (col1);
		allCol.Add (col2);
		allCol.Add (col3);
		allCol.Add (col4);

		allTree.Add (treeCol0);
		allTree.Add (treeCol1);
		allTree.Add (treeCol2);
		allTree.Add (treeCol3);
		allTree.Add (treeCol4);

		for (int i = 0; i < 5; i++) {
			// All five check buttons share one handler, which finds its column from the button's
			// position in checkBtns.
			checkBtns [i].AddComponent<MouseEventSystem> ().MouseEvent += check;
			checkBtns [i].SetActive (false);
			numbers [i].SetActive (false);

			for (int j = 0; j < 5; j++) {
				allCol [i][j].AddComponent<MouseEventSystem> ().MouseEvent += treePlace;
				// Trees start at zero scale and inactive so grow can tween them up from nothing.
				allTree [i] [j].transform.localScale = new Vector3 (0, 0, 0);
				allTree [i] [j].SetActive (false);
			}
		}

		//reload btns
		soundReplayBtn.AddComponent<MouseEventSystem> ().MouseEvent += reloadSound;

		////choose tree btns
		palmTreeBtn.AddComponent<MouseEventSystem> ().MouseEvent += selectTree;

        doGame();
	}

	/// <summary>
	/// Starts a round: clears the palm button highlight, draws the column and count, resets the
	/// wrong-click memory and plays the two round clips, which in turn reopen canClick.
	/// </summary>
	private void doGame(){
        palmTreeBtn.GetComponent<_2dxFX_Outline>().enabled = false;
            colNr = colRand.getRandom();
			Randomizer treeRand = new Randomizer (0, 4);
			treeNr = treeRand.getRandom ();
			Debug.Log("coloana: "+(colNr+1)+"; nr copaci: "+(treeNr+1));

			clickedAlready = new List<GameObject> ();

		playSound ();
	}

	/// <summary>
	/// Replays the round clips on demand; canClick stays closed until click runs after the second
	/// clip, so presses during playback do nothing.
	/// </summary>
	private void reloadSound(GameObject targetGameObject, MouseEventType type){
		if (type == MouseEventType.DOWN) {
			if (canClick) {
				sManager.StopAll ();
				canClick = false;
				Invoke ("playSecond", sManager.Play (allFirst [colNr]).Sound.Length);
			}
		}
	}

	private void playSound(){
		sManager.StopAll ();
		// Schedules the count clip to start when the column clip ends, using that clip's length as
		// the delay.
		Invoke ("playSecond", sManager.Play (allFirst [colNr]).Sound.Length);
	}

	private void playSecond(){
		sManager.StopAll ();
		// Same chaining: click reopens input only after the count clip ends.
		Invoke ("click", sManager.Play (allSecond [treeNr]).Sound.Length);
	}

	private void click(){
		canClick = true;
	}

	/// <summary>
	/// Compares the column's counter with treeNr. canClickOnCheck is cleared first, so after a
	/// wrong answer another planting click is needed before the next check press counts.
	/// </summary>
	private void check(GameObject target, MouseEventType type){
		if (type == MouseEventType.DOWN) {
			if (canClickOnCheck) {
				int i = System.Array.IndexOf(checkBtns, target);

				canClickOnCheck = false;

				// The counter shows count minus one, the same zero-based form as treeNr: three
				// planted trees show index 2 and match treeNr 2.
				if (numbers [i].GetComponent<ObjectSequence> ().CurrentChildIndex == treeNr) {
					Debug.Log ("ok");
					sManager.Play (goodFXClip);
					// On success, input closes until the next round's clips finish, and this
					// column's slots lose their handler so they no longer respond in later rounds.
					palmTreeBtn.GetComponent<_2dxFX_Outline> ().enabled = false;
					target.SetActive (false);
					canClick = false;
					canClickOnPlace = false;

					for (int j = 0; j < allCol [i].Length; j++) {
						allCol [i] [j].GetComponent<MouseEventSystem> ().MouseEvent -= treePlace;
					}

					// The 1.5-second delay leaves time for the good sound before the next round
					// begins.
					Invoke ("reloadGame", 1.5f);
				}else{
					// decreaseLifes returns the lives left; reaching zero ends the game with
					// die(0).
					if (lifeHUD.decreaseLifes () == 0) {
						Debug.Log ("end game bad");
						die (0);
					}else{
						Debug.Log ("bad hit");
						sManager.Play (badFXClip);
					}
				}
			}
		}
	}



	/// <summary>
	/// Counts a correct round; the fifth ends the game with die(1). Otherwise it clears the round
	/// state and starts the next round, and doGame overwrites colNr and treeNr straight away.
	/// </summary>
	private void reloadGame(){
		rounds++;
		if (rounds == 5) {
			Debug.Log ("END GAME GOOD");
			die (1);
		}else{
			colNr = 0;
			treeNr = 0;
			// Reopened here for the new round; planted counts and placedTrees lists are left as
			// they are.
			canClickOnCheck = true;
			// Clearing isSelected makes the first palm press of the new round select rather than
			// deselect, matching the outline doGame turns off.
			isSelected = false;

			doGame ();
		}
	}

	/// <summary>
	/// Toggles planting mode: each press while canClick flips isSelected, the palm button's outline
	/// and canClickOnPlace together.
	/// </summary>
	private void selectTree(GameObject target, MouseEventType type){
		if (type == MouseEventType.DOWN) {
			if (canClick) {
				if (!isSelected) {
					isSelected = true;
					target.GetComponent<_2dxFX_Outline> ().enabled = true;
					canClickOnPlace = true;
				} else {
					isSelected = false;
					target.GetComponent<_2dxFX_Outline> ().enabled = false;
					canClickOnPlace = false;
				}
			}
		}
	}

	/// <summary>
	/// Handles a slot click. A slot in the round's column toggles its tree: an empty slot plants
	/// and grows it, and a planted one shrinks it away. A slot in any other column is remembered in
	/// clickedAlready and costs one life. Any accepted click sets canClickOnCheck.
	/// </summary>
	private void treePlace(GameObject target, MouseEventType type){
		if (type == MouseEventType.DOWN) {
                if (canClickOnPlace && (!clickedAlready.Contains(target)))
                {
                    int index = 0;

                    sManager.Play(clickFXClip);

                    

                    GameObject curTree;

                    // Each branch needs both the name fragment for its column and colNr pointing
                    // at that column; the five branches differ only in their arrays, lists and
                    // counter.
                    if (target.name.Contains("roz") && colNr == 0)
                    {
                        // The slot's position within its column picks the tree and its grow size.
                        index = System.Array.IndexOf(col0, target);
                        curTree = treeCol0[index];

                        if (!placedTrees0.Contains(target))
                        {
                            treeCol0[index].SetActive(true);
                            numbers[0].SetActive(true);
                            checkBtns[0].SetActive(true);

                            // The counter index is set before the increment, so the first tree
                            // shows index 0 with a count of 1, and five trees leave index 4.
                            if (placedTreesCol0 < 5)
                            {
                                numbers[0].GetComponent<ObjectSequence>().CurrentChildIndex =(uint)placedTreesCol0;
                                placedTreesCol0++;

                                placedTrees0.Add(target);
                                grow(index, curTree);
                            }
                        }
                        else
                        {
                            // Removal decrements first and then shows count minus one: removing
                            // one of three trees leaves count 2 and index 1, and removing the last
                            // hides the counter and its check button.
                            placedTreesCol0--;
                            if (placedTreesCol0 < 1)
                            {
                                numbers[0].SetActive(false);
                                checkBtns[0].SetActive(false);
                            }
                            else
                            {
                                numbers[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol0 - 1);
                            }

                            placedTrees0.Remove(target);
                            // The removed tree is only shrunk to zero scale, not deactivated, so
                            // grow can scale it back up if the slot is planted again.
                            treeCol0[index].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                        }
                    }
                    else if (target.name.Contains("verde") && colNr == 1)
                    {
                        index = System.Array.IndexOf(col1, target);
                        curTree = treeCol1[index];

                        if (!placedTrees1.Contains(target))
                        {
                            treeCol1[index].SetActive(true);
                            numbers[1].SetActive(true);
                            checkBtns[1].SetActive(true);

                            if (placedTreesCol1 < 5)
                            {
                                numbers[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)placedTreesCol1;
                                placedTreesCol1++;

                                placedTrees1.Add(target);
                                grow(index, curTree);
                            }
                        }
                        else
                        {
                            placedTreesCol1--;
                            if (placedTreesCol1 < 1)
                            {
                                numbers[1].SetActive(false);
                                checkBtns[1].SetActive(false);
                            }
                            else
                            {
                                numbers[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol1 - 1);
                            }

                            placedTrees1.Remove(target);
                            treeCol1[index].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                        }
                    }
                    else if (target.name.Contains("orange") && colNr == 2)
                    {
                        index = System.Array.IndexOf(col2, target);
                        curTree = treeCol2[index];

                        if (!placedTrees2.Contains(target))
                        {
                            treeCol2[index].SetActive(true);
                            numbers[2].SetActive(true);
                            checkBtns[2].SetActive(true);

                            if (placedTreesCol2 < 5)
                            {
                                numbers[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)placedTreesCol2;
                                placedTreesCol2++;

                                placedTrees2.Add(target);
                                grow(index, curTree);
                            }
                        }
                        else
                        {
                            placedTreesCol2--;
                            if (placedTreesCol2 < 1)
                            {
                                numbers[2].SetActive(false);
                                checkBtns[2].SetActive(false);
                            }
                            else
                            {
                                numbers[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol2 - 1);
                            }

                            placedTrees2.Remove(target);
                            treeCol2[index].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                        }
                    }
                    else if (target.name.Contains("blue") && colNr == 3)
                    {
                        index = System.Array.IndexOf(col3, target);
                        curTree = treeCol3[index];

                        if (!placedTrees3.Contains(target))
                        {
                            treeCol3[index].SetActive(true);
                            numbers[3].SetActive(true);
                            checkBtns[3].SetActive(true);

                            if (placedTreesCol3 < 5)
                            {
                                numbers[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)placedTreesCol3;
                                placedTreesCol3++;

                                placedTrees3.Add(target);
                                grow(index, curTree);
                            }
                        }
                        else
                        {
                            placedTreesCol3--;
                            if (placedTreesCol3 < 1)
                            {
                                numbers[3].SetActive(false);
                                checkBtns[3].SetActive(false);
                            }
                            else
                            {
                                numbers[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol3 - 1);
                            }

                            placedTrees3.Remove(target);
                            treeCol3[index].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                        }
                    }
                    else if (target.name.Contains("red") && colNr == 4)
                    {
                        index = System.Array.IndexOf(col4, target);
                        curTree = treeCol4[index];

                        if (!placedTrees4.Contains(target))
                        {
                            treeCol4[index].SetActive(true);
                            numbers[4].SetActive(true);
                            checkBtns[4].SetActive(true);

                            if (placedTreesCol4 < 5)
                            {
                                numbers[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)placedTreesCol4;
                                placedTreesCol4++;

                                placedTrees4.Add(target);
                                grow(index, curTree);
                            }
                        }
                        else
                        {
                            placedTreesCol4--;
                            if (placedTreesCol4 < 1)
                            {
                                numbers[4].SetActive(false);
                                checkBtns[4].SetActive(false);
                            }
                            else
                            {
                                numbers[4].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)(placedTreesCol4 - 1);
                            }

                            placedTrees4.Remove(target);
                            treeCol4[index].transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear);
                        }
                    }
                    else
                    {
                        // Reached when the slot's name does not match the round's column; adding
                        // it to clickedAlready stops the same slot costing more lives this round.
                        Debug.Log("bad column");
                        clickedAlready.Add(target);

                        if (lifeHUD.decreaseLifes() == 0)
                        {
                            Debug.Log("end game bad");
                            die(0);

                        }
                        else
                        {
                            Debug.Log("bad hit");
                            sManager.Play(badFXClip);
                        }
                    }

                    // Set for correct and wrong slot clicks alike, so any accepted slot click
                    // reopens the check buttons.
                    canClickOnCheck = true;
                }
        }
	}

	/// <summary>
	/// Scales a planted tree up over half a second to a size set by its slot index, smaller for
	/// higher indexes, with index 4 and above using the last size. It then spawns a dust effect at
	/// the tree's position.
	/// </summary>
	private void grow(int index, GameObject curTree){
		if (index == 0) {
			curTree.transform.DOScale (new Vector3 (1, 1, 0), 0.5f).SetEase (Ease.Linear);
		} else if (index == 1) {
            curTree.transform.DOScale (new Vector3 (0.8407935f, 0.8407935f, 0), 0.5f).SetEase (Ease.Linear);
		} else if (index == 2) {
			curTree.transform.DOScale (new Vector3 (0.7169906f, 0.7169906f, 0), 0.5f).SetEase (Ease.Linear);
		} else if (index == 3) {
			curTree.transform.DOScale (new Vector3 (0.543434f, 0.543434f, 0), 0.5f).SetEase (Ease.Linear);
		} else{
			curTree.transform.DOScale (new Vector3 (0.4251801f, 0.4251801f, 0), 0.5f).SetEase (Ease.Linear);
		}
		// Each planting creates a new dust effect object; nothing here removes it.
		GameObject instantiatedObject = Instantiate (dustEffect);
		instantiatedObject.transform.position = curTree.transform.position;
	}

	void Update ()
	{
	}
}
