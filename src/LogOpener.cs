/*
 * Opens a fixed per-user folder under LocalLow in Windows Explorer, or logs a warning when that
 * folder does not exist.
 */
using UnityEngine;
using System.Diagnostics;
using System.IO;

public class LogOpener : MonoBehaviour
{
	public void OpenLogLocation()
	{
		// Expand the environment variable first
		string logPath = System.Environment.ExpandEnvironmentVariables("%USERPROFILE%\\AppData\\LocalLow\\CompanyName\\ProductName");

		UnityEngine.Debug.Log("Attempting to open log at: " + logPath);

		// ExpandEnvironmentVariables leaves unknown variables unexpanded, so the path then fails
		// the Directory.Exists check.
		if (!string.IsNullOrEmpty(logPath) && Directory.Exists(logPath))
		{
			Process.Start("explorer.exe", logPath);
		}
		else
		{
			UnityEngine.Debug.LogWarning("Log path is either empty or does not exist: " + logPath);
		}
	}
}
