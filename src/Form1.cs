/*
 * Main window: opening a .pp archive fills the subfile list with one item per subfile, each tagged
 * with its ppSubfile, and double-clicking an item opens it by extension. Model and animation tabs
 * are tracked by subfile in two dictionaries, which CloseTab keeps in step with the tabs,
 * unloading from RendererView before removing. Every handler catches its exceptions and logs them
 * through Safety.ReportError, which reaches the log box subscribed to Report.Log here and
 * unsubscribed on close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SB3Utility
{
	public partial class Form1 : Form
	{
		// Created before RendererView, whose InitializeComponent already reads them.
		public Dictionary<ppSubfile, xxView> xxViewDic = new Dictionary<ppSubfile, xxView>();
		public Dictionary<ppSubfile, xaView> xaViewDic = new Dictionary<ppSubfile, xaView>();
		/// <summary>
		/// Three rows of three floats, all zero at start and public to other views.
		/// </summary>
		public float[][] copyMatrix = new float[][] { new float[3], new float[3], new float[3] };
		/// <summary>
		/// Item of the last non-model, non-animation subfile opened; it is set before each open
		/// model tab reloads its image.
		/// </summary>
		public ListViewItem loadedImageItem;
		public RendererView RendererView;

		public Form1(string[] args)
		{
			InitializeComponent();
			// Subscribed before RendererView is made and before an argument path is opened, so
			// messages from those steps reach the box.
			Report.Log += log;
			RendererView = new RendererView(this);
			splitContainerRight.Panel2.Controls.Add(RendererView);
			// Only the first argument is used.
			if (args.Length > 0)
				OpenPP(args[0]);
		}

		void log(string msg)
		{
			richTextBoxLog.AppendText(msg + Environment.NewLine);
		}

		public void OpenPP(string path)
		{
			try
			{
				ppParser pp = new ppParser(path);
				// The archive is read fully before the list is cleared, so a file that fails to
				// parse leaves the previous list in place.
				listViewSubfiles.BeginUpdate();
				listViewSubfiles.Items.Clear();
				foreach (ppSubfile subfile in pp.Subfiles)
				{
					ListViewItem item = new ListViewItem(subfile.name);
					item.Tag = subfile;
					listViewSubfiles.Items.Add(item);
				}
				listViewSubfiles.EndUpdate();
				Report.ReportLog("Opened " + path);
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		/// <summary>Opens an .xx in a model tab, an .xa in an animation tab, and anything else as the image.</summary>
		public void OpenSubfile(ListViewItem item)
		{
			try
			{
				ppSubfile subfile = (ppSubfile)item.Tag;
				// Lowercased, so ".XX" also opens as a model; a name with no extension goes to the
				// last branch.
				string ext = Path.GetExtension(subfile.name).ToLowerInvariant();
				if (ext == ".xx")
				{
					TabPage tabPage = new TabPage(subfile.name);
					xxView view = new xxView(this, tabPage, item);
					// Dictionary.Add throws for a subfile whose tab is still open, so no second
					// tab is added and the error is logged.
					xxViewDic.Add(subfile, view);
					addTab(tabPage, view);
					// Renderer meshes are loaded only when loadXX returns true.
					if (view.loadXX(false))
						view.loadRendererMeshes();
				}
				else if (ext == ".xa")
				{
					TabPage tabPage = new TabPage(subfile.name);
					xaView view = new xaView(this, item);
					xaViewDic.Add(subfile, view);
					addTab(tabPage, view);
					view.loadXA();
				}
				else
				{
					// The constructor stores the new object in subfile.Tag, so it is not kept
					// here.
					new OtherFile(subfile);
					loadedImageItem = item;
					foreach (xxView view in xxViewDic.Values)
						view.loadImage();
				}
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		void addTab(TabPage tabPage, Control view)
		{
			tabPage.Controls.Add(view);
			tabControlEditors.TabPages.Add(tabPage);
			tabControlEditors.SelectedTab = tabPage;
		}

		/// <summary>Closes the current tab, unloading its file from the renderer first.</summary>
		public void CloseTab()
		{
			try
			{
				TabPage tabPage = tabControlEditors.SelectedTab;
				if (tabPage == null)
					return;
				// addTab puts the view first on its page; a page holding neither view type is just
				// removed.
				xxView xxView = tabPage.Controls[0] as xxView;
				xaView xaView = tabPage.Controls[0] as xaView;
				if (xxView != null)
				{
					RendererView.unloadXX(xxView.loadedSubfileXX);
					xxViewDic.Remove(xxView.loadedSubfileXX);
				}
				else if (xaView != null)
				{
					RendererView.unloadXA(xaView.loadedSubfileXA);
					xaViewDic.Remove(xaView.loadedSubfileXA);
				}
				// Mono leaves the page it selects hidden when the selected page is removed: select a neighbour first.
				if (tabControlEditors.TabCount > 1)
					tabControlEditors.SelectedIndex = tabControlEditors.SelectedIndex > 0 ? tabControlEditors.SelectedIndex - 1 : 1;
				tabControlEditors.TabPages.Remove(tabPage);
				// Removing the page does not dispose it; Dispose also frees the view inside.
				tabPage.Dispose();
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Archives (*.pp)|*.pp|All files (*.*)|*.*";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					OpenPP(dialog.FileName);
			}
		}

		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CloseTab();
		}

		private void listViewSubfiles_DoubleClick(object sender, EventArgs e)
		{
			// A double-click with nothing selected does nothing.
			if (listViewSubfiles.SelectedItems.Count > 0)
				OpenSubfile(listViewSubfiles.SelectedItems[0]);
		}

		private void Form1_FormClosed(object sender, FormClosedEventArgs e)
		{
			Report.Log -= log;
			Properties.Settings.Default.Save();
		}
	}
}
