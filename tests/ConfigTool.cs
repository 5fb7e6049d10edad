/*
 * Resets the program's registry subtree under the current user, seeds three hotkeys and one menu,
 * then opens ContainerForm and looks up its dock panel and its Hotkeys and Menu documents. Helpers
 * bring a document to the front before searching it for a named control, click buttons and read
 * back stored values. Dispose closes the window and wipes the subtree again. Parallel test runs
 * are switched off because every test shares that one subtree.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using WeifenLuo.WinFormsUI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MelraZo.Tests
{
	/// <summary>
	/// The shell's Services keys with three hotkeys and one menu, and the program's window over them.
	/// </summary>
	public class ConfigTool : IDisposable
	{
		public const string Services = @"Software\Norrarix\NorrarixShell\Services";
		public ContainerForm Window;
		public DockPanel Panel;
		public DockContent Hotkeys;
		public DockContent Menus;

		public ConfigTool()
		{
			// The false argument means a missing subtree raises no error.
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Norrarix", false);
			SetHotkey("Run Notepad", "control+alt|N|notepad.exe", 0);
			SetHotkey("Show Programs", "Ctrl|P|Programs", 1);
			// A null uID stores nothing under uIDs, so this hotkey has only its string value.
			SetHotkey("Core_Run", "Win|R", null);
			RegistryKey menu = Registry.CurrentUser.CreateSubKey(Services + @"\Menu\0");
			menu.SetValue("Name", "Programs");
			menu.SetValue("Icon", "prog.ico");
			menu.SetValue("Folder Filter", "*.lnk");
			menu.SetValue("Folder Display Subs", 1);
			menu.Close();

			Window = new ContainerForm();
			Window.Show();
			Application.DoEvents();
			Panel = (DockPanel)Window.Controls.Find("dockPanel", true)[0];
			Hotkeys = Document("Hotkeys");
			Menus = Document("Menu");
		}

		public static void SetHotkey(string name, string value, object uID)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(Services + @"\Hotkey\szIDs");
			key.SetValue(name, value);
			key.Close();
			key = Registry.CurrentUser.CreateSubKey(Services + @"\Hotkey\uIDs");
			if (uID != null)
				key.SetValue(name, uID);
			key.Close();
		}

		public static object Stored(string subKey, string name)
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(Services + @"\" + subKey);
			// Null when either the key or the value is absent.
			object value = key == null ? null : key.GetValue(name);
			if (key != null)
				key.Close();
			return value;
		}

		public DockContent Document(string text)
		{
			// Null when the document is hidden, because hiding takes its tab out of the panel.
			return Array.Find(Panel.Documents, d => d.Text == text);
		}

		public T Find<T>(DockContent panel, string name) where T : Control
		{
			// The panel is brought to the front, as a click on its tab does.
			((TabControl)Panel.Controls[0]).SelectedTab = (TabPage)panel.Parent;
			Application.DoEvents();
			// Throws when no control has that name, since the result array is then empty.
			return (T)panel.Controls.Find(name, true)[0];
		}

		public void Click(DockContent panel, string button)
		{
			Find<Button>(panel, button).PerformClick();
			Application.DoEvents();
		}

		public void Dispose()
		{
			Window.Dispose();
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Norrarix", false);
		}
	}
}
