// Stands in for the device: its Android clipboard class (setText/getText) and the system copy buffer share one clipboard text.
using System;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		internal static string clipboardText = "";

		private readonly string className;

		public AndroidJavaClass(string className)
		{
			// Java classes bind only in an Android player, not in the editor or on another platform.
			if (Application.platform != RuntimePlatform.Android || Application.isEditor)
				throw new Exception("No Java class " + className + " outside an Android player");
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			if (methodName != "setText" || !className.EndsWith(".Clipboard"))
				throw new NotSupportedException("No Java method " + className + "." + methodName + " on this device");
			clipboardText = (string)args[0];
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName != "getText" || !className.EndsWith(".Clipboard"))
				throw new NotSupportedException("No Java method " + className + "." + methodName + " on this device");
			return (T)(object)clipboardText;
		}
	}

	public class GUIUtility
	{
		/// <summary>The device's clipboard: a host or test may read and set it as a user's copy and paste.</summary>
		public static string systemCopyBuffer
		{
			get { return AndroidJavaClass.clipboardText; }
			set { AndroidJavaClass.clipboardText = value ?? ""; }
		}
	}
}
