/*
 * Runs a chain of MahjongLogic levels: it starts the looping background sound at reduced volume,
 * shows only the current level and listens for its LevelDone event. Each finished level moves the
 * index on, and after the last one every level is hidden and unsubscribed before die(1).
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Sound;
using EduUtils.Interface;


public class MahjongManager : MainGameScript
{
	public int currentLevel = 0;

	public MahjongLogic[] levels;

	public EduUtils.GameUtil.LifeHUD lifeHUD;

    public AudioClip bg;
    SoundManager sManager;
    SoundClip bgClip;

    public void Start(){
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        sManager.Play(bgClip).loop = true;

        RenderLevel();
    }
    
    void RenderLevel(){
        foreach(MahjongLogic level in levels){
            level.gameObject.SetActive(false);
            // Removing the handler before adding it leaves at most one levelDone subscription per
            // level, so one finish cannot advance the index twice.
            level.LevelDone -= levelDone;
        }
        levels[currentLevel].gameObject.SetActive(true);
        levels[currentLevel].LevelDone += levelDone;
    }

    void levelDone(){
        Debug.Log("Level going up!");
        currentLevel++;
        if(currentLevel < levels.Length){
            RenderLevel();
        }else{
            foreach(MahjongLogic level in levels){
                level.gameObject.SetActive(false);
                level.LevelDone -= levelDone;
            }
            Debug.Log("End game good!");
            die(1);
        }
    }




}
