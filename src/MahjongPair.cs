using UnityEngine;

public class MahjongPair {
	public MahjongPiece piece1;
    public MahjongPiece piece2;

	public MahjongPair(MahjongPiece piece1, MahjongPiece piece2){
		this.piece1 = piece1;
		this.piece2 = piece2;
	}

    /// <summary>
    /// Order does not matter: (a,b) equals (b,a). Casting throws if obj is not a MahjongPair.
    /// </summary>
    public override bool Equals(object obj){
    	MahjongPair other = (MahjongPair)obj;
    	return (other.piece1 == piece1 && other.piece2 == piece2) || (other.piece1 == piece2 && other.piece2 == piece1);
	}

       public override int GetHashCode() {
        // Order does not matter here either, so equal pairs hash alike.
        return piece1.GetHashCode() ^ piece2.GetHashCode();
    }

}
