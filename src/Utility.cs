/*
 * Orders ListView rows by one column's text, and describes a hotkey as modifier flags plus a key,
 * with a delegate that reports a changed hotkey.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;

namespace MelraZo {
	public class Utility{

		public Utility(){}
	}

	/// <summary>
	/// Sorts ListViewItems by the text of the sub-item in the given column.
	/// </summary>
	public class ListViewItemComparer : IComparer{
		private int col;

		public ListViewItemComparer(int column){
			col = column;
		}

		public int Compare(object x, object y){
			// Both arguments must be ListViewItems with a sub-item at col, or the cast or the
			// indexer throws; the comparison is culture-sensitive and case-sensitive.
			return String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
		}
	}

	public delegate void HotkeyChange(object sender, IHotKey HotKey);

	public interface IHotKey{
		[Browsable(false)]
		bool Windows{
			get;
		}

		[Browsable(false)]
		bool Control{
			get;
		}

		[Browsable(false)]
		bool Shift{
			get;
		}

		[Browsable(false)]
		bool Alt{
			get;
		}

		[Browsable(false)]
		Keys Key{
			get;
		}

		[Browsable(false)]
		string Modifiers{
			get;
		}
	}
}
