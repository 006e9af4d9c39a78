/*
 * Gets this machine's network address as dash-separated text by running a shell command: ifconfig
 * for en0 on macOS, ipconfig /all on a Windows player. Any other platform returns null.
 */
using UnityEngine;
using System;
[System.Serializable]
public class SetupHS : MonoBehaviour
{
	
		public static object SetUpTheHS (){
		object macaddress = null;
		UnityScript.Lang.Array sss = new UnityScript.Lang.Array();
		object mac = null;
		object aaf = null;
		object qqq = null;
		int twww = 99;
		object str = null;
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{macaddress = HSQuery.shell("ifconfig","en0 ether");
			sss = macaddress.ToString().Split(new Char[]{"\n"[0]});
			for(var i = 0; i < sss.length; i++)
				if(((string)sss[i]).IndexOf("ether") > -1) twww = i;	
			aaf = ((string)sss[twww]).Trim();
			qqq = ((string)aaf).Replace(":", "-");
			// After colons become dashes, skipping six characters drops the "ether " prefix and
			// leaves text like aa-bb-cc-dd-ee-ff.
			mac = ((string)qqq).Substring(6);
			str = mac;
			}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			var oldFullScreen = Screen.fullScreen;
			var curHeight = Screen.height;
			var curWidth = Screen.width;
			
			macaddress = HSQuery.shell("ipconfig","/all");
			qqq = macaddress.ToString().Replace(" ", string.Empty);
			qqq = ((string)qqq).Replace("\t", string.Empty);
			qqq = ((string)qqq).Replace(".", string.Empty); //added to get formatting right for substring index
			aaf = qqq; //added new var so we can work with substring	
			var index = ((string)aaf).IndexOf("PhysicalAddress");
			// Spaces and dots are already gone, so 16 skips "PhysicalAddress:". The next 17
			// characters hold six hex pairs and five dashes of the first adapter listed.
			index = index + 16;
			
			aaf = ((string)aaf).Substring(index, 17);
			// If the game was fullscreen, the saved size is applied again in fullscreen after the
			// command has run.
			if(oldFullScreen) Screen.SetResolution (curWidth, curHeight, true);
			str = aaf;
		}
		return str;
	}
		public void Main (){}
}
