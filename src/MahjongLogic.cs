using System.Collections.Generic;
using UnityEngine;
using SpriteGlow;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Common;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;
using UnityEngine.Events;
public class MahjongLogic : MainGameScript
{
    // dragging an object from target to another for them to dissapear
    public GameObject smileyObjectPrefab;

    // if all the pieces will be procccessed or not
    private bool allProccessed = false;

    // the pieces in the box
    public MahjongPiece[] allPieces;

    //pairing the pieces
    private Randomizer pairRandom = new Randomizer(1, 13);

    private List<MahjongPair> allPairs = new List<MahjongPair>();

    private MahjongPiece selected1;
    private MahjongPiece selected2;

    private int solvedPairs = 0;
    private bool done;



    public AudioClip[] hangok = new AudioClip[26];

    // 25.09.2020 good bad fx clips
    public AudioClip goodFX, badFX;
    SoundManager sManager;
    SoundClip goodFXClip, badFXClip;
    // arrays for the audio clips
    SoundClip[] minden = new SoundClip[26];

    // the sound currently playing, stopped before another one starts
    AudibleSound curSound;
    // compare the current audio to be played with that number
    int curNr;
    // turn off the reload sound when playing anther name sound
    private bool canClickOnReload = false;

    // 28.09.2020 reload sound button -> start the audio of the current letter
    public GameObject reloadSoundBtn;

    // to delegate every 2 pieces
    private bool canClick = true;

    void Start()
    {
        #if !UNITY_EDITOR
        SoundManager.reset();
        #endif
        sManager = SoundManager.getInstance();
        // 26.09.2020 put all the letter audios inside one soundmanager like all other games (single idea)

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        for (int i = 0; i < hangok.Length; i++)
        {
            minden[i] = sManager.addSound(hangok[i], "VOICE");
        }

        // 28.09.2020 start the sound again if button clicked
        reloadSoundBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += reloadSound;

        allPieces = gameObject.GetComponentsInChildren<MahjongPiece>();
    }

    public event UnityAction LevelDone;

    private void reloadSound(GameObject targetGameObject, MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClickOnReload == true )
        {
            if (curSound != null) curSound.Stop();
            curSound = sManager.Play(minden[curNr]);
        }
    }

    void Update()
    {
        // IN UPDATE() WHEN IT HASN'T STARTED ALREADY

        if (!allProccessed)
        {
            bool allProccessedLocalCheck = true;
            foreach (MahjongPiece mahPiece in allPieces)
            {
                if (!mahPiece.pairProcessed)
                {
                    // Add the newly formed pair to the list
                    allPairs.Add(new MahjongPair(mahPiece, mahPiece.pair));
                    mahPiece.pairProcessed = true;
                    mahPiece.pair.pairProcessed = true;

                    int value = (pairRandom.getRandom() - 1) * 2;
                    // apply the random value to the two pairs now, the first object will get a 1 and the second a 0
                    if (Random.value <= 0.5)
                    {
                        mahPiece.character.CurrentChildIndex = (uint)(value);
                        mahPiece.pair.character.CurrentChildIndex = (uint)(value + 1);
                    }
                    else
                    {
                        mahPiece.character.CurrentChildIndex = (uint)(value + 1);
                        mahPiece.pair.character.CurrentChildIndex = (uint)(value);
                    }
                }

                if (!mahPiece.eventProcessed && !mahPiece.isCovered())
                {
                    mahPiece.myCollider.enabled = true;
                    mahPiece.gameObject.AddComponent<MouseEventSystem>().MouseEvent += pieceClicked;
                    mahPiece.eventProcessed = true;
                }
                else
                {
                    allProccessedLocalCheck = false;
                }
            }

            if (allProccessedLocalCheck)
            {
                allProccessed = true;
            }
        }
    }

    // whatever happens when clicking on a pice
    void pieceClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            // ignore clicks while a good effect is still running
            if (!canClick) return;

                MahjongPiece clickedPiece = target.GetComponent<MahjongPiece>();

            if (selected1 == null)
            {
                clickedPiece.effect.enabled = true;
                selected1 = clickedPiece;
      
                Debug.Log("Add sound here(selected.character.CurrentChildIndex)!");

                // stop the previous sound before playing the letter
                if (curSound != null) curSound.Stop();

                curNr = (int)(target.GetComponentInChildren<ObjectSequence>().CurrentChildIndex);
                curSound = sManager.Play(minden[curNr]);

                // user had to choose atleast one letter to reload the sound again, discard the btn click untill he clicks on a letter to hear it
                canClickOnReload = true;
            }
            else
            {
                if (clickedPiece != selected1)
                {
                    if (selected2 == null)
                    {
                        if (curSound != null) curSound.Stop();
                        curNr = (int)(target.GetComponentInChildren<ObjectSequence>().CurrentChildIndex);
                        curSound = sManager.Play(minden[curNr]);

                        canClickOnReload = true;

                        clickedPiece.effect.enabled = true;
                        selected2 = clickedPiece;
                        processSelection();
                    }
                }
                else
                {
                    clickedPiece.effect.enabled = false;
                    selected1 = null;
                }
            }
        }
    }

    private void processSelection()
    {
        MahjongPair selectedPair = new MahjongPair(selected1, selected2);
        bool goodPair = false;
        foreach (MahjongPair pair in allPairs)
        {
            if (pair.Equals(selectedPair))
            {
                goodPair = true;
                break;
            }
        }
        selected1 = null;
        selected2 = null;
        canClick = true;


        // turn off the highlight on both selected pieces
        selectedPair.piece1.effect.enabled = false;
        selectedPair.piece2.effect.enabled = false;

        if (goodPair)
        {
            selectedPair.piece1.gameObject.SetActive(false);
            selectedPair.piece2.gameObject.SetActive(false);
            Instantiate(smileyObjectPrefab, selectedPair.piece1.transform.position, Quaternion.identity);
            GameObject smiley = Instantiate(smileyObjectPrefab, selectedPair.piece2.transform.position, Quaternion.identity);
            // 25.09.2020 we need to destroy the smilies after a while for the sake of gameplay. A delegate when the smiley is done - a prefab did the effect is done.
            // if the player is fast enough, he might get some unnecesassary artifacts
            smiley.GetComponent<ParticleSystemCleaner>().ParticleSystemDone += goodEffectDone;
            solvedPairs++;
            Debug.Log("Good pair");
            canClickOnReload = false;
            sManager.Play(goodFXClip);

            // block input until the effect is done
            canClick = false;

        }
        else
        {
            // 26.09.2020 fix the click button for the reload sound- for a bad pair
            canClickOnReload = false;
            Debug.Log("Bad pair");

                if(GameObject.Find("SCRIPT").GetComponent<MahjongManager>().lifeHUD.decreaseLifes() == 0)
                {
                    Debug.Log("end game bad");  

                // 25.09.2020
                sManager.Play(badFXClip);
                canClick = false;
                die(0);
                }
            else
                {
                    Debug.Log("bad hit");
                    // bad hit univeral fx
                    sManager.Play(badFXClip);
                }

        }
    }

    // will be called after the current FX is done, back to defaults and may start accepting new input. This is a delegate from the
    // prefab -ParticleSystemCleaner- in charge of destroying the smileys animation/ FX after they finish
    private void goodEffectDone(ParticleSystemEvent target)
    {
        canClick = true;

        if (solvedPairs == allPairs.Count && !done)
        {
            done = true;
            Debug.Log("Level Done!");

            if (LevelDone != null) LevelDone();

        }
    }



}
