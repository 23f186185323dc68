/*
 * Runs a timing game with up to four ovens. Each oven's clock turns its minute hand once in 4 s,
 * then rests 1.6 s while the hour hand steps 30 degrees, and a click on the oven door during that
 * rest scores a good pie. Start registers the sounds, hides ovens 0 and 3 on difficulty 0, hooks
 * each active door's mouse events to openDoorAndCheck and shrinks every clock to nothing. doGame
 * then grows the clocks in a staggered order, starts their hands and, through Invoke, opens each
 * oven's click gate. The restart methods chain tweens through OnComplete so the cycle repeats, and
 * the hour-hand ones raise isFix for the rest and count steps in rotateCounter. openDoorAndCheck
 * reads that shared state to pick a good, burnt or plain pie, counts hits, takes lives and
 * schedules makePieDisapear to reset the oven 0.9 s later.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using DG.Tweening;
using UnityEngine.UI;

public class PieClock : MainGameScript {

    /// <summary>
    /// Parallel per-oven arrays: index N in clocks, pies, hours, minutes, ovenDoors and oven all
    /// belong to the same oven, and the digit in a door's name selects N in openDoorAndCheck.
    /// </summary>
    public GameObject[] clocks = new GameObject[4];
    public GameObject[] pies = new GameObject[4];
    public GameObject[] hours = new GameObject[4];
    public GameObject[] minutes = new GameObject[4];
    /// <summary>
    /// Prefabs spawned 0.5 units above a pie: burnEffect on a miss once the oven has finished an
    /// hour step, goodEffect on a hit.
    /// </summary>
    public GameObject burnEffect;
    public GameObject goodEffect;

    /// <summary>
    /// Holds the random ObjectSequence index for each clock in turn during Start, so only the last
    /// value remains afterwards.
    /// </summary>
    private int clockFr;
    private Randomizer clockFrRand = new Randomizer(0, 3, false);

    /// <summary>
    /// Hour steps finished per oven, raised by restartRoationHrN; while it is 0, a missed click
    /// shows the plain pie instead of the burnt one.
    /// </summary>
    public int[] rotateCounter = new int[4];
    /// <summary>
    /// Per-oven gate set by the clickN methods once the clock has grown in; it is cleared on a
    /// click and set again when that click's pie is replaced by a fresh one.
    /// </summary>
    public bool[] canClickOnOven = new bool[4];
    /// <summary>
    /// True only during the 1.6 s rest after each hour step, from restartRoationHrN until notFixN;
    /// a click in that span is a hit.
    /// </summary>
    public bool[] isFix = new bool[4];
    /// <summary>
    /// These door animators are also the click targets, because Start adds a MouseEventSystem to
    /// each active door's GameObject.
    /// </summary>
    public Animator[] ovenDoors = new Animator[4];
    /// <summary>
    /// Used only in Start, to hide ovens 0 and 3 on difficulty 0.
    /// </summary>
    public GameObject[] oven = new GameObject[4];

    /// <summary>
    /// Hits across all ovens together; reaching 10 on difficulty 0 or 15 on difficulty 1 calls
    /// goodEnd.
    /// </summary>
    private int goodPiesCount = 0;
    /// <summary>
    /// Checked before any oven logic; it is set false on a loss or a win, so every later click is
    /// ignored.
    /// </summary>
    public bool canClick;
    /// <summary>
    /// openDoorAndCheck treats a decreaseLifes result of 0 as the loss.
    /// </summary>
    public LifeHUD lifeHUD;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;

    /// <summary>
    /// Fetched after SoundManager.reset in Start, and used to play the three clips registered
    /// there.
    /// </summary>
    private SoundManager sManager;

    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    // Use this for initialization
    void Start () {
        // The background clip goes on the BACKGROUND layer, whose volume is then lowered, and both
        // effect clips go on SFX.
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        // Only the background layer is turned down; the SFX layer keeps its volume.
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        // loop is set on the object that Play returns, so the music repeats.
        sManager.Play(bgClip).loop = true;



        // Difficulty 0 plays with the two middle ovens only; any other value uses all four.
        if(DificultyLevel.SelectedDifficulty == 0)
        {
            for(int i = 0; i < 4; i++)
            {
                if(i == 0 || i == 3)
                {
                    // Hidden ovens get no click handler, and in this mode doGame never grows their
                    // clocks or starts their hands.
                    clocks[i].SetActive(false);
                    oven[i].SetActive(false);
                    ovenDoors[i].gameObject.SetActive(false);
                    pies[i].SetActive(false);
                }
                else
                {
                    // Each visible clock gets its own random ObjectSequence child index.
                    clockFr = clockFrRand.getRandom(false);

                    // Sends every mouse event on the door to openDoorAndCheck, which keeps only
                    // clicks.
                    ovenDoors[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent
                    += this.openDoorAndCheck;

                    ovenDoors[i].Play("idle_usa_cuptor",0);

                    clocks[i].GetComponent<ObjectSequence>().CurrentChildIndex
                    = (uint)clockFr;

                    // A 0.01 s tween to zero scale hides the clock until doGame grows it back to
                    // full size.
                    clocks[i].transform.DOScale(new Vector3(0, 0, 0), 0.01f);
                }
            }
        }
        else
        {
            // Same setup as the easy branch, applied to all four ovens.
            for(int i = 0; i < 4; i++)
            {
                ovenDoors[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent
                    += this.openDoorAndCheck;

                ovenDoors[i].Play("idle_usa_cuptor",0);

                clockFr = clockFrRand.getRandom(false);

                clocks[i].GetComponent<ObjectSequence>().CurrentChildIndex
                = (uint)clockFr;

                clocks[i].transform.DOScale(new Vector3(0, 0, 0), 0.01f);
            }
        }

        doGame();
    }

    /// <summary>
    /// Schedules each active oven's start: the clock grows, both hands start together, and the
    /// click gate opens a little later. The hands' OnComplete callbacks pass control to the restart
    /// methods, which keep the cycle going.
    /// </summary>
    void doGame()
    {
        // Easy mode reuses the all-four timings for ovens 1 and 2 unchanged, so its first clock
        // appears after 1 s rather than 0 s.
        if(DificultyLevel.SelectedDifficulty == 0)
        {
            // Grows from nothing at 1 s to full size at 1.5 s.
            clocks[1].transform.DOScale(new Vector3(1, 1, 0), 0.5f)
            .SetDelay(1f)
            .SetEase(Ease.Linear);

            // The gate opens at 1.7 s, which is 0.2 s after the clock reaches full size and 0.5 s
            // after its hands start moving.
            Invoke("click1", 1.7f);

            // One full turn of -360 degrees over 4 s, starting at 1.2 s and ending at 5.2 s;
            // FastBeyond360 makes the hand spin all the way round instead of treating -360 as no
            // change.
            minutes[1].transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
           .SetDelay(1.2f)
           .SetEase(Ease.Linear).OnComplete(() =>
           {
                restartRoationMin1(minutes[1]);
           });

            // Same delay and duration as the minute hand, so both tweens finish together; 30
            // degrees is one mark on a 12-mark face.
            hours[1].transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.FastBeyond360)
              .SetDelay(1.2f)
              .SetEase(Ease.Linear).OnComplete(() =>
              {
                 restartRoationHr1(hours[1]);
              });


            // The second oven runs 1.2 s behind the first: the clock grows from 2 s to 2.5 s, the
            // hands start at 2.4 s and the gate opens at 2.9 s.
            clocks[2].transform.DOScale(new Vector3(1, 1, 0), 0.5f)
            .SetDelay(2f)
            .SetEase(Ease.Linear);

            Invoke("click2", 2.9f);

            minutes[2].transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
           .SetDelay(2.4f)
           .SetEase(Ease.Linear).OnComplete(() =>
           {
                restartRoationMin2(minutes[2]);
           });

            hours[2].transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.FastBeyond360)
              .SetDelay(2.4f)
              .SetEase(Ease.Linear).OnComplete(() =>
              {
                 restartRoationHr2(hours[2]);
              });
        }
        else
        {
            // All-four timeline: oven N grows from N s to N+0.5 s, its hands start at 1.2N s and
            // its gate opens at 0.5+1.2N s. For example, oven 3 grows from 3 to 3.5 s, starts
            // turning at 3.6 s and opens its gate at 4.1 s.
            clocks[0].transform.DOScale(new Vector3(1, 1, 0), 0.5f)
            .SetDelay(0f)
            .SetEase(Ease.Linear);
            
            // For oven 0 the gate opens just as the clock reaches full size, while its hands have
            // been turning since 0 s.
            Invoke("click0", 0.5f);

            minutes[0].transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
           .SetDelay(0)
           .SetEase(Ease.Linear).OnComplete(() =>
           {
                restartRoationMin0(minutes[0]);
           });

            hours[0].transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.FastBeyond360)
              .SetDelay(0)
              .SetEase(Ease.Linear).OnComplete(() =>
              {
                 restartRoationHr0(hours[0]);
              });

            clocks[1].transform.DOScale(new Vector3(1, 1, 0), 0.5f)
            .SetDelay(1f)
            .SetEase(Ease.Linear);

            Invoke("click1", 1.7f);

            minutes[1].transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
           .SetDelay(1.2f)
           .SetEase(Ease.Linear).OnComplete(() =>
           {
                restartRoationMin1(minutes[1]);
           });

            hours[1].transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.FastBeyond360)
              .SetDelay(1.2f)
              .SetEase(Ease.Linear).OnComplete(() =>
              {
                 restartRoationHr1(hours[1]);
              });


            clocks[2].transform.DOScale(new Vector3(1, 1, 0), 0.5f)
            .SetDelay(2f)
            .SetEase(Ease.Linear);

            Invoke("click2", 2.9f);

            minutes[2].transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
           .SetDelay(2.4f)
           .SetEase(Ease.Linear).OnComplete(() =>
           {
                restartRoationMin2(minutes[2]);
           });

            hours[2].transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.FastBeyond360)
              .SetDelay(2.4f)
              .SetEase(Ease.Linear).OnComplete(() =>
              {
                 restartRoationHr2(hours[2]);
              });

            // Last oven, 1.2 s behind oven 2.
            clocks[3].transform.DOScale(new Vector3(1, 1, 0), 0.5f)
            .SetDelay(3f)
            .SetEase(Ease.Linear);

            Invoke("click3", 4.1f);

            minutes[3].transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
           .SetDelay(3.6f)
           .SetEase(Ease.Linear).OnComplete(() =>
           {
                restartRoationMin3(minutes[3]);
           });

            hours[3].transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.FastBeyond360)
              .SetDelay(3.6f)
              .SetEase(Ease.Linear).OnComplete(() =>
              {
                 restartRoationHr3(hours[3]);
              });
        }
    }


    /// <summary>
    /// Each clickN is Invoked from doGame; until it runs, openDoorAndCheck ignores that oven.
    /// </summary>
    void click0()
    {
        canClickOnOven[0] = true;
    }

     void click1()
    {
        canClickOnOven[1] = true;
    }

     void click2()
    {
        canClickOnOven[2] = true;
    }

     void click3()
    {
        canClickOnOven[3] = true;
    }

    /// <summary>
    /// Minute-hand loop: after each turn the hand rests 1.6 s and turns again, so one cycle takes 4
    /// + 1.6 = 5.6 s.
    /// </summary>
    void restartRoationMin0(GameObject curMin)
    {
       
         // Back to its resting pose, from which the next tween turns the hand once more.
         curMin.transform.rotation = Quaternion.identity;
         // The 1.6 s delay matches the hour hand's delay and its isFix window, so the minute hand
         // stands at its rest pose for exactly as long as a click scores.
         curMin.transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
           .SetDelay(1.6f)
           .SetEase(Ease.Linear).OnComplete(() =>
           {
                restartRoationMin0(curMin);
           });
       
    }

    /// <summary>
    /// Runs each time oven 0's hour tween ends, at the same moment as the minute hand's loop,
    /// because both tweens share their delay and duration.
    /// </summary>
    void restartRoationHr0(GameObject curHr)
    {
        // Opens the scoring window for the 1.6 s pause; notFix0 closes it as the next tweens
        // begin.
        isFix[0] = true;
        Invoke("notFix0", 1.6f);

        // Counts finished hour steps: 1 after the first 4 s turn, 2 after the next, and so on.
        rotateCounter[0]++;

        // LocalAxisAdd adds -30 to the current angle rather than aiming at a fixed one, so the
        // hand moves on one mark per cycle: -30, -60, then -90 after three steps.
        curHr.transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.LocalAxisAdd)
          .SetDelay(1.6f)
          .SetEase(Ease.Linear).OnComplete(() =>
          {
              restartRoationHr0(curHr);
          });
        
    }



    /// <summary>
    /// Same loop as restartRoationMin0, for oven 1.
    /// </summary>
    void restartRoationMin1(GameObject curMin)
    {     
        curMin.transform.rotation = Quaternion.identity;
        curMin.transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
          .SetDelay(1.6f)
          .SetEase(Ease.Linear).OnComplete(() =>
          {
              restartRoationMin1(curMin);
          })
            ;
    }

    /// <summary>
    /// Same as restartRoationHr0, for oven 1: scoring window, step count, next step.
    /// </summary>
    void restartRoationHr1(GameObject curHr)
    {     
        isFix[1] = true;
        Invoke("notFix1", 1.6f);

        rotateCounter[1]++;

        curHr.transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.LocalAxisAdd)
          .SetDelay(1.6f)
          .SetEase(Ease.Linear).OnComplete(() =>
          {
              restartRoationHr1(curHr);
          });
    }



    /// <summary>
    /// Same loop as restartRoationMin0, for oven 2.
    /// </summary>
    void restartRoationMin2(GameObject curMin)
    {     
        curMin.transform.rotation = Quaternion.identity;
        curMin.transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
          .SetDelay(1.6f)
          .SetEase(Ease.Linear).OnComplete(() =>
          {
              restartRoationMin2(curMin);
          });   
    }

    /// <summary>
    /// Same as restartRoationHr0, for oven 2.
    /// </summary>
    void restartRoationHr2(GameObject curHr)
    {     
        isFix[2] = true;
        Invoke("notFix2", 1.6f);

        rotateCounter[2]++;

        curHr.transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.LocalAxisAdd)
          .SetDelay(1.6f)
          .SetEase(Ease.Linear).OnComplete(() =>
          {
              restartRoationHr2(curHr);
          });
    }


    /// <summary>
    /// Same loop as restartRoationMin0, for oven 3.
    /// </summary>
    void restartRoationMin3(GameObject curMin)
    {
        
            curMin.transform.rotation = Quaternion.identity;
            curMin.transform.DORotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360)
              .SetDelay(1.6f)
              .SetEase(Ease.Linear).OnComplete(() =>
              {
                  restartRoationMin3(curMin);
              });   
    }

    /// <summary>
    /// Same as restartRoationHr0, for oven 3.
    /// </summary>
    void restartRoationHr3(GameObject curHr)
    {     
        isFix[3] = true;
        Invoke("notFix3", 1.6f);

        rotateCounter[3]++;

        curHr.transform.DORotate(new Vector3(0, 0, -30), 4, RotateMode.LocalAxisAdd)
          .SetDelay(1.6f)
          .SetEase(Ease.Linear).OnComplete(() =>
          {
              restartRoationHr3(curHr);
          });
    }



    /// <summary>
    /// Each notFixN runs 1.6 s after the matching restartRoationHrN and ends that oven's scoring
    /// window.
    /// </summary>
    void notFix0()
    {
        isFix[0] = false;
    }

    void notFix1()
    {
        isFix[1] = false;
    }

    void notFix2()
    {
        isFix[2] = false;
    }

    void notFix3()
    {
        isFix[3] = false;
    }


    /// <summary>
    /// Mouse handler for every active oven door. Only clicks count, and only while canClick is
    /// true. The oven index comes from the digit in the door's name, tested from 0 to 3 together
    /// with that oven's gate, so the first listed digit in the name whose gate is open wins.
    /// </summary>
    void openDoorAndCheck(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            int currentPie = 0;

            
            
            if (target.name.Contains("0") &&  canClickOnOven[0] == true)
            {
                // Plays the closing animation on the clicked door itself.
                target.gameObject.GetComponent<Animator>().Play("down_usa_cuptor",0);

                currentPie = 0;

                // Closing the gate first makes repeat clicks on this oven count for nothing until
                // makePieDisapear0 reopens it 0.9 s later.
                canClickOnOven[currentPie] = false;

                // isFix is true only in the 1.6 s rest after an hour step, so this is the timing
                // test.
                if(isFix[currentPie])
                {
                    Debug.Log("ok");
                    sManager.Play(goodFXClip);

                    // The effect appears 0.5 units above the pie, at z 0.
                    GameObject firework = Instantiate(goodEffect);
                    firework.transform.position = 
                    new Vector3(pies[currentPie].transform.position.x, pies[currentPie].transform.position.y + 0.5f, 0);

                    // Child 1 is the hit pie; the miss branches use child 2 for burnt and child 0
                    // for plain.
                    pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 1;

                    goodPiesCount++;

                    // Win thresholds are 15 hits on difficulty 1 and 10 on difficulty 0. The count
                    // is shared by all ovens, so 5 hits on each of the two easy ovens wins.
                    if(DificultyLevel.SelectedDifficulty == 1)
                    {
                        if(goodPiesCount == 15)// complete all pies - medium
                        {
                            Debug.Log("END GAME GOOD");
                            goodEnd();
                        }
                    }
                    else if(DificultyLevel.SelectedDifficulty == 0)
                    {
                        if(goodPiesCount == 10)// complete all pies - easy
                        {
                            Debug.Log("END GAME GOOD");
                            goodEnd();
                        }
                    }
                }
                else
                {
                    Debug.Log("not ok");

                    // A miss before this oven's first hour step shows the plain pie. Once
                    // rotateCounter is above 0, each miss burns the pie and spawns the burn
                    // effect.
                    if(rotateCounter[currentPie] > 0)
                    {
                        GameObject posionClouds = Instantiate(burnEffect);
                        posionClouds.transform.position = 
                        new Vector3(pies[currentPie].transform.position.x, pies[currentPie].transform.position.y + 0.5f, 0);

                        pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 2;
                    }
                    else
                    {
                        pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
                    }

                    // decreaseLifes is called once per miss. A result of 0 ends the game, and the
                    // bad sound plays only for misses that leave the game running.
                    if(lifeHUD.decreaseLifes() == 0)
                    {
                        Debug.Log("end game bad");
                        // Blocks further clicks before die(0) runs; makePieDisapear0 still fires
                        // later, but clicks stay blocked because canClick remains false.
                        canClick = false;
                        die(0);// lose
                    }
                    else
                    {
                        Debug.Log("bad hit");
                        sManager.Play(badFXClip);
                    }
                }

                // The good, burnt or plain pie shows for 0.9 s, then a fresh plain pie replaces it.
                Invoke("makePieDisapear0", 0.9f);

            }
            else if (target.name.Contains("1") && canClickOnOven[1] == true)
            {
                // Oven 1 branch, the same as oven 0 apart from its index and reset method.
                target.gameObject.GetComponent<Animator>().Play("down_usa_cuptor",0);

                currentPie = 1;

                canClickOnOven[currentPie] = false;

                if(isFix[currentPie])
                {
                    Debug.Log("ok");
                    sManager.Play(goodFXClip);

                    GameObject firework = Instantiate(goodEffect);
                    firework.transform.position = 
                    new Vector3(pies[currentPie].transform.position.x, pies[currentPie].transform.position.y + 0.5f, 0);

                    pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 1;

                    goodPiesCount++;

                    if(DificultyLevel.SelectedDifficulty == 1)
                    {
                        if(goodPiesCount == 15)// complete all pies - medium
                        {
                            Debug.Log("END GAME GOOD");
                            goodEnd();
                        }
                    }
                    else if(DificultyLevel.SelectedDifficulty == 0)
                    {
                        if(goodPiesCount == 10)// complete all pies - easy
                        {
                            Debug.Log("END GAME GOOD");
                            goodEnd();
                        }
                    }
                }
                else
                {
                    Debug.Log("not ok");

                    if(rotateCounter[currentPie] > 0)
                    {
                        GameObject posionClouds = Instantiate(burnEffect);
                        posionClouds.transform.position = 
                        new Vector3(pies[currentPie].transform.position.x, pies[currentPie].transform.position.y + 0.5f, 0);

                        pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 2;
                    }
                    else
                    {
                        pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
                    }

                    if(lifeHUD.decreaseLifes() == 0)
                    {
                        Debug.Log("end game bad");
                        canClick = false;
                        die(0);// lose
                    }
                    else
                    {
                        Debug.Log("bad hit");
                        sManager.Play(badFXClip);
                    }
                }

                // makePieDisapear1 restores the plain pie, the idle door and the gate.
                Invoke("makePieDisapear1", 0.9f);
            }
            else if (target.name.Contains("2") && canClickOnOven[2] == true)
            {
                // Oven 2 branch, the same as oven 0 apart from its index and reset method.
                target.gameObject.GetComponent<Animator>().Play("down_usa_cuptor",0);

                currentPie = 2;

                canClickOnOven[currentPie] = false;

                if(isFix[currentPie])
                {
                    Debug.Log("ok");
                    sManager.Play(goodFXClip);

                    GameObject firework = Instantiate(goodEffect);
                    firework.transform.position = 
                    new Vector3(pies[currentPie].transform.position.x, pies[currentPie].transform.position.y + 0.5f, 0);

                    pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 1;

                    goodPiesCount++;

                    if(DificultyLevel.SelectedDifficulty == 1)
                    {
                        if(goodPiesCount == 15)// complete all pies - medium
                        {
                            Debug.Log("END GAME GOOD");
                            goodEnd();
                        }
                    }
                    else if(DificultyLevel.SelectedDifficulty == 0)
                    {
                        if(goodPiesCount == 10)// complete all pies - easy
                        {
                            Debug.Log("END GAME GOOD");
                            goodEnd();
                        }
                    }
                }
                else
                {
                    Debug.Log("not ok");

                    if(rotateCounter[currentPie] > 0)
                    {
                        GameObject posionClouds = Instantiate(burnEffect);
                        posionClouds.transform.position = 
                        new Vector3(pies[currentPie].transform.position.x, pies[currentPie].transform.position.y + 0.5f, 0);

                        pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 2;
                    }
                    else
                    {
                        pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
                    }

                    if(lifeHUD.decreaseLifes() == 0)
                    {
                        Debug.Log("end game bad");
                        canClick = false;
                        die(0);// lose
                    }
                    else
                    {
                        Debug.Log("bad hit");
                        sManager.Play(badFXClip);
                    }
                }

                // makePieDisapear2 restores the plain pie, the idle door and the gate.
                Invoke("makePieDisapear2", 0.9f);
            }
            else if (target.name.Contains("3") && canClickOnOven[3] == true)
            {
                // Oven 3 branch, the same as oven 0 apart from its index and reset method.
                target.gameObject.GetComponent<Animator>().Play("down_usa_cuptor",0);

                currentPie = 3;

                canClickOnOven[currentPie] = false;

                if(isFix[currentPie])
                {
                    Debug.Log("ok");
                    sManager.Play(goodFXClip);

                    GameObject firework = Instantiate(goodEffect);
                    firework.transform.position = 
                    new Vector3(pies[currentPie].transform.position.x, pies[currentPie].transform.position.y + 0.5f, 0);

                    pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 1;

                    goodPiesCount++;

                    if(DificultyLevel.SelectedDifficulty == 1)
                    {
                        if(goodPiesCount == 15)// complete all pies - medium
                        {
                            Debug.Log("END GAME GOOD");
                            goodEnd();
                        }
                    }
                    else if(DificultyLevel.SelectedDifficulty == 0)
                    {
                        if(goodPiesCount == 10)// complete all pies - easy
                        {
                            Debug.Log("END GAME GOOD");
                            goodEnd();
                        }
                    }
                }
                else
                {
                    Debug.Log("not ok");

                    if(rotateCounter[currentPie] > 0)
                    {
                        GameObject posionClouds = Instantiate(burnEffect);
                        posionClouds.transform.position = 
                        new Vector3(pies[currentPie].transform.position.x, pies[currentPie].transform.position.y + 0.5f, 0);

                        pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 2;
                    }
                    else
                    {
                        pies[currentPie].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
                    }

                    if(lifeHUD.decreaseLifes() == 0)
                    {
                        Debug.Log("end game bad");
                        canClick = false;
                        die(0);// lose
                    }
                    else
                    {
                        Debug.Log("bad hit");
                        sManager.Play(badFXClip);
                    }
                }

                // makePieDisapear3 restores the plain pie, the idle door and the gate.
                Invoke("makePieDisapear3", 0.9f);
            }
        }
    }


    /// <summary>
    /// Runs 0.9 s after a click on oven 0: the plain pie returns, the door goes back to idle and
    /// the gate reopens, so the next click is judged again.
    /// </summary>
    void makePieDisapear0()
    {
        pies[0].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
        ovenDoors[0].Play("idle_usa_cuptor",0);
        canClickOnOven[0] = true;
    }
    /// <summary>
    /// Oven 1 version of makePieDisapear0.
    /// </summary>
    void makePieDisapear1()
    {
        pies[1].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
        ovenDoors[1].Play("idle_usa_cuptor",0);
        canClickOnOven[1] = true;
    }
    /// <summary>
    /// Oven 2 version of makePieDisapear0.
    /// </summary>
    void makePieDisapear2()
    {
        pies[2].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
        ovenDoors[2].Play("idle_usa_cuptor",0);
        canClickOnOven[2] = true;
    }
    /// <summary>
    /// Oven 3 version of makePieDisapear0.
    /// </summary>
    void makePieDisapear3()
    {
        pies[3].GetComponent<ObjectSequence>().CurrentChildIndex = 0;
        ovenDoors[3].Play("idle_usa_cuptor",0);
        canClickOnOven[3] = true;
    }



    /// <summary>
    /// Win path: stops input, kills the hand tweens, then calls die(1).
    /// </summary>
    void goodEnd()
    {
        canClick = false;

        // Clears all four ovens, even the two that difficulty 0 never started. DOKill stops each
        // tween without running its OnComplete, which ends the restart chain.
        for(int i = 0; i < 4; i++)
        {
            minutes[i].transform.DOKill();
            hours[i].transform.DOKill();
        }

        

        die(1);// WIN, KILL ALL ROTATIONS
    }

    // Update is called once per frame
    void Update () {
		
	}
}
