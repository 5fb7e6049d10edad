using System;
using System.Runtime.InteropServices;

namespace MelraZo
{
	/// <summary>
	/// The Windows desktop calls that tell the shell its hotkeys changed.
	/// </summary>
	public class User32
	{
		[DllImport("user32.dll")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
	}
}
