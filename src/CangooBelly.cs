/*
 * Runs a timed tap game in which characters pop up from seven fixed spots, and clicking one either
 * scores a point or costs a life. Start sets up sound and calls doGame, whose repeating slideUp
 * spawns one character and tweens it up. goDown then schedules its descent and destruction and
 * hooks up clicks. checkHit reacts to a click by spawning a splash that destroySplash or destroyIt
 * later removes, and it ends the game through die at 17 points or zero lives. Both the spawn
 * interval and the time a character stays up shrink as counter grows.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;

public class CangooBelly : MainGameScript
{	
	public Camera cam;
	public GameObject tinta;
	
	public GameObject[] allSplash = new GameObject[4];
	
	/// <summary>
	/// Only the latest splash is kept, so destroySplash and destroyIt remove whichever splash is
	/// current, not necessarily the one made for their own character.
	/// </summary>
	private GameObject splash;
	
	public GameObject aiurel, kangoo;
	
	/// <summary>
	/// Spawn spots: four on an upper row and three on a lower one. slideUp indexes this array with
	/// posRand's result.
	/// </summary>
	private Vector3[] pos = new Vector3[]{new Vector3(-7.2f, 1.0515f, 0f), new Vector3(-2.315268f, 1.0515f, 0f), new Vector3(2.604732f, 1.0515f, 0f), new Vector3(7.274732f, 1.0515f, 0f), new Vector3(-4.825268f, -4.202464f, 0f), new Vector3(-0.2252679f, -4.202464f, 0f), new Vector3(4.914732f, -4.202464f, 0f)};
	
	private Randomizer posRand = new Randomizer(0, 6, true);
	private Randomizer splashRand = new Randomizer(0, 3, true);
	private int randNr; // va fi pozitia
	private int splashNr; //ce excrementa e
	
	public int counter; //aiurei
	/// <summary>
	/// Counter value at the previous spawn, compared in slideUp to tell whether a score has just
	/// been reached.
	/// </summary>
	private int lastSpawnCounter;
	
	/// <summary>
	/// Cleared when the game ends, so clicks on characters still on screen are ignored.
	/// </summary>
	private bool canClick = true;
	
	#region sounds
	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;
	SoundClip bgClip;
	
	public AudioClip bg, goodFX, badFX;
	
	#endregion
	
	public LifeHUD lifeHUD;
	
	// Use this for initialization
	void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
	
		bgClip = sManager.addSound(bg, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		
		// volume
		
		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		
		// play
		sManager.Play(bgClip).loop = true;
		
		cam = Camera.main;
		doGame();
	}

	
	void doGame()
	{
		
		InvokeRepeating("slideUp", 1f, 5f);
		
		
		
	}
	
	void slideUp()
	{
		GameObject curObject;
		randNr = posRand.getRandom();
		Randomizer ranTypeRand = new Randomizer(0, 1, true);
		
		// The first spawn at a set score restarts the spawn timer with a shorter interval, from
		// 5 s down to 1 s; CancelInvoke also stops any pending destroySplash.
		bool newScore = counter != lastSpawnCounter;
		lastSpawnCounter = counter;
		if(counter == 3 && newScore)
		{
			CancelInvoke();
			InvokeRepeating("slideUp", 5f, 4f);
		}
		
		else if(counter == 5 && newScore)
		{
			CancelInvoke();
			InvokeRepeating("slideUp", 4f, 3f);
		}
		
		else if(counter == 7 && newScore)
		{
			CancelInvoke();
			InvokeRepeating("slideUp", 3f, 2f);
		}
		
		else if(counter == 10 && newScore)
		{
			CancelInvoke();
			InvokeRepeating("slideUp", 2f, 1f);
		}
		
		
		
		// Below 3 points only aiurel spawns. From 3 on, ranTypeRand picks aiurel on 0 and kangoo
		// otherwise, and this is the same in all three higher bands.
		if(counter < 3)
		{
			curObject = GameObject.Instantiate(aiurel);
		}
		
		else if(counter < 5 && counter > 2)
		{
			int choice = ranTypeRand.getRandom();
			if(choice == 0)
			{
				curObject = GameObject.Instantiate(aiurel);
			}
			else
			{
				curObject = GameObject.Instantiate(kangoo);
			}
		}
		
		else if(counter < 8 && counter > 4)
		{
			int choice = ranTypeRand.getRandom();
			if(choice == 0)
			{
				curObject = GameObject.Instantiate(aiurel);
			}
			else
			{
				curObject = GameObject.Instantiate(kangoo);
			}
		}
		
		else
		{
			int choice = ranTypeRand.getRandom();
			if(choice == 0)
			{
				curObject = GameObject.Instantiate(aiurel);
			}
			else
			{
				curObject = GameObject.Instantiate(kangoo);
			}
		}
		
		curObject.transform.position = pos[randNr];
		// Rises 1.137 units in 0.15 s. goDown runs only after the rise, so the click handler is
		// attached only once the character is up.
		curObject.transform.DOMove(new Vector3(curObject.transform.position.x, curObject.transform.position.y+1.137f, 0f), 0.15f).SetEase(Ease.Linear).OnComplete(() => goDown(curObject));
	}
	
	void goDown(GameObject target)
	{
		// The time up before sinking shrinks with score: 3 s below 3, 2 s for 3 to 5, 1.5 s for 6
		// and 7, and 1 s from 8. For example, counter 6 gives 1.5 s, and the same delay schedules
		// destroySplash.
		if(counter < 3)
		{
		target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y-1.137f, 0f), 0.15f).SetEase(Ease.Linear).SetDelay(3f).OnComplete(() => destroyIt(target));
		Invoke("destroySplash", 3f);
		}
		
		else if(counter < 6 && counter > 2)
		{
			target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y-1.137f, 0f), 0.15f).SetEase(Ease.Linear).SetDelay(2f).OnComplete(() => destroyIt(target));
		Invoke("destroySplash", 2f);
		}
		
		else if(counter < 8 && counter > 5)
		{
			target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y-1.137f, 0f), 0.15f).SetEase(Ease.Linear).SetDelay(1.5f).OnComplete(() => destroyIt(target));
		Invoke("destroySplash", 1.5f);
		}
		
		else
		{
			target.transform.DOMove(new Vector3(target.transform.position.x, target.transform.position.y-1.137f, 0f), 0.15f).SetEase(Ease.Linear).SetDelay(1f).OnComplete(() => destroyIt(target));
		Invoke("destroySplash", 1f);
		}
		target.GetOrAddComponent<MouseEventSystem>().MouseEvent += checkHit;
	}
	
	void checkHit(GameObject target, MouseEventType type)
	{
		if(type == MouseEventType.CLICK)
		{
			if(canClick)
			{
			// Unsubscribing first makes each character count at most one click.
			target.GetComponent<MouseEventSystem>().MouseEvent -= checkHit;
			
			target.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
			
			splashNr = splashRand.getRandom();
			
			splash = GameObject.Instantiate(allSplash[splashNr]);
			
			splash.transform.position = new Vector3(target.transform.position.x, (target.transform.position.y + 0.7f), 0f);
			
			// Instantiate names copies after the prefab plus "(Clone)", so this matches instances
			// of a prefab named aiurel. Every other character is treated as a wrong hit.
			if(target.name == "aiurel(Clone)")
			{
				Debug.Log("good Hit");
				sManager.Play(goodFXClip);
				counter++;
				// Seventeen good hits win: all timers and tweens stop, then die(1) runs.
				if(counter == 17)
				{
					Debug.Log("End Game Good");
					canClick = false;
					//endGame
					CancelInvoke();
					DOTween.KillAll(false);
					die(1);
				}
			}
			
			else
			{
				// The last life lost stops every tween and repeating call before die(0), as a win
				// does.
				if(lifeHUD.decreaseLifes() == 0)
				{
					Debug.Log("end game bad");
					canClick = false;
					CancelInvoke();
					DOTween.KillAll(false);
					die(0);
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
	
	void destroySplash()
	{
		if(splash != null)
		{
		Destroy(splash);
		}
	}
	
	void destroyIt(GameObject target)
	{
		Destroy(target);
		Destroy(splash);
	}
	
	
	// Update is called once per frame
	void Update () {
		// ScreenToWorldPoint returns a z at the camera's plane, and the next line flattens it to 0
		// so the cursor object stays on the game plane.
		tinta.transform.position = cam.ScreenToWorldPoint(Input.mousePosition);
		tinta.transform.position = new Vector3(tinta.transform.position.x, tinta.transform.position.y, 0f);
		
	}
}
