/*
 * Runs a pipe-rotation puzzle on a grid of ObjectSequence slots, each showing one Pipe variant at
 * a time. Start randomises every slot and hooks clicks, which step a slot to its next variant.
 * Every frame until the game ends, checkPipes traces flow from the start collider through touching
 * pipe ends. It paints traced pipes full and the rest empty, and wins when the chain's output
 * reaches the end collider. Winning closes input and plays the hearts particles and end sound, and
 * the particles' done event calls die(1).
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Interface;
using CnControls;
using EduUtils.Sound;

/// <summary>
/// Runs in edit mode as well; Start and Update are empty, so it only holds data for PipeGame.
/// </summary>
[ExecuteInEditMode]
public class Pipe : MonoBehaviour
{
    /// <summary>
    /// The two end colliders; whichever touches the incoming flow becomes the input and the other
    /// becomes the output.
    /// </summary>
    public BoxCollider2D[] colliders;
    public GridPoint position;
    /// <summary>
    /// -1 means no input found yet; getOutputCollider throws on any value other than 0 or 1, so
    /// this must be set before an output is asked for.
    /// </summary>
    public int inputIndex = -1;

    private void Start()
    {
    }

    private void Update()
    {

    }
}

public class PipeGame : MainGameScript
{
    public GridRep grid;
    public BoxCollider2D startCollider;
    public BoxCollider2D endCollider;
    public GridPoint GridStart;
    public int maxPipes;
    public GameObject face;

    [ReadOnly]
    public bool gameEnded;

    public bool needToCheckPipes = false;

    public Sprite[] emptySprites;
    public Sprite[] fullSprites;
    public AudioClip bg, clickFX, endFX;
    public ParticleSystemCleaner hearts;

    private bool canClick = true;

    private ObjectSequence[] allPipeParents;

    SoundManager sManager;
    SoundClip clickFXClip, endFXClip, bgClip;

    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        endFXClip = sManager.addSound(endFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // Draws from 1 to maxPipes and subtracts one below to get a zero-based starting variant
        // index.
        Randomizer pipeFrRand = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, maxPipes);
        allPipeParents = this.grid.gameObject.GetComponentsInChildren<ObjectSequence>();
        foreach (ObjectSequence pipeParent in allPipeParents)
        {
            pipeParent.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += handlePipeClick;
            pipeParent.CurrentChildIndex = (uint)(pipeFrRand.getRandom() - 1);
        }
    }

	private void handlePipeClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN)
		{
            if (canClick)
            {
				sManager.Play (clickFXClip);
				// Variants cycle 0, 1, ..., maxPipes and then back to 0, so each slot needs
				// maxPipes + 1 children and the sprite arrays need as many entries.
				if (target.GetComponent<ObjectSequence> ().CurrentChildIndex == maxPipes) {
					target.GetComponent<ObjectSequence> ().CurrentChildIndex = 0;
				} else {
					target.GetComponent<ObjectSequence> ().CurrentChildIndex++;
				}

				needToCheckPipes = true;
			}
		}
	}

    private void checkPipes()
    {

        // The start slot's current variant decides whether flow enters the grid at all.
        Pipe startSlot = this.grid[this.GridStart.x][this.GridStart.y].GetComponent<ObjectSequence>().CurrentChild.GetComponent<Pipe>();
        if (this.startCollider.bounds.Intersects(startSlot.colliders[0].bounds) ||
            this.startCollider.bounds.Intersects(startSlot.colliders[1].bounds))
        {
            // If the start collider touches both ends, end 1 is taken as the input.
            if (this.startCollider.bounds.Intersects(startSlot.colliders[1].bounds))
            {
                startSlot.inputIndex = 1;
            }
            else
            {
                startSlot.inputIndex = 0;
            }
            List<Pipe> connectedPipes = this.getConnectedPipes(startSlot);
            // The list always holds at least the start pipe, so this branch runs whenever the
            // start pipe is connected.
            if (connectedPipes.Count > 0)
            {
                    foreach (ObjectSequence pipeParent in allPipeParents)
                    {
                        Pipe pipe = pipeParent.CurrentChild.GetComponent<Pipe>();
                        if (connectedPipes.Contains(pipe))
                        {
                            // Sprites are chosen by variant index, matching the child currently
                            // shown.
                            pipe.gameObject.GetComponent<SpriteRenderer>().sprite = fullSprites[pipeParent.CurrentChildIndex];
                        }
                        else
                        {
                            pipe.gameObject.GetComponent<SpriteRenderer>().sprite = emptySprites[pipeParent.CurrentChildIndex];
                        }
                    }

                    // Only the chain's last pipe is tested against the end collider, using the
                    // output end chosen during the trace.
                    if (getOutputCollider(
                        connectedPipes[connectedPipes.Count - 1])
                        .bounds
                        .Intersects(this.endCollider.bounds))
                    {
                        showHeadAndHearts();
                        // Stops Update from tracing again, which freezes the final sprites.
                        gameEnded = true;
                    }
            }
        }
        else
        {
            // Nothing flows while the start pipe is turned away, so every pipe shows empty.
            foreach (ObjectSequence pipeParent in allPipeParents)
            {
                pipeParent.CurrentChild.GetComponent<SpriteRenderer>().sprite = emptySprites[pipeParent.CurrentChildIndex];
            }
        }
    }

    private void showHeadAndHearts()
    {
        // Closes clicks so the winning layout cannot change while the hearts play.
        canClick = false;

		this.hearts.gameObject.SetActive (true);
		// die(1) waits for the particle system to report completion instead of running at once.
		this.hearts.ParticleSystemDone += gameDone;
		sManager.Play (endFXClip);
    }

    private void gameDone(ParticleSystemEvent target)
    {
        Debug.Log("end game good!");
        die(1);
    }

    /// <summary>
    /// Follows output to input from the first pipe until no pipe touches the current output. A pipe
    /// joins the chain once, so a path that loops back ends there.
    /// </summary>
    private List<Pipe> getConnectedPipes(Pipe firstPipe)
    {
        List<Pipe> result = new List<Pipe>();
        List<Pipe> otherPipes = new List<Pipe>();

        result.Add(firstPipe);

        foreach (ObjectSequence pipeParent in allPipeParents)
        {
            otherPipes.Add(pipeParent.CurrentChild.GetComponent<Pipe>());
        }



        Pipe lastPipe = firstPipe;
        otherPipes.Remove(firstPipe);
        // getConnectedPipe is called twice per step with an unchanged list, so the second call
        // finds the same pipe; removing each found pipe from otherPipes is what ends the loop.
        while (getConnectedPipe(lastPipe, otherPipes) != null)
        {
            lastPipe = getConnectedPipe(lastPipe, otherPipes);
            result.Add(lastPipe);
            otherPipes.Remove(lastPipe);
        }

        return result;
    }

    private Pipe getConnectedPipe(Pipe currentPipe, List<Pipe> allPipes)
    {
        BoxCollider2D currentOutputCollider = getOutputCollider(currentPipe);
        foreach (Pipe pipe in allPipes)
        {
            // The first candidate with either end overlapping the current output is taken; its
            // touching end becomes its input, with end 1 preferred when both touch.
            if (pipe != currentPipe &&
                (currentOutputCollider.bounds.Intersects(pipe.colliders[0].bounds) ||
                    currentOutputCollider.bounds.Intersects(pipe.colliders[1].bounds)))
            {
                if (currentOutputCollider.bounds.Intersects(pipe.colliders[1].bounds))
                {
                    pipe.inputIndex = 1;
                }
                else
                {
                    pipe.inputIndex = 0;
                }
                return pipe;
            }
        }
        return null;
    }

    private BoxCollider2D getOutputCollider(Pipe currentPipe)
    {
        // Besides choosing the output, each call marks the input collider as a trigger and the
        // output collider as solid.
        if (currentPipe.inputIndex == 0)
        {
            currentPipe.colliders[0].isTrigger = true;
            currentPipe.colliders[1].isTrigger = false;

            return currentPipe.colliders[1];
        }
        else if (currentPipe.inputIndex == 1)
        {
            currentPipe.colliders[1].isTrigger = true;
            currentPipe.colliders[0].isTrigger = false;

            return currentPipe.colliders[0];
        }
        else
        {
            throw new System.Exception("No input yet!");
        }
    }

    void Update()
    {
        // The trace reruns every frame, not only after clicks.
        if (!this.gameEnded)
        {
            this.checkPipes();
        }
    }
}
