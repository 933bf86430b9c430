/*
 * Holds a fixed set of 20 on-screen text lines stacked upward from the bottom edge and draws them
 * in gray; the constructor publishes itself as the static instance.
 */
using System.Collections.Generic;

using UnityEngine;

public class Logging
{
    #region Structures/Classes
    public class LogLine
    {
        #region Variables (public)
        public Rect m_Rect = new Rect(0, 0, 0, 0);

        public float m_fLife = 0;

        public string m_Text = string.Empty;
        #endregion
    }
    #endregion

    #region Variables (private)
    public static Logging m_pInstance = null;

    List<LogLine> m_pLogs = new List<LogLine>();

    GUIStyle m_pStyle = new GUIStyle();
    #endregion

    #region Function
    public Logging()
    {
        m_pInstance = this;

        for (int i = 0; i < 20; i++)
        {
            LogLine log = new LogLine();
            // Rows are 19 pixels apart and 20 pixels high, so i = 0 sits at Screen.height - 20 and
            // i = 1 at Screen.height - 39.
            log.m_Rect.Set(0, Screen.height - (i * 19) - 20, 800, 20);
            m_pLogs.Add(log);
        }

        m_pStyle.normal.textColor = Color.gray;
    }

    public void Message(string message)
    {

    }

    public void Process()
    {

    }

    public void Render()
    {
        foreach (LogLine log in m_pLogs)
        {
            // GUI.Label only draws when called during Unity's OnGUI pass.
            GUI.Label(log.m_Rect, log.m_Text, m_pStyle); 
        }
    }
    #endregion
}
