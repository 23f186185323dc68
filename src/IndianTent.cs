/*
 * Runs a piece-matching round on one level chosen by difficulty. Start picks lvlNr and a
 * Randomizer for small-piece faces. doGame shows that level, makes its big parts transparent,
 * hooks up clicks and gives each small part a random child. The player taps a small part and then
 * a big part; Update notices when both are set and calls checkThePieces once. A match reveals the
 * big part and hides the small one, and a miss costs a life. After 6 or 8 matches, depending on
 * difficulty, endGame shows the final effect and calls die(1).
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using UnityEngine.SceneManagement;
using EduUtils.Sound;
using EduUtils.Interface;

public class IndianTent : MainGameScript
{
    public GameObject[] lvls = new GameObject[4]; 

    public GameObject[] bigPartLvl1 = new GameObject[6]; 
    public GameObject[] bigPartLvl2 = new GameObject[6];
    public GameObject[] bigPartLvl3 = new GameObject[8];
    public GameObject[] bigPartLvl4 = new GameObject[8];
    public GameObject[] smallPartLvl1 = new GameObject[6];
    public GameObject[] smallPartLvl2 = new GameObject[6];
    public GameObject[] smallPartLvl3 = new GameObject[8];
    public GameObject[] smallPartLvl4 = new GameObject[8];
    /// <summary>
    /// lvls, allBigParts and allSmallParts are all indexed by lvlNr, so the parts lists must stay
    /// in level order.
    /// </summary>
    List<GameObject[]> allBigParts = new List<GameObject[]>();
    List<GameObject[]> allSmallParts = new List<GameObject[]>();

    public GameObject finalEffect;
    public GameObject clickEffect;
    public GameObject effPos;
    public LifeHUD lifeHUD;
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    int lvlNr;
    /// <summary>
    /// The two flags alternate: picking a small part enables big clicks, and each check decides
    /// which one is re-enabled.
    /// </summary>
    bool canClickOnBig;
    bool canClickOnSmall = true;

    GameObject currentBig;
    GameObject currentSmall;

    /// <summary>
    /// Holds big parts that already failed against the current small part; it is emptied on each
    /// correct match.
    /// </summary>
    List<GameObject> clickedAlready = new List<GameObject>();

    /// <summary>
    /// done makes Update run checkThePieces only once per big-part selection; bigSelector clears
    /// it.
    /// </summary>
    bool done;

    Randomizer smallPieceFrRand;
    int counter = 0;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;
    SoundClip bgClip;

    void Start()
    {
        // reset the audio for the new scene
        SoundManager.reset();
        
        // get a reference to the audio manager
        sManager = SoundManager.getInstance();

        // store sounds
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // Difficulty 0 builds randomizers with bounds 0 and 1 for lvlNr and 0 and 5 for faces; any
        // other difficulty uses 2 and 3, and 0 and 7.
        if (DificultyLevel.SelectedDifficulty == 0)
        {
            Randomizer rand = new Randomizer(0, 1, false);
            lvlNr = rand.getRandom(false);
            smallPieceFrRand = new Randomizer(0, 5, false);
        }
        else
        {
            Randomizer rand = new Randomizer(2, 3, false);
            lvlNr = rand.getRandom(false);
            smallPieceFrRand = new Randomizer(0, 7, false);
        }

        doGame();
    }

    void doGame()
    {
        lvls[lvlNr].SetActive(true);

        allBigParts.Add(bigPartLvl1);
        allBigParts.Add(bigPartLvl2);
        allBigParts.Add(bigPartLvl3);
        allBigParts.Add(bigPartLvl4);

        allSmallParts.Add(smallPartLvl1);
        allSmallParts.Add(smallPartLvl2);
        allSmallParts.Add(smallPartLvl3);
        allSmallParts.Add(smallPartLvl4);

        int randomIndex = 0;

        // The loop runs over the big-part count and also indexes the small parts, so each level
        // needs at least as many small parts as big ones.
        for (int i = 0; i < allBigParts[lvlNr].Length; i++)
        {
            allBigParts[lvlNr][i].AddComponent<MouseEventSystem>().MouseEvent += bigSelector;
            allSmallParts[lvlNr][i].AddComponent<MouseEventSystem>().MouseEvent += smallSelector;

            randomIndex = smallPieceFrRand.getRandom(false);

            allSmallParts[lvlNr][i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)randomIndex;
        }

        for (int i = 0; i < allBigParts[lvlNr].Length; i++)
        {
            allBigParts[lvlNr][i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0f);
        }
    }

    void bigSelector(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClickOnBig && !clickedAlready.Contains(target))
        {
            currentBig = target;
            Debug.Log(currentBig.name);
            done = false;
        }
    }

    void smallSelector(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClickOnSmall)
        {
            currentSmall = target;
            Debug.Log(currentSmall.name);

            sManager.Play(clickFXClip);
            // Dimming the shown child to 0.3 alpha marks the selected small part.
            target.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);

            canClickOnBig = true;
            canClickOnSmall = false;
        }
    }

    void Update()
    {

        if (!done && currentBig != null && currentSmall != null)
        {
            Debug.Log("check");
            done = true;
            canClickOnBig = false;
            canClickOnSmall = false;
            checkThePieces();
        }
    }

    void checkThePieces()
    {
        // The big part's name must parse as an integer, which is compared with the small part's
        // child index. For example, a small part showing child 3 matches the big part named "3".
        int id = int.Parse(currentBig.name);
        if (currentSmall.GetComponent<ObjectSequence>().CurrentChildIndex == id)
        {
            Debug.Log("ok");
            sManager.Play(goodFXClip);
            clickedAlready = new List<GameObject>();
            currentBig.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            currentSmall.SetActive(false);

            GameObject obj = Instantiate(clickEffect);
            obj.transform.position = currentBig.transform.position;

            currentBig = null;
            currentSmall = null;

            canClickOnBig = false;
            canClickOnSmall = true;
            counter++;

            // counter counts correct matches; the round ends at 6 on difficulty 0 and at 8 on
            // difficulty 1.
            if (DificultyLevel.SelectedDifficulty == 0 && counter == 6)
            {
                endGame();
            }
            else if (DificultyLevel.SelectedDifficulty == 1 && counter == 8)
            {
                endGame();
            }
        }
        else
        {
            Debug.Log("not ok");
            // currentSmall stays selected after a miss, so the player picks another big part for
            // it. The failed big part stays blocked until the next match.
            clickedAlready.Add(currentBig);
            currentBig = null;
            canClickOnBig = true;
            canClickOnSmall = false;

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
    }

    void endGame()
    {
        Debug.Log("END GAME GOOD");
        canClickOnBig = false;
        canClickOnSmall = false;
        // Setting done keeps Update from starting another check during the 1.5 s wait.
        done = true;

        GameObject eff = Instantiate(finalEffect);
        eff.transform.position = effPos.transform.position;

        Invoke("theEnd", 1.5f);
    }

    void theEnd()
    {
        die(1);
    }
}
