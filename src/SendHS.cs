/*
 * Declares a component whose only member is an empty Main.
 */
using UnityEngine;
[System.Serializable]
public class SendHS : MonoBehaviour
{
	
	public void Main (){}
}
