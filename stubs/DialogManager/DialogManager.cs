// Stand-in for the native dialog plugin's DialogManager: prints the dialog and keeps its callback
// pending until the host answers with DialogManager.Answer(yes).
using System;
using UnityEngine;

public class DialogManager
{
    static DialogManager instance;
    public static DialogManager Instance => instance ?? (instance = new DialogManager());

    /// <summary>The open dialog's callback, or null when no dialog is open.</summary>
    public static Action<bool> Pending { get; private set; }
    public static string PendingMessage { get; private set; }
    public static string YesLabel { get; private set; } = "Yes";
    public static string NoLabel { get; private set; } = "No";

    static DialogManager()
    {
        Engine.Resetting += () => { Pending = null; PendingMessage = null; YesLabel = "Yes"; NoLabel = "No"; };
    }

    public void SetLabel(string decide, string cancel, string close)
    {
        YesLabel = decide; NoLabel = cancel;
    }

    public void ShowSelectDialog(string msg, Action<bool> del)
    {
        PendingMessage = msg;
        Pending = del;
        Engine.Output("[device] dialog: \"" + msg + "\" [" + YesLabel + "] [" + NoLabel + "]");
    }

    /// <summary>For the host: the player taps yes (true) or no (false) on the open dialog.</summary>
    public static void Answer(bool yes)
    {
        var cb = Pending;
        if (cb == null) { Engine.Output("[device] no dialog open"); return; }
        Pending = null; PendingMessage = null;
        Engine.Output("[device] dialog answered: " + (yes ? YesLabel : NoLabel));
        cb(yes);
    }
}
