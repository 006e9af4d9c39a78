/*
 * Reports whether the stored "userid" preference matches this machine's network address, giving
 * false when no id is stored or DHS.GetMac returns 0.
 */
using UnityEngine;
using System;
[System.Serializable]
public class CheckHS : MonoBehaviour
{
	public static bool DoCheckHS (){
				var emailstr = PlayerPrefs.GetString("userid");
				string smac = string.Empty;
				if(emailstr != string.Empty){
					// smac is empty, so GetMac subtracts an email length of 0 from every number.
					var res = DHS.GetMac(emailstr, SetupHS.SetUpTheHS(), smac);
					if(res != 0) return true;
					else return false;
				}
				else return false;

	}
	public void Main (){}
}
