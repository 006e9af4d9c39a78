/*
 * Checks a dash-separated numeric key against a MAC address. Each key piece is reversed, parsed
 * and turned into one character. The two six-character halves are swapped and the result reversed.
 * A match with the dashless MAC returns 1, and anything else returns 0.
 */
using UnityEngine;
using System;
[System.Serializable]
public class DHS : MonoBehaviour
{
		public static int GetMac  (object ser, object ma, object email){
		var feg = ((string)ser).Length;
		var fug = ((string)email).Length;
		var mm =((string)ma).Replace("-", string.Empty);
					// Keys shorter than 46 or longer than 61 characters return 0 before any
					// parsing.
					if(feg < 46 || feg > 61) return 0;
					else{

					var ss1 = string.Empty;
					var afg = new UnityScript.Lang.Array();
					afg = ser.ToString().Split(new Char[]{"-"[0]});
					for(var i = 0; i<afg.length; i++){
						// For example, piece "15" is read as 51. A non-numeric piece makes
						// int.Parse throw.
						var xx = int.Parse(Rev(afg[i]));
						ss1 = ss1 + Convert.ToChar(xx - fug);
						}
				
					var ss2 = string.Empty;
					// Needs at least 12 decoded characters, or Substring throws.
					ss2= ss1.Substring(6,6) + ss1.Substring(0,6);
					var ss3 = Rev(ss2);
					if (ss3 == mm) return 1;
						else return 0;
			}
			}

		public static string Rev  (object txtt){
		string allstr= string.Empty;
		for(var i = ((string)txtt).Length-1; i>=0; i--)
			allstr += ((string)txtt).Substring(i,1);
		return allstr;
	}
		/// <summary>
		/// Prepends zeros up to numm characters, so "7" with 3 gives "007". Text already that long
		/// comes back unchanged.
		/// </summary>
		public static string Rpad  (object txtt, object numm){
		var txtlen = ((string)txtt).Length;
		var rem = Convert.ToInt32(numm) - txtlen;
		string temps = string.Empty;
		for(int i = 0; i < rem; i++)
			temps+= "0";
		temps = (string)(temps + txtt);
		return temps;
		}
		public void Main (){}
}
