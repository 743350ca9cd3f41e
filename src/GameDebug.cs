/*
 * Filters Unity console logging through GameController.IsPrintDebugInfo and the static logLevel
 * threshold: a call prints only when that switch is on and logLevel is at or below the call's
 * level. LogG, LogR and LogB log at DEBUG level. They forward the text to
 * DebugModule.SendLogMessage and print it with a millisecond timestamp in a colour tag. SaveLog
 * ignores the switch and appends straight to the registered DebugModule's DebugStringList.
 */
using UnityEngine;
using System;
public class GameDebug
{

	/// <summary>
	/// Gaps of 10 keep the levels ordered for &lt;= checks. The highest level any method tests is
	/// ERROR (40), so setting logLevel to NULL (50) silences every method, SaveLog included.
	/// </summary>
	public enum LogLevel{
		DEBUG  = 0,
		INFO = 10,
		WORNING = 20,
		EXCEPTION = 30,
		ERROR = 40,
		NULL = 50,
	}


	/// <summary>
	/// DEBUG is the lowest level, so by default every check below passes.
	/// </summary>
	public static GameDebug.LogLevel logLevel = LogLevel.DEBUG;
	
	public static void Log (object message)
	{
		LogG(message);
	}
	
	public static void LogG (object message)
	{
		///绿色日志
		//正常界面交互的信息
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		// Raising logLevel to INFO or higher mutes all three coloured variants, while warnings
		// keep printing until logLevel passes WORNING.
		if (logLevel <= LogLevel.DEBUG) {
			DebugModule.SendLogMessage (message.ToString ());
			// The fff part of the format adds three millisecond digits after the seconds.
			Debug.Log ("<color=#00ff00ff>" + DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss fff") + " == " + message + "</color>");
		}
	}
	
	public static void LogR (object message)
	{
		//红色字   代表  疑惑
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		if (logLevel <= LogLevel.DEBUG) {
			DebugModule.SendLogMessage (message.ToString ());
			Debug.Log ("<color=#ff00ffff>" + DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss fff") + " == " + message + "</color>");
		}
	}
	
	public static void LogB (object message)
	{
		///蓝色字  表示感叹   奇怪的问题
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		if (logLevel <= LogLevel.DEBUG) {
			//保存debug信息
			DebugModule.SendLogMessage (message.ToString ());
			Debug.Log ("<color=#00f0ffff>" + DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss fff") + " == " + message + "</color>");
		}
	}
	
	
	/// <summary>
	/// Unlike Log(message), this overload neither sends to DebugModule nor adds colour or a
	/// timestamp.
	/// </summary>
	public static void Log (object message, UnityEngine.Object context)
	{
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		if (logLevel <= LogLevel.DEBUG) {
			Debug.Log (message, context);
		}
	}

	public static void LogWarning (object message)
	{
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		if (logLevel <= LogLevel.WORNING) {
			Debug.LogWarning (message);
		}
	}
	
	public static void LogWarning (object message, UnityEngine.Object context)
	{
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		if (logLevel <= LogLevel.WORNING) {
			Debug.LogWarning (message, context);
		}
	}
	
	public static void LogException (System.Exception exception)
	{
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		if (logLevel <= LogLevel.EXCEPTION) {
			Debug.LogException (exception);
		}
	}
	
	public static void LogException (System.Exception exception, UnityEngine.Object context)
	{
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		if (logLevel <= LogLevel.EXCEPTION) {
			Debug.LogException (exception, context);
		}
	}
	
	public static void LogError (object message)
	{
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		if (logLevel <= LogLevel.ERROR) {
			Debug.LogError (message);
		}
	}
	
	public static void LogError (object message, UnityEngine.Object context)
	{
		if (!GameController.IsPrintDebugInfo) {
			return;
		}
		if (logLevel <= LogLevel.ERROR) {
			Debug.LogError (message, context);
		}
	}


	public static void SaveLog(string message)
	{
		if(logLevel<=LogLevel.ERROR)
		{
			// The module is found by its type name through ModuleManager.
			DebugModule debugModle=ModuleManager.Instance.GetModule<DebugModule>();
			debugModle.DebugStringList.Add(message.ToString());
		}
	}
}
