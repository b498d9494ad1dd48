using System.Drawing;
using System.Windows.Forms;

namespace SB3Utility
{
	partial class xxView
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				customDispose();
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.splitContainer1 = new SplitContainer();
			this.tabControlLists = new TabControl();
			this.tabPageObject = new TabPage();
			this.treeViewObjectTree = new TreeView();
			this.buttonObjectTreeExpand = new Button();
			this.buttonObjectTreeCollapse = new Button();
			this.tabPageMesh = new TabPage();
			this.listViewMesh = new ListView();
			this.checkBoxCrossRefMesh = new CheckBox();
			this.listViewMeshMaterial = new ListView();
			this.listViewMeshTexture = new ListView();
			this.tabPageMaterial = new TabPage();
			this.listViewMaterial = new ListView();
			this.checkBoxCrossRefMaterial = new CheckBox();
			this.listViewMaterialMesh = new ListView();
			this.listViewMaterialTexture = new ListView();
			this.tabPageTexture = new TabPage();
			this.listViewTexture = new ListView();
			this.checkBoxCrossRefTexture = new CheckBox();
			this.listViewTextureMesh = new ListView();
			this.listViewTextureMaterial = new ListView();
			this.tabControlViews = new TabControl();
			this.tabPageFrameView = new TabPage();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.textBoxFrameTranslateX = new TextBox();
			this.textBoxFrameTranslateY = new TextBox();
			this.textBoxFrameTranslateZ = new TextBox();
			this.label5 = new Label();
			this.textBoxFrameRotateX = new TextBox();
			this.textBoxFrameRotateY = new TextBox();
			this.textBoxFrameRotateZ = new TextBox();
			this.label6 = new Label();
			this.textBoxFrameScaleX = new TextBox();
			this.textBoxFrameScaleY = new TextBox();
			this.textBoxFrameScaleZ = new TextBox();
			this.tabPageBoneView = new TabPage();
			this.label7 = new Label();
			this.label8 = new Label();
			this.label9 = new Label();
			this.label10 = new Label();
			this.textBoxBoneTranslateX = new TextBox();
			this.textBoxBoneTranslateY = new TextBox();
			this.textBoxBoneTranslateZ = new TextBox();
			this.label11 = new Label();
			this.textBoxBoneRotateX = new TextBox();
			this.textBoxBoneRotateY = new TextBox();
			this.textBoxBoneRotateZ = new TextBox();
			this.label12 = new Label();
			this.textBoxBoneScaleX = new TextBox();
			this.textBoxBoneScaleY = new TextBox();
			this.textBoxBoneScaleZ = new TextBox();
			this.tabPageMeshView = new TabPage();
			this.comboBoxMeshObjMaterial = new ComboBox();
			this.comboBoxMeshExportFormat = new ComboBox();
			this.tabPageMaterialView = new TabPage();
			this.label13 = new Label();
			this.label14 = new Label();
			this.label15 = new Label();
			this.label16 = new Label();
			this.label17 = new Label();
			this.textBoxMatDiffuseR = new TextBox();
			this.textBoxMatDiffuseG = new TextBox();
			this.textBoxMatDiffuseB = new TextBox();
			this.textBoxMatDiffuseA = new TextBox();
			this.label18 = new Label();
			this.textBoxMatAmbientR = new TextBox();
			this.textBoxMatAmbientG = new TextBox();
			this.textBoxMatAmbientB = new TextBox();
			this.textBoxMatAmbientA = new TextBox();
			this.label19 = new Label();
			this.textBoxMatSpecularR = new TextBox();
			this.textBoxMatSpecularG = new TextBox();
			this.textBoxMatSpecularB = new TextBox();
			this.textBoxMatSpecularA = new TextBox();
			this.label20 = new Label();
			this.textBoxMatEmissiveR = new TextBox();
			this.textBoxMatEmissiveG = new TextBox();
			this.textBoxMatEmissiveB = new TextBox();
			this.textBoxMatEmissiveA = new TextBox();
			this.label21 = new Label();
			this.textBoxMatSpecularPower = new TextBox();
			this.comboBoxMatTex1 = new ComboBox();
			this.textBoxMatTexHex1 = new TextBox();
			this.comboBoxMatTex2 = new ComboBox();
			this.textBoxMatTexHex2 = new TextBox();
			this.comboBoxMatTex3 = new ComboBox();
			this.textBoxMatTexHex3 = new TextBox();
			this.comboBoxMatTex4 = new ComboBox();
			this.textBoxMatTexHex4 = new TextBox();
			this.textBoxMaterialSectionHex = new TextBox();
			this.tabPageTextureView = new TabPage();
			this.pictureBoxTexture = new PictureBox();
			this.meshlistHeader = new ColumnHeader();
			this.listViewMeshMaterialHeader = new ColumnHeader();
			this.listViewMeshTextureHeader = new ColumnHeader();
			this.materiallistHeader = new ColumnHeader();
			this.listViewMaterialMeshHeader = new ColumnHeader();
			this.listViewMaterialTextureHeader = new ColumnHeader();
			this.texturelistHeader = new ColumnHeader();
			this.listViewTextureMeshHeader = new ColumnHeader();
			this.listViewTextureMaterialHeader = new ColumnHeader();
			this.splitContainer1.SuspendLayout();
			this.tabControlLists.SuspendLayout();
			this.tabPageObject.SuspendLayout();
			this.tabPageMesh.SuspendLayout();
			this.tabPageMaterial.SuspendLayout();
			this.tabPageTexture.SuspendLayout();
			this.tabControlViews.SuspendLayout();
			this.tabPageFrameView.SuspendLayout();
			this.tabPageBoneView.SuspendLayout();
			this.tabPageMeshView.SuspendLayout();
			this.tabPageMaterialView.SuspendLayout();
			this.tabPageTextureView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTexture)).BeginInit();
			this.SuspendLayout();
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.tabControlLists);
			this.splitContainer1.Panel2.Controls.Add(this.tabControlViews);
			this.splitContainer1.Size = new Size(640, 440);
			this.splitContainer1.SplitterDistance = 220;
			this.tabControlLists.Controls.AddRange(new Control[] {
			this.tabPageObject,
			this.tabPageMesh,
			this.tabPageMaterial,
			this.tabPageTexture});
			this.tabControlLists.Dock = DockStyle.Fill;
			this.tabControlLists.Name = "tabControlLists";
			this.tabControlLists.Size = new Size(220, 440);
			this.tabControlLists.SelectedIndexChanged += new System.EventHandler(this.tabControlLists_SelectedIndexChanged);
			this.tabPageObject.Controls.AddRange(new Control[] {
			this.treeViewObjectTree,
			this.buttonObjectTreeExpand,
			this.buttonObjectTreeCollapse});
			this.tabPageObject.Name = "tabPageObject";
			this.tabPageObject.Size = new Size(212, 414);
			this.tabPageObject.Text = "Object";
			this.treeViewObjectTree.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right)));
			this.treeViewObjectTree.HideSelection = false;
			this.treeViewObjectTree.Name = "treeViewObjectTree";
			this.treeViewObjectTree.Size = new Size(212, 385);
			this.treeViewObjectTree.AfterSelect += new TreeViewEventHandler(this.treeViewObjectTree_AfterSelect);
			this.buttonObjectTreeExpand.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.buttonObjectTreeExpand.Location = new Point(3, 388);
			this.buttonObjectTreeExpand.Name = "buttonObjectTreeExpand";
			this.buttonObjectTreeExpand.Text = "Expand All";
			this.buttonObjectTreeExpand.Click += new System.EventHandler(this.buttonObjectTreeExpand_Click);
			this.buttonObjectTreeCollapse.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.buttonObjectTreeCollapse.Location = new Point(84, 388);
			this.buttonObjectTreeCollapse.Name = "buttonObjectTreeCollapse";
			this.buttonObjectTreeCollapse.Text = "Collapse All";
			this.buttonObjectTreeCollapse.Click += new System.EventHandler(this.buttonObjectTreeCollapse_Click);
			this.tabPageMesh.Controls.AddRange(new Control[] {
			this.listViewMesh,
			this.checkBoxCrossRefMesh,
			this.listViewMeshMaterial,
			this.listViewMeshTexture});
			this.tabPageMesh.Name = "tabPageMesh";
			this.tabPageMesh.Text = "Mesh";
			this.listViewMesh.Columns.AddRange(new ColumnHeader[] {
			this.meshlistHeader});
			this.listViewMesh.Dock = DockStyle.Fill;
			this.listViewMesh.FullRowSelect = true;
			this.listViewMesh.HideSelection = false;
			this.listViewMesh.Name = "listViewMesh";
			this.listViewMesh.View = View.Details;
			this.listViewMesh.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.listViewMesh_ItemSelectionChanged);
			this.checkBoxCrossRefMesh.CheckState = CheckState.Checked;
			this.checkBoxCrossRefMesh.Dock = DockStyle.Bottom;
			this.checkBoxCrossRefMesh.Name = "checkBoxCrossRefMesh";
			this.checkBoxCrossRefMesh.Text = "Cross references";
			this.checkBoxCrossRefMesh.CheckedChanged += new System.EventHandler(this.checkBoxCrossRefMesh_CheckedChanged);
			this.listViewMeshMaterial.Columns.AddRange(new ColumnHeader[] {
			this.listViewMeshMaterialHeader});
			this.listViewMeshMaterial.Dock = DockStyle.Bottom;
			this.listViewMeshMaterial.FullRowSelect = true;
			this.listViewMeshMaterial.HideSelection = false;
			this.listViewMeshMaterial.Name = "listViewMeshMaterial";
			this.listViewMeshMaterial.Size = new Size(212, 120);
			this.listViewMeshMaterial.View = View.Details;
			this.listViewMeshTexture.Columns.AddRange(new ColumnHeader[] {
			this.listViewMeshTextureHeader});
			this.listViewMeshTexture.Dock = DockStyle.Bottom;
			this.listViewMeshTexture.FullRowSelect = true;
			this.listViewMeshTexture.HideSelection = false;
			this.listViewMeshTexture.Name = "listViewMeshTexture";
			this.listViewMeshTexture.Size = new Size(212, 120);
			this.listViewMeshTexture.View = View.Details;
			this.tabPageMaterial.Controls.AddRange(new Control[] {
			this.listViewMaterial,
			this.checkBoxCrossRefMaterial,
			this.listViewMaterialMesh,
			this.listViewMaterialTexture});
			this.tabPageMaterial.Name = "tabPageMaterial";
			this.tabPageMaterial.Text = "Material";
			this.listViewMaterial.Columns.AddRange(new ColumnHeader[] {
			this.materiallistHeader});
			this.listViewMaterial.Dock = DockStyle.Fill;
			this.listViewMaterial.FullRowSelect = true;
			this.listViewMaterial.HideSelection = false;
			this.listViewMaterial.Name = "listViewMaterial";
			this.listViewMaterial.View = View.Details;
			this.listViewMaterial.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.listViewMaterial_ItemSelectionChanged);
			this.checkBoxCrossRefMaterial.CheckState = CheckState.Checked;
			this.checkBoxCrossRefMaterial.Dock = DockStyle.Bottom;
			this.checkBoxCrossRefMaterial.Name = "checkBoxCrossRefMaterial";
			this.checkBoxCrossRefMaterial.Text = "Cross references";
			this.checkBoxCrossRefMaterial.CheckedChanged += new System.EventHandler(this.checkBoxCrossRefMaterial_CheckedChanged);
			this.listViewMaterialMesh.Columns.AddRange(new ColumnHeader[] {
			this.listViewMaterialMeshHeader});
			this.listViewMaterialMesh.Dock = DockStyle.Bottom;
			this.listViewMaterialMesh.FullRowSelect = true;
			this.listViewMaterialMesh.HideSelection = false;
			this.listViewMaterialMesh.Name = "listViewMaterialMesh";
			this.listViewMaterialMesh.Size = new Size(212, 120);
			this.listViewMaterialMesh.View = View.Details;
			this.listViewMaterialTexture.Columns.AddRange(new ColumnHeader[] {
			this.listViewMaterialTextureHeader});
			this.listViewMaterialTexture.Dock = DockStyle.Bottom;
			this.listViewMaterialTexture.FullRowSelect = true;
			this.listViewMaterialTexture.HideSelection = false;
			this.listViewMaterialTexture.Name = "listViewMaterialTexture";
			this.listViewMaterialTexture.Size = new Size(212, 120);
			this.listViewMaterialTexture.View = View.Details;
			this.tabPageTexture.Controls.AddRange(new Control[] {
			this.listViewTexture,
			this.checkBoxCrossRefTexture,
			this.listViewTextureMesh,
			this.listViewTextureMaterial});
			this.tabPageTexture.Name = "tabPageTexture";
			this.tabPageTexture.Text = "Texture";
			this.listViewTexture.Columns.AddRange(new ColumnHeader[] {
			this.texturelistHeader});
			this.listViewTexture.Dock = DockStyle.Fill;
			this.listViewTexture.FullRowSelect = true;
			this.listViewTexture.HideSelection = false;
			this.listViewTexture.Name = "listViewTexture";
			this.listViewTexture.View = View.Details;
			this.listViewTexture.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.listViewTexture_ItemSelectionChanged);
			this.checkBoxCrossRefTexture.CheckState = CheckState.Checked;
			this.checkBoxCrossRefTexture.Dock = DockStyle.Bottom;
			this.checkBoxCrossRefTexture.Name = "checkBoxCrossRefTexture";
			this.checkBoxCrossRefTexture.Text = "Cross references";
			this.checkBoxCrossRefTexture.CheckedChanged += new System.EventHandler(this.checkBoxCrossRefTexture_CheckedChanged);
			this.listViewTextureMesh.Columns.AddRange(new ColumnHeader[] {
			this.listViewTextureMeshHeader});
			this.listViewTextureMesh.Dock = DockStyle.Bottom;
			this.listViewTextureMesh.FullRowSelect = true;
			this.listViewTextureMesh.HideSelection = false;
			this.listViewTextureMesh.Name = "listViewTextureMesh";
			this.listViewTextureMesh.Size = new Size(212, 120);
			this.listViewTextureMesh.View = View.Details;
			this.listViewTextureMaterial.Columns.AddRange(new ColumnHeader[] {
			this.listViewTextureMaterialHeader});
			this.listViewTextureMaterial.Dock = DockStyle.Bottom;
			this.listViewTextureMaterial.FullRowSelect = true;
			this.listViewTextureMaterial.HideSelection = false;
			this.listViewTextureMaterial.Name = "listViewTextureMaterial";
			this.listViewTextureMaterial.Size = new Size(212, 120);
			this.listViewTextureMaterial.View = View.Details;
			this.tabControlViews.Controls.AddRange(new Control[] {
			this.tabPageFrameView,
			this.tabPageBoneView,
			this.tabPageMeshView,
			this.tabPageMaterialView,
			this.tabPageTextureView});
			this.tabControlViews.Dock = DockStyle.Fill;
			this.tabControlViews.Name = "tabControlViews";
			this.tabControlViews.Size = new Size(416, 440);
			this.tabPageFrameView.Controls.AddRange(new Control[] {
			this.label1,
			this.label2,
			this.label3,
			this.label4,
			this.textBoxFrameTranslateX,
			this.textBoxFrameTranslateY,
			this.textBoxFrameTranslateZ,
			this.label5,
			this.textBoxFrameRotateX,
			this.textBoxFrameRotateY,
			this.textBoxFrameRotateZ,
			this.label6,
			this.textBoxFrameScaleX,
			this.textBoxFrameScaleY,
			this.textBoxFrameScaleZ});
			this.tabPageFrameView.Name = "tabPageFrameView";
			this.tabPageFrameView.Text = "Frame";
			this.label1.AutoSize = true;
			this.label1.Location = new Point(114, 6);
			this.label1.Name = "label1";
			this.label1.Text = "X";
			this.label2.AutoSize = true;
			this.label2.Location = new Point(218, 6);
			this.label2.Name = "label2";
			this.label2.Text = "Y";
			this.label3.AutoSize = true;
			this.label3.Location = new Point(322, 6);
			this.label3.Name = "label3";
			this.label3.Text = "Z";
			this.label4.AutoSize = true;
			this.label4.Location = new Point(6, 25);
			this.label4.Name = "label4";
			this.label4.Text = "Translate";
			this.textBoxFrameTranslateX.Location = new Point(70, 22);
			this.textBoxFrameTranslateX.Name = "textBoxFrameTranslateX";
			this.textBoxFrameTranslateY.Location = new Point(174, 22);
			this.textBoxFrameTranslateY.Name = "textBoxFrameTranslateY";
			this.textBoxFrameTranslateZ.Location = new Point(278, 22);
			this.textBoxFrameTranslateZ.Name = "textBoxFrameTranslateZ";
			this.label5.AutoSize = true;
			this.label5.Location = new Point(6, 51);
			this.label5.Name = "label5";
			this.label5.Text = "Rotate";
			this.textBoxFrameRotateX.Location = new Point(70, 48);
			this.textBoxFrameRotateX.Name = "textBoxFrameRotateX";
			this.textBoxFrameRotateY.Location = new Point(174, 48);
			this.textBoxFrameRotateY.Name = "textBoxFrameRotateY";
			this.textBoxFrameRotateZ.Location = new Point(278, 48);
			this.textBoxFrameRotateZ.Name = "textBoxFrameRotateZ";
			this.label6.AutoSize = true;
			this.label6.Location = new Point(6, 77);
			this.label6.Name = "label6";
			this.label6.Text = "Scale";
			this.textBoxFrameScaleX.Location = new Point(70, 74);
			this.textBoxFrameScaleX.Name = "textBoxFrameScaleX";
			this.textBoxFrameScaleY.Location = new Point(174, 74);
			this.textBoxFrameScaleY.Name = "textBoxFrameScaleY";
			this.textBoxFrameScaleZ.Location = new Point(278, 74);
			this.textBoxFrameScaleZ.Name = "textBoxFrameScaleZ";
			this.tabPageBoneView.Controls.AddRange(new Control[] {
			this.label7,
			this.label8,
			this.label9,
			this.label10,
			this.textBoxBoneTranslateX,
			this.textBoxBoneTranslateY,
			this.textBoxBoneTranslateZ,
			this.label11,
			this.textBoxBoneRotateX,
			this.textBoxBoneRotateY,
			this.textBoxBoneRotateZ,
			this.label12,
			this.textBoxBoneScaleX,
			this.textBoxBoneScaleY,
			this.textBoxBoneScaleZ});
			this.tabPageBoneView.Name = "tabPageBoneView";
			this.tabPageBoneView.Text = "Bone";
			this.label7.AutoSize = true;
			this.label7.Location = new Point(114, 6);
			this.label7.Name = "label7";
			this.label7.Text = "X";
			this.label8.AutoSize = true;
			this.label8.Location = new Point(218, 6);
			this.label8.Name = "label8";
			this.label8.Text = "Y";
			this.label9.AutoSize = true;
			this.label9.Location = new Point(322, 6);
			this.label9.Name = "label9";
			this.label9.Text = "Z";
			this.label10.AutoSize = true;
			this.label10.Location = new Point(6, 25);
			this.label10.Name = "label10";
			this.label10.Text = "Translate";
			this.textBoxBoneTranslateX.Location = new Point(70, 22);
			this.textBoxBoneTranslateX.Name = "textBoxBoneTranslateX";
			this.textBoxBoneTranslateY.Location = new Point(174, 22);
			this.textBoxBoneTranslateY.Name = "textBoxBoneTranslateY";
			this.textBoxBoneTranslateZ.Location = new Point(278, 22);
			this.textBoxBoneTranslateZ.Name = "textBoxBoneTranslateZ";
			this.label11.AutoSize = true;
			this.label11.Location = new Point(6, 51);
			this.label11.Name = "label11";
			this.label11.Text = "Rotate";
			this.textBoxBoneRotateX.Location = new Point(70, 48);
			this.textBoxBoneRotateX.Name = "textBoxBoneRotateX";
			this.textBoxBoneRotateY.Location = new Point(174, 48);
			this.textBoxBoneRotateY.Name = "textBoxBoneRotateY";
			this.textBoxBoneRotateZ.Location = new Point(278, 48);
			this.textBoxBoneRotateZ.Name = "textBoxBoneRotateZ";
			this.label12.AutoSize = true;
			this.label12.Location = new Point(6, 77);
			this.label12.Name = "label12";
			this.label12.Text = "Scale";
			this.textBoxBoneScaleX.Location = new Point(70, 74);
			this.textBoxBoneScaleX.Name = "textBoxBoneScaleX";
			this.textBoxBoneScaleY.Location = new Point(174, 74);
			this.textBoxBoneScaleY.Name = "textBoxBoneScaleY";
			this.textBoxBoneScaleZ.Location = new Point(278, 74);
			this.textBoxBoneScaleZ.Name = "textBoxBoneScaleZ";
			this.tabPageMeshView.Controls.AddRange(new Control[] {
			this.comboBoxMeshObjMaterial,
			this.comboBoxMeshExportFormat});
			this.tabPageMeshView.Name = "tabPageMeshView";
			this.tabPageMeshView.Text = "Mesh";
			this.comboBoxMeshObjMaterial.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxMeshObjMaterial.Location = new Point(6, 6);
			this.comboBoxMeshObjMaterial.Name = "comboBoxMeshObjMaterial";
			this.comboBoxMeshObjMaterial.Size = new Size(200, 21);
			this.comboBoxMeshExportFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxMeshExportFormat.Location = new Point(6, 33);
			this.comboBoxMeshExportFormat.Name = "comboBoxMeshExportFormat";
			this.comboBoxMeshExportFormat.Size = new Size(200, 21);
			this.comboBoxMeshExportFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxMeshExportFormat_SelectedIndexChanged);
			this.tabPageMaterialView.Controls.AddRange(new Control[] {
			this.label13,
			this.label14,
			this.label15,
			this.label16,
			this.label17,
			this.textBoxMatDiffuseR,
			this.textBoxMatDiffuseG,
			this.textBoxMatDiffuseB,
			this.textBoxMatDiffuseA,
			this.label18,
			this.textBoxMatAmbientR,
			this.textBoxMatAmbientG,
			this.textBoxMatAmbientB,
			this.textBoxMatAmbientA,
			this.label19,
			this.textBoxMatSpecularR,
			this.textBoxMatSpecularG,
			this.textBoxMatSpecularB,
			this.textBoxMatSpecularA,
			this.label20,
			this.textBoxMatEmissiveR,
			this.textBoxMatEmissiveG,
			this.textBoxMatEmissiveB,
			this.textBoxMatEmissiveA,
			this.label21,
			this.textBoxMatSpecularPower,
			this.comboBoxMatTex1,
			this.textBoxMatTexHex1,
			this.comboBoxMatTex2,
			this.textBoxMatTexHex2,
			this.comboBoxMatTex3,
			this.textBoxMatTexHex3,
			this.comboBoxMatTex4,
			this.textBoxMatTexHex4,
			this.textBoxMaterialSectionHex});
			this.tabPageMaterialView.Name = "tabPageMaterialView";
			this.tabPageMaterialView.Text = "Material";
			this.label13.AutoSize = true;
			this.label13.Location = new Point(88, 6);
			this.label13.Name = "label13";
			this.label13.Text = "R";
			this.label14.AutoSize = true;
			this.label14.Location = new Point(144, 6);
			this.label14.Name = "label14";
			this.label14.Text = "G";
			this.label15.AutoSize = true;
			this.label15.Location = new Point(200, 6);
			this.label15.Name = "label15";
			this.label15.Text = "B";
			this.label16.AutoSize = true;
			this.label16.Location = new Point(256, 6);
			this.label16.Name = "label16";
			this.label16.Text = "A";
			this.label17.AutoSize = true;
			this.label17.Location = new Point(6, 25);
			this.label17.Name = "label17";
			this.label17.Text = "Diffuse";
			this.textBoxMatDiffuseR.Location = new Point(70, 22);
			this.textBoxMatDiffuseR.Name = "textBoxMatDiffuseR";
			this.textBoxMatDiffuseR.Size = new Size(50, 20);
			this.textBoxMatDiffuseG.Location = new Point(126, 22);
			this.textBoxMatDiffuseG.Name = "textBoxMatDiffuseG";
			this.textBoxMatDiffuseG.Size = new Size(50, 20);
			this.textBoxMatDiffuseB.Location = new Point(182, 22);
			this.textBoxMatDiffuseB.Name = "textBoxMatDiffuseB";
			this.textBoxMatDiffuseB.Size = new Size(50, 20);
			this.textBoxMatDiffuseA.Location = new Point(238, 22);
			this.textBoxMatDiffuseA.Name = "textBoxMatDiffuseA";
			this.textBoxMatDiffuseA.Size = new Size(50, 20);
			this.label18.AutoSize = true;
			this.label18.Location = new Point(6, 51);
			this.label18.Name = "label18";
			this.label18.Text = "Ambient";
			this.textBoxMatAmbientR.Location = new Point(70, 48);
			this.textBoxMatAmbientR.Name = "textBoxMatAmbientR";
			this.textBoxMatAmbientR.Size = new Size(50, 20);
			this.textBoxMatAmbientG.Location = new Point(126, 48);
			this.textBoxMatAmbientG.Name = "textBoxMatAmbientG";
			this.textBoxMatAmbientG.Size = new Size(50, 20);
			this.textBoxMatAmbientB.Location = new Point(182, 48);
			this.textBoxMatAmbientB.Name = "textBoxMatAmbientB";
			this.textBoxMatAmbientB.Size = new Size(50, 20);
			this.textBoxMatAmbientA.Location = new Point(238, 48);
			this.textBoxMatAmbientA.Name = "textBoxMatAmbientA";
			this.textBoxMatAmbientA.Size = new Size(50, 20);
			this.label19.AutoSize = true;
			this.label19.Location = new Point(6, 77);
			this.label19.Name = "label19";
			this.label19.Text = "Specular";
			this.textBoxMatSpecularR.Location = new Point(70, 74);
			this.textBoxMatSpecularR.Name = "textBoxMatSpecularR";
			this.textBoxMatSpecularR.Size = new Size(50, 20);
			this.textBoxMatSpecularG.Location = new Point(126, 74);
			this.textBoxMatSpecularG.Name = "textBoxMatSpecularG";
			this.textBoxMatSpecularG.Size = new Size(50, 20);
			this.textBoxMatSpecularB.Location = new Point(182, 74);
			this.textBoxMatSpecularB.Name = "textBoxMatSpecularB";
			this.textBoxMatSpecularB.Size = new Size(50, 20);
			this.textBoxMatSpecularA.Location = new Point(238, 74);
			this.textBoxMatSpecularA.Name = "textBoxMatSpecularA";
			this.textBoxMatSpecularA.Size = new Size(50, 20);
			this.label20.AutoSize = true;
			this.label20.Location = new Point(6, 103);
			this.label20.Name = "label20";
			this.label20.Text = "Emissive";
			this.textBoxMatEmissiveR.Location = new Point(70, 100);
			this.textBoxMatEmissiveR.Name = "textBoxMatEmissiveR";
			this.textBoxMatEmissiveR.Size = new Size(50, 20);
			this.textBoxMatEmissiveG.Location = new Point(126, 100);
			this.textBoxMatEmissiveG.Name = "textBoxMatEmissiveG";
			this.textBoxMatEmissiveG.Size = new Size(50, 20);
			this.textBoxMatEmissiveB.Location = new Point(182, 100);
			this.textBoxMatEmissiveB.Name = "textBoxMatEmissiveB";
			this.textBoxMatEmissiveB.Size = new Size(50, 20);
			this.textBoxMatEmissiveA.Location = new Point(238, 100);
			this.textBoxMatEmissiveA.Name = "textBoxMatEmissiveA";
			this.textBoxMatEmissiveA.Size = new Size(50, 20);
			this.label21.AutoSize = true;
			this.label21.Location = new Point(6, 129);
			this.label21.Name = "label21";
			this.label21.Text = "Power";
			this.textBoxMatSpecularPower.Location = new Point(70, 126);
			this.textBoxMatSpecularPower.Name = "textBoxMatSpecularPower";
			this.textBoxMatSpecularPower.Size = new Size(50, 20);
			this.comboBoxMatTex1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxMatTex1.Location = new Point(6, 160);
			this.comboBoxMatTex1.Name = "comboBoxMatTex1";
			this.comboBoxMatTex1.Size = new Size(150, 21);
			this.textBoxMatTexHex1.Location = new Point(162, 160);
			this.textBoxMatTexHex1.Name = "textBoxMatTexHex1";
			this.comboBoxMatTex2.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxMatTex2.Location = new Point(6, 187);
			this.comboBoxMatTex2.Name = "comboBoxMatTex2";
			this.comboBoxMatTex2.Size = new Size(150, 21);
			this.textBoxMatTexHex2.Location = new Point(162, 187);
			this.textBoxMatTexHex2.Name = "textBoxMatTexHex2";
			this.comboBoxMatTex3.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxMatTex3.Location = new Point(6, 214);
			this.comboBoxMatTex3.Name = "comboBoxMatTex3";
			this.comboBoxMatTex3.Size = new Size(150, 21);
			this.textBoxMatTexHex3.Location = new Point(162, 214);
			this.textBoxMatTexHex3.Name = "textBoxMatTexHex3";
			this.comboBoxMatTex4.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxMatTex4.Location = new Point(6, 241);
			this.comboBoxMatTex4.Name = "comboBoxMatTex4";
			this.comboBoxMatTex4.Size = new Size(150, 21);
			this.textBoxMatTexHex4.Location = new Point(162, 241);
			this.textBoxMatTexHex4.Name = "textBoxMatTexHex4";
			this.textBoxMaterialSectionHex.Location = new Point(6, 272);
			this.textBoxMaterialSectionHex.Name = "textBoxMaterialSectionHex";
			this.textBoxMaterialSectionHex.Size = new Size(256, 20);
			this.tabPageTextureView.Controls.AddRange(new Control[] {
			this.pictureBoxTexture});
			this.tabPageTextureView.Name = "tabPageTextureView";
			this.tabPageTextureView.Text = "Texture";
			this.pictureBoxTexture.Dock = DockStyle.Fill;
			this.pictureBoxTexture.Name = "pictureBoxTexture";
			this.meshlistHeader.Text = "Mesh";
			this.listViewMeshMaterialHeader.Text = "Materials";
			this.listViewMeshTextureHeader.Text = "Textures";
			this.materiallistHeader.Text = "Material";
			this.listViewMaterialMeshHeader.Text = "Meshes";
			this.listViewMaterialTextureHeader.Text = "Textures";
			this.texturelistHeader.Text = "Texture";
			this.listViewTextureMeshHeader.Text = "Meshes";
			this.listViewTextureMaterialHeader.Text = "Materials";
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "xxView";
			this.Size = new Size(640, 440);
			this.splitContainer1.ResumeLayout(false);
			this.tabControlLists.ResumeLayout(false);
			this.tabPageObject.ResumeLayout(false);
			this.tabPageMesh.ResumeLayout(false);
			this.tabPageMesh.PerformLayout();
			this.tabPageMaterial.ResumeLayout(false);
			this.tabPageMaterial.PerformLayout();
			this.tabPageTexture.ResumeLayout(false);
			this.tabPageTexture.PerformLayout();
			this.tabControlViews.ResumeLayout(false);
			this.tabPageFrameView.ResumeLayout(false);
			this.tabPageFrameView.PerformLayout();
			this.tabPageBoneView.ResumeLayout(false);
			this.tabPageBoneView.PerformLayout();
			this.tabPageMeshView.ResumeLayout(false);
			this.tabPageMaterialView.ResumeLayout(false);
			this.tabPageMaterialView.PerformLayout();
			this.tabPageTextureView.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTexture)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private SplitContainer splitContainer1;
		private TabControl tabControlLists, tabControlViews;
		private TabPage tabPageObject, tabPageMesh, tabPageMaterial, tabPageTexture;
		private TabPage tabPageFrameView, tabPageBoneView, tabPageMeshView, tabPageMaterialView;
		private TabPage tabPageTextureView;
		private TreeView treeViewObjectTree;
		private Button buttonObjectTreeExpand, buttonObjectTreeCollapse;
		private ListView listViewMesh, listViewMeshMaterial, listViewMeshTexture;
		private ListView listViewMaterial, listViewMaterialMesh, listViewMaterialTexture;
		private ListView listViewTexture, listViewTextureMesh, listViewTextureMaterial;
		private CheckBox checkBoxCrossRefMesh, checkBoxCrossRefMaterial;
		private CheckBox checkBoxCrossRefTexture;
		private Label label1, label2, label3, label4, label5, label6, label7, label8, label9;
		private Label label10, label11, label12, label13, label14, label15, label16, label17;
		private Label label18, label19, label20, label21;
		private TextBox textBoxFrameTranslateX, textBoxFrameTranslateY, textBoxFrameTranslateZ;
		private TextBox textBoxFrameRotateX, textBoxFrameRotateY, textBoxFrameRotateZ;
		private TextBox textBoxFrameScaleX, textBoxFrameScaleY, textBoxFrameScaleZ;
		private TextBox textBoxBoneTranslateX, textBoxBoneTranslateY, textBoxBoneTranslateZ;
		private TextBox textBoxBoneRotateX, textBoxBoneRotateY, textBoxBoneRotateZ;
		private TextBox textBoxBoneScaleX, textBoxBoneScaleY, textBoxBoneScaleZ;
		private TextBox textBoxMatDiffuseR, textBoxMatDiffuseG, textBoxMatDiffuseB;
		private TextBox textBoxMatDiffuseA, textBoxMatAmbientR, textBoxMatAmbientG;
		private TextBox textBoxMatAmbientB, textBoxMatAmbientA, textBoxMatSpecularR;
		private TextBox textBoxMatSpecularG, textBoxMatSpecularB, textBoxMatSpecularA;
		private TextBox textBoxMatEmissiveR, textBoxMatEmissiveG, textBoxMatEmissiveB;
		private TextBox textBoxMatEmissiveA, textBoxMatSpecularPower, textBoxMatTexHex1;
		private TextBox textBoxMatTexHex2, textBoxMatTexHex3, textBoxMatTexHex4;
		private TextBox textBoxMaterialSectionHex;
		private ComboBox comboBoxMeshObjMaterial, comboBoxMeshExportFormat, comboBoxMatTex1;
		private ComboBox comboBoxMatTex2, comboBoxMatTex3, comboBoxMatTex4;
		private PictureBox pictureBoxTexture;
		private ColumnHeader meshlistHeader, listViewMeshMaterialHeader;
		private ColumnHeader listViewMeshTextureHeader, materiallistHeader;
		private ColumnHeader listViewMaterialMeshHeader, listViewMaterialTextureHeader;
		private ColumnHeader texturelistHeader, listViewTextureMeshHeader;
		private ColumnHeader listViewTextureMaterialHeader;
	}
}
