/*
 * Runs a seven-round picture quiz. doGame picks grNr, gives pictures[0] a correct frame from that
 * group's band and the other two pictures frames from outside it, then plays the group's syllable
 * clip and opens picking when it ends. Pressing a button highlights one picture and plays the word
 * clip for its frame, and check compares that picture's frame with corFr. A right answer leads to
 * reloadGame after 1.5 seconds, which either starts another round or calls die(1); a wrong answer
 * costs a life, and die(0) follows when none remain.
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

public class findThePicture : MainGameScript
{
    /// <summary>
    /// These three arrays are parallel: index i in each belongs to the same slot, and
    /// enableOrDisableHightlight and check rely on that.
    /// </summary>
    public GameObject[] buttons = new GameObject[3];
    public GameObject[] hightlight = new GameObject[3];
    public GameObject[] pictures = new GameObject[3];

    /// <summary>
    /// There is one syllable clip per group (15, indexed by grNr) and one word clip per picture
    /// frame (39, indexed by frame 0..38). Start wraps both in SoundClip arrays that use the same
    /// indexes.
    /// </summary>
    public AudioClip[] silabaSound = new AudioClip[15];
    public AudioClip[] cuvantSound = new AudioClip[39];

    public GameObject nano;
    public GameObject checkBtn;
    public GameObject reloadSound;
    public GameObject effect;
    public LifeHUD lifeHUD;
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;

    private int grNr;
    private int corFr;
    private int rounds;
    /// <summary>
    /// Both flags stay false until the first syllable has played. canClick gates picking and
    /// replay; canClickOnCheck is set only when a highlight is switched on and is cleared when it
    /// goes off or a check runs.
    /// </summary>
    private bool canClick = false;
    private bool canClickOnCheck = false;

    /// <summary>
    /// Created once and reused every round. Its draw gives grNr, which indexes allSilaba and picks
    /// the band of correct frames.
    /// </summary>
    private Randomizer grRand = new Randomizer(0, 14, false);

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;
    private SoundClip[] allSilaba = new SoundClip[15];
    private SoundClip[] allCuvant = new SoundClip[39];

    /// <summary>
    /// These hold the last syllable replay and the last word clip, so a new press can stop the
    /// previous one before playing.
    /// </summary>
    private AudibleSound curSound0;
    private AudibleSound curSound1;

    // Use this for initialization
    void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < silabaSound.Length; ++i)
        {
            allSilaba[i] = sManager.addSound(silabaSound[i], "VOICE");
        }
        for (int i = 0; i < cuvantSound.Length; ++i)
        {
            allCuvant[i] = sManager.addSound(cuvantSound[i], "VOICE");
        }


        for (int i = 0; i < 3; ++i)
        {
            buttons[i].AddComponent<MouseEventSystem>().MouseEvent += enableOrDisableHightlight;
        }

        reloadSound.AddComponent<MouseEventSystem>().MouseEvent += replaySound;
        checkBtn.AddComponent<MouseEventSystem>().MouseEvent += check;

        // doGame starts the first round; input stays closed until its syllable has finished.
        doGame();

    }

    void replaySound(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            if (canClick)
            {
                if (curSound0 != null)
                {
                    curSound0.Stop();
                }
                curSound0 = sManager.Play(allSilaba[grNr]);
            }
        }
    }

    void doGame()
    {

        // Everything is hidden first and scaled back to 1 over 0.5 seconds at the end of doGame,
        // so each round pops in.
        for (int i = 0; i < 3; ++i)
        {
            hightlight[i].SetActive(false);
            pictures[i].transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.01f);
            buttons[i].transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.01f);
        }

        // Puts nano back on its first frame; check switches it to 1 after a right answer and to 2
        // after a wrong one.
        nano.GetComponent<ObjectSequence>().CurrentChildIndex = 0;

        //jucam cu pozitia pozelor
        ArrayUtils.randomize(ref pictures);

        ArrayUtils.randomizeSameOrder(ref buttons);
        ArrayUtils.randomizeSameOrder(ref hightlight);

        Randomizer correctFrRand;
        Randomizer wrongFrRand;

        Randomizer grChooseRand = new Randomizer(0, 1, false);

        // Each grNr maps to a contiguous band within frames 0..38 for the correct picture. The
        // wrong pictures come from the frames just below or just above that band, with
        // grChooseRand picking the side. For grNr 3, the correct frame comes from 10..13 and the
        // wrong ones from 0..9 or 14..38. The first band has nothing below it, so it picks no
        // side.
        grNr = grRand.getRandom(false);
        Debug.Log(grNr);

        
        //alegeam intre ce silabe poate fi in imagine
        if (grNr == 0)
        {
            correctFrRand = new Randomizer(0, 1, false);
            wrongFrRand = new Randomizer(2, 38, false);
        }
        else if (grNr == 1)
        {
            correctFrRand = new Randomizer(2, 7, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 1, false);
            }
            else
            {
                wrongFrRand = new Randomizer(8, 38, false);
            }

        }
        else if (grNr == 2)
        {
            correctFrRand = new Randomizer(8, 9, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 7, false);
            }
            else
            {
                wrongFrRand = new Randomizer(10, 38, false);
            }

        }
        else if (grNr == 3)
        {
            correctFrRand = new Randomizer(10, 13, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 9, false);
            }
            else
            {
                wrongFrRand = new Randomizer(14, 38, false);
            }

        }
        else if (grNr == 4)
        {
            correctFrRand = new Randomizer(14, 16, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 13, false);
            }
            else
            {
                wrongFrRand = new Randomizer(17, 38, false);
            }

        }
        else if (grNr == 5)
        {
            correctFrRand = new Randomizer(17, 19, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 16, false);
            }
            else
            {
                wrongFrRand = new Randomizer(20, 38, false);
            }

        }
        else if (grNr == 6)
        {
            correctFrRand = new Randomizer(20, 21, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 19, false);
            }
            else
            {
                wrongFrRand = new Randomizer(22, 38, false);
            }

        }
        else if (grNr == 7)
        {
            correctFrRand = new Randomizer(22, 23, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 21, false);
            }
            else
            {
                wrongFrRand = new Randomizer(24, 38, false);
            }

        }
        else if (grNr == 8)
        {
            correctFrRand = new Randomizer(24, 26, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 23, false);
            }
            else
            {
                wrongFrRand = new Randomizer(27, 38, false);
            }

        }
        else if (grNr == 9)
        {
            correctFrRand = new Randomizer(27, 28, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 26, false);
            }
            else
            {
                wrongFrRand = new Randomizer(29, 38, false);
            }

        }
        else if (grNr == 10)
        {
            correctFrRand = new Randomizer(29, 30, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 28, false);
            }
            else
            {
                wrongFrRand = new Randomizer(31, 38, false);
            }

        }
        else if (grNr == 11)
        {
            correctFrRand = new Randomizer(31, 32, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 30, false);
            }
            else
            {
                wrongFrRand = new Randomizer(33, 38, false);
            }

        }
        else if (grNr == 12)
        {
            correctFrRand = new Randomizer(33, 34, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 32, false);
            }
            else
            {
                wrongFrRand = new Randomizer(35, 38, false);
            }

        }
        else if (grNr == 13)
        {
            correctFrRand = new Randomizer(35, 36, false);

            int grChoose = grChooseRand.getRandom(false);
            if (grChoose == 0)
            {
                wrongFrRand = new Randomizer(0, 34, false);
            }
            else
            {
                wrongFrRand = new Randomizer(37, 38, false);
            }

        }
        else
        {
            // Reached by every grNr not matched above, including 14: frames 37..38 are correct and
            // 0..36 are wrong.
            correctFrRand = new Randomizer(37, 38, false);
            wrongFrRand = new Randomizer(0, 36, false);
        }


        corFr = correctFrRand.getRandom(false);
        // Only pictures[0] gets the correct frame. Which on-screen slot that is depends on the
        // shuffles at the top of doGame.
        pictures[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)corFr;

        for (int i = 1; i < 3; ++i)
        {

            // Both wrong pictures draw from the same side band chosen above.
            int wrongFr = wrongFrRand.getRandom(false);
            pictures[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)wrongFr;


        }


        for (int i = 0; i < 3; ++i)
        {
            hightlight[i].SetActive(false);
            pictures[i].transform.DOScale(new Vector3(1.0f, 1.0f, 0.0f), 0.5f);
            buttons[i].transform.DOScale(new Vector3(1.0f, 1.0f, 0.0f), 0.5f);
        }
        playSound();


    }

    void playSound()
    {
        // Play returns the playing sound, and its clip length delays click, so picking opens only
        // after the syllable ends.
        Invoke("click", sManager.Play(allSilaba[grNr]).Sound.Length); 
    }

    void click()
    {
        canClick = true;
    }

    void check(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            if (canClickOnCheck)
            {
                int buttonChosen = 0;

                // Switching a highlight on clears all the others, so this loop finds the single
                // active one; buttonChosen falls back to 0 otherwise.
                for (int i = 0; i < hightlight.Length; ++i)
                {
                    if (hightlight[i].activeSelf)
                    {
                        buttonChosen = i;
                    }
                }

                // Cleared before judging, so each selection is checked once. After a wrong answer,
                // a picture must be chosen again before check responds.
                canClickOnCheck = false;

                // corFr is the frame given to pictures[0] in doGame.
                if (pictures[buttonChosen].GetComponent<ObjectSequence>().CurrentChildIndex == corFr)
                {
                    Debug.Log("ok");
                    sManager.Play(goodFXClip);
                    GameObject curEffect = Instantiate(effect);
                    curEffect.transform.position = new Vector3(buttons[buttonChosen].transform.position.x, buttons[buttonChosen].transform.position.y - 0.5f, 0.0f);
                    nano.GetComponent<ObjectSequence>().CurrentChildIndex = 1;

                    // Picking closes until the next round's syllable has played.
                    canClick = false;
                    Invoke("reloadGame", 1.5f);

                }
                else
                {
                    Debug.Log("not ok");
                    nano.GetComponent<ObjectSequence>().CurrentChildIndex = 2;

                    // decreaseLifes returns the lives left. At 0 the game ends with die(0) and no
                    // bad sound; otherwise canClick is still true, so the player can pick again.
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

        }
    }

    void reloadGame()
    {
        // rounds counts right answers only, and the seventh ends the game with die(1).
        ++rounds;

        if (rounds == 7)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            grNr = 0;
            corFr = 0;
            doGame();
        }

    }

    /// <summary>
    /// Toggles a single highlight. Pressing the highlighted button clears it and closes check.
    /// Pressing another button clears all highlights, highlights this one, opens check and plays
    /// the word clip for its picture.
    /// </summary>
    void enableOrDisableHightlight(GameObject target, MouseEventType type)
    {

        if (type == MouseEventType.DOWN)
        {
            if (canClick)
            {
                // The pressed button's index selects the same slot in hightlight and pictures.
                int index = System.Array.IndexOf(buttons, target);

                if (hightlight[index].activeSelf)
                {
                    hightlight[index].SetActive(false);
                    canClickOnCheck = false;
                }
                else
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        hightlight[i].SetActive(false);
                    }

                    if (curSound1 != null)
                    {
                        curSound1.Stop();
                    }
                    // The picture's frame picks the word clip, so a picture showing frame 11 plays
                    // allCuvant[11]. The previous word clip was stopped just above, so only one
                    // plays at a time.
                    curSound1 = sManager.Play(allCuvant[pictures[index].GetComponent<ObjectSequence>().CurrentChildIndex]);

                    hightlight[index].SetActive(true);
                    canClickOnCheck = true;
                }
            }

        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}
