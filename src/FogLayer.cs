using UnityEngine;
/// <summary>
/// Sets global fog from this camera's flag while it renders and puts the previous value back after,
/// so each camera can show or hide fog.
/// </summary>
[ExecuteInEditMode]
public class FogLayer : MonoBehaviour
{
    public bool isFog = false;
    bool previousFog;

    void OnPreRender()
    {
        previousFog = RenderSettings.fog;
        RenderSettings.fog = isFog;
    }

    void OnPostRender()
    {
        RenderSettings.fog = previousFog;
    }
}
