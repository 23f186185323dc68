/*
 * Shows a particle effect at random moments. After a random wait since the last run, it places the
 * effect at a random local point and moves it to another over six seconds. On completion it draws
 * a new wait and restarts the timer.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;

public class RandomEffectDesert : MonoBehaviour
{
    public ParticleSystem effect;

    private Randomizer timeRandom;
    private float lastTime;

    public bool showingEffect;

    public int minInterval = 5;
    public int maxInterval = 10;

    public void Awake()
    {
        lastTime = Time.time;
        timeRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(minInterval, maxInterval, false);
        // Draws the first interval before any Update reads the rule's last block.
        timeRandom.getRandom();
    }

    public void Update()
    {
        if (showingEffect)
        {
            return;
        }

        if (Time.time > lastTime + timeRandom.randomRule.getLastBlock())
        {
            Debug.Log("Show effect!");

            showingEffect = true;
            effect.gameObject.SetActive(true);
            effect.transform.localPosition = new Vector3(Random.Range(-9.16f, 7f), Random.Range(-4.13f, 3.02f), 10);
            effect.transform.DOLocalMove(new Vector3(Random.Range(-9.16f, 7f), Random.Range(-4.13f, 3.02f), 10), 6).SetEase(Ease.Linear).OnComplete(effectComplete);
            effect.Play();
        }
    }

    private void effectComplete()
    {
        timeRandom.getRandom();
        lastTime = Time.time;
        showingEffect = false;
    }
}
