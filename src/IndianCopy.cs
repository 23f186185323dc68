/*
 * Runs a dress-up matching round. doGame picks a random child for each Indian slot, and the player
 * must make the matching Aiurel slots show the same children. The buttons slide item panels in and
 * out through showOrHide. Tapping a small item in dressUp activates the matching Aiurel slot and
 * sets its child to the item's array position. The done button calls check, which either plays the
 * final effect and calls die(1) after 1.5 seconds, or costs a life through lifeHUD and calls
 * die(0) when the count reaches zero.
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

public class IndianCopy : MainGameScript
{
    public GameObject finalEffect;
    public GameObject clickEffect;
    public GameObject doneBtn;
    public GameObject whiteBg;
    public GameObject bigEffPos;
    public LifeHUD lifeHUD;
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    /// <summary>
    /// buttons[i] opens allSmall[i], so button order must follow the blouse, pants, face paint,
    /// decoration order in which Start fills allSmall.
    /// </summary>
    public GameObject[] buttons = new GameObject[4];
    public GameObject[] blouseSmall = new GameObject[5];
    public GameObject[] pantsSmall = new GameObject[5];
    public GameObject[] facePaintSmall = new GameObject[5];
    public GameObject[] decorationSmall = new GameObject[5];
    /// <summary>
    /// Aiurel and Indian slots follow the same order as allSmall. Start indexes Aiurel by button
    /// index, so Aiurel needs at least as many entries as buttons.
    /// </summary>
    public GameObject[] Aiurel = new GameObject[4];
    public GameObject[] Indian = new GameObject[4];
    /// <summary>
    /// Each dressUp sets this flag and each check clears it, so the done button needs at least one
    /// item change between checks.
    /// </summary>
    bool canClickOnCheck;
    bool canClick = true;
    List<GameObject[]> allSmall = new List<GameObject[]>();

    /// <summary>
    /// One isOpen flag serves all panels. While a panel is open, showOrHide disables the other
    /// buttons' colliders, so only the same button can close it.
    /// </summary>
    bool isOpen;
    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;
    SoundClip bgClip;

    // Use this for initialization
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

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].AddComponent<MouseEventSystem>().MouseEvent += showOrHide;
            Aiurel[i].SetActive(false);
        }

        allSmall.Add(blouseSmall);
        allSmall.Add(pantsSmall);
        allSmall.Add(facePaintSmall);
        allSmall.Add(decorationSmall);

        for (int j = 0; j < allSmall.Count; j++)
        {
            for (int i = 0; i < allSmall[j].Length; i++)
            {
                allSmall[j][i].AddComponent<MouseEventSystem>().MouseEvent += dressUp;
            }
        }

        doneBtn.AddComponent<MouseEventSystem>().MouseEvent += check;

        doGame();
    }

    void check(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClickOnCheck)
        {
            canClickOnCheck = false;
            // True when any slot is not worn yet or differs from the model.
            bool mismatch = false;

            for (int i = 0; i < 4; i++)
            {
                // A slot fails if it was never dressed or its child index differs from the model.
                // For example, model {2,0,1,1} against Aiurel {2,0,3,1} fails on slot 2.
                if (!Aiurel[i].activeSelf || Indian[i].GetComponent<ObjectSequence>().CurrentChildIndex != Aiurel[i].GetComponent<ObjectSequence>().CurrentChildIndex)
                {
                    mismatch = true;
                }
            }

            if (!mismatch)
            {
                Debug.Log("end game good");
                // Clearing canClick stops further dressing and panel toggling during the 1.5 s
                // before goodEnd.
                canClick = false;
                GameObject eff = Instantiate(finalEffect);
                eff.transform.position = bigEffPos.transform.position;
                sManager.Play(goodFXClip);
                Invoke("goodEnd", 1.5f);
            }
            else
            {
                // canClickOnCheck stays false after a wrong answer, so the player must change an
                // item before checking again.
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

    void goodEnd()
    {
        die(1);
    }

    void dressUp(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClick)
        {
            int index = 0;

            sManager.Play(clickFXClip);

            // The slot is chosen by a substring of the item's name; any name without the first
            // three markers goes to the decoration slot.
            if (target.name.Contains("bluza"))
            {
                Debug.Log("bluza");
                index = System.Array.IndexOf(blouseSmall, target);
                Aiurel[0].SetActive(true);
                // IndexOf returns the item's place in blouseSmall, and that place becomes the
                // child index the slot shows; the other slots follow the same pattern.
                Aiurel[0].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)index;

            }
            else if (target.name.Contains("pantaloni"))
            {
                Debug.Log("pantaloni");
                index = System.Array.IndexOf(pantsSmall, target);
                Aiurel[1].SetActive(true);
                Aiurel[1].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)index;
            }
            else if (target.name.Contains("fata"))
            {
                Debug.Log("fata");
                index = System.Array.IndexOf(facePaintSmall, target);
                Aiurel[2].SetActive(true);
                Aiurel[2].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)index;
            }
            else
            {
                Debug.Log("decor");
                index = System.Array.IndexOf(decorationSmall, target);
                Aiurel[3].SetActive(true);
                Aiurel[3].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)index;
            }

            GameObject eff = Instantiate(clickEffect);
            eff.transform.position = target.transform.position;

            canClickOnCheck = true;
        }
    }

    void doGame()
    {
        for (int i = 0; i < Indian.Length; i++)
        {
            // A fresh Randomizer with bounds 0 and 4 is built for each slot.
            Randomizer rand = new Randomizer(0, 4, false);
            int index = rand.getRandom(false);
            Indian[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)index;
        }
    }

    void showOrHide(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClick)
        {
            int index = System.Array.IndexOf(buttons, target);
            if (!isOpen)
            {
                for (int i = 0; i < allSmall[index].Length; i++)
                {
                    // Opening slides the panel's items, the clicked button and whiteBg left by
                    // 2.649 units over 0.1 s; closing moves them right by the same amount.
                    allSmall[index][i].transform.DOMove(new Vector3(allSmall[index][i].transform.position.x - 2.649f, allSmall[index][i].transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                }

                target.transform.DOMove(new Vector3(target.transform.position.x - 2.649f, target.transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                whiteBg.transform.DOMove(new Vector3(whiteBg.transform.position.x - 2.649f, whiteBg.transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                isOpen = true;

                for (int j = 0; j < buttons.Length; j++)
                {
                    if (index != j)
                    {
                        buttons[j].GetComponent<BoxCollider2D>().enabled = false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < allSmall[index].Length; i++)
                {
                    allSmall[index][i].transform.DOMove(new Vector3(allSmall[index][i].transform.position.x + 2.649f, allSmall[index][i].transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                }

                target.transform.DOMove(new Vector3(target.transform.position.x + 2.649f, target.transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                whiteBg.transform.DOMove(new Vector3(whiteBg.transform.position.x + 2.649f, whiteBg.transform.position.y, 0), 0.1f).SetEase(Ease.Linear);
                isOpen = false;

                for (int j = 0; j < buttons.Length; j++)
                {
                    // Closing re-enables every button, including those disabled while the panel
                    // was open.
                    buttons[j].GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
