/*
 * Keeps an in-memory list of log messages tagged with flag values. Callers can filter the list by
 * flag mask, get notified through OnUpdateLogEvent on each new entry, or clear it. Calls to Log
 * are compiled in only when the INTENSE symbol is defined, so without it nothing is recorded and
 * the event never fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Diagnostics;

public class GameLog {
    [FlagsAttribute]
    public enum eLogPermission : uint
	{
        None = 0,
		Log = 1,
        Warning = 2,
        Error = 4,
        ScriptLog = 8,
        /// <summary>
        /// All sets the low eight bits, so it covers every defined flag and any mask test against
        /// it passes.
        /// </summary>
        All = 255
	}

    public static System.Action<string> OnUpdateLogEvent;

    private static List<KeyValuePair<eLogPermission, string>> sLogList;
    public static List<KeyValuePair<eLogPermission, string>> LogList { get { return sLogList; } }

    private static eLogPermission sLogPermission;
    public static eLogPermission Permission { get { return sLogPermission; } }

    static GameLog()
    {
        sLogList = new List<KeyValuePair<eLogPermission, string>>();
        sLogPermission = eLogPermission.All;
        SetPermission(eLogPermission.All);
    }

    public static void SetPermission(eLogPermission permission)
    {
        sLogPermission = permission;
    }

	[Conditional("INTENSE")]
	public static void Log(string log, eLogPermission permission = eLogPermission.Log)
    {
        // Messages longer than 60000 characters are dropped rather than truncated.
        if (60000 < log.Length)
        {
            return;
        }

        KeyValuePair<eLogPermission, string> newLog = new KeyValuePair<eLogPermission, string>(permission, log);

        sLogList.Add(newLog);

        if (OnUpdateLogEvent != null)
        {
            OnUpdateLogEvent(log);
        }
    }

    public static IEnumerable<KeyValuePair<eLogPermission, string>> GetLogs(eLogPermission permit)
    {
        // An entry matches when its flag shares any bit with permit; with permit Warning|Error
        // (6), a Log entry (1) gives 1 & 6 = 0 and is excluded. The query is lazy, so it reflects
        // entries present when it is enumerated.
        IEnumerable<KeyValuePair<eLogPermission, string>> list = sLogList.Where(item => 0 < (item.Key & permit));

        return list;
    }

    public static void Clear()
    {
        sLogList.Clear();
    }

    public static void PrintFile(eLogPermission permission) {
		
	}

    /// <summary>
    /// As with Log, calls are removed unless INTENSE is defined.
    /// </summary>
    [Conditional("INTENSE")]
    private static void PrintConsole(string log, eLogPermission permission)
    {
        UnityEngine.Debug.Log(permission.ToString() + " : " + log);
    }
}
