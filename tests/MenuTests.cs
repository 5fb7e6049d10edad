/*
 * Checks the Menu document end to end through ConfigTool, and checks MenuItem on its own against
 * registry keys the tests create. The two MenuItem tests work without the fixture and delete the
 * subtree in finally, so a failed assertion leaves nothing behind.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MelraZo.Tests
{
	public class MenuTests
	{
		private const string Menu = ConfigTool.Services + @"\Menu";

		[Fact]
		public void MenuPanelListsEditsAddsAndSaves()
		{
			using (ConfigTool tool = new ConfigTool())
			{
				ListBox list = tool.Find<ListBox>(tool.Menus, "listMenus");
				Assert.Equal("Programs", list.GetItemText(list.Items[0]));
				list.SelectedIndex = 0;
				PropertyGrid grid = tool.Find<PropertyGrid>(tool.Menus, "propertyGrid");
				MenuItem programs = (MenuItem)grid.SelectedObject;
				programs.FolderFilter = "*.url";
				// Setting the property in code raises no grid event, so the protected handler is
				// invoked to mark the item NeedSaving as a grid edit would.
				typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new PropertyValueChangedEventArgs(null, "*.lnk") });
				// The new menu is numbered 1, one past the seeded 0, and Save writes both it and
				// the edited menu.
				tool.Click(tool.Menus, "buttonNew");
				tool.Click(tool.Menus, "buttonSave");

				Assert.Equal("*.url", new MenuItem(Menu + @"\0").FolderFilter);
				Assert.Equal("New Menu", new MenuItem(Menu + @"\1").Name);
				Assert.False(programs.NeedSaving);
				tool.Click(tool.Hotkeys, "buttonReload");
				// Reloading the Hotkeys document picks up the new subkey name among the menu
				// choices.
				Assert.Contains("1", tool.Find<ComboBox>(tool.Hotkeys, "comboMenu").Items.Cast<object>());
			}
		}

		[Fact]
		public void MenuItemReadsAKeyAndMakesACachedEntry()
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(Menu + @"\3");
			key.SetValue("Name", "Docs");
			key.SetValue("Folder Display Subs", 0);
			key.SetValue("Display Without SubMenus", 1);
			key.Close();
			try
			{
				MenuItem read = new MenuItem(Menu + @"\3");
				// The index is read from the subkey name 3, and the stored 0 and 1 read back as
				// false and true.
				Assert.Equal(3, read.Index);
				Assert.Equal("Docs", read.Name);
				Assert.False(read.ShowSubfolders);
				Assert.True(read.FlattenSubFolders);
				Assert.False(read.Cached);

				MenuItem cached = new MenuItem(5, "Cached");
				Assert.Equal(5, cached.Index);
				Assert.True(cached.Cached);
				// The index-and-name constructor makes a cached item with no registry path.
				Assert.Equal("", cached.RegKey);
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Norrarix", false);
			}
		}

		[Fact]
		public void MenuItemKeepsDefaultsForAMissingOrUnnumberedKey()
		{
			Registry.CurrentUser.CreateSubKey(Menu + @"\Extra").Close();
			try
			{
				MenuItem unnumbered = new MenuItem(Menu + @"\Extra");
				// A subkey name that is not a number gives index 0, and a key that does not exist
				// keeps the defaults checked below.
				Assert.Equal(0, unnumbered.Index);
				MenuItem missing = new MenuItem(Menu + @"\9");
				Assert.Equal(0, missing.Index);
				Assert.True(missing.ShowSubfolders);
				Assert.Equal("", missing.Name);
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Norrarix", false);
			}
		}
	}
}
