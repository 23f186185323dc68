/*
 * Plays a round in stages. Clicking a good paw under goodPawHolder moves the camera to the next
 * background and set, while clicking any bad paw listed by badPawholder costs a life. Clicks stay
 * blocked during each camera move. When the move ends, the previous stage is hidden, or, at the
 * last background, vortex effects play and die(1) follows two seconds later. Running out of lives
 * calls die(0).
 */
using UnityEngine;
using EduUtils.Common;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class PawsGame : MainGameScript {


    public BadPaws badPawholder;
    public GameObject goodPawHolder;
    public GameObject[] backgrounds;
    public GameObject[] sets;
    public EDUCam myCamera;
    [ReadOnly]
    public int currentStage;
    public float cameraMoveSpeed = 2;
    [ReadOnly]
    public bool canClick = true;
    public LifeHUD lifeHUD;
    public AudioClip bg,goodFX,clickFX,badFX;
    public GameObject vortexEffect;
    private SoundManager sManager;
    private SoundClip goodFXClip,badFXClip,clickFXClip,bgClip;
	
	// Use this for initialization
	void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg,"BACKGROUND");
        goodFXClip = sManager.addSound(goodFX,"SFX");
        badFXClip = sManager.addSound(badFX,"SFX");
        clickFXClip = sManager.addSound(clickFX,"SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        // allBadPaws is filled in BadPaws.Awake, and Awake runs before this Start, so every bad
        // paw gets its handler.
        foreach(ObjectSequence os in badPawholder.allBadPaws){
            os.gameObject.AddComponent<MouseEventSystem>().MouseEvent += badClick;
        }
        // Only sets[0] stays active at the start. Later sets are shown as each stage is reached.
        for(int i=1;i<sets.Length;i++)
        {
            sets[i].SetActive(false);
        }
        // Only direct children of goodPawHolder get the good handler.
        foreach(Transform t in goodPawHolder.transform)
        {
            t.gameObject.AddComponent<MouseEventSystem>().MouseEvent += goodClick;
        }
	}

    private void goodClick(GameObject targetObject,MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            // Disabling this paw's event component keeps the same paw from advancing the stage
            // twice.
            targetObject.GetComponent<MouseEventSystem>().enabled = false;
            currentStage++;
            // The camera target is the next background's position with the camera's own z, so the
            // camera pans only in x and y.
            Vector3 v = backgrounds[currentStage].transform.position;
            backgrounds[currentStage].SetActive(true);
            sets[currentStage].SetActive(true);
            v.z = myCamera.transform.position.z;
            myCamera.transform.DOMove(v,cameraMoveSpeed).SetEase(Ease.Linear).OnComplete(doneStageChange);
            // Blocks clicks until the camera move ends, and for good after the last stage.
            canClick = false;
            sManager.Play(clickFXClip);
        }
    }

    private void doneStageChange()
    {
        // With 4 backgrounds, the third good click reaches stage 3, which equals Length - 1 and
        // ends the round.
        if(currentStage >= backgrounds.Length-1)
        {
            Debug.Log("end game good!");
            sManager.Play(goodFXClip);
            GameObject t = GameObject.Instantiate<GameObject>(vortexEffect);
            t.transform.position = new Vector3(myCamera.gameObject.transform.position.x,myCamera.gameObject.transform.position.y,0);
            // Two more effects follow at 0.2 s and 0.4 s, offset from the camera by (+5, -3) and
            // (-5, +3).
            Invoke("nextEff",0.2f);
            Invoke("nextEff1",0.4f);
            Invoke("theEnd",2);
        }
        else
        {
            // The stage left behind is hidden only after the camera arrives, so it stays visible
            // during the pan.
            backgrounds[currentStage-1].SetActive(false);
            sets[currentStage-1].SetActive(false);
            canClick = true;
        }
        
    }

    private void nextEff()
    {
        GameObject t = GameObject.Instantiate<GameObject>(vortexEffect);
        t.transform.position = new Vector3(myCamera.gameObject.transform.position.x+5,myCamera.gameObject.transform.position.y-3,0);
    }

    private void nextEff1()
    {
        GameObject t = GameObject.Instantiate<GameObject>(vortexEffect);
        t.transform.position = new Vector3(myCamera.gameObject.transform.position.x-5,myCamera.gameObject.transform.position.y+3,0);
    }

    private void theEnd()
    {
        die(1);
    }

    private void badClick(GameObject targetObject,MouseEventType type)
    {
        // canClick keeps wrong paws from costing lives during a camera move or the good ending.
        if(type == MouseEventType.DOWN && canClick)
        {
            // A press on a wrong paw takes a life. At zero lives die(0) runs without the bad
            // sound; otherwise the bad sound plays.
            if(lifeHUD.decreaseLifes() == 0)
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

	// Update is called once per frame
	void Update () {
	
	}
}
