/*
 * Hosts two tool windows, a hotkey form and a menu form, inside a docking panel that fills the
 * main window, and starts the application from Main. Both forms are created with the container and
 * docked on Load. The View menu items hide or show them, using each item's Checked flag to record
 * visibility.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI;

namespace MelraZo
{
	public class ContainerForm : System.Windows.Forms.Form
	{
		private DockPanel dockPanel;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miOpen;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miView;
		private System.Windows.Forms.MenuItem miHotkeys;
		private System.Windows.Forms.MenuItem miMenu;

		public ContainerForm()
		{
			InitializeComponent();
		}

		[STAThread]
		static void Main() 
		{
			Application.Run(new ContainerForm());
		}


		/// <summary>
		/// Created once with the container and reused, so hiding and showing toggles the same
		/// window instead of building a new one.
		/// </summary>
		private HotkeyForm myHotkeyForm = new HotkeyForm();
		private MenuForm myMenuForm = new MenuForm();

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ContainerForm));
			this.dockPanel = new WeifenLuo.WinFormsUI.DockPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miOpen = new System.Windows.Forms.MenuItem();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.miView = new System.Windows.Forms.MenuItem();
			this.miHotkeys = new System.Windows.Forms.MenuItem();
			this.miMenu = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// dockPanel
			// 
			this.dockPanel.ActiveAutoHideContent = null;
			this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dockPanel.Location = new System.Drawing.Point(0, 0);
			this.dockPanel.Name = "dockPanel";
			this.dockPanel.Size = new System.Drawing.Size(560, 480);
			this.dockPanel.TabIndex = 1;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miFile,
																					  this.miView});
			// 
			// miFile
			// 
			this.miFile.Index = 0;
			this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.miSave,
																					this.miOpen});
			this.miFile.Text = "File";
			// 
			// miSave
			// 
			this.miSave.Enabled = false;
			this.miSave.Index = 0;
			this.miSave.Text = "Export Settings";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// miOpen
			// 
			this.miOpen.Enabled = false;
			this.miOpen.Index = 1;
			this.miOpen.Text = "Import Settings";
			this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "gsBak";
			this.openFileDialog.Filter = "NorrarixShell Setting Backups|*.gsBak";
			this.openFileDialog.Title = "Open Settings File ...";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "gsBak";
			this.saveFileDialog.Filter = "NorrarixShell Setting Backups|*.gsBak";
			this.saveFileDialog.Title = "Save Settings ...";
			// 
			// miView
			// 
			this.miView.Index = 1;
			this.miView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miHotkeys,
																				   this.miMenu});
			this.miView.Text = "View";
			// 
			// miHotkeys
			// 
			this.miHotkeys.Checked = true;
			this.miHotkeys.Index = 0;
			this.miHotkeys.Text = "HotKeys";
			this.miHotkeys.Click += new System.EventHandler(this.miHotkeys_Click);
			// 
			// miMenu
			// 
			this.miMenu.Checked = true;
			this.miMenu.Index = 1;
			this.miMenu.Text = "Menu";
			this.miMenu.Click += new System.EventHandler(this.miMenu_Click);
			// 
			// ContainerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 480);
			this.Controls.Add(this.dockPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(560, 472);
			this.Name = "ContainerForm";
			this.Text = "NorrarixShell Config Tools";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ContainerForm_Closing);
			this.Load += new System.EventHandler(this.ContainerForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// see if a docuement has already been opened
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private WeifenLuo.WinFormsUI.DockContent FindDocument(string text)
		{
			// Compares window captions exactly and returns the first document whose Text equals
			// text, or null when none matches.
			foreach (WeifenLuo.WinFormsUI.DockContent content in dockPanel.Documents)
				if (content.Text == text)
					return content;

			return null;
		}

		private DockContent GetContentFromPersistString(string persistString)
		{
			// Maps a saved type name back to the one existing hotkey window; any other name,
			// including the menu form's, shows a message box and yields null.
			if (persistString == typeof(HotkeyForm).ToString())
				return myHotkeyForm;
			else
			{
				MessageBox.Show(persistString, "Can't figure out the type of this persistTring");
				return null;
			}
		}

		//sets the default layout of what windows are open
		private void ContainerForm_Load(object sender, System.EventArgs e){		
			// Passing dockPanel docks each window into the panel on first show; the View toggles
			// later call Show without it.
			myHotkeyForm.Show(dockPanel);
			myMenuForm.Show(dockPanel);
		}


		private void ContainerForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void miSave_Click(object sender, System.EventArgs e)
		{
			saveFileDialog.ShowDialog();
		}

		private void miOpen_Click(object sender, System.EventArgs e)
		{
			openFileDialog.ShowDialog();
		}

		private void miHotkeys_Click(object sender, System.EventArgs e)
		{
			// Checked starts true to match the windows shown on Load, and it is flipped after
			// hiding or showing, so it stays in step with visibility.
			if(miHotkeys.Checked){
				myHotkeyForm.Hide();
			}
			else{
				myHotkeyForm.Show();
			}
			miHotkeys.Checked = !miHotkeys.Checked;
		}

		private void miMenu_Click(object sender, System.EventArgs e)
		{
			if(miMenu.Checked){
				myMenuForm.Hide();
			}
			else{
				myMenuForm.Show();
			}
			miMenu.Checked = !miMenu.Checked;
		}
	}
}
