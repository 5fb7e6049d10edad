/*
 * Lists the menus kept as numbered subkeys under one registry key of the current user, one
 * MenuItem per subkey, and lets each be edited in a property grid. Picking a list entry hands that
 * item to the grid, and any grid edit marks it NeedSaving. New appends an unsaved item numbered
 * one past the highest listed index. Save writes every marked item back to its own subkey and
 * clears the mark, so until then the list holds the only copy of the edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using WeifenLuo.WinFormsUI;

namespace MelraZo
{
	/// <summary>
	/// Dock window for editing the shell's menus stored in the registry.
	/// </summary>
	public class MenuForm : DockContent
	{
		/// <summary>
		/// Relative to HKEY_CURRENT_USER; each child subkey holds one menu and is named by its
		/// index.
		/// </summary>
		private const string hkMenu = @"Software\Norrarix\NorrarixShell\Services\Menu";

		private System.Windows.Forms.ListBox listMenus;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonSave;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public MenuForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.listMenus = new System.Windows.Forms.ListBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// listMenus
			// 
			this.listMenus.DisplayMember = "Name";
			this.listMenus.Dock = System.Windows.Forms.DockStyle.Left;
			this.listMenus.Location = new System.Drawing.Point(0, 0);
			this.listMenus.Name = "listMenus";
			this.listMenus.Size = new System.Drawing.Size(160, 333);
			this.listMenus.TabIndex = 0;
			this.listMenus.SelectedIndexChanged += new System.EventHandler(this.listMenus_SelectedIndexChanged);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(160, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(8, 333);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.Location = new System.Drawing.Point(168, 0);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(448, 333);
			this.propertyGrid.TabIndex = 2;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.buttonNew);
			this.buttonPanel.Controls.Add(this.buttonSave);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 333);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(616, 32);
			this.buttonPanel.TabIndex = 3;
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(8, 4);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(56, 24);
			this.buttonNew.TabIndex = 0;
			this.buttonNew.Text = "New";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(72, 4);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(56, 24);
			this.buttonSave.TabIndex = 1;
			this.buttonSave.Text = "Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// MenuForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(616, 365);
			this.CloseButton = false;
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.listMenus);
			this.Controls.Add(this.buttonPanel);
			this.DockableAreas = WeifenLuo.WinFormsUI.DockAreas.Document;
			this.Name = "MenuForm";
			this.TabText = "Menu";
			this.Text = "Menu";
			this.Load += new System.EventHandler(this.MenuForm_Load);
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lists one MenuItem per subkey of the Menu key.
		/// </summary>
		private void MenuForm_Load(object sender, System.EventArgs e)
		{
			// If the key is missing, the list stays empty; read-only access is enough here because
			// saving goes through CreateSubKey.
			RegistryKey mkey = Registry.CurrentUser.OpenSubKey(hkMenu);
			if(mkey != null)
			{
				foreach(string name in mkey.GetSubKeyNames())
					this.listMenus.Items.Add(new MenuItem(hkMenu + @"\" + name));
				mkey.Close();
			}
		}

		private void listMenus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.propertyGrid.SelectedObject = this.listMenus.SelectedItem;
		}

		private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			((MenuItem)this.propertyGrid.SelectedObject).NeedSaving = true;
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			// The new entry takes the index one past the highest listed.
			int index = -1;
			foreach(MenuItem item in this.listMenus.Items)
				if(item.Index > index) index = item.Index;
			// Example: listed indices 0 and 3 give 4, and an empty list leaves index at -1 and
			// gives 0. This constructor leaves RegKey empty, so the next line sets the path.
			MenuItem newItem = new MenuItem(index + 1, "New Menu");
			newItem.RegKey = hkMenu + @"\" + newItem.Index;
			newItem.NeedSaving = true;
			// Selecting the new entry raises SelectedIndexChanged, which shows it in the grid at
			// once.
			this.listMenus.SelectedIndex = this.listMenus.Items.Add(newItem);
		}

		/// <summary>
		/// Writes each entry that needs saving under the names and types that MenuItem reads back.
		/// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			foreach(MenuItem item in this.listMenus.Items)
			{
				if(item.NeedSaving)
				{
					RegistryKey key = Registry.CurrentUser.CreateSubKey(item.RegKey);
					key.SetValue("Name", item.Name);
					key.SetValue("Icon", item.Icon);
					key.SetValue("Folder Filter", item.FolderFilter);
					// Flags are stored as the integers 1 and 0.
					key.SetValue("Folder Display Subs", item.ShowSubfolders ? 1 : 0);
					key.SetValue("Display Without SubMenus", item.FlattenSubFolders ? 1 : 0);
					key.Close();
					// The mark is cleared only after the writes above, so a second Save with no
					// edits writes nothing.
					item.NeedSaving = false;
				}
			}
		}
	}
}
