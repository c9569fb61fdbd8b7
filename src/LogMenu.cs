/*
 * Subscribes to Application.logMessageReceived for its lifetime and adds each accepted message as
 * a new line to m_textUI.
 */
using UnityEngine;


using UnityEngine.UI;



using System;

/// <summary>
/// ビルド後にログを確認するためのクラス
/// 
/// 画面にログ文が出されるので必要な箇所を呼び出すとよい
/// 
/// let's debug.log
/// </summary>
public class LogMenu : MonoBehaviour
{
    [SerializeField] private Text m_textUI;

    /// ------------------------------------------
    private void Awake(){
        Application.logMessageReceived += OnLogMessage;
    }
    //3つ目の変数に種類が入ってくるので、文字を赤にすると分かりやすい
    private void OnDestroy(){
        // Unsubscribing stops the static event from calling into a destroyed component.
        Application.logMessageReceived -= OnLogMessage;
    }
    private void OnLogMessage(string i_logText,string i_stackTrace,LogType i_type){
        if (string.IsNullOrEmpty(i_logText))
        {
            return;
        }

        // Errors, asserts and exceptions are wrapped in a red rich-text tag, warnings are dropped,
        // and other types are added unchanged. The stack trace is not used.
        switch (i_type)
        {
            case LogType.Error:
            case LogType.Assert:
            case LogType.Exception:
                i_logText = string.Format("<color=red>{0}</color>", i_logText);
                break;

            case LogType.Warning:
                return;

            default:
                break;
        }
        //ログ追記
        //テキスト見えるように。
        m_textUI.text += i_logText + Environment.NewLine;
    }
}
