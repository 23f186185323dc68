/*
 * Runs a vertical jumping round. Start sets up looping background audio and records the bar's
 * start height, then doGame tweens aiurel down slightly; when the tween finishes, addForceToFly
 * hands aiurel to physics with an upward push. While isDead is false, Update makes the camera,
 * arrows and progress bar follow aiurel's height, caps its speed, and steers it from the arrow
 * keys or the goingLeft/goingRight flags. hitCloud either boosts aiurel upward or starts a
 * parachute descent that ends with die(1). Falling below trambulina ends with die(0).
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using DG.Tweening;
using UnityEngine.SceneManagement;
using EduUtils.Sound;
using EduUtils.Interface;

public class FlyUp : MainGameScript
{
    public GameObject[] arrows = new GameObject[2];
    public GameObject aiurel;
    public Transform bar;
    public GameObject rain;
    public Animator trambulina;
    public GameObject cam;
    public GameObject parachute;
    public AudioClip bg;
    public AudioClip forceFX;
    public AudioClip stormFX;

    /// <summary>
    /// canClick gates moveLeftOrRight; it is cleared once a storm cloud is hit or aiurel falls, so
    /// the touch flags stop changing after that.
    /// </summary>
    bool canClick = true;
    /// <summary>
    /// isDead switches off all of Update's steering, following and fall check; hitCloud sets it, so
    /// the scripted 13-unit drop past trambulina does not also trigger endGameBad.
    /// </summary>
    bool isDead;
    bool goingLeft;
    bool goingRight;

    SoundManager sManager;
    SoundClip forceFXClip;
    SoundClip stormFXClip;
    SoundClip bgClip; 
    
    float progressBarInitialY;

    // Use this for initialization
    void Start ()
    {
        // reset the audio for the new scene
        SoundManager.reset();
        
        // get a reference to the audio manager
        sManager = SoundManager.getInstance();

        // store sounds
        bgClip = sManager.addSound(bg, "BACKGROUND");
        forceFXClip = sManager.addSound(forceFX, "SFX");
        stormFXClip = sManager.addSound(stormFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        
        progressBarInitialY = bar.localPosition.y;

        for (int id = 0; id < 2; id++)
        {
            arrows[id].SetActive(false);
        }
        // The trambulina collider stays off until Update first finds aiurel with y between -4.11
        // and 153.42.
        trambulina.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        doGame();
	}

    void doGame()
    {
        aiurel.transform.DOMove(new Vector3(aiurel.transform.position.x, aiurel.transform.position.y - 0.088f, 0), 0.15f).SetEase(Ease.Linear).OnComplete(addForceToFly);
        trambulina.Play("trambulina_down");
    }

    void addForceToFly()
    {
        aiurel.GetComponent<ObjectSequence>().CurrentChildIndex = 1;
        // Turning off isKinematic lets the Rigidbody2D take over from the DOMove tween before the
        // 700-unit upward force is applied.
        aiurel.GetComponent<Rigidbody2D>().isKinematic = false;
        aiurel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 700));
    }

    void moveLeftOrRight(GameObject target, MouseEventType type)
    {
        // Any target not named "left" is treated as the right control.
        if (type == MouseEventType.DOWN && canClick)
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

        if (type == MouseEventType.UP && canClick)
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

    public void hitCloud(GameObject cloud)
    {
        if (cloud.name == "left" || cloud.name == "right")
        {
            return;
        }

        Debug.Log("hit");
        
        // Names containing "nor" or "trambulina" count as boosting surfaces; every other name
        // starts the ending sequence below.
        if (cloud.name.Contains("nor")||cloud.name.Contains("trambulina"))
		{
			aiurel.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 2000), ForceMode2D.Force);
            sManager.Play(forceFXClip);
		}
        else
        {
            canClick = false;
            aiurel.transform.DORotate(new Vector3(0, 0, 0), 0.1f,RotateMode.Fast).SetEase(Ease.Linear);
            GameObject obj = Instantiate(rain);
            obj.transform.position = cloud.transform.position;
            // With its collider off, aiurel produces no more trigger contacts during the descent.
            aiurel.GetComponent<PolygonCollider2D>().enabled = false;
            parachute.SetActive(true);
            aiurel.GetComponent<ObjectSequence>().CurrentChildIndex = 0;

            aiurel.transform.DOMove(new Vector3(aiurel.transform.position.x, aiurel.transform.position.y - 13, 0), 4, false).SetEase(Ease.Linear);
            aiurel.transform.DOPunchRotation(new Vector3(0, 0, 5), 4, 1, 0.1f);

            // endGameGood runs at 4.5 s, after the 4 s drop and punch tweens have finished.
            Invoke("endGameGood", 4.5f);

            isDead = true;

            sManager.Play(stormFXClip);
        }

    }

    void endGameGood()
    {
        Destroy(aiurel);
        Debug.Log("endGameGood");
        die(1);
    }

    void endGameBad()
    {
        Destroy(aiurel);
        Debug.Log("endGameBad");
        die(0);
    }

	// Update is called once per frame
	void Update ()
    {

        if (!isDead)
        {
            if (aiurel.transform.position.y > -4.11f)
            {
                if (aiurel.transform.position.y < 153.42f)
                {
                    trambulina.gameObject.GetComponent<BoxCollider2D>().enabled = true;
                    cam.transform.position = new Vector3(cam.transform.position.x, aiurel.transform.position.y + 4.11f, -10);
                    for (int id = 0; id < arrows.Length; id++)
                    {
                        arrows[id].transform.position = new Vector3(arrows[id].transform.position.x, aiurel.transform.position.y, 0);
                    }

                    // Maps y from -4.11 over a 160-unit span to a fraction. For example, y = 75.89
                    // gives (80*100/160)/100 = 0.5, and height = initialY - initialY*0.5, which is
                    // half of progressBarInitialY. The bar therefore slides toward local y 0 as
                    // aiurel climbs.
                    float barPercentage = (((aiurel.transform.position.y + 4.11f) * 100) / 160) / 100;

                    float height = progressBarInitialY + ((-1) * progressBarInitialY) * barPercentage;

                    bar.localPosition = new Vector3(bar.localPosition.x, height, 0);

                    // Caps speed at 12, so repeated 2000-unit boosts cannot keep raising it.
                    aiurel.GetComponent<Rigidbody2D>().velocity = Vector2.ClampMagnitude(aiurel.GetComponent<Rigidbody2D>().velocity, 12);
                }
            }

            // && binds tighter than ||, so both the key and the touch flag are checked against the
            // same x limit of -7.53. Movement is 0.1 units per frame with an 18-degree tilt.
            if (Input.GetKey(KeyCode.LeftArrow) && aiurel.transform.position.x > -7.53f || goingLeft && aiurel.transform.position.x > -7.53f)
            {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x - 0.1f, aiurel.transform.position.y, 0);

                aiurel.transform.DORotate(new Vector3(0, 0, 18), 0.1f, RotateMode.Fast).SetEase(Ease.Linear);
            }
            else if (Input.GetKey(KeyCode.RightArrow) && aiurel.transform.position.x < 8.52f || goingRight && aiurel.transform.position.x < 8.52f)
            {
                aiurel.transform.position = new Vector3(aiurel.transform.position.x + 0.1f, aiurel.transform.position.y, 0);

                aiurel.transform.DORotate(new Vector3(0, 0, -18), 0.1f, RotateMode.Fast).SetEase(Ease.Linear);
            }
            else
            {
                 aiurel.transform.DORotate(new Vector3(0, 0, 0), 0.1f, RotateMode.Fast).SetEase(Ease.Linear);
            }


            // Dropping below trambulina's y ends the round as a loss; isDead is set first, so this
            // runs only once.
            if (aiurel.transform.position.y < trambulina.transform.position.y)
            {
                isDead = true;
                canClick = false;
                endGameBad();
            }
        }
	}
}
