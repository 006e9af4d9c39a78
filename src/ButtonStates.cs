/*
 * Shows the over texture on the GUI texture while the mouse is over it, and the normal texture
 * again on exit.
 */
using UnityEngine;
[System.Serializable]
public class ButtonStates : MonoBehaviour
{
    public Texture normal;
    public Texture over;
    public void OnMouseEnter (){
		
		guiTexture.texture = over;
	}
		public void  OnMouseExit (){
		
		guiTexture.texture = normal;
		}
		public void Main () {}
}
