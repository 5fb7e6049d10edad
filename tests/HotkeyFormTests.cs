/*
 * Drives the Hotkeys document through its named controls and checks the list rows, the editor
 * fields, the key-capture box and the values written under the Hotkey registry keys. xUnit builds
 * a new instance for each test, so each test starts from the freshly seeded registry and window
 * made by the field initializer and ends with Dispose. Events with no public trigger are raised by
 * calling the control's protected On method through reflection. Key presses are fed to the capture
 * box as keyboard messages.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MelraZo.Tests
{
	public class HotkeyFormTests : IDisposable
	{
		private ConfigTool tool = new ConfigTool();

		public void Dispose()
		{
			tool.Dispose();
		}

		private T Get<T>(string name) where T : Control
		{
			return tool.Find<T>(tool.Hotkeys, name);
		}

		private ListViewItem Row(string name)
		{
			// Returns null when no row has that name, so Select throws for an absent row.
			return Get<ListView>("HotkeyList").Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == name);
		}

		private void Select(string name)
		{
			Row(name).Selected = true;
			Application.DoEvents();
		}

		private static void Raise(Control control, string method, EventArgs e)
		{
			// Finds a non-public instance method whose single parameter is exactly the runtime
			// type of e, for example OnColumnClick(ColumnClickEventArgs).
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { e.GetType() }, null).Invoke(control, new object[] { e });
			Application.DoEvents();
		}

		private HotKeyControl Press(Keys key)
		{
			HotKeyControl box = Get<HotKeyControl>("textBox_CurrentHotKey");
			// 0x100 is WM_KEYDOWN, with the key code as wParam. No window handle is needed because
			// the message goes straight to PreFilterMessage.
			Message m = Message.Create(IntPtr.Zero, 0x100, (IntPtr)(int)key, IntPtr.Zero);
			box.PreFilterMessage(ref m);
			return box;
		}

		[Fact]
		public void StartDocksBothPanelsAsTabs()
		{
			Assert.Equal("NorrarixShell Config Tools", tool.Window.Text);
			Assert.Equal(new[] { "Hotkeys", "Menu" }, tool.Panel.Documents.Select(d => d.TabText).OrderBy(t => t));
		}

		[Fact]
		public void ViewItemsHideAndShowTheirPanels()
		{
			foreach (System.Windows.Forms.MenuItem item in tool.Window.Menu.MenuItems[1].MenuItems)
			{
				// Each item of the second top-level menu toggles one document, and a hidden
				// document drops out of the panel.
				string title = item.Text == "HotKeys" ? "Hotkeys" : "Menu";
				item.PerformClick();
				Assert.Null(tool.Document(title));
				Assert.False(item.Checked);
				item.PerformClick();
				Assert.NotNull(tool.Document(title));
				Assert.True(item.Checked);
			}
		}

		[Fact]
		public void LoadListsTheHotkeysAndFillsTheDropDowns()
		{
			ListViewItem notepad = Row("Run Notepad");
			Assert.Equal(3, Get<ListView>("HotkeyList").Items.Count);
			// The columns are name, modifiers, key, command and a flag that is True only for the
			// hotkey seeded with uID 1. The stored modifiers control+alt are rewritten as
			// Ctrl+Alt.
			Assert.Equal(new[] { "Run Notepad", "Ctrl+Alt", "N", "notepad.exe", "False" }, notepad.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
			Assert.Equal("True", Row("Show Programs").SubItems[4].Text);
			Assert.Equal(new object[] { "notepad.exe" }, Get<ComboBox>("comboCommand").Items.Cast<object>());
			ComboBox menus = Get<ComboBox>("comboMenu");
			Assert.Equal("0", menus.Items[0]);
			Assert.Contains("Quick Launch", menus.Items.Cast<object>());
		}

		[Fact]
		public void LoadReadsEveryModifierSpelling()
		{
			ConfigTool.SetHotkey("All", "win+ALT+shift+CONTROL|A|a.exe", 0);
			tool.Click(tool.Hotkeys, "buttonReload");
			// Modifiers come out in a fixed order and spelling, whatever order and case were
			// stored.
			Assert.Equal("Ctrl+Shift+Alt+Win", Row("All").SubItems[1].Text);
			// A value with no third field leaves the command column empty.
			Assert.Equal("", Row("Core_Run").SubItems[3].Text);
		}

		[Fact]
		public void SelectingARowFillsTheEditor()
		{
			Select("Show Programs");
			Assert.Equal("Show Programs", Get<TextBox>("textName").Text);
			Assert.Equal("Ctrl", Get<ComboBox>("comboModifiers").Text);
			Assert.Equal("P", Get<ComboBox>("comboKey").Text);
			Assert.Equal("Programs", Get<ComboBox>("comboMenu").Text);
			// uID 1 marks a menu hotkey, so the menu box is chosen. Clear stays disabled here, but
			// for Core_Run below it is enabled and the command and menu boxes are disabled.
			Assert.True(Get<CheckBox>("HKMenuRadio").Checked);
			Assert.True(Get<ComboBox>("comboCommand").Enabled);
			Assert.False(Get<Button>("buttonClear").Enabled);

			Select("Core_Run");
			Assert.False(Get<ComboBox>("comboCommand").Enabled);
			Assert.False(Get<ComboBox>("comboMenu").Enabled);
			Assert.True(Get<Button>("buttonClear").Enabled);
		}

		[Fact]
		public void ColumnClickSortsByThatColumn()
		{
			ListView list = Get<ListView>("HotkeyList");
			Raise(list, "OnColumnClick", new ColumnClickEventArgs(2));
			// Column 2 holds the key, so sorting by it orders the three seeded rows as N, P, R.
			Assert.Equal(new[] { "N", "P", "R" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
		}

		[Fact]
		public void CaptureFillsModifiersAndKey()
		{
			Raise(Get<HotKeyControl>("textBox_CurrentHotKey"), "OnDoubleClick", EventArgs.Empty);
			// A double-click arms the capture. The box shows the key's name after a bar, with
			// nothing before the bar because no modifier is held, and the key box gets 5.
			Assert.Equal("|D5", Press(Keys.D5).Text);
			Assert.Equal("5", Get<ComboBox>("comboKey").Text);
			Assert.Equal("", Get<ComboBox>("comboModifiers").Text);
		}

		[Fact]
		public void CaptureTakesOneKeyOnlyWhenArmed()
		{
			HotKeyControl box = Press(Keys.F5);
			Assert.Equal("", box.Text);
			box.SenseHotKey();
			// A modifier alone does not end an armed capture.
			Press(Keys.ShiftKey);
			Assert.Equal("", box.Text);
			Press(Keys.Oemplus);
			Assert.Equal("OEM_PLUS", Get<ComboBox>("comboKey").Text);
			// Capture ends after one key, so this press changes nothing.
			Press(Keys.F5);
			Assert.Equal("|Oemplus", box.Text);
			box.SenseHotKey();
			Press(Keys.F5);
			Assert.Equal("F5", Get<ComboBox>("comboKey").Text);
			box.SenseHotKey();
			Assert.Equal("|Pause", Press(Keys.Cancel).Text);
		}

		[Fact]
		public void NewAndSaveStoresAQuotedCommand()
		{
			tool.Click(tool.Hotkeys, "buttonNew");
			Get<TextBox>("textName").Text = "Run Editor";
			Get<ComboBox>("comboModifiers").Text = "Ctrl+Shift";
			Get<ComboBox>("comboKey").Text = "E";
			Get<ComboBox>("comboCommand").Text = @"C:\Program Files\ed.exe";
			tool.Click(tool.Hotkeys, "buttonSet");
			// A command containing a space is stored and listed in double quotes, after the
			// modifiers and key joined by bars, with uID 0.
			Assert.Equal("Ctrl+Shift|E|\"C:\\Program Files\\ed.exe\"", ConfigTool.Stored(@"Hotkey\szIDs", "Run Editor"));
			Assert.Equal(0, ConfigTool.Stored(@"Hotkey\uIDs", "Run Editor"));
			Assert.Equal("\"C:\\Program Files\\ed.exe\"", Row("Run Editor").SubItems[3].Text);
		}

		[Fact]
		public void SaveNeedsANameAndAKey()
		{
			tool.Click(tool.Hotkeys, "buttonNew");
			Get<TextBox>("textName").Text = "No Key";
			tool.Click(tool.Hotkeys, "buttonSet");
			Get<TextBox>("textName").Text = "";
			Get<ComboBox>("comboKey").Text = "E";
			// Neither attempt is stored: the first lacks a key and the second lacks a name.
			tool.Click(tool.Hotkeys, "buttonSet");
			Assert.Equal(new[] { "Core_Run", "Run Notepad", "Show Programs" }, Registry.CurrentUser.OpenSubKey(ConfigTool.Services + @"\Hotkey\szIDs").GetValueNames().OrderBy(n => n));
		}

		[Fact]
		public void SaveKeepsTheMenuOfAMenuHotkey()
		{
			Select("Show Programs");
			tool.Click(tool.Hotkeys, "buttonSet");
			Assert.Equal("Ctrl|P|Programs", ConfigTool.Stored(@"Hotkey\szIDs", "Show Programs"));
			// Saving an unchanged menu hotkey rewrites the same value and keeps uID 1.
			Assert.Equal(1, ConfigTool.Stored(@"Hotkey\uIDs", "Show Programs"));

			Get<ComboBox>("comboMenu").Text = "Favorites";
			tool.Click(tool.Hotkeys, "buttonSet");
			Assert.Equal("Favorites", Row("Show Programs").SubItems[3].Text);
		}

		[Fact]
		public void SaveStoresOnlyModifiersAndKeyForCoreNames()
		{
			Select("Core_Run");
			Get<ComboBox>("comboKey").Text = "X";
			tool.Click(tool.Hotkeys, "buttonSet");
			// For Core_Run only the modifiers and key are stored, with no command field.
			Assert.Equal("Win|X", ConfigTool.Stored(@"Hotkey\szIDs", "Core_Run"));
		}

		[Fact]
		public void ClearEmptiesACoreHotkey()
		{
			Select("Core_Run");
			tool.Click(tool.Hotkeys, "buttonClear");
			// Clear leaves the value in place but empty.
			Assert.Equal("", ConfigTool.Stored(@"Hotkey\szIDs", "Core_Run"));
		}

		[Fact]
		public void DeleteRemovesTheValueAndTheRow()
		{
			Select("Run Notepad");
			tool.Click(tool.Hotkeys, "buttonRemove");
			Assert.Null(ConfigTool.Stored(@"Hotkey\szIDs", "Run Notepad"));
			Assert.Null(Row("Run Notepad"));
			// With no row selected, after a Delete or a New, Delete does nothing.
			tool.Click(tool.Hotkeys, "buttonRemove");
			tool.Click(tool.Hotkeys, "buttonNew");
			tool.Click(tool.Hotkeys, "buttonRemove");
			// Three seeded rows less the deleted one; New added no row.
			Assert.Equal(2, Get<ListView>("HotkeyList").Items.Count);
		}

		[Fact]
		public void ShowMenuSwapsTheCommandBoxForTheMenuBox()
		{
			Get<CheckBox>("HKMenuRadio").Checked = true;
			Assert.True(Get<ComboBox>("comboMenu").Visible);
			Assert.False(Get<ComboBox>("comboCommand").Visible);
			Get<CheckBox>("HKMenuRadio").Checked = false;
			Assert.False(Get<ComboBox>("comboMenu").Visible);
			Assert.True(Get<ComboBox>("comboCommand").Visible);
		}
	}
}
