// Stand-ins for the art assets' components, written for this project: the 2DxFX sprite effects
// (_2dxFX_Color, _2dxFX_ColorRGB, _2dxFX_Negative, _2dxFX_Outline), whose enabled flag the games
// switch, and one type each for the SpriteGlow and CnControls namespaces, which scripts import.
using UnityEngine;

public class _2dxFX_Color : Behaviour
{
    public Color _Color = Color.white;
}

public class _2dxFX_ColorRGB : Behaviour
{
}

public class _2dxFX_Negative : Behaviour
{
}

public class _2dxFX_Outline : Behaviour
{
}

namespace SpriteGlow
{
    /// <summary>
    /// Placeholder: MahjongPiece and MahjongLogic import this namespace and use nothing from it.
    /// </summary>
    public class SpriteGlowEffect : Behaviour
    {
    }
}

namespace CnControls
{
    /// <summary>
    /// Placeholder: Pipes imports this namespace and uses nothing from it.
    /// </summary>
    public static class CnInputManager
    {
    }
}
