/*
 * Runs an external command with no window and redirected streams. shellp returns the started
 * process, and shell waits for it and returns everything it wrote to standard output.
 */
using UnityEngine;
using System;
using System.Diagnostics;
[System.Serializable]
public class HSQuery : MonoBehaviour
{	
	
		public static Process shellp  (string filename, string arguments){
	  Process pProcess = new Process();
      pProcess.StartInfo.Arguments  = arguments;
      pProcess.StartInfo.CreateNoWindow = true;
      pProcess.StartInfo.UseShellExecute = false;
      pProcess.StartInfo.RedirectStandardOutput = true;
      pProcess.StartInfo.RedirectStandardInput = true;
      pProcess.StartInfo.RedirectStandardError = true;
 	  pProcess.StartInfo.FileName = filename;   
  	  pProcess.Start();
     var output = pProcess;
	return  output;
}
	
		public static  string shell  (string filename, string arguments){
	 Process pProcess = shellp(filename, arguments);
      // Output is read to the end before WaitForExit, so the child cannot stall on a full output
      // pipe while the caller waits.
      var output2 = pProcess.StandardOutput.ReadToEnd();
	  pProcess.WaitForExit();
	return  output2;
}

     
		public void Main (){}
}
