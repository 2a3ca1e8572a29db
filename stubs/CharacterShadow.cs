// Stand-in for CharacterShadow (a character shadow renderer): no rendering, only whether its shadow pass is under way.
using UnityEngine;

public class CharacterShadow : MonoBehaviour
{
    public bool inShadowPass;   // true between _OnPreRender and _OnPostRender

    public void _OnPreRender() { inShadowPass = true; }
    public void _OnPostRender() { inShadowPass = false; }
}
