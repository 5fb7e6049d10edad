// Stand-in for the docking library DockPanel Suite 1.x (namespace WeifenLuo.WinFormsUI), which no
// registry serves: only the members that the config tool calls. A DockPanel shows each DockContent
// as a tab of a TabControl.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI
{
	public enum DockAreas
	{
		Document = 16
	}

	public class DockPanel : Control
	{
		private TabControl tabs = new TabControl();

		public DockPanel()
		{
			tabs.Dock = DockStyle.Fill;
			Controls.Add(tabs);
		}

		public DockContent ActiveAutoHideContent { get; set; }

		/// <summary>
		/// The contents shown in the panel, in the order of their tabs.
		/// </summary>
		public DockContent[] Documents
		{
			get
			{
				List<DockContent> documents = new List<DockContent>();
				foreach (TabPage page in tabs.TabPages)
					documents.Add((DockContent)page.Tag);
				return documents.ToArray();
			}
		}

		internal void AddTab(TabPage page)
		{
			if (!tabs.TabPages.Contains(page))
				tabs.TabPages.Add(page);
			tabs.SelectedTab = page;
		}

		internal void RemoveTab(TabPage page)
		{
			tabs.TabPages.Remove(page);
			// The tab that takes the place of a removed one must be shown.
			if (tabs.SelectedTab != null)
				tabs.SelectedTab.Show();
		}
	}

	public class DockContent : Form
	{
		private DockPanel dockPanel;
		private TabPage tabPage;

		public DockContent()
		{
			CloseButton = true;
		}

		public bool CloseButton { get; set; }

		public DockAreas DockableAreas { get; set; }

		public string TabText { get; set; }

		/// <summary>
		/// Docks the content in the panel as a tabbed document titled TabText.
		/// </summary>
		public void Show(DockPanel panel)
		{
			dockPanel = panel;
			tabPage = new TabPage(TabText);
			tabPage.Tag = this;
			TopLevel = false;
			FormBorderStyle = FormBorderStyle.None;
			Dock = DockStyle.Fill;
			tabPage.Controls.Add(this);
			Show();
		}

		// Hide() takes the tab out of the panel and Show() puts it back.
		protected override void SetVisibleCore(bool value)
		{
			if (dockPanel != null)
			{
				if (value)
					dockPanel.AddTab(tabPage);
				else
					dockPanel.RemoveTab(tabPage);
			}
			base.SetVisibleCore(value);
		}

		// A content that closes leaves the panel for good.
		protected override void OnClosed(EventArgs e)
		{
			if (dockPanel != null)
				dockPanel.RemoveTab(tabPage);
			dockPanel = null;
			base.OnClosed(e);
		}
	}
}
