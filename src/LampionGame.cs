/*
 * Moves lampion and both cameras up by lampionSpeed each frame while the player steers it sideways
 * with the arrow keys or the goingLeft and goingRight flags, tilting it toward the move.
 * LampionHitBox forwards trigger hits to hitSomething. Objects whose name contains GlowBlue step
 * the lampion's ObjectSequence index down, and anything else steps it up and costs a life. The
 * round ends well when the lampion passes y 105 and badly when the LifeHUD reports no lives left,
 * and isDead stops all movement once an end is reached or the index hits 4.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Interface;

public class LampionGame : MainGameScript {


    public GameObject lampion;
    public float lampionSpeed = 0.05f;
    private SoundManager sManager;
    public Transform bar;
    public GameObject poofEffect;
    public GameObject myCamera,letterBoxCam;
    public LifeHUD lifeHUD;
    private bool goingLeft,goingRight;
    public AudioClip bg,goodFX,goodEndFX,badFX;
    private SoundClip goodFXClip,goodEndFXClip,badFXClip,bgClip;
    private bool isDead;
    public GameObject[] arrows = new GameObject[2];
    private float progressBarInitialY;

    private bool canClick = true;

    void Start(){
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg,"BACKGROUND");
        goodFXClip = sManager.addSound(goodFX,"SFX");
        goodEndFXClip = sManager.addSound(goodEndFX,"SFX");
        badFXClip = sManager.addSound(badFX,"SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        progressBarInitialY = bar.localPosition.y;
        
        for(int i=0;i<2;i++)
        {
            arrows[i].SetActive(false);
        }
    }

    /// <summary>
    /// A press on an arrow sets its move flag and a release clears it, so Update keeps moving while
    /// the arrow is held. Any target not named left_arrow is treated as the right arrow.
    /// </summary>
    private void moveLeftOrRight(GameObject target,MouseEventType type){
        if(type == MouseEventType.DOWN && canClick)
        {
            if(target.name == "left_arrow")
            {
                goingLeft = true;
            }
            else
            {
                goingRight = true;
            }
        }
        if(type == MouseEventType.UP && canClick)
        {
            if(target.name == "left_arrow")
            {
                goingLeft = false;
            }
            else
            {
                goingRight = false;
            }
        }
    }

    public void hitSomething(GameObject other)
    {
        
        if(other.name.Contains("GlowBlue"))
        {
            // CurrentChildIndex is unsigned, so this check keeps a bonus at index 0 from wrapping
            // around. The index never goes below 0.
            if(lampion.GetComponent<ObjectSequence>().CurrentChildIndex>0)
            {
                lampion.GetComponent<ObjectSequence>().CurrentChildIndex -=1;
            }
            // Every bonus plays the good sound once and is destroyed once, whatever its index.
            sManager.Play(goodFXClip);
            Destroy(other);
        }
        else
        {
            // Obstacle hits count only while the index is below 4. At 4, further hits are ignored
            // and cost no life.
            if(lampion.GetComponent<ObjectSequence>().CurrentChildIndex<4)
            {
                GameObject t = GameObject.Instantiate(poofEffect);
                t.transform.position = new Vector3(lampion.transform.position.x,lampion.transform.position.y+0.7f,0);
                lampion.GetComponent<ObjectSequence>().CurrentChildIndex +=1;
                // From index 0, the fourth counted hit reaches 4 and sets isDead, which freezes
                // Update even if lives remain.
                if(lampion.GetComponent<ObjectSequence>().CurrentChildIndex == 4)
                {
                    Debug.Log("end game bad");
                    isDead = true;
                }
                // Every counted hit calls decreaseLifes, and its result decides the outcome: at 0,
                // input stops and die(0) runs at once.
                if(lifeHUD.decreaseLifes() == 0)
                {
                    Debug.Log("end game bad");
                    sManager.Play(badFXClip);
                    isDead = true;
                    canClick = false;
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

    void Update () {
        
        if(!isDead)
        {
            // The *100 and /100 cancel, leaving (y + 2.75) / 103. A lampion at y 48.75 gives 0.5.
            float barPercentage = ((lampion.transform.position.y+2.75f)*100f/103f)/100f;
            // Bar moves from its starting y toward 0 as barPercentage grows. With a start of -3 and
            // barPercentage 0.5, height is -1.5.
            float height = progressBarInitialY+-1*progressBarInitialY*barPercentage;
            bar.localPosition = new Vector3(bar.localPosition.x,height,0);

            // The step is per frame and is not scaled by frame time. Both cameras move by the same
            // amount and keep z at -10, so the lampion holds its place on screen.
            lampion.transform.position = new Vector3(lampion.transform.position.x,lampion.transform.position.y+lampionSpeed,0);
            myCamera.transform.position = new Vector3(myCamera.transform.position.x,myCamera.transform.position.y+lampionSpeed,-10);
            letterBoxCam.transform.position = new Vector3(letterBoxCam.transform.position.x,letterBoxCam.transform.position.y+lampionSpeed,-10);
            // Setting isDead makes the good ending fire only once, because Update skips this block
            // from the next frame on.
            if(lampion.transform.position.y>105)
            {
                Debug.Log("end game good");
                isDead = true;
                canClick = false;
                sManager.Play(goodEndFXClip);
                endGameGood();
            }

            // Left wins when both directions are held, and each side stops at x ±8.76. Each frame
            // starts a new 0.1 s tilt tween, to 23 degrees toward the move or back to 0 when idle.
            if((Input.GetKey(KeyCode.LeftArrow) && lampion.transform.position.x > -8.76f) 
            || (goingLeft && lampion.transform.position.x > -8.76f))
        {
            lampion.transform.position = new Vector3(lampion.transform.position.x-0.05f,lampion.transform.position.y,0);
            lampion.transform.DORotate(new Vector3(0,0,23),0.1f).SetEase(Ease.Linear);
        }
        else if((Input.GetKey(KeyCode.RightArrow) && lampion.transform.position.x < 8.76f) 
            || (goingRight && lampion.transform.position.x < 8.76f))
        {
            lampion.transform.position = new Vector3(lampion.transform.position.x+0.05f,lampion.transform.position.y,0);
            lampion.transform.DORotate(new Vector3(0,0,-23),0.1f).SetEase(Ease.Linear);
        }
        else
        {
            lampion.transform.DORotate(new Vector3(0,0,0),0.1f).SetEase(Ease.Linear);
        }
        }
        
    }

    private void endGameGood(){
        // The lampion rises 15 more units over 2 s, and theEnd, which calls die(1), is invoked at
        // 2.3 s, after the rise.
        lampion.transform.DOMove(new Vector3(lampion.transform.position.x,lampion.transform.position.y+15,0),2).SetEase(Ease.Linear);
        Invoke("theEnd",2.3f);
    }

    private void theEnd()
    {
        die(1);
    }
    
}
