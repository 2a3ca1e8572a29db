/*
 * Forwards these two calls to the parent's CharacterShadow, looking it up on each call; Unity does
 * not invoke these method names by itself.
 */
using UnityEngine;
 
 [AddComponentMenu("CharacterShadowHelper")]
 public class CharacterShadowHelper : MonoBehaviour {
         private void OnPreRenders()
         {
                 CharacterShadow charShadow = transform.parent.GetComponent<CharacterShadow>();
                 charShadow._OnPreRender();
         }
         
         private void OnPostRenders()
         {
                 CharacterShadow charShadow = transform.parent.GetComponent<CharacterShadow>();
                 charShadow._OnPostRender();
         }
     }
