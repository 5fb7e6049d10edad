/*
 * Edits shell hotkeys kept in the current user's registry, shown as rows in a list view with an
 * edit strip below it. On load the Reload button fires, and HotkeyList_Load reads every value
 * under szIDs as a pipe-separated "modifiers|key|command" string. It pairs each with a uIDs number
 * that marks the command as a menu folder, and fills the list plus the command and menu
 * drop-downs. Selecting a row copies it into the edit controls, and the HotKeyControl can capture
 * a real key press into the modifier and key combos. Save writes both registry values back,
 * updates or adds the row, and posts a message to the desktop window found in the constructor.
 * Names starting with "Module_" or "Core_" get special handling: their command cannot be edited,
 * only they can be cleared, and deleting them asks first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using Microsoft.Win32;
using WeifenLuo.WinFormsUI;

namespace MelraZo
{
	/// <summary>
	/// Dock window for editing the shell's hotkeys stored in the registry.
	/// </summary>
	public class HotkeyForm : DockContent
	{
		/// <summary>
		/// szIDs and uIDs are subkeys of hkHotKey; HotkeyList_Load opens them relative to hkHotKey,
		/// while the button handlers open these full paths directly under HKEY_CURRENT_USER.
		/// </summary>
		private const string szIDs = @"Software\Norrarix\NorrarixShell\Services\Hotkey\szIDs";
		private const string uIDs = @"Software\Norrarix\NorrarixShell\Services\Hotkey\uIDs";
		private const string hkHotKey = @"Software\Norrarix\NorrarixShell\Services\Hotkey";
		private const string hkMenu = @"Software\Norrarix\NorrarixShell\Services\Menu";
		/// <summary>
		/// Base of the private window-message range; Save posts WM_USER + 12 to the desktop window.
		/// </summary>
		private const int WM_USER = 0x0400;
		
		private System.Windows.Forms.Panel hotkeySliderPanel;
		private System.Windows.Forms.Panel rightPanel;
		private System.Windows.Forms.ComboBox comboModifiers;
		private System.Windows.Forms.Label labelModifiers;
		private System.Windows.Forms.ComboBox comboKey;
		private System.Windows.Forms.Label labelKey;
		/// <summary>
		/// Filled during load with the non-empty commands of non-menu hotkeys, then copied into
		/// comboCommand's drop-down.
		/// </summary>
		private ArrayList commandHistory = new ArrayList();
		private System.Windows.Forms.Button buttonSet;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.ComboBox comboCommand;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.CheckBox HKMenuRadio;
		/// <summary>
		/// Filled during load with the subkey names under hkMenu plus fixed folder names, then
		/// copied into comboMenu's drop-down.
		/// </summary>
		private ArrayList menuHistory = new ArrayList();
		private System.Windows.Forms.ComboBox comboMenu;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private ArrayList modifierOptions = new ArrayList();
		private ArrayList keyOptions = new ArrayList();
		private System.Windows.Forms.Panel leftPanel;
		private System.Windows.Forms.Button buttonReload;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.TextBox textName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelAutoSense;
		private HotKeyControl textBox_CurrentHotKey;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ListView HotkeyList;
		private System.Windows.Forms.ColumnHeader NameColumn;
		private System.Windows.Forms.ColumnHeader ModifierColumn;
		private System.Windows.Forms.ColumnHeader KeyColumn;
		private System.Windows.Forms.ColumnHeader CommandColumn;
		private System.Windows.Forms.ColumnHeader MenuColumn;
		private System.Windows.Forms.ToolTip toolTip;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Window handle looked up by class name in the constructor; Save posts its change notice
		/// here.
		/// </summary>
		IntPtr PtrDesktop;

		/// <summary>
		/// Subitem indices in a list row. Index 0 is the item's own text (the hotkey name), so
		/// Modifiers starts at 1. The order must match how HotkeyList_Load and buttonSet_Click add
		/// subitems.
		/// </summary>
		private enum HotkeyColumns {
			Modifiers=1,
			Key,
			Command,
			Menu
		}

		public HotkeyForm()
		{
			// The leading empty entry stands for "no modifier". Combined entries are always in
			// Ctrl, Shift, Alt, Win order, the same order HotkeyList_Load builds.
			modifierOptions.AddRange(new object[] {
				"",
				"Ctrl", "Shift", "Alt", "Win",
				"Ctrl+Shift", "Ctrl+Alt", "Ctrl+Win", "Shift+Alt", "Shift+Win", "Alt+Win", 
				"Ctrl+Shift+Alt", "Ctrl+Shift+Win", "Ctrl+Alt+Win", "Shift+Alt+Win",
				"Ctrl+Shift+Alt+Win"});

			keyOptions.AddRange(new object[] {
				"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", 
				"N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z",
				"1", "2", "3", "4", "5", "6", "7", "8", "9", "0",
				"F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12",
				"F13", "F14", "F15", "F16", "F17", "F18", "F19", "F20", "F21", "F22", "F23", "F24",
				"BACK", "TAB", "RETURN", "PAUSE", "CAPITAL", "ESCAPE", "SPACE",
				"PRIOR", "NEXT", "END", "HOME", "LEFT", "UP", "RIGHT", "DOWN",
				"PRINT", "SNAPSHOT", "INSERT", "DELETE",
				"NUMPAD0", "NUMPAD1", "NUMPAD2", "NUMPAD3", "NUMPAD4", "NUMPAD5", 
				"NUMPAD6", "NUMPAD7", "NUMPAD8", "NUMPAD9", 
				"MULTIPLY", "ADD", "SEPARATOR", "SUBTRACT", "DECIMAL", "DIVIDE", 
				"NUMLOCK", "SCROLL",
				"OEM_1", "OEM_PLUS", "OEM_COMMA", "OEM_MINUS", "OEM_PERIOD", 
				"OEM_2", "OEM_3", "OEM_4", "OEM_5", "OEM_6", "OEM_7", "OEM_8", "OEM_102",
				"LWIN", "RWIN", 
				"SHIFT", "LSHIFT", "RSHIFT", "CONTROL", "LCONTROL", "RCONTROL", 
				"MENU", "LMENU", "RMENU", "APPS", 
				"SLEEP",
				"BROWSER_BACK", "BROWSER_FORWARD", "BROWSER_REFRESH", "BROWSER_STOP", 
				"BROWSER_SEARCH", "BROWSER_FAVORITES", "BROWSER_HOME",
				"VOLUME_MUTE", "VOLUME_DOWN", "VOLUME_UP", 
				"MEDIA_NEXT_TRACK", "MEDIA_PREV_TRACK", "MEDIA_STOP", "MEDIA_PLAY_PAUSE", 
				"LAUNCH_MAIL", "LAUNCH_MEDIA_SELECT", "LAUNCH_APP1", "LAUNCH_APP2"});

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The combos exist only after InitializeComponent, so their items are added here
			// rather than before it.
			this.comboKey.Items.AddRange(keyOptions.ToArray());
			this.comboModifiers.Items.AddRange(modifierOptions.ToArray());

			this.PtrDesktop=User32.FindWindow("DesktopBackgroundClass", null);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HotkeyForm));
			this.hotkeySliderPanel = new System.Windows.Forms.Panel();
			this.rightPanel = new System.Windows.Forms.Panel();
			this.comboModifiers = new System.Windows.Forms.ComboBox();
			this.labelModifiers = new System.Windows.Forms.Label();
			this.comboKey = new System.Windows.Forms.ComboBox();
			this.labelKey = new System.Windows.Forms.Label();
			this.buttonSet = new System.Windows.Forms.Button();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.comboCommand = new System.Windows.Forms.ComboBox();
			this.HKMenuRadio = new System.Windows.Forms.CheckBox();
			this.comboMenu = new System.Windows.Forms.ComboBox();
			this.leftPanel = new System.Windows.Forms.Panel();
			this.buttonReload = new System.Windows.Forms.Button();
			this.buttonClear = new System.Windows.Forms.Button();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.textName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.labelAutoSense = new System.Windows.Forms.Label();
			this.textBox_CurrentHotKey = new HotKeyControl();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.HotkeyList = new System.Windows.Forms.ListView();
			this.NameColumn = new System.Windows.Forms.ColumnHeader();
			this.ModifierColumn = new System.Windows.Forms.ColumnHeader();
			this.KeyColumn = new System.Windows.Forms.ColumnHeader();
			this.CommandColumn = new System.Windows.Forms.ColumnHeader();
			this.MenuColumn = new System.Windows.Forms.ColumnHeader();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.hotkeySliderPanel.SuspendLayout();
			this.rightPanel.SuspendLayout();
			this.leftPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// hotkeySliderPanel
			// 
			this.hotkeySliderPanel.AutoScroll = true;
			this.hotkeySliderPanel.Controls.Add(this.rightPanel);
			this.hotkeySliderPanel.Controls.Add(this.leftPanel);
			this.hotkeySliderPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hotkeySliderPanel.Location = new System.Drawing.Point(0, 277);
			this.hotkeySliderPanel.Name = "hotkeySliderPanel";
			this.hotkeySliderPanel.Size = new System.Drawing.Size(616, 88);
			this.hotkeySliderPanel.TabIndex = 17;
			// 
			// rightPanel
			// 
			this.rightPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.rightPanel.Controls.Add(this.comboModifiers);
			this.rightPanel.Controls.Add(this.labelModifiers);
			this.rightPanel.Controls.Add(this.comboKey);
			this.rightPanel.Controls.Add(this.labelKey);
			this.rightPanel.Controls.Add(this.buttonSet);
			this.rightPanel.Controls.Add(this.buttonBrowse);
			this.rightPanel.Controls.Add(this.comboCommand);
			this.rightPanel.Controls.Add(this.HKMenuRadio);
			this.rightPanel.Controls.Add(this.comboMenu);
			this.rightPanel.Location = new System.Drawing.Point(280, 0);
			this.rightPanel.Name = "rightPanel";
			this.rightPanel.Size = new System.Drawing.Size(336, 88);
			this.rightPanel.TabIndex = 58;
			// 
			// comboModifiers
			// 
			this.comboModifiers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboModifiers.Location = new System.Drawing.Point(8, 64);
			this.comboModifiers.Name = "comboModifiers";
			this.comboModifiers.Size = new System.Drawing.Size(144, 21);
			this.comboModifiers.TabIndex = 42;
			// 
			// labelModifiers
			// 
			this.labelModifiers.Location = new System.Drawing.Point(8, 48);
			this.labelModifiers.Name = "labelModifiers";
			this.labelModifiers.Size = new System.Drawing.Size(72, 16);
			this.labelModifiers.TabIndex = 43;
			this.labelModifiers.Text = "Modifiers:";
			// 
			// comboKey
			// 
			this.comboKey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboKey.Location = new System.Drawing.Point(160, 64);
			this.comboKey.Name = "comboKey";
			this.comboKey.Size = new System.Drawing.Size(112, 21);
			this.comboKey.TabIndex = 44;
			// 
			// labelKey
			// 
			this.labelKey.Location = new System.Drawing.Point(160, 48);
			this.labelKey.Name = "labelKey";
			this.labelKey.Size = new System.Drawing.Size(48, 16);
			this.labelKey.TabIndex = 45;
			this.labelKey.Text = "Key:";
			// 
			// buttonSet
			// 
			this.buttonSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSet.Location = new System.Drawing.Point(280, 64);
			this.buttonSet.Name = "buttonSet";
			this.buttonSet.Size = new System.Drawing.Size(56, 21);
			this.buttonSet.TabIndex = 48;
			this.buttonSet.Text = "Save";
			this.buttonSet.Click += new System.EventHandler(this.buttonSet_Click);
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonBrowse.Location = new System.Drawing.Point(308, 24);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(24, 21);
			this.buttonBrowse.TabIndex = 66;
			this.buttonBrowse.Text = "...";
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// comboCommand
			// 
			this.comboCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboCommand.Location = new System.Drawing.Point(8, 24);
			this.comboCommand.Name = "comboCommand";
			this.comboCommand.Size = new System.Drawing.Size(296, 21);
			this.comboCommand.TabIndex = 59;
			this.comboCommand.Text = "Commands";
			// 
			// HKMenuRadio
			// 
			this.HKMenuRadio.Location = new System.Drawing.Point(8, 8);
			this.HKMenuRadio.Name = "HKMenuRadio";
			this.HKMenuRadio.Size = new System.Drawing.Size(104, 16);
			this.HKMenuRadio.TabIndex = 61;
			this.HKMenuRadio.Text = "Show Menu?";
			this.HKMenuRadio.CheckedChanged += new System.EventHandler(this.HKMenuRadio_CheckedChanged);
			// 
			// comboMenu
			// 
			this.comboMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboMenu.Location = new System.Drawing.Point(8, 24);
			this.comboMenu.Name = "comboMenu";
			this.comboMenu.Size = new System.Drawing.Size(296, 21);
			this.comboMenu.TabIndex = 65;
			this.comboMenu.Text = "Start Menu";
			this.comboMenu.Visible = false;
			// 
			// leftPanel
			// 
			this.leftPanel.AutoScroll = true;
			this.leftPanel.AutoScrollMinSize = new System.Drawing.Size(280, 88);
			this.leftPanel.Controls.Add(this.buttonReload);
			this.leftPanel.Controls.Add(this.buttonClear);
			this.leftPanel.Controls.Add(this.buttonNew);
			this.leftPanel.Controls.Add(this.buttonRemove);
			this.leftPanel.Controls.Add(this.textName);
			this.leftPanel.Controls.Add(this.labelName);
			this.leftPanel.Controls.Add(this.labelAutoSense);
			this.leftPanel.Controls.Add(this.textBox_CurrentHotKey);
			this.leftPanel.Location = new System.Drawing.Point(0, 0);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Size = new System.Drawing.Size(280, 88);
			this.leftPanel.TabIndex = 57;
			// 
			// buttonReload
			// 
			this.buttonReload.AccessibleDescription = "Reload all the Hotkeys from the registry";
			this.buttonReload.AccessibleName = "Reload";
			this.buttonReload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonReload.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonReload.Location = new System.Drawing.Point(64, 0);
			this.buttonReload.Name = "buttonReload";
			this.buttonReload.Size = new System.Drawing.Size(72, 24);
			this.buttonReload.TabIndex = 64;
			this.buttonReload.Text = "Reload All";
			this.buttonReload.Click += new System.EventHandler(this.buttonReload_Click);
			// 
			// buttonClear
			// 
			this.buttonClear.AccessibleDescription = "Clear out the Hotkey setting";
			this.buttonClear.AccessibleName = "Clear";
			this.buttonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClear.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonClear.Location = new System.Drawing.Point(136, 0);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(48, 24);
			this.buttonClear.TabIndex = 63;
			this.buttonClear.Text = "Clear";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// buttonNew
			// 
			this.buttonNew.AccessibleDescription = "Create a new Hotkey";
			this.buttonNew.AccessibleName = "New";
			this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNew.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonNew.Location = new System.Drawing.Point(240, 0);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(40, 24);
			this.buttonNew.TabIndex = 62;
			this.buttonNew.Text = "New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.AccessibleDescription = "Remove this Hotkey";
			this.buttonRemove.AccessibleName = "Remove";
			this.buttonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonRemove.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonRemove.Location = new System.Drawing.Point(184, 0);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(56, 24);
			this.buttonRemove.TabIndex = 60;
			this.buttonRemove.Text = "Delete";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// textName
			// 
			this.textName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textName.Enabled = false;
			this.textName.Location = new System.Drawing.Point(8, 24);
			this.textName.Name = "textName";
			this.textName.Size = new System.Drawing.Size(272, 20);
			this.textName.TabIndex = 58;
			this.textName.Text = "name";
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(8, 8);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(48, 16);
			this.labelName.TabIndex = 57;
			this.labelName.Text = "Name:";
			// 
			// labelAutoSense
			// 
			this.labelAutoSense.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelAutoSense.Location = new System.Drawing.Point(8, 48);
			this.labelAutoSense.Name = "labelAutoSense";
			this.labelAutoSense.Size = new System.Drawing.Size(216, 16);
			this.labelAutoSense.TabIndex = 53;
			this.labelAutoSense.Text = "DoubleClick, and then press your HotKey:";
			// 
			// textBox_CurrentHotKey
			// 
			this.textBox_CurrentHotKey.BackColor = System.Drawing.SystemColors.Control;
			this.textBox_CurrentHotKey.Location = new System.Drawing.Point(8, 64);
			this.textBox_CurrentHotKey.Name = "textBox_CurrentHotKey";
			this.textBox_CurrentHotKey.Size = new System.Drawing.Size(200, 20);
			this.textBox_CurrentHotKey.TabIndex = 65;
			this.textBox_CurrentHotKey.Text = "";
			this.textBox_CurrentHotKey.DoubleClick += new System.EventHandler(this.textBox_CurrentHotKey_DoubleClick);
			this.textBox_CurrentHotKey.HotkeySet += new MelraZo.HotkeyChange(this.textBox_CurrentHotKey_HotkeySet);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 269);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(616, 8);
			this.splitter1.TabIndex = 18;
			this.splitter1.TabStop = false;
			// 
			// HotkeyList
			// 
			this.HotkeyList.AllowColumnReorder = true;
			this.HotkeyList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.HotkeyList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.NameColumn,
																						 this.ModifierColumn,
																						 this.KeyColumn,
																						 this.CommandColumn,
																						 this.MenuColumn});
			this.HotkeyList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.HotkeyList.FullRowSelect = true;
			this.HotkeyList.HideSelection = false;
			this.HotkeyList.LabelWrap = false;
			this.HotkeyList.Location = new System.Drawing.Point(0, 0);
			this.HotkeyList.MultiSelect = false;
			this.HotkeyList.Name = "HotkeyList";
			this.HotkeyList.Size = new System.Drawing.Size(616, 269);
			this.HotkeyList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.HotkeyList.TabIndex = 19;
			this.HotkeyList.View = System.Windows.Forms.View.Details;
			this.HotkeyList.DoubleClick += new System.EventHandler(this.HotkeyList_DoubleClick);
			this.HotkeyList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.HotkeyList_ColumnClick);
			this.HotkeyList.SelectedIndexChanged += new System.EventHandler(this.HotkeyList_SelectedIndexChanged);
			// 
			// NameColumn
			// 
			this.NameColumn.Text = "Hotkey Name";
			this.NameColumn.Width = 169;
			// 
			// ModifierColumn
			// 
			this.ModifierColumn.Text = "Modifiers";
			this.ModifierColumn.Width = 121;
			// 
			// KeyColumn
			// 
			this.KeyColumn.Text = "Key";
			this.KeyColumn.Width = 89;
			// 
			// CommandColumn
			// 
			this.CommandColumn.Text = "Command";
			this.CommandColumn.Width = 213;
			// 
			// MenuColumn
			// 
			this.MenuColumn.Text = "Menu?";
			this.MenuColumn.Width = 0;
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "exe";
			this.openFileDialog.Filter = "Programs|*.exe|All files|*.*";
			this.openFileDialog.InitialDirectory = System.Environment.ExpandEnvironmentVariables("%ProgramFiles%");
			this.openFileDialog.Title = "Choose a program (or file) to launch with this hotkey:";
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.Description = "Choose a folder to show as a menu when the hotkey is pressed";
			this.folderBrowserDialog.SelectedPath = System.Environment.ExpandEnvironmentVariables("%USERPROFILE%");
			// 
			// HotkeyForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(616, 365);
			this.CloseButton = false;
			this.Controls.Add(this.HotkeyList);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.hotkeySliderPanel);
			this.DockableAreas = WeifenLuo.WinFormsUI.DockAreas.Document;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "HotkeyForm";
			this.TabText = "Hotkeys";
			this.Text = "Hotkeys";
			this.Load += new System.EventHandler(this.HotkeyForm_Load);
			this.hotkeySliderPanel.ResumeLayout(false);
			this.rightPanel.ResumeLayout(false);
			this.leftPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clears any captured hotkey text and locks the name box so an existing entry's name is
		/// not changed while editing.
		/// </summary>
		private void HotkeyList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.textBox_CurrentHotKey.Text="";
			this.textName.Enabled=false;
			if(HotkeyList.SelectedItems.Count > 0)
			{
				ListViewItem item = HotkeyList.SelectedItems[0];
				this.textName.Text=item.Text;
				// Prefixed names have their command combos disabled and Clear enabled. For
				// example, "Core_Run" disables the command combos and enables Clear, while
				// "MyEditor" does the reverse.
				this.comboMenu.Enabled=this.comboCommand.Enabled = !item.Text.StartsWith("Module_") && !item.Text.StartsWith("Core_");
				this.buttonClear.Enabled=!this.comboMenu.Enabled; // if the command area is enabled, then we're a true hotkey and should not be 'cleared', only 'removed'

				// Rows built by HotkeyList_Load and buttonSet_Click always carry all four subitems
				// after the name.
				if(item.SubItems[(int)HotkeyColumns.Modifiers] != null) 
				{
					string mods=item.SubItems[(int)HotkeyColumns.Modifiers].Text;
					this.comboModifiers.Text=mods.Trim();
				}
				if(item.SubItems[(int)HotkeyColumns.Key] != null) 
				{
					this.comboKey.Text=item.SubItems[(int)HotkeyColumns.Key].Text;
				}
				if(item.SubItems.Count > (int)HotkeyColumns.Command) 
				{
					// Both combos get the same text, so whichever one is visible shows the stored
					// command or folder.
					this.comboMenu.Text=this.comboCommand.Text=item.SubItems[(int)HotkeyColumns.Command].Text;
				}
				if(item.SubItems.Count > (int)HotkeyColumns.Menu) 
				{
					// The Menu column holds "True" or "False" from bool.ToString, which
					// Convert.ToBoolean parses back.
					this.HKMenuRadio.Checked = Convert.ToBoolean(item.SubItems[(int)HotkeyColumns.Menu].Text);
				}
			}
		}

		private void HotkeyList_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Each header click installs a new comparer for that column index and re-sorts.
			this.HotkeyList.ListViewItemSorter=new ListViewItemComparer(e.Column);
			this.HotkeyList.Sort();
		}

		private void HotkeyList_DoubleClick(object sender, System.EventArgs e)
		{
			// Starts key capture in the HotKeyControl; the captured key comes back through
			// textBox_CurrentHotKey_HotkeySet.
			this.textBox_CurrentHotKey.SenseHotKey();							
			this.textBox_CurrentHotKey.Focus();
		}

			
		private void HotkeyList_Load()
		{
			// Everything is emptied first, so reloading replaces the rows and histories instead of
			// appending duplicates.
			this.HotkeyList.Items.Clear();
			this.commandHistory.Clear();
			this.menuHistory.Clear();
			this.comboCommand.Items.Clear();
			this.comboMenu.Items.Clear();
			RegistryKey hkey = Registry.CurrentUser.OpenSubKey(hkHotKey, true);
			if(hkey == null) 
			{
				// With no hotkey key at all the form shows a message and closes itself instead of
				// loading.
				MessageBox.Show("Couldn't find the NorrarixShell registry key!");
				this.Close();
			}
			else 
			{
				this.HotkeyList.BeginUpdate();
				RegistryKey szID=hkey.OpenSubKey("szIDs", true);
				RegistryKey uID=hkey.OpenSubKey("uIDs", true);

				// Each value name under szIDs is one hotkey and becomes one list row.
				string[] names=szID.GetValueNames();

				for(int index=0;index < names.Length;index++) 
				{
					ListViewItem item = new ListViewItem(names[index]);
					// A stored value looks like "ctrl+alt|R|notepad.exe": modifiers, key, then an
					// optional command or menu folder.
					string t=szID.GetValue(names[index]).ToString();
					string[] tokens=t.Split('|');
					if(tokens.Length > 0) 
					{
						// parse tokens[0] for "ctrl|control|shift|alt|win"
						string mods=tokens[0].ToUpper();
						string theseMods="";
						if(mods.IndexOf("CTRL") >= 0 || mods.IndexOf("CONTROL") >= 0) theseMods+="Ctrl+";
						if(mods.IndexOf("SHIFT") >= 0) theseMods+="Shift+";
						if(mods.IndexOf("ALT") >= 0) theseMods+="Alt+";
						if(mods.IndexOf("WIN") >= 0) theseMods+="Win+";
						item.SubItems.Add(theseMods.TrimEnd('+'));
					}
					else
					{
						item.SubItems.Add("");
					}

					if(tokens.Length > 1) 
					{
						item.SubItems.Add(tokens[1]);
					}
					else
					{
						item.SubItems.Add("");
					}
					// Defaults to 0 (not a menu) when the uIDs value is missing or is not an
					// integer, because the failed cast is caught and ignored.
					int useMenu = 0;
					try
					{
						useMenu = (int)uID.GetValue(names[index]);
					}
					catch(Exception){ }
					if(tokens.Length > 2) 
					{
						item.SubItems.Add(tokens[2]);
						// Only plain commands enter the command history; folders used as menus are
						// kept out.
						if(!useMenu.Equals(1) && !tokens[2].Equals(""))
							commandHistory.Add(tokens[2]);
					}
					else
					{
						item.SubItems.Add("");
					}
					// A row is marked as a menu only when the flag is exactly 1.
					item.SubItems.Add(useMenu.Equals(1).ToString());
					this.HotkeyList.Items.Add(item);
				}
				this.HotkeyList.EndUpdate();

				// Menu suggestions are the names of existing subkeys under hkMenu, followed by a
				// fixed list of folder names.
				RegistryKey mkey = Registry.CurrentUser.OpenSubKey(hkMenu, true);
				menuHistory.AddRange(mkey.GetSubKeyNames());
				menuHistory.AddRange(new object[] { "Programs", "Common Programs", "Start Menu", "Common Start Menu", "Quick Launch", 
					"Settings", "Drives", "Documents", "Favorites", "Desktop", "Common Desktop"});

				this.comboCommand.Items.AddRange(commandHistory.ToArray());
				this.comboMenu.Items.AddRange(menuHistory.ToArray());
				
				mkey.Close();
				uID.Close();
				szID.Close();
			}
			// The hotkey key is closed on both the missing and the loaded path.
			if(hkey != null)
				hkey.Close();
		}

		private void buttonReload_Click(object sender, System.EventArgs e)
		{
			this.HotkeyList_Load();
		}

		/// <summary>
		/// Clear keeps the name but stores an empty string for it, so a prefixed entry stays listed
		/// with no key. The selected row's modifier and key columns are blanked to match.
		/// </summary>
		private void buttonClear_Click(object sender, System.EventArgs e)
		{
			RegistryKey szID=Registry.CurrentUser.OpenSubKey(szIDs, true);
			// only allow clearing core/module hotkeys
			if(this.textName.Text.StartsWith("Module_") || this.textName.Text.StartsWith("Core_"))
			{
				szID.SetValue(this.textName.Text, "");
				if(HotkeyList.SelectedItems.Count > 0)
					HotkeyList.SelectedItems[0].SubItems[(int)HotkeyColumns.Modifiers].Text=HotkeyList.SelectedItems[0].SubItems[(int)HotkeyColumns.Key].Text="";
			}
			szID.Close();
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			// Only a selected row is deleted. Names without the "Module_"/"Core_" prefix are deleted
			// at once. Prefixed names are deleted only after the user confirms with Yes.
			if(HotkeyList.SelectedItems.Count == 0)
				return;
			// The || short-circuits: names without the prefixes skip the dialog, and prefixed
			// names go on only if the answer is Yes.
			if((!textName.Text.StartsWith("Module_") && !textName.Text.StartsWith("Core_")) 
				|| MessageBox.Show("We've detected that this hotkey is probably a Core hotkey \nor one associated with a specific plugin.\nIf you're still using the corresponding plugin,\nyou probably want to Clear it, instead of Deleting it.", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
			{
				RegistryKey szID=Registry.CurrentUser.OpenSubKey(szIDs, true);
				szID.DeleteValue(this.textName.Text);
				szID.Close();
				// The registry value is deleted first, then the row.
				HotkeyList.SelectedItems[0].Remove();
				this.textName.Enabled=false;
			}
		}

		/// <summary>
		/// Resets the edit fields for a new entry and deselects the list. The name box is enabled
		/// last so a new name can be typed. The command combos are left as they are.
		/// </summary>
		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			this.HotkeyList.SelectedItems.Clear();
			textName.Text="";
			textBox_CurrentHotKey.Text="";
			this.comboKey.Text="";
			this.comboModifiers.Text="";
			this.textName.Enabled=true;
		}

		/// <summary>
		/// Unlike the list double-click, this also empties the displayed hotkey before capturing.
		/// </summary>
		private void textBox_CurrentHotKey_DoubleClick(object sender, System.EventArgs e)
		{
			this.textBox_CurrentHotKey.Text="";
			this.textBox_CurrentHotKey.SenseHotKey();							
			this.textBox_CurrentHotKey.Focus();
		}

		/// <summary>
		/// Turns a captured Keys value into the spelling used by keyOptions. Keys names differ for
		/// these keys; for example, Keys.D5 becomes "5" and Keys.Oemplus becomes "OEM_PLUS".
		/// Letters and function keys fall to the default, where Keys.ToString() gives "A" or "F1".
		/// </summary>
		private void textBox_CurrentHotKey_HotkeySet(object sender, IHotKey HotKey)
		{
			this.comboModifiers.Text=HotKey.Modifiers;
			switch(HotKey.Key)
			{
				case Keys.BrowserBack:this.comboKey.Text="BROWSER_BACK";break;
				case Keys.BrowserForward:this.comboKey.Text="BROWSER_FORWARD";break;
				case Keys.BrowserRefresh:this.comboKey.Text="BROWSER_REFRESH";break;
				case Keys.BrowserStop:this.comboKey.Text="BROWSER_STOP";break;
				case Keys.BrowserSearch:this.comboKey.Text="BROWSER_SEARCH";break;
				case Keys.BrowserFavorites:this.comboKey.Text="BROWSER_FAVORITES";break;
				case Keys.BrowserHome:this.comboKey.Text="BROWSER_HOME";break;
				case Keys.VolumeMute:this.comboKey.Text="VOLUME_MUTE";break;
				case Keys.VolumeDown:this.comboKey.Text="VOLUME_DOWN";break;
				case Keys.VolumeUp:this.comboKey.Text="VOLUME_UP";break;
				case Keys.MediaNextTrack:this.comboKey.Text="MEDIA_NEXT_TRACK";break;
				case Keys.MediaPreviousTrack:this.comboKey.Text="MEDIA_PREV_TRACK";break;
				case Keys.MediaStop:this.comboKey.Text="MEDIA_STOP";break;
				case Keys.MediaPlayPause:this.comboKey.Text="MEDIA_PLAY_PAUSE";break;
				case Keys.LaunchMail:this.comboKey.Text="LAUNCH_MAIL";break;
				case Keys.SelectMedia:this.comboKey.Text="LAUNCH_MEDIA_SELECT";break;
				case Keys.LaunchApplication1:this.comboKey.Text="LAUNCH_APP1";break;
				case Keys.LaunchApplication2:this.comboKey.Text="LAUNCH_APP2";break;
				case Keys.Oemplus:this.comboKey.Text="OEM_PLUS";break;
				case Keys.Oemcomma:this.comboKey.Text="OEM_COMMA";break;
				case Keys.OemMinus:this.comboKey.Text="OEM_MINUS";break;
				case Keys.OemPeriod:this.comboKey.Text="OEM_PERIOD";break;
				case Keys.Oem1:this.comboKey.Text="OEM_1";break;
				case Keys.Oem2:this.comboKey.Text="OEM_2";break;
				case Keys.Oem3:this.comboKey.Text="OEM_3";break;
				case Keys.Oem4:this.comboKey.Text="OEM_4";break;
				case Keys.Oem5:this.comboKey.Text="OEM_5";break;
				case Keys.Oem6:this.comboKey.Text="OEM_6";break;
				case Keys.Oem7:this.comboKey.Text="OEM_7";break;
				case Keys.Oem8:this.comboKey.Text="OEM_8";break;
				case Keys.Oem102:this.comboKey.Text="OEM_102";break;
				case Keys.D0:this.comboKey.Text="0";break;
				case Keys.D1:this.comboKey.Text="1";break;
				case Keys.D2:this.comboKey.Text="2";break;
				case Keys.D3:this.comboKey.Text="3";break;
				case Keys.D4:this.comboKey.Text="4";break;
				case Keys.D5:this.comboKey.Text="5";break;
				case Keys.D6:this.comboKey.Text="6";break;
				case Keys.D7:this.comboKey.Text="7";break;
				case Keys.D8:this.comboKey.Text="8";break;
				case Keys.D9:this.comboKey.Text="9";break;
				default : this.comboKey.Text=HotKey.Key.ToString(); break;
			}
		}
		
		/// <summary>
		/// The two combos sit at the same spot, so only one is shown at a time; Browse's tooltip
		/// follows the mode.
		/// </summary>
		private void HKMenuRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.HKMenuRadio.Checked) 
			{
				this.comboCommand.Visible=false;
				this.comboMenu.Visible=true;
				this.toolTip.SetToolTip(this.buttonBrowse, "Browse for a folder to use as a menu");
			}
			else 
			{
				this.comboCommand.Visible=true;
				this.comboMenu.Visible=false;
				this.toolTip.SetToolTip(this.buttonBrowse, "Browse for an application to start");
			}
		}

		/// <summary>
		/// Browse fills whichever combo is visible: a folder in menu mode, otherwise a file to
		/// launch.
		/// </summary>
		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			if(this.HKMenuRadio.Checked) 
			{
				if(DialogResult.OK == this.folderBrowserDialog.ShowDialog())
					this.comboMenu.Text=this.folderBrowserDialog.SelectedPath;
			}
			else 
			{
				if(DialogResult.OK == this.openFileDialog.ShowDialog())
					this.comboCommand.Text=this.openFileDialog.FileName;
			}
		}

		private void buttonSet_Click(object sender, System.EventArgs e)
		{
			// make sure fields are non-empty
			if(!this.textName.Text.Equals("") && !this.comboKey.Text.Equals(""))
			{
				// The action is the menu folder in menu mode, otherwise the command.
				string action;
				if(this.HKMenuRadio.Checked)
				{
					action=this.comboMenu.Text;
				}
				else 
				{
					action=this.comboCommand.Text;
					// if the command contains a space and doesn't already start with a quote, wrap it in quotes
					if(action.IndexOf(" ") > 0 && action[0] !='"') 
					{
						action="\"" + action + "\"";
					}
				}

				RegistryKey szID=Registry.CurrentUser.OpenSubKey(szIDs, true);

                // Prefixed names are stored as "modifiers|key" only, matching their disabled
                // command area.
                if (this.textName.Text.StartsWith("Module_") || this.textName.Text.StartsWith("Core_"))
                {
                    szID.SetValue(this.textName.Text, comboModifiers.Text + '|' + comboKey.Text);
                }
                else
                {
                    // For example, Ctrl+Alt, key R and notepad.exe are stored as
                    // "Ctrl+Alt|R|notepad.exe", the format HotkeyList_Load parses.
                    szID.SetValue(this.textName.Text, comboModifiers.Text + '|' + comboKey.Text + '|' + action);
                }
				
				szID.Close();

				RegistryKey uID=Registry.CurrentUser.OpenSubKey(uIDs, true);
				// The menu flag is written as 1 in menu mode, or as 0 only when a command was
				// given. With neither, any existing uIDs value stays as it was.
				if(this.HKMenuRadio.Checked)
				{
					uID.SetValue(this.textName.Text, 1);
				}
				else if(!this.comboCommand.Text.Equals("")) 
				{
					uID.SetValue(this.textName.Text, 0);
					this.comboCommand.Items.Add(this.comboCommand.Text); // add hotkey to ComboBox drop-down list
				}
				uID.Close();
				ListViewItem listItem=null;
				// The selected row is updated in place only when its name matches the name box;
				// otherwise a new row is appended, even if that name already exists elsewhere in
				// the list.
				if(this.HotkeyList.SelectedItems.Count > 0 && this.HotkeyList.SelectedItems[0].Text == this.textName.Text)
				{
					listItem=this.HotkeyList.SelectedItems[0];
					listItem.SubItems[(int)HotkeyColumns.Modifiers].Text=this.comboModifiers.Text;
					listItem.SubItems[(int)HotkeyColumns.Key].Text=this.comboKey.Text;
					listItem.SubItems[(int)HotkeyColumns.Command].Text=action;
					listItem.SubItems[(int)HotkeyColumns.Menu].Text=this.HKMenuRadio.Checked.ToString();
				}
				else 
				{
					listItem=this.HotkeyList.Items.Add(this.textName.Text);
					listItem.SubItems.Add(this.comboModifiers.Text);
					listItem.SubItems.Add(this.comboKey.Text);
					listItem.SubItems.Add(action);
					listItem.SubItems.Add(this.HKMenuRadio.Checked.ToString());
				} 
				// Posted, not sent, so Save returns without waiting for the desktop window to
				// reload its hotkeys.
				this.textName.Enabled=false;

                // notify all core services that hotkeys changed - so they can re-load their new values
                User32.PostMessage(this.PtrDesktop, WM_USER + 12, 0, 0);
				
			}
		}

		private void HotkeyForm_Load(object sender, System.EventArgs e)
		{
			// Loading goes through the Reload button's click handler, so the first load and a
			// manual reload take the same path.
			this.buttonReload.PerformClick();
		}
	}
}
