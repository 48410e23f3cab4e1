/*
 * Gives one static text clipboard API that sends calls to an Android Java class on devices and to
 * Unity's copy buffer anywhere else.
 */
using UnityEngine;

public class UniClipboard
{
    static IBoard _board;
    static IBoard board
    {
        get
        {
            // Created on first use and reused afterwards: AndroidBoard on an Android device, the
            // editor's copy buffer anywhere else.
            if (_board == null)
            {
                if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
                    _board = new AndroidBoard();
                else
                    _board = new EditorBoard();
            }
            return _board;
        }
    }
    public static void SetText(string str)
    {
        Debug.Log("SetText");
        // Every call goes through the lazily created board, so the platform is chosen only once.
        board.SetText(str);
    }

    public static string GetText()
    {
        return board.GetText();
    }
}

class EditorBoard : IBoard
{
    public void SetText(string str)
    {
        // GUIUtility.systemCopyBuffer reads and writes the system clipboard where Unity supports
        // it.
        GUIUtility.systemCopyBuffer = str;
    }

    public string GetText()
    {
        return GUIUtility.systemCopyBuffer;
    }
}

class AndroidBoard : IBoard
{
    /// <summary>
    /// Bound to the Java class when the board is created; both methods call its static setText and
    /// getText.
    /// </summary>
    AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");
    public void SetText(string str)
    {
        Debug.Log("Set Text At AndroidBoard: "+ str);
        cb.CallStatic("setText", str);
    }

    public string GetText()
    {
        return cb.CallStatic<string>("getText");
    }
}
