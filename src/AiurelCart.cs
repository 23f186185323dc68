/*
 * Runs a side-scrolling cart ride. After a countdown tween reports back, the cart's Rigidbody2D is
 * released and pushed right, the camera follows it, and a click or Space makes it jump when a
 * wheel touches a rail. Balloons the cart hits are hidden and each one raises a progress bar
 * toward y = 0. Dropping below a set height calls die(0) and passing a set x calls die(1). The
 * dead flag keeps Update and LateUpdate idle until doneCountDown clears it, and the reload button
 * resets cart, bar, balloons and camera before starting a fresh countdown copy.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;

using UnityEngine;

public class AiurelCart : MainGameScript
{
    public GameObject cart;
    public float speed = 4f;
    public float jumpForce;
    public GameObject railHolder;
    public GameObject baloonHolder;

    public GameObject aiurelRef;
    private Animator aiurelAnimator;
    private TweenCallbackHelper animEvents;

    public Collider2D[] wheels;
    private Collider2D[] rails;
    [ReadOnly]
    public float cameraOffset;

    private Rigidbody2D body;
    [ReadOnly]
    public bool dead;
    public ColliderEventSystem[] baloons;

    // Audio clips
    public AudioClip bg;
    private SoundManager sManager;

    public AudioClip goodFX;
    public AudioClip jumpFX;

    private SoundClip bgClip;
    private SoundClip goodFXClip;
    private SoundClip jumpFXClip;

    private Vector3 cartInitPos;
    public TweenCallbackHelper countdownEvent;
    private TweenCallbackHelper countD;
    public GameObject reloadGame;
    /// <summary>
    /// Set only by doneCountDown, so the reload button does nothing until the first countdown has
    /// finished.
    /// </summary>
    private bool canClickOnReload;

    public Transform bar;
    private float progressBarIncreaseValue;
    private float progressBarInitialY;
    public GameObject baloonPopEffectPrefab;

    void Awake()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        jumpFXClip = sManager.addSound(jumpFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        cartInitPos = cart.transform.position;
        reloadGame.GetOrAddComponent<MouseEventSystem>().MouseEvent += gameReloader;

        aiurelAnimator = aiurelRef.GetComponent<Animator>();
        animEvents = aiurelRef.GetComponent<TweenCallbackHelper>();
        animEvents.TweenEventString += animEvent;

        rails = railHolder.GetComponentsInChildren<Collider2D>();
        cameraOffset = Camera.main.transform.position.x - cart.transform.position.x;
        body = cart.GetComponent<Rigidbody2D>();

        countdownEvent.TweenEventString += doneCountDown;
        baloons = baloonHolder.GetComponentsInChildren<ColliderEventSystem>();

        progressBarInitialY = bar.position.y;

        // The step is sized so that all balloons together carry the bar from its starting y to 0;
        // for example, a start of -6 with 12 balloons gives a step of 0.5.
        progressBarIncreaseValue = -1f * progressBarInitialY / baloons.Length;

        Debug.Log("Total number of baloons:" + baloons.Length);

        foreach (var e in baloons)
        {
            e.TriggerEntered += baloonHit;
        }

        // The cart starts stopped, so no input, camera following or speed forcing happens before
        // the countdown ends.
        dead = true;
    }

    void gameReloader(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.UP && canClickOnReload)
        {
            Debug.Log("reload");
            dead = true;
            // Kinematic with zero velocity and no rotation, so the body stays put at its start
            // point while the new countdown runs.
            body.isKinematic = true;
            body.velocity = Vector2.zero;
            body.transform.rotation = Quaternion.identity;

            cart.transform.position = cartInitPos;
            bar.position = new Vector3(bar.position.x, progressBarInitialY, 0);
            // Balloons popped before the reload stand again, so the bar can fill once more.
            foreach (var e in baloons)
            {
                if (!e.gameObject.activeSelf)
                {
                    e.gameObject.SetActive(true);
                    e.enabled = true;
                    // baloonHit unsubscribes each balloon it pops, so a balloon shown again needs
                    // the handler again or it would never count.
                    e.TriggerEntered += baloonHit;
                }
            }

            Camera.main.transform.position = new Vector3(cart.transform.position.x + cameraOffset,
                    Camera.main.transform.position.y, Camera.main.transform.position.z);

            // The previous countdown copy is removed first, so only one copy can call
            // doneCountDown.
            if (countD != null)
            {
                Destroy(countD.gameObject);
            }

            // The countdownEvent in the scene was subscribed in Awake; each reload instead works
            // on a new copy and subscribes doneCountDown to it.
            countD = Instantiate(countdownEvent);
            countD.TweenEventString += doneCountDown;
        }
    }

    void baloonHit(ColliderEventSystem trigger, Collider2D other)
    {
        // Unsubscribing and disabling first keep one balloon from counting twice before it is
        // hidden.
        trigger.TriggerEntered -= baloonHit;
        trigger.enabled = false;
        Instantiate(baloonPopEffectPrefab, trigger.transform.position, Quaternion.identity);
        sManager.Play(goodFXClip);

        trigger.gameObject.SetActive(false);

        // The bar rises one step and is capped at 0; for example, at -0.3 with a step of 0.5 it
        // would reach 0.2, which is cut to 0.
        float b = bar.position.y + progressBarIncreaseValue;

        if (b > 0f)
        {
            b = 0f;
        }

        bar.position = new Vector3(bar.position.x, b);
    }

    void doneCountDown(string argument)
    {
        canClickOnReload = true;
        dead = false;
        body.isKinematic = false;
        // Gives the cart its starting speed to the right; LateUpdate then holds that speed.
        body.velocity = new Vector2(speed, 0f);
    }

    void animEvent(string state)
    {
        if (state == "upDone")
        {
            aiurelAnimator.Play("jumping_down");
        }
        else
        {
            aiurelAnimator.Play("idle");
        }
    }

    void Update()
    {
        if (dead)
        {
            return;
        }

        // The jump sound plays on every press, even when addJumpForce finds no rail contact and
        // adds no force.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.Space))
        {
            addJumpForce();
            sManager.Play(jumpFXClip);
        }
        Camera.main.transform.position = new Vector3(cart.transform.position.x + cameraOffset,
            Camera.main.transform.position.y, Camera.main.transform.position.z);

        // Below this height the run ends with die(0); dead and kinematic stop any further input
        // and physics.
        if (body.position.y < -7.14f)
        {
            dead = true;
            body.isKinematic = true;
            Debug.Log("Dead bad!");
            die(0);
        }

        // Reaching this x ends the run with die(1).
        if (body.position.x >= 373.24f)
        {
            dead = true;
            body.isKinematic = true;
            Debug.Log("Dead good!");
            die(1);
        }
    }

    private void addJumpForce()
    {
        if (grounded())
        {
            body.AddForce(new Vector2(0f, jumpForce));
            aiurelAnimator.Play("jumping_up");
        }
    }

    /// <summary>
    /// Reads only wheels[0] and wheels[1], so the array needs at least two entries; it is true as
    /// soon as either of them touches any rail collider.
    /// </summary>
    bool grounded()
    {
        foreach (var r in rails)
        {
            if (wheels[0].IsTouching(r) || wheels[1].IsTouching(r))
            {
                return true;
            }
        }

        return false;
    }

    void LateUpdate()
    {
        if (dead)
        {
            return;
        }
        // Runs after the frame's input, so the horizontal speed is set back to speed every frame,
        // while the vertical speed is left to gravity and jumps.
        body.velocity = new Vector2(speed, body.velocity.y);
        // Limits the cart's tilt to between -45 and 45 degrees.
        body.rotation = Mathf.Clamp(body.rotation, -45f, 45f);
    }
}
