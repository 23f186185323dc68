/*
 * Plays a turn-based four-in-a-row against a random computer on six columns of up to five candies.
 * A click tweens the player's candy over a column and records it; dropIt then releases it, spawns
 * the next candy and looks for a line. Without one, doGameComputer places a candy and dropItComp
 * checks again before doGamePlayer reopens clicks. checkCol, checkRow and checkDiag find lines
 * from the column lists, filling the shared winCandies that goodEffect or badEffect highlight
 * before die. Update ends a full grid.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Sound;


public class ConnectGame : MainGameScript
{	
	/// <summary>
	/// Click targets, one per column in index order. An index here is the same index into allCol.
	/// </summary>
	public GameObject[] selectZone = new GameObject[6];
	public GameObject computerCandy;
	public GameObject playerCandy;
	
	public AudioClip bg, goodFX, badFX, clickFX;
	public GameObject effect;
	
	private GameObject currentComputerCandy;
	private GameObject currentPlayerCandy;
		
	private Vector3 initPosComputer = new Vector3(-8.65f, 4.46f, 0f);
	private Vector3 initPosPlayer = new Vector3(8.65f, 4.46f, 0f);
	
	/// <summary>
	/// Select zones of columns holding five candies. Clicks on them are ignored, and the computer's
	/// random pick skips them.
	/// </summary>
	private List<GameObject> clickedAlready = new List<GameObject>();
	/// <summary>
	/// Turn lock, cleared as soon as the player clicks and set again only by doGamePlayer, so a
	/// game that has ended stays locked.
	/// </summary>
	private bool canClick = true;
	
	/// <summary>
	/// Each list holds one column's candies in placement order, so the list index is the row
	/// counted from the bottom. Pieces are added when their move starts, before they land.
	/// </summary>
	List<GameObject> col0 = new List<GameObject>();
	List<GameObject> col1 = new List<GameObject>();
	List<GameObject> col2 = new List<GameObject>();
	List<GameObject> col3 = new List<GameObject>();
	List<GameObject> col4 = new List<GameObject>();
	List<GameObject> col5 = new List<GameObject>();
	
	/// <summary>
	/// Every player candy placed. Its last entry tells doGameComputer which column the player just
	/// used.
	/// </summary>
	List<GameObject> playerPlacedCandy = new List<GameObject>();
	/// <summary>
	/// Scratch list that each check rewrites with its current run. The effects read it a second
	/// after a win, so it must still hold the run of the check that ran last.
	/// </summary>
	List<GameObject> winCandies = new List<GameObject>();
	
	/// <summary>
	/// X of the player's last candy once it reached its column, used as the target for the
	/// computer's reply.
	/// </summary>
	private float lastPosX;
	
	private bool isEnd = false;
	
	List<GameObject>[] allCol;
	int curColIndex;
	
	#region sounds
	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;
	SoundClip clickFXClip;
	SoundClip bgClip;
	
	#endregion
	// Use this for initialization
	void Start () {
		
		SoundManager.reset();
		sManager = SoundManager.getInstance();
	
		bgClip = sManager.addSound(bg, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		clickFXClip = sManager.addSound(clickFX, "SFX");
		
		// volume
		
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		
		// play
		sManager.Play(bgClip).loop = true;
		
		currentComputerCandy = GameObject.Instantiate(computerCandy);
		currentComputerCandy.transform.position = initPosComputer;
		
		currentPlayerCandy = GameObject.Instantiate(playerCandy);
		currentPlayerCandy.transform.position = initPosPlayer;
		// The side to move shows its waiting candy without the negative effect, and the idle side
		// shows it with the effect. dropIt, dropItComp and doGamePlayer keep this swapping.
		currentPlayerCandy.GetComponent<_2dxFX_Negative>().enabled = false;
	
		for(int i = 0; i < selectZone.Length; i++)
		{
			
			selectZone[i].AddComponent<MouseEventSystem>().MouseEvent += placeThePlayerCandy;
		}
		
		allCol = new List<GameObject>[]{col0, col1, col2, col3, col4, col5};
		
	}


	void placeThePlayerCandy(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.CLICK)
		{
			if(canClick && !clickedAlready.Contains(target))
			{
			canClick = false;
			sManager.Play(clickFXClip);
			// Position of the target in selectZone. doGameComputer uses it to look at the player's
			// column and its neighbours.
			curColIndex = System.Array.IndexOf(selectZone, target);
			currentPlayerCandy.transform.DOMove(new Vector3(target.transform.position.x, currentPlayerCandy.transform.position.y, 0f), 0.3f).SetEase(Ease.Linear).OnComplete(dropIt);
		
			
			// Zones are told apart by name here, and any name other than col0 to col4 goes to
			// col5. A column is marked full on its fifth candy.
			if(target.name == "col0")
			{
				col0.Add(currentPlayerCandy);
				if(col0.Count == 5)
				{
					clickedAlready.Add(target);
				}}
			
			else if(target.name == "col1")
			
			{
				col1.Add(currentPlayerCandy);
				if(col1.Count == 5)
				{
					clickedAlready.Add(target);
				}
			}
				
			else if(target.name == "col2")
			
			{
				col2.Add(currentPlayerCandy);
				if(col2.Count == 5)
				{
					clickedAlready.Add(target);
				}
			}
				
			else if(target.name == "col3")
			
			{
				col3.Add(currentPlayerCandy);
				if(col3.Count == 5)
				{
					clickedAlready.Add(target);
				}
			}
				
			else if(target.name == "col4")
			
			{
				col4.Add(currentPlayerCandy);
				if(col4.Count == 5)
				{
					clickedAlready.Add(target);
				}
			}
				
			else
			{
                col5.Add(currentPlayerCandy);
				if(col5.Count == 5)
				{
					clickedAlready.Add(target);
				}
				}
			
			}
		}
	}
	
	void dropIt()
	{
		lastPosX = currentPlayerCandy.transform.position.x;
		
		playerPlacedCandy.Add(currentPlayerCandy);
		// Turning off kinematic lets physics drop the candy into its column.
		currentPlayerCandy.GetComponent<Rigidbody2D>().isKinematic = false;
		
		currentPlayerCandy = GameObject.Instantiate(playerCandy);
		currentPlayerCandy.transform.position = initPosPlayer;
		currentPlayerCandy.GetComponent<_2dxFX_Negative>().enabled = true;
		currentComputerCandy.GetComponent<_2dxFX_Negative>().enabled = false;
		
		// Columns are checked for i from 0 to 5 and rows only for i from 0 to 4, as a column holds
		// five rows. The first line found decides: a winner whose name starts with candy_aiu
		// brings goodEffect, any other brings the bad sound and badEffect, and returning skips the
		// computer's turn.
		for(int i = 0; i < 6; i++)
		{
			if(checkCol(allCol[i]) != string.Empty)
			{
				Debug.Log("win: " + checkCol(allCol[i]));
				if(checkCol(allCol[i]) == "candy_aiu")
				{
					Debug.Log("good outro");
					Invoke("goodEffect", 1f);
				}
				else
				{
					Debug.Log("bad outro");
					sManager.Play(badFXClip);
					Invoke("badEffect", 1f);
				}
				return;
			}
			
			if(i < 5)
			if(checkRow(i) != string.Empty)
			{
				Debug.Log("win: " + i + "  " + checkRow(i));
				if(checkRow(i) == "candy_aiu")
				{
					Debug.Log("good outro");
					Invoke("goodEffect", 1f);
				}
				else
				{
					Debug.Log("bad outro");
					sManager.Play(badFXClip);
					Invoke("badEffect", 1f);
				}
				return;
			}
		}
		
		if(checkDiag() != string.Empty)
		{
			Debug.Log("win: " + checkDiag());
			if(checkDiag() == "candy_aiu")
			{
				Debug.Log("good outro");
				Invoke("goodEffect", 1f);
			}
			else
			{
				Debug.Log("bad outro");
				sManager.Play(badFXClip);
				Invoke("badEffect", 1f);
			}
			return;
		}
		
		Invoke("doGameComputer", 1.5f);
		
	}
	
	void doGameComputer()
	{
		Randomizer possValues = new Randomizer(0, 2);
		
		int randomRes = possValues.getRandom();
		
		// A randomRes of 0 means a random column. It is forced when the player's column or a
		// neighbour is full, so the other branch only runs when those columns have room.
		if(allCol[curColIndex].Count == 5)
			randomRes = 0;
		if(curColIndex > 0 && allCol[curColIndex-1].Count == 5)
			randomRes = 0;
		if(curColIndex < 5 && allCol[curColIndex+1].Count == 5)
			randomRes = 0;
		
		if(randomRes == 0)
		{
		Randomizer colRand = new Randomizer(0, 5);
		
		int tryThis = colRand.getRandom();
		
		// Redraws until a column that is not yet full comes up.
		while(clickedAlready.Contains(selectZone[tryThis]))
		{
			tryThis = colRand.getRandom();
		}

		currentComputerCandy.transform.DOMove(new Vector3(selectZone[tryThis].transform.position.x, currentComputerCandy.transform.position.y, 0f), 0.3f).SetEase(Ease.Linear).OnComplete(dropItComp);

			if(tryThis == 0)
			{
				col0.Add(currentComputerCandy);
				if(col0.Count == 5)
				{
					clickedAlready.Add(selectZone[0]);
				}
				
			}
								
			else if(tryThis == 1)
			{
				col1.Add(currentComputerCandy);
				if(col1.Count == 5)
				{
					clickedAlready.Add(selectZone[1]);
				}
			}
				
			else if(tryThis == 2)
			
			{
				col2.Add(currentComputerCandy);
				if(col2.Count == 5)
				{
					clickedAlready.Add(selectZone[2]);
				}
			}
				
			else if(tryThis == 3)
			
			{
				col3.Add(currentComputerCandy);
				if(col3.Count == 5)
				{
					clickedAlready.Add(selectZone[3]);
				}
			}
				
			else if(tryThis == 4)
			
			{
				col4.Add(currentComputerCandy);
				if(col4.Count == 5)
				{
					clickedAlready.Add(selectZone[4]);
				}
			}
				
			
			else
				
				{
				col5.Add(currentComputerCandy);
				if(col5.Count == 5)
				{
					clickedAlready.Add(selectZone[5]);
				}
			}
		}
		
		else
		{
			// When stupid is 0, the computer stacks on the player's last column at lastPosX.
			// Otherwise it takes a neighbouring column.
			Randomizer stupidRand = new Randomizer(0,1);
			int stupid = stupidRand.getRandom();
			if(stupid == 0)
			{
			currentComputerCandy.transform.DOMove(new Vector3(lastPosX, currentComputerCandy.transform.position.y, 0f), 0.3f).SetEase(Ease.Linear).OnComplete(dropItComp);
			// The column is found as the list holding the player's last candy.
			if(col0.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
				{
				col0.Add(currentComputerCandy);
				if(col0.Count == 5)
				{
					clickedAlready.Add(selectZone[0]);
				}
				}
			
			else if(col1.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
			
			{
				col1.Add(currentComputerCandy);
				if(col1.Count == 5)
				{
					clickedAlready.Add(selectZone[1]);
				}
			}
				
			else if(col2.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
			
			{
				col2.Add(currentComputerCandy);
				if(col2.Count == 5)
				{
					clickedAlready.Add(selectZone[2]);
				}
			}
				
			else if(col3.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
			
			{
				col3.Add(currentComputerCandy);
				if(col3.Count == 5)
				{
					clickedAlready.Add(selectZone[3]);
				}
			}
				
			else if(col4.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
			
			{
				col4.Add(currentComputerCandy);
				if(col4.Count == 5)
				{
					clickedAlready.Add(selectZone[4]);
				}
			}
				
			
			else if(col5.Contains(playerPlacedCandy[playerPlacedCandy.Count - 1]))
			
			{
				col5.Add(currentComputerCandy);
				if(col5.Count == 5)
				{
					clickedAlready.Add(selectZone[5]);
				}
				}
			}
			else
			{
				// A last x above 2.75 picks the column to the left, and any other x picks the one
				// to the right. 1.8300004 is the x offset this code moves to reach that neighbour.
				if(lastPosX > 2.75f)
				{
					allCol[curColIndex - 1].Add(currentComputerCandy);
					if(allCol[curColIndex - 1].Count == 5)
					{
						clickedAlready.Add(selectZone[curColIndex - 1]);
					}
					currentComputerCandy.transform.DOMove(new Vector3(lastPosX - 1.8300004f, currentComputerCandy.transform.position.y, 0f), 0.3f).SetEase(Ease.Linear).OnComplete(dropItComp);
				}
				
				else
				{
					allCol[curColIndex + 1].Add(currentComputerCandy);
					if(allCol[curColIndex + 1].Count == 5)
					{
						clickedAlready.Add(selectZone[curColIndex + 1]);
					}
					currentComputerCandy.transform.DOMove(new Vector3(lastPosX + 1.8300004f, currentComputerCandy.transform.position.y, 0f), 0.3f).SetEase(Ease.Linear).OnComplete(dropItComp);
				}
			}
		}
	}
	
	void dropItComp()
	{
		
		// Same release, respawn and line check as dropIt, now after the computer's move. Without a
		// line, the player's turn returns after 1.5 s.
		currentComputerCandy.GetComponent<Rigidbody2D>().isKinematic = false;
		
		currentComputerCandy = GameObject.Instantiate(computerCandy);
		currentComputerCandy.transform.position = initPosComputer;
		
		currentPlayerCandy.GetComponent<_2dxFX_Negative>().enabled = false;
		
		for(int i = 0; i < 6; i++)
		{
				
		if(checkCol(allCol[i]) != string.Empty)
		{
			Debug.Log("win: checkCol " + checkCol(allCol[i]));
			if(checkCol(allCol[i]) == "candy_aiu")
			{
				Debug.Log("good outro");
				Invoke("goodEffect", 1f);
			}
			
			else
			{
				Debug.Log("bad outro");
				sManager.Play(badFXClip);
				Invoke("badEffect", 1f);
			}
			return;
		}
		
		if(i < 5)
		if(checkRow(i) != string.Empty)
		{
			Debug.Log("win: checkRow " + checkRow(i));
			if(checkRow(i) == "candy_aiu")
			{
				Debug.Log("good outro");
				Invoke("goodEffect", 1f);
			}
			else
			{
				Debug.Log("bad outro");
				sManager.Play(badFXClip);
				Invoke("badEffect", 1f);
			}
			return;
		}
		}
		
		if(checkDiag() != string.Empty)
		{
			Debug.Log("win: checkDiag " + checkDiag());
			if(checkDiag() == "candy_aiu")
			{
				//efect bun
				Invoke("goodEffect", 1f);
			}
			else
			{
				Debug.Log("bad outro");
				sManager.Play(badFXClip);
				Invoke("badEffect", 1f);
			}
			return;
		}
		
		Invoke("doGamePlayer", 1.5f);
		
	}
	void doGamePlayer()
	{
		currentComputerCandy.GetComponent<_2dxFX_Negative>().enabled = true;
		canClick = true;
	}
	
	/// <summary>
	/// Scans a column bottom to top for four equal nine-character name prefixes in a row. A
	/// different prefix restarts the run at 1, and reaching 4 stops the scan. For example, prefixes
	/// A, B, B, B, B count 1, 1, 2, 3, 4 and return B. Names need at least nine characters or
	/// Substring throws, and an empty column returns the empty string.
	/// </summary>
	string checkCol(List<GameObject> arr)
	{
		int nrOfAdj = 0;
		string checkThis = string.Empty;
		winCandies = new List<GameObject>();
		for(int i = 0; i < arr.Count; i++)
		{
			if(checkThis == string.Empty)
			{
				checkThis = arr[i].name.Substring(0,9);
				winCandies.Add(arr[i]);
				nrOfAdj++;
			}
			else
			{
				if(checkThis != arr[i].name.Substring(0, 9))
				{
				checkThis = arr[i].name.Substring(0, 9);
					winCandies = new List<GameObject>();
				
					nrOfAdj = 1;
					winCandies.Add(arr[i]);
				}
				else
				{
					winCandies.Add(arr[i]);
				nrOfAdj++;
				
				}
				
				if(nrOfAdj == 4)
					break;
				}
		}
		if(nrOfAdj >= 4)
			return checkThis;
		
		return string.Empty;
	
	}
	
	/// <summary>
	/// Same run count across columns 0 to 5 at one row. A column too short to reach that row breaks
	/// the run, so the four must sit side by side.
	/// </summary>
	string checkRow(int index)
	{
		int nrOfAdj = 0;
		string checkThis = string.Empty;
		winCandies = new List<GameObject>();
		for(int i = 0; i < allCol.Length; i++)
		{
			if(allCol[i].Count-1 < index)
			{
				nrOfAdj = 0;
				checkThis = string.Empty;
				winCandies = new List<GameObject>();
			}
			else if(checkThis == string.Empty)
			{
				checkThis = allCol[i][index].name.Substring(0,9);
				winCandies = new List<GameObject>();
				winCandies.Add(allCol[i][index]);
				nrOfAdj = 1;
			}
			
			else
			{
				
				if(checkThis != allCol[i][index].name.Substring(0, 9))
				{
					checkThis = allCol[i][index].name.Substring(0, 9);
					nrOfAdj = 1;
					winCandies = new List<GameObject>();
					winCandies.Add(allCol[i][index]);
				}
				else
				{
					nrOfAdj++;
					winCandies.Add(allCol[i][index]);
				}
				
				if(nrOfAdj == 4)
					break;
				
			}
			
		}
		
		
		if(nrOfAdj >= 4)
			return checkThis;
		
		return string.Empty;
	}
	
	

	/// <summary>
	/// Each entry lists four col-row cells. The twelve entries cover every four-cell diagonal of a
	/// six-by-five grid: six rising and six falling.
	/// </summary>
	string checkDiag()
	{
		//write all possibilities:
	
		List<string> allPos = new List<string>();
		
		//col,row
		
		
		allPos.Add("0 1,1 2,2 3,3 4");
		allPos.Add("0 0,1 1,2 2,3 3");
		
		allPos.Add("1 1,2 2,3 3,4 4");
		allPos.Add("1 0,2 1,3 2,4 3");
		
		allPos.Add("2 1,3 2,4 3,5 4");
		allPos.Add("2 0,3 1,4 2,5 3");
		
		allPos.Add("5 1,4 2,3 3,2 4");
		allPos.Add("5 0,4 1,3 2,2 3");
		
		allPos.Add("4 1,3 2,2 3,1 4");
		allPos.Add("4 0,3 1,2 2,1 3");
		
		allPos.Add("3 1,2 2,1 3,0 4");
		allPos.Add("3 0,2 1,1 2,0 3");
		
		
		
		
		//verif
		int nrOfAdj = 0;
		string checkThis = string.Empty;
		// A missing cell or a change of prefix resets the run. The outer break keeps nrOfAdj at 4
		// after the winning diagonal, since later diagonals would reset it.
		for(int i = 0; i < allPos.Count; i++)
		{
			string[] coordonates = allPos[i].Split(',');
			
			nrOfAdj = 0;
			checkThis = string.Empty;
			winCandies = new List<GameObject>();
			for(int j = 0; j < coordonates.Length; j++)
			{
				int colIndex = int.Parse(coordonates[j].Split(' ')[0]);
				int rowIndex = int.Parse(coordonates[j].Split(' ')[1]);
				
				
				if(allCol[colIndex].Count-1 < rowIndex)
				{
					nrOfAdj = 0;
					checkThis = string.Empty;
					winCandies = new List<GameObject>();
					
				}
				
				else if(checkThis == string.Empty)
				{
					
					checkThis = allCol[colIndex][rowIndex].name.Substring(0, 9);
					winCandies = new List<GameObject>();
					nrOfAdj = 1;
					winCandies.Add(allCol[colIndex][rowIndex]);
				}
				else
				{
					if(checkThis != allCol[colIndex][rowIndex].name.Substring(0, 9))
				{
					checkThis = allCol[colIndex][rowIndex].name.Substring(0, 9);
					winCandies = new List<GameObject>();
					nrOfAdj = 1;
					winCandies.Add(allCol[colIndex][rowIndex]);
				}
				else{
					nrOfAdj++;
					winCandies.Add(allCol[colIndex][rowIndex]);
					}
					
					if(nrOfAdj == 4)
						break;
					
				}
				
			}
			
			if(nrOfAdj == 4)
						break;
			
		}
		
		
		if(nrOfAdj >= 4)
			return checkThis;
		return string.Empty;
	}
	
	void goodEffect()
	{
		// Winning candies get the negative effect as a highlight, then the effect is placed at (0,
		// -1, 0) and die(1) follows a second later.
		for(int i = 0; i < winCandies.Count; i++)
		{
			winCandies[i].GetComponent<_2dxFX_Negative>().enabled = true;
		}
		
		GameObject eff = GameObject.Instantiate(effect);
		eff.transform.position = new Vector3(0,-1,0);
		
		sManager.Play(goodFXClip);
		Invoke ("endGameGood",1f);
	}
	
	void endGameGood()
	{
		
		die(1);
	}
	
	void badEffect()
	{
		for(int i = 0; i < winCandies.Count; i++)
		{
			winCandies[i].GetComponent<_2dxFX_Negative>().enabled = true;
		}
		
		// A full grid and a computer line can both bring the bad outro; the game ends once.
		CancelInvoke("endGameBad");
		Invoke ("endGameBad",1f);
	}
	void endGameBad()
	{
		die(0);
	}
	
	// Update is called once per frame
	void Update () {
	
		// isEnd keeps this from scheduling badEffect on every frame after all six columns fill.
		if(clickedAlready.Count == 6 && !isEnd)
		{
			Debug.Log("END GAME GRID IS FULL");
			isEnd = true;
			Invoke("badEffect", 1f);
		}
	}
}
