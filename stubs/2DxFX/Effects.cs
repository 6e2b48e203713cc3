// Stand-in for the 2DxFX sprite effects: components that hold the amounts the scripts set;
// nothing is drawn.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
    public float _EffectAmount = 1f;
}

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
}

public class _2dxFX_DesintegrationFX : MonoBehaviour
{
    public float Desintegration;
}
