/*
 * Gives each child ObjectSequence under this object a random child index and a random z rotation
 * in Awake. It keeps the found sequences in allBadPaws, which PawsGame.Start reads to attach its
 * wrong-click handler.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class BadPaws : MonoBehaviour {

    public ObjectSequence[] allBadPaws ;
    private Randomizer badPawRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, 5, false);
    private Randomizer rotationRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(10, 270, false);
    void Awake(){
        allBadPaws = this.gameObject.GetComponentsInChildren<ObjectSequence>();
        foreach (ObjectSequence os in allBadPaws)
        {
            os.CurrentChildIndex = (uint)badPawRandom.getRandom(false);
            os.gameObject.transform.eulerAngles = new Vector3(0,0,rotationRandom.getRandom(false));
        }
    }
}
