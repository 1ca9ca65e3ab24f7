using UnityEngine;
/// <summary>
/// Sets global fog from this camera's flag before and after it renders, so each camera can show or
/// hide fog.
/// </summary>
[ExecuteInEditMode]
public class FogLayer : MonoBehaviour
{
    public bool isFog = false;

    void OnPreRender()
    {
        RenderSettings.fog = isFog;
    }

    void OnPostRender()
    {
        RenderSettings.fog = isFog;
    }
}
