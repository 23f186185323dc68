/*
 * Runs a catching round: from Start, sendCorn drops a good or bad piece every 1.5 seconds at a
 * random x, and Update slides aiurel sideways from the keys or the on-screen arrow flags.
 * hitSomething removes whatever was caught. Each good catch fills the next of the 24 allSmallCorns
 * slots with the caught piece's frame, and the 24th ends the round with effects and die(1) after
 * 1.5 seconds. A bad catch costs a life through lifeHUD, and die(0) follows when none are left.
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

public class PopcornCatcher : MainGameScript
{
    /// <summary>
    /// Slots are shown one per good catch, in order. counter points at the next slot, and the array
    /// size matches the win count checked in hitSomething.
    /// </summary>
    public GameObject[] allSmallCorns = new GameObject[24];
    public GameObject[] arrows = new GameObject[2];

    public Animator aiurel;
    public GameObject goodCorn;
    public GameObject badCorn;
    public GameObject endEffect;
    public LifeHUD lifeHUD;
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip goodEndFX;
    public AudioClip badFX;

    private bool goingLeft;
    private bool goingRight;
    private bool canClick = true;
    private bool isDead;
    private int counter = 0;

    /// <summary>
    /// The draw is divided by 100 in sendCorn, so the bounds -500 and 685 map to x -5.0 and 6.85.
    /// </summary>
    private Randomizer posXrand = new Randomizer(-500, 685, true);
    private Randomizer cornFrRand = new Randomizer(0, 4, true);

    private float posX;

    private Vector3[] effectPos = new Vector3[5] { new Vector3(-4.56f, 2.67f, 0.0f), new Vector3(1.18f, 2.01f, 0.0f), new Vector3(6.25f, 2.67f, 0.0f),
           new Vector3(-1.99f, 0.52f, 0.0f), new Vector3(4.22f, 0.52f, 0.0f)};

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip goodEndFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        goodEndFXClip = sManager.addSound(goodEndFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < 2; ++i)
        {
            arrows[i].SetActive(false);
        }

        for (int i = 0; i < allSmallCorns.Length; ++i)
        {
            allSmallCorns[i].SetActive(false);
        }

        // The first drop happens at once, then every 1.5 seconds until CancelInvoke runs on the
        // win.
        InvokeRepeating("sendCorn", 0.0f, 1.5f);

    }

    void sendCorn()
    {
        GameObject curCorn;

        Randomizer cornRand = new Randomizer(0, 2, true);

        int cornType = cornRand.getRandom(false);
        // Values 0 and 1 give a good piece with a random frame; any other value gives a bad piece.
        if (cornType == 0 || cornType == 1)
        {
            curCorn = Instantiate(goodCorn);
            int cornFr = cornFrRand.getRandom(false);
            curCorn.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)cornFr;
        }
        else
        {
            curCorn = Instantiate(badCorn);
        }

        posX = posXrand.getRandom(false) / 100.0f;
        curCorn.transform.position = new Vector3(posX, 6.2f, 0.0f);
        // Each piece falls from y 6.2 to -6.2 in 4 seconds at constant speed and destroys itself
        // at the bottom. The delegate captures this call's curCorn, so each tween removes its own
        // piece.
        curCorn.transform.DOMove(new Vector3(curCorn.transform.position.x, -6.2f, 0.0f), 4.0f).SetEase(Ease.Linear).OnComplete(delegate { killCorn(curCorn); });

    }

    void killCorn(GameObject curCorn)
    {
        Destroy(curCorn);
    }


    public void hitSomething(GameObject other)
    {
        // Unity applies Destroy at the end of the frame, so other's name and ObjectSequence can
        // still be read below.
        Destroy(other);

        // Good and bad pieces are told apart only by name, so the good prefab's name must contain
        // "Popcorn" and the bad prefab's must not.
        if (other.name.Contains("Popcorn"))
        {
            Debug.Log("ok");
            sManager.Play(goodFXClip);
            aiurel.Play("eating_aiurel");

            allSmallCorns[counter].SetActive(true);
            allSmallCorns[counter].GetComponent<ObjectSequence>().CurrentChildIndex = other.GetComponent<ObjectSequence>().CurrentChildIndex;

            ++counter;

            if (counter == 24)
            {
                Debug.Log("END GAME GOOD");
                canClick = false;
                isDead = true;
                // This stops the repeating sendCorn. With isDead set, Update ignores movement, and
                // aiurel's collider is switched off just below.
                CancelInvoke();
                aiurel.gameObject.GetComponent<BoxCollider2D>().enabled = false;

                // One effect per entry of effectPos.
                for (int i = 0; i < effectPos.Length; ++i)
                {
                    GameObject curEffect = Instantiate(endEffect);
                    curEffect.transform.position = effectPos[i];
                }

                sManager.Play(goodEndFXClip);

                Invoke("theEnd", 1.5f);

            }

        }
        else
        {
            Debug.Log("not ok");
            aiurel.Play("bad_aiurel");

            // decreaseLifes returns the lives left. At 0, die(0) runs at once and the bad sound is
            // not played.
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

    private void theEnd()
    {
        die(1);
    }

    /// <summary>
    /// Turns arrow press and release into the goingLeft and goingRight flags. A target named "left"
    /// sets goingLeft and any other target sets goingRight; nothing changes once canClick is false.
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


    // Update is called once per frame
    void Update()
    {
        if (!isDead)
        {
            // && binds tighter than ||, so each input counts only while aiurel is inside its
            // limit, and left wins over right. The limit is checked before the step, so aiurel can
            // pass -6.85 by up to 0.07.
            if (Input.GetKey(KeyCode.LeftArrow) && aiurel.transform.position.x > -6.85f || goingLeft && aiurel.transform.position.x > -6.85f)
            {
                // Moves 0.07 units per frame while an input is held, with no scaling by frame
                // time.
                aiurel.transform.position = new Vector3(aiurel.transform.position.x - 0.07f, aiurel.transform.position.y, 0.0f);
            }
            else if (Input.GetKey(KeyCode.RightArrow) && aiurel.transform.position.x < 7.43f || goingRight && aiurel.transform.position.x < 7.43f)
            {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x + 0.07f, aiurel.transform.position.y, 0.0f);
            }

        }

    }
}
