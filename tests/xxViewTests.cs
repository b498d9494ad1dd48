using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SB3Utility.Tests
{
	public class xxViewTests : IDisposable
	{
		Form1 form;
		xxView view;
		List<string> log = new List<string>();

		public xxViewTests()
		{
			Report.Log += log.Add;
		}

		public void Dispose()
		{
			Report.Log -= log.Add;
			form.Dispose();
		}

		void Open(byte[] xx = null)
		{
			form = TestData.StartForm(TestData.Archive(xx));
			form.OpenSubfile(Subfile("model.xx"));
			Application.DoEvents();
			view = form.xxViewDic.Values.Single();
		}

		ListViewItem Subfile(string name)
		{
			return TestData.Find<ListView>(form, "listViewSubfiles").Items.Cast<ListViewItem>().Single(item => ((ppSubfile)item.Tag).name == name);
		}

		T Find<T>(string name) where T : Control
		{
			return TestData.Find<T>(view, name);
		}

		string[] Texts(string listView)
		{
			return Find<ListView>(listView).Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
		}

		void Select(string listView, string text, bool selected)
		{
			Find<ListView>(listView).Items.Cast<ListViewItem>().Single(item => item.Text == text).Selected = selected;
			Application.DoEvents();
		}

		TreeNode Node(params string[] path)
		{
			TreeNodeCollection nodes = Find<TreeView>("treeViewObjectTree").Nodes;
			TreeNode node = null;
			foreach (string text in path)
			{
				node = nodes.Cast<TreeNode>().First(n => n.Text == text);
				nodes = node.Nodes;
			}
			return node;
		}

		void SelectNode(params string[] path)
		{
			Find<TreeView>("treeViewObjectTree").SelectedNode = Node(path);
			Application.DoEvents();
		}

		[Fact]
		public void LoadFillsTreeListsAndCombos()
		{
			Open();
			Assert.Equal(new[] { "Scene", "Materials", "Textures" }, Find<TreeView>("treeViewObjectTree").Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Equal(new[] { "Bone1", "Bone2" }, Node("Scene", "Body", "Mesh").Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.NotNull(Node("Scene", "Head", "Mesh"));
			Assert.Equal(new[] { "Body", "Head" }, Texts("listViewMesh"));
			Assert.Equal(new[] { "Skin", "Hair" }, Texts("listViewMaterial"));
			Assert.Equal(new[] { "skin.bmp", "hair.png" }, Texts("listViewTexture"));
			Assert.Equal(new[] { "(none)", "skin.bmp", "hair.png" }, Find<ComboBox>("comboBoxMatTex4").Items.Cast<object>().Select(o => o.ToString()));
			Assert.Equal(2, Find<ComboBox>("comboBoxMeshObjMaterial").Items.Count);
			Assert.Equal("01 02 AB", Find<TextBox>("textBoxMaterialSectionHex").Text);
		}

		[Fact]
		public void LoadWarnsAndRepairsTheModel()
		{
			Open();
			xxParser xx = (xxParser)view.loadedSubfileXX.Tag;
			Assert.Contains("Warning: Couldn't find texture missing.bmp for material Hair. Setting it to (none)", log);
			Assert.Contains("Warning: Mesh Body Object 1 has an invalid material index", log);
			Assert.Equal("", xx.materialSection[1][0].name);
			Assert.Equal(-1, xx.meshes[0][1].materialIdx);
		}

		[Fact]
		public void CrossReferencesFollowSelection()
		{
			Open();
			// Head uses Skin too, so Skin and skin.bmp are shared by both meshes after a reload.
			((xxParser)view.loadedSubfileXX.Tag).meshes[1][0].materialIdx = 0;
			view.unloadXX();
			Assert.True(view.loadXX(true));
			Find<TabControl>("tabControlLists").SelectedTab = Find<TabPage>("tabPageMesh");
			Select("listViewMesh", "Body", true);
			Select("listViewMesh", "Head", true);
			Assert.Equal(new[] { "Skin" }, Texts("listViewMeshMaterial"));
			Assert.Equal(new[] { "skin.bmp" }, Texts("listViewMeshTexture"));
			Select("listViewMesh", "Body", false);
			Assert.Equal(new[] { "Skin" }, Texts("listViewMeshMaterial"));
			Assert.Equal(new[] { "skin.bmp" }, Texts("listViewMeshTexture"));
			Select("listViewMesh", "Head", false);
			Assert.Empty(Texts("listViewMeshMaterial"));
			Assert.Empty(Texts("listViewMeshTexture"));

			Select("listViewMaterial", "Skin", true);
			Assert.Equal(new[] { "Body", "Head" }, Texts("listViewMaterialMesh"));
			Assert.Equal(new[] { "skin.bmp" }, Texts("listViewMaterialTexture"));
			Select("listViewTexture", "skin.bmp", true);
			Assert.Equal(new[] { "Body", "Head" }, Texts("listViewTextureMesh"));
			Assert.Equal(new[] { "Skin" }, Texts("listViewTextureMaterial"));

			Find<CheckBox>("checkBoxCrossRefMesh").Checked = false;
			Assert.False(Find<ListView>("listViewMeshMaterial").Visible);
			Assert.False(Find<ListView>("listViewMeshTexture").Visible);
		}

		[Fact]
		public void DetailViewsShowTheSelectionAndTheTabFollows()
		{
			Open();
			TabControl views = Find<TabControl>("tabControlViews");
			SelectNode("Scene", "Body");
			Assert.Equal("tabPageFrameView", views.SelectedTab.Name);
			Assert.Equal("1", Find<TextBox>("textBoxFrameTranslateX").Text);
			Assert.Equal("90", Find<TextBox>("textBoxFrameRotateY").Text);
			SelectNode("Scene", "Body", "Mesh", "Bone2");
			Assert.Equal("tabPageBoneView", views.SelectedTab.Name);
			Assert.Equal("-1", Find<TextBox>("textBoxBoneTranslateY").Text);
			SelectNode("Scene", "Head", "Mesh");
			Assert.Equal("tabPageMeshView", views.SelectedTab.Name);
			Assert.Equal("Hair", Find<ComboBox>("comboBoxMeshObjMaterial").Text);
			SelectNode("Materials", "Hair");
			Assert.Equal("tabPageMaterialView", views.SelectedTab.Name);
			Assert.Equal(0.5f.ToString(), Find<TextBox>("textBoxMatDiffuseG").Text);
			Assert.Equal("20", Find<TextBox>("textBoxMatSpecularPower").Text);
			Assert.Equal(0, Find<ComboBox>("comboBoxMatTex1").SelectedIndex);
			Assert.Equal(2, Find<ComboBox>("comboBoxMatTex2").SelectedIndex);
			Assert.Equal("07 08", Find<TextBox>("textBoxMatTexHex2").Text);
			SelectNode("Textures", "skin.bmp");
			Assert.Equal("tabPageTextureView", views.SelectedTab.Name);
			Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)Find<PictureBox>("pictureBoxTexture").Image).GetPixel(0, 0).ToArgb());

			Find<TabControl>("tabControlLists").SelectedTab = Find<TabPage>("tabPageMaterial");
			Select("listViewMaterial", "Skin", true);
			Assert.Equal("tabPageMaterialView", views.SelectedTab.Name);
			Assert.Equal(1, Find<ComboBox>("comboBoxMatTex1").SelectedIndex);
		}

		[Fact]
		public void ExpandAllAndCollapseAll()
		{
			Open();
			Find<Button>("buttonObjectTreeExpand").PerformClick();
			Assert.Equal(new[] { "Scene", "Materials", "Textures" }, Find<TreeView>("treeViewObjectTree").Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.True(Node("Scene", "Body", "Bone1").IsExpanded);
			Assert.True(Node("Materials").IsExpanded);
			Find<Button>("buttonObjectTreeCollapse").PerformClick();
			Assert.False(Node("Scene").IsExpanded);
			Assert.False(Node("Scene", "Body", "Bone1").IsExpanded);
		}

		[Fact]
		public void ExportFormatIsSaved()
		{
			Properties.Settings.Default.Mesh_ExportFormat = 1;
			Open();
			ComboBox combo = Find<ComboBox>("comboBoxMeshExportFormat");
			Assert.Equal(xxView.ExportFormatArray, combo.Items.Cast<string>());
			Assert.Equal(1, combo.SelectedIndex);
			combo.SelectedIndex = 2;
			Assert.Equal(2, Properties.Settings.Default.Mesh_ExportFormat);
			Properties.Settings.Default.Mesh_ExportFormat = 0;
		}

		[Fact]
		public void ImageSubfileIsShownInTheTextureView()
		{
			Open();
			form.OpenSubfile(Subfile("image.bmp"));
			Find<TabControl>("tabControlLists").SelectedTab = Find<TabPage>("tabPageTexture");
			Application.DoEvents();
			Assert.Equal("tabPageTextureView", Find<TabControl>("tabControlViews").SelectedTab.Name);
			Assert.Equal(Color.Red.ToArgb(), ((Bitmap)Find<PictureBox>("pictureBoxTexture").Image).GetPixel(0, 0).ToArgb());
		}

		[Fact]
		public void TruncatedModelIsReported()
		{
			byte[] xx = TestData.Xx();
			Open(xx.Take(xx.Length - 10).ToArray());
			Assert.Contains("Error: " + new System.IO.EndOfStreamException().Message, log);
			Assert.False(view.loadXX(true));
			Assert.Empty(Find<TreeView>("treeViewObjectTree").Nodes);
		}

		[Fact]
		public void ClosingTheTabReleasesTheViewItems()
		{
			Open();
			xxParser xx = (xxParser)view.loadedSubfileXX.Tag;
			form.CloseTab();
			Assert.True(view.IsDisposed);
			Assert.Empty(xx.materialSection[0].viewItems);
			Assert.Empty(xx.textureSection[0].viewItems);
		}
	}
}
