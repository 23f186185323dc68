/*
 * Runs a round in which four menu buttons each slide out a drawer of five small items, and picking
 * an item changes the large picture. A color tints whiteBg, and a form, flower or snur pick shows
 * formBig, flowerBig or snurBig at the matching index. Only one drawer can be out at a time: isOut
 * and the nowOpen list of opened buttons track this, and opening a drawer turns off the other
 * buttons' colliders until it closes. The done button ends the round only after at least one item
 * was picked, playing the good sound and calling die(1) one second later.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using System.Collections.Generic;
using EduUtils.Interface;

public class EvantaiGame : MainGameScript {

    /// <summary>
    /// Cleared by endGame so that no drawer or item reacts once the round is ending.
    /// </summary>
    private bool canClick = true;
    public GameObject[] buttons = new GameObject[4];
    public GameObject[] colorSmall = new GameObject[5];
    public GameObject[] formSmall = new GameObject[5];
    public GameObject[] flowerSmall = new GameObject[5];
    public GameObject[] snurSmall = new GameObject[5];
    public GameObject finalEffect,clickEffect;
    public GameObject doneBtn;
    public AudioClip bg,goodFX,clickFX;
    private SoundClip goodFXClip,clickFXClip,bgClip;
    private SoundManager sManager;
    public GameObject formBig,flowerBig,snurBig,whiteBg,cadru;
    /// <summary>
    /// Set by any item pick and checked by endGame, so the done button does nothing until something
    /// was chosen. endGame clears it so that a second press cannot run the ending again.
    /// </summary>
    private bool canClickOnBif;
    /// <summary>
    /// One tint per colorSmall entry, read at the same index, so this array needs at least as many
    /// entries as colorSmall.
    /// </summary>
    public Color[] colorBig = new Color[]{
        new Color(203f/255f,185f/255f,231f/255f),
        new Color(225f/255f,243f/255f,123f/255f),
        new Color(1,196f/255f,93f/255f),
        new Color(148f/255f,238f/255f,181f/255f),
        new Color(1,135f/255f,123f/255f)
    };
    /// <summary>
    /// Shared by all four drawers: the open branch of each show handler needs it false and the
    /// close branch needs it true.
    /// </summary>
    private bool isOut;
    /// <summary>
    /// Buttons whose drawer was opened and not yet cleared by back. A listed button cannot reopen
    /// its drawer, and a click closes a drawer only if its button is listed here.
    /// </summary>
    private List<GameObject> nowOpen;
	void Start ()
    {
        // The sound manager is reset before its instance is taken and the clips are added. The
        // background track then loops on the BACKGROUND layer at volume 0.126.
        SoundManager.reset();


        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg,"BACKGROUND");
        goodFXClip = sManager.addSound(goodFX,"SFX");
        clickFXClip = sManager.addSound(clickFX,"SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        // The button order sets which drawer each one opens: 0 colors, 1 form, 2 flowers, 3 snur.
        // The show handlers rely on these indexes when they turn off the other buttons.
        buttons[0].AddComponent<MouseEventSystem>().MouseEvent += showOrHideTheColors;
        buttons[1].AddComponent<MouseEventSystem>().MouseEvent += showOrHideTheForm;
        buttons[2].AddComponent<MouseEventSystem>().MouseEvent += showOrHideTheFlowers;
        buttons[3].AddComponent<MouseEventSystem>().MouseEvent += showOrHideTheSnur;
        // All four small arrays are walked with a fixed count of five, so each must hold at least
        // five items.
        for(int i=0;i<5;i++)
        {
            colorSmall[i].AddComponent<MouseEventSystem>().MouseEvent += colorTheEvantai;
            formSmall[i].AddComponent<MouseEventSystem>().MouseEvent += putFormOnTheEvantai;
            flowerSmall[i].AddComponent<MouseEventSystem>().MouseEvent += putFlowerOnTheEvantai;
            snurSmall[i].AddComponent<MouseEventSystem>().MouseEvent += putSnurOnTheEvantai;
        }
        doneBtn.AddComponent<MouseEventSystem>().MouseEvent += endGame;
        // Hides the three large layers and creates nowOpen. This must happen before any drawer
        // button is clicked, because the show handlers read nowOpen.
        doGame();
	}

    private void endGame(GameObject target,MouseEventType type)
    {
        // Responds only to a press made after at least one item pick. canClick is not checked
        // here.
        if(type == MouseEventType.DOWN && canClickOnBif)
        {
            Debug.Log("END GAME GOOD");
            GameObject t = GameObject.Instantiate<GameObject>(finalEffect);
            t.transform.position = whiteBg.transform.position;
            // Both flags go false so that neither item or drawer clicks nor a second done press
            // can act during the delay before theEnd.
            canClick = false;
            canClickOnBif = false;
            sManager.Play(goodFXClip);
            // Invoke runs theEnd, and so die(1), one second later, which leaves time for the
            // effect and the sound.
            Invoke("theEnd",1);
        }
    }

    private void theEnd()
    {
        die(1);
    }

    private void doGame()
    {
        // Because the list starts empty, the first click on any drawer button takes the open
        // branch.
        nowOpen = new List<GameObject>();
        formBig.SetActive(false);
        flowerBig.SetActive(false);
        snurBig.SetActive(false);
    }

    private void showOrHideTheColors(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            // Opening needs no drawer out and this button not still listed. A second click during
            // the 0.2 s close, before back has run, matches neither branch and is ignored.
            if((isOut == false && !nowOpen.Contains(target)))
            {
                    // The button, cadru and the five items all slide 2.6 units right over 0.2 s
                    // from where they are at the click, with z forced to 0. For example, a button
                    // at x 1 ends at x 3.6.
                    target.transform.DOMove(new Vector3(target.transform.position.x+2.6f,target.transform.position.y,0),0.2f);
                    cadru.transform.DOMove(new Vector3(cadru.transform.position.x+2.6f,cadru.transform.position.y,0),0.2f);
                    for(int i=0;i<colorSmall.Length;i++)
                    {
                        colorSmall[i].transform.DOMove(new Vector3(colorSmall[i].transform.position.x+2.6f,colorSmall[i].transform.position.y,0),0.2f);
                    }
                    isOut = true;
                    // Starting at 1 leaves the colors button itself clickable so it can close the
                    // drawer.
                    for(int i=1;i<buttons.Length;i++)
                    {
                        buttons[i].GetComponent<BoxCollider2D>().enabled = false;
                    }
                    nowOpen.Add(target);
            }
            else if((isOut == true && nowOpen.Contains(target)))
            {
                // Closing slides the same pieces 2.6 units back to the left, which undoes the
                // opening move.
                target.transform.DOMove(new Vector3(target.transform.position.x-2.6f,target.transform.position.y,0),0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x-2.6f,cadru.transform.position.y,0),0.2f);
                for(int i=0;i<colorSmall.Length;i++)
                {
                    // back is attached to every item tween, so it runs once per item. Each call
                    // keeps only the button of a drawer that is open, so running it again does no
                    // harm.
                    colorSmall[i].transform.DOMove(new Vector3(colorSmall[i].transform.position.x-2.6f,colorSmall[i].transform.position.y,0),0.2f).OnComplete(back);
                }
                // isOut is cleared and the other buttons come back at once, before the slide ends,
                // so another drawer can be opened while this one is still moving.
                isOut = false;
                for(int i=1;i<buttons.Length;i++)
                    {
                        buttons[i].GetComponent<BoxCollider2D>().enabled = true;
                    }
            }
        }
    } 

    private void showOrHideTheForm(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            if((isOut == false && !nowOpen.Contains(target)))
            {
                    target.transform.DOMove(new Vector3(target.transform.position.x+2.6f,target.transform.position.y,0),0.2f);
                    cadru.transform.DOMove(new Vector3(cadru.transform.position.x+2.6f,cadru.transform.position.y,0),0.2f);
                    for(int i=0;i<formSmall.Length;i++)
                    {
                        formSmall[i].transform.DOMove(new Vector3(formSmall[i].transform.position.x+2.6f,formSmall[i].transform.position.y,0),0.2f);
                    }
                    isOut = true;
                    // Buttons 0, 2 and 3 are turned off, which leaves button 1, the one that
                    // opened this drawer, able to close it.
                    buttons[0].GetComponent<BoxCollider2D>().enabled = false;
                    buttons[2].GetComponent<BoxCollider2D>().enabled = false;
                    buttons[3].GetComponent<BoxCollider2D>().enabled = false;
                    nowOpen.Add(target);
            }
            else if((isOut == true && nowOpen.Contains(target)))
            {
                target.transform.DOMove(new Vector3(target.transform.position.x-2.6f,target.transform.position.y,0),0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x-2.6f,cadru.transform.position.y,0),0.2f);
                for(int i=0;i<formSmall.Length;i++)
                {
                    formSmall[i].transform.DOMove(new Vector3(formSmall[i].transform.position.x-2.6f,formSmall[i].transform.position.y,0),0.2f).OnComplete(back);
                }
                isOut = false;
                buttons[0].GetComponent<BoxCollider2D>().enabled = true;
                buttons[2].GetComponent<BoxCollider2D>().enabled = true;
                buttons[3].GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    private void showOrHideTheFlowers(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            if((isOut == false && !nowOpen.Contains(target)))
            {
                    target.transform.DOMove(new Vector3(target.transform.position.x+2.6f,target.transform.position.y,0),0.2f);
                    cadru.transform.DOMove(new Vector3(cadru.transform.position.x+2.6f,cadru.transform.position.y,0),0.2f);
                    for(int i=0;i<flowerSmall.Length;i++)
                    {
                        flowerSmall[i].transform.DOMove(new Vector3(flowerSmall[i].transform.position.x+2.6f,flowerSmall[i].transform.position.y,0),0.2f);
                    }
                    isOut = true;
                    // Buttons 0, 1 and 3 are turned off, so only button 2 can close this drawer.
                    buttons[0].GetComponent<BoxCollider2D>().enabled = false;
                    buttons[1].GetComponent<BoxCollider2D>().enabled = false;
                    buttons[3].GetComponent<BoxCollider2D>().enabled = false;
                    nowOpen.Add(target);
            }
            else if((isOut == true && nowOpen.Contains(target)))
            {
                target.transform.DOMove(new Vector3(target.transform.position.x-2.6f,target.transform.position.y,0),0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x-2.6f,cadru.transform.position.y,0),0.2f);
                for(int i=0;i<flowerSmall.Length;i++)
                {
                    flowerSmall[i].transform.DOMove(new Vector3(flowerSmall[i].transform.position.x-2.6f,flowerSmall[i].transform.position.y,0),0.2f).OnComplete(back);
                }
                isOut = false;
                buttons[0].GetComponent<BoxCollider2D>().enabled = true;
                buttons[1].GetComponent<BoxCollider2D>().enabled = true;
                buttons[3].GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    } 

    private void showOrHideTheSnur(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            if((isOut == false && !nowOpen.Contains(target)))
            {
                    target.transform.DOMove(new Vector3(target.transform.position.x+2.6f,target.transform.position.y,0),0.2f);
                    cadru.transform.DOMove(new Vector3(cadru.transform.position.x+2.6f,cadru.transform.position.y,0),0.2f);
                    for(int i=0;i<snurSmall.Length;i++)
                    {
                        snurSmall[i].transform.DOMove(new Vector3(snurSmall[i].transform.position.x+2.6f,snurSmall[i].transform.position.y,0),0.2f);
                    }
                    isOut = true;
                    // The loop stops before 3, which turns off buttons 0 to 2 and leaves button 3
                    // to close this drawer.
                    for(int i=0;i<3;i++)
                    {
                        buttons[i].GetComponent<BoxCollider2D>().enabled = false;
                    }
                    nowOpen.Add(target);
            }
            else if((isOut == true && nowOpen.Contains(target)))
            {
                target.transform.DOMove(new Vector3(target.transform.position.x-2.6f,target.transform.position.y,0),0.2f);
                cadru.transform.DOMove(new Vector3(cadru.transform.position.x-2.6f,cadru.transform.position.y,0),0.2f);
                for(int i=0;i<snurSmall.Length;i++)
                {
                    snurSmall[i].transform.DOMove(new Vector3(snurSmall[i].transform.position.x-2.6f,snurSmall[i].transform.position.y,0),0.2f).OnComplete(back);
                }
                isOut = false;
                for(int i=0;i<3;i++)
                    {
                        buttons[i].GetComponent<BoxCollider2D>().enabled = true;
                    }
            }
        }
    } 

    /// <summary>
    /// Runs when a closing item tween finishes and trims nowOpen from the front. With isOut false
    /// the list empties, so the closed button can open its drawer again. Example: after closing
    /// colors and opening form, nowOpen holds colors and form and isOut is true, so one entry is
    /// removed and form stays.
    /// </summary>
    private void back()
    {
        // A drawer opened while this one slid shut keeps its button, the last one added.
        nowOpen.RemoveRange(0, isOut ? nowOpen.Count - 1 : nowOpen.Count);
    }

    private void colorTheEvantai(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            // Each pick spawns clickEffect at the item and plays the click sound before the choice
            // is applied.
            GameObject t = GameObject.Instantiate<GameObject>(clickEffect);
            t.transform.position = target.transform.position;
            sManager.Play(clickFXClip);
            // The item's position in colorSmall picks the tint from colorBig. The fourth swatch,
            // index 3, gives (148/255, 238/255, 181/255).
            int index = System.Array.IndexOf(colorSmall,target);
            whiteBg.GetComponent<_2dxFX_Color>()._Color = colorBig[index];
            // Any pick, including a color, unlocks the done button.
            canClickOnBif = true;
        }
    }

    private void putFormOnTheEvantai(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            GameObject t = GameObject.Instantiate<GameObject>(clickEffect);
            t.transform.position = target.transform.position;
            sManager.Play(clickFXClip);
            int index = System.Array.IndexOf(formSmall,target);
            // formBig was hidden by doGame and is shown on the first form pick. Later picks only
            // change its index.
            if(!formBig.activeSelf)
            {
                    formBig.SetActive(true);
            }
            // The position is cast to uint, so picking the second form item sets 1.
            formBig.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)index;
            canClickOnBif = true;
        }
    }

     private void putFlowerOnTheEvantai(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            GameObject t = GameObject.Instantiate<GameObject>(clickEffect);
            t.transform.position = target.transform.position;
            sManager.Play(clickFXClip);
            int index = System.Array.IndexOf(flowerSmall,target);
            if(!flowerBig.activeSelf)
            {
                    flowerBig.SetActive(true);
            }
            // As with forms, the position in flowerSmall becomes the index, so the fifth flower
            // sets 4.
            flowerBig.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)index;
            canClickOnBif = true;
        }
    }

    private void putSnurOnTheEvantai(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            GameObject t = GameObject.Instantiate<GameObject>(clickEffect);
            t.transform.position = target.transform.position;
            sManager.Play(clickFXClip);
            int index = System.Array.IndexOf(snurSmall,target);
            if(!snurBig.activeSelf)
            {
                    snurBig.SetActive(true);
            }
            // Same pattern for snurBig: the position in snurSmall, 0 to 4, becomes its index.
            snurBig.GetComponent<ObjectSequence>().CurrentChildIndex = (uint)index;
            canClickOnBif = true;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
