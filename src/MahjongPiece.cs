/*
 * Holds one tile's links: its match partner, the tiles lying on top of it, and flags the level
 * logic sets once it has paired the tile and hooked up its clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using SpriteGlow;
using EduUtils.Visual;

[ExecuteInEditMode]
public class MahjongPiece : MonoBehaviour {

public _2dxFX_ColorRGB effect;
    public BoxCollider2D myCollider;

    public List<MahjongPiece> covering = new List<MahjongPiece>();

    public List<MahjongPiece> blockers = new List<MahjongPiece>();

    public MahjongPiece pair;

    private SpriteRenderer currentRenderer;
    public ObjectSequence character;

public bool pairProcessed = false;
   public bool eventProcessed = false;


/// <summary>
/// A tile stays covered while any tile in covering is active, so matched tiles, which are
/// deactivated, free it; an empty list means it is never covered.
/// </summary>
public bool isCovered()
{
         bool covered = false;
        foreach(MahjongPiece coveringPiece in covering)
        {
            if (coveringPiece.gameObject.activeSelf)
            {
                covered = true;
                break;
            }
        }
return covered;
}



}
