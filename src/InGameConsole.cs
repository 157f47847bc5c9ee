/*
 * Mirrors Unity log messages and anything written to System.Console into an on-screen TextMeshPro
 * label. OnEnable points Console output at a StringWriter over the shared consoleOutput buffer and
 * subscribes HandleLog to the log event; OnDisable undoes both. HandleLog appends filtered
 * messages to the buffer, and each Update flushes the buffer to the label under a timestamp header
 * and then empties it. A key toggles pause, which drops new log messages and stops flushing.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem.Controls;

public class InGameConsole : MonoBehaviour
{
    public int maxCharactersDisplayed = 1000;
    public KeyCode pauseConsoleKey;
    public TextMeshProUGUI consoleOutputText;

    public List<string> dontDisplayIfContains;
    
    private StringBuilder consoleOutput = new StringBuilder();
    private StringWriter stringWriter;
    private bool paused;

    void OnEnable()
    {
        if (consoleOutputText == null)
        {
            Debug.LogError("InGameConsole: TextMeshProUGUI component is not assigned.");
            return;
        }

        // The writer writes into consoleOutput, so Console.Write text lands in the same buffer as
        // log messages.
        stringWriter = new StringWriter(consoleOutput);
        System.Console.SetOut(stringWriter);
        
        consoleOutputText.text = string.Empty;
        
        Application.logMessageReceived += HandleLog;
        
        Debug.Log("Start Console");
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;

        var standardOutput = new StreamWriter(System.Console.OpenStandardOutput())
        {
            AutoFlush = true
        };

        System.Console.SetOut(standardOutput);

        if(stringWriter != null)
        {
            stringWriter.Close();
            stringWriter = null;
        }
    }

    void Update()
    {

        if(Input.GetKeyDown(pauseConsoleKey))
        {
            paused = !paused;
            if(paused) consoleOutputText.text += "\n_________ PAUSED _________\n";
            if(!paused) consoleOutputText.text += "\n________ UNDPAUSED _______\n";
        }

        if(consoleOutput.Length > 0 && !paused)
        {
            // The "00" format pads to at least two digits, so 7 ms prints as "07" and 123 ms as
            // "123".
            string date = System.DateTime.Now.Hour.ToString("00") + ":" + System.DateTime.Now.Minute.ToString("00") + ":" + System.DateTime.Now.Second.ToString("00") + ":" + System.DateTime.Now.Millisecond.ToString("00");
            consoleOutputText.text += string.Format("\n_________ message at: {0} _________\n{1}", date, consoleOutput);

            // This keeps only the newest text: a 1200-character label with the default limit of
            // 1000 loses its first 200 characters.
            if(consoleOutputText.text.Length > maxCharactersDisplayed)
                consoleOutputText.text = consoleOutputText.text.Substring(consoleOutputText.text.Length - maxCharactersDisplayed);

            consoleOutput.Length = 0;
        }
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if(paused) return;
        
        foreach (var stringToMatch in dontDisplayIfContains)
        {
            if(logString.Contains(stringToMatch)) return;
        }

        consoleOutput.AppendLine(type.ToString());
        consoleOutput.AppendLine(logString);
        // Only errors, warnings and exceptions carry a stack trace; other log types add just the
        // type line and the message.
        switch (type)
        {
            case LogType.Error:
            case LogType.Warning:
            case LogType.Exception:
                consoleOutput.AppendLine(stackTrace);
                break;
        }
    }
}
