/*
 * Shows one parsed xx subfile in a UserControl: a tree of frames, materials and textures, three
 * lists of meshes, materials and textures, and detail tabs for the selected item. loadXX fills
 * every view from an xxParser, either cached in the subfile's Tag or parsed first, and unloadXX
 * empties the views again. Each model object collects in its viewItems list the tree nodes, list
 * items and combo boxes that show it. Selecting list items drives reference-counted
 * cross-reference lists, built by recreateCrossRefs, which show the materials and textures that
 * selected meshes use and the reverse. Selecting meshes also adds them to, or removes them from,
 * the main form's renderer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SB3Utility
{
	public partial class xxView : UserControl
	{
		/// <summary>
		/// Text boxes for a frame's transform: row 0 is translate, row 1 rotate and row 2 scale,
		/// with columns X, Y, Z. Filled in the constructor and read by setFrameView through
		/// setMatrixText.
		/// </summary>
		private TextBox[][] frameMatrixText = new TextBox[3][];
		/// <summary>
		/// Same layout as frameMatrixText, but for the selected bone's translate, rotate and scale.
		/// </summary>
		private TextBox[][] boneMatrixText = new TextBox[3][];
		/// <summary>
		/// Rows 0 to 3 are diffuse, ambient, specular and emissive, with columns R, G, B, A. Row 4
		/// has a single box for the specular power. The jagged shape must match the arrays that
		/// setMaterialView passes to setMatrixText.
		/// </summary>
		private TextBox[][] matMatrixText = new TextBox[5][];

		/// <summary>
		/// One combo per material texture slot. Item 0 is "(none)" and item j+1 is
		/// textureSection[j], which is why setMaterialView adds one to the texture index.
		/// </summary>
		private ComboBox[] matTexNameCombo = new ComboBox[4];
		private TextBox[] matTexHexText = new TextBox[4];

		/// <summary>
		/// Owner form, which provides the shared copy matrix, the loaded image item and the
		/// renderer.
		/// </summary>
		private Form1 mainForm;
		/// <summary>
		/// Refers to the same array object as mainForm.copyMatrix, so both see the same values.
		/// </summary>
		private float[][] copymatrix;
		private TabPage tabPageEditor;
		/// <summary>
		/// The subfile being edited. Its Tag holds the xxParser that every recreate and view method
		/// casts back out.
		/// </summary>
		public ppSubfile loadedSubfileXX;
		/// <summary>
		/// The frame whose mesh is in the mesh view. It is also checked when switching list tabs.
		/// </summary>
		private FrameInfo loadedMeshListSomeParent;
		private MaterialInfo loadedMaterialInfo;
		private TextureInfo loadedTextureInfo;

		/// <summary>
		/// Maps from a selected object to the objects it refers to. Each key is a frame that
		/// carries a mesh, a material or a texture. A list may hold the same object more than once,
		/// once for every reference found.
		/// </summary>
		private SortedDictionary<FrameInfo, List<MaterialInfo>> crossRefMeshMaterials;
		private SortedDictionary<FrameInfo, List<TextureInfo>> crossRefMeshTextures;
		private SortedDictionary<MaterialInfo, List<FrameInfo>> crossRefMaterialMeshes;
		private SortedDictionary<MaterialInfo, List<TextureInfo>> crossRefMaterialTextures;
		private SortedDictionary<TextureInfo, List<FrameInfo>> crossRefTextureMeshes;
		private SortedDictionary<TextureInfo, List<MaterialInfo>> crossRefTextureMaterials;
		/// <summary>
		/// Count per referred object, giving how many references from currently selected items
		/// point at it. The key type is the target of the matching list map: for example,
		/// crossRefMeshMaterialsCount counts materials reached from selected meshes.
		/// </summary>
		private SortedDictionary<MaterialInfo, Count> crossRefMeshMaterialsCount;
		private SortedDictionary<TextureInfo, Count> crossRefMeshTexturesCount;
		private SortedDictionary<FrameInfo, Count> crossRefMaterialMeshesCount;
		private SortedDictionary<TextureInfo, Count> crossRefMaterialTexturesCount;
		private SortedDictionary<FrameInfo, Count> crossRefTextureMeshesCount;
		private SortedDictionary<MaterialInfo, Count> crossRefTextureMaterialsCount;

		public xxView(Form1 mainForm, TabPage tabPageEditor, ListViewItem item)
		{
			this.mainForm = mainForm;
			// Arrays are reference types, so edits made through either field are seen by both.
			copymatrix = mainForm.copyMatrix;

			this.tabPageEditor = tabPageEditor;
			// The list item's Tag carries the ppSubfile this view edits.
			loadedSubfileXX = (ppSubfile)item.Tag;

			InitializeComponent();

			// The designer size becomes the minimum, so the control and its split panels cannot
			// shrink below their laid-out widths.
			this.MinimumSize = this.Size;
			splitContainer1.MinimumSize = splitContainer1.Size;
			splitContainer1.Panel1MinSize = tabControlLists.Size.Width;
			splitContainer1.Panel2MinSize = tabControlViews.Size.Width;

			// The combo positions follow ExportFormatArray, so the saved Mesh_ExportFormat setting
			// is an index into that array.
			comboBoxMeshExportFormat.Items.AddRange(ExportFormatArray);
			Safety.SetComboBoxSelectedIndex(comboBoxMeshExportFormat, Properties.Settings.Default.Mesh_ExportFormat, false);
			// Writes the selected index straight back to the settings. If the stored index could
			// not be selected, whatever index the combo now holds is saved.
			setMeshExportFormatOptions();

			// The frame and bone grids are 3x3. The material grid gets four rows of four plus one
			// row of one, for the specular power.
			for (int i = 0; i < 3; i++)
			{
				frameMatrixText[i] = new TextBox[3];
				boneMatrixText[i] = new TextBox[3];
			}
			for (int i = 0; i < 4; i++)
				matMatrixText[i] = new TextBox[4];
			matMatrixText[4] = new TextBox[1];

			frameMatrixText[0][0] = textBoxFrameTranslateX;
			frameMatrixText[0][1] = textBoxFrameTranslateY;
			frameMatrixText[0][2] = textBoxFrameTranslateZ;
			frameMatrixText[1][0] = textBoxFrameRotateX;
			frameMatrixText[1][1] = textBoxFrameRotateY;
			frameMatrixText[1][2] = textBoxFrameRotateZ;
			frameMatrixText[2][0] = textBoxFrameScaleX;
			frameMatrixText[2][1] = textBoxFrameScaleY;
			frameMatrixText[2][2] = textBoxFrameScaleZ;

			boneMatrixText[0][0] = textBoxBoneTranslateX;
			boneMatrixText[0][1] = textBoxBoneTranslateY;
			boneMatrixText[0][2] = textBoxBoneTranslateZ;
			boneMatrixText[1][0] = textBoxBoneRotateX;
			boneMatrixText[1][1] = textBoxBoneRotateY;
			boneMatrixText[1][2] = textBoxBoneRotateZ;
			boneMatrixText[2][0] = textBoxBoneScaleX;
			boneMatrixText[2][1] = textBoxBoneScaleY;
			boneMatrixText[2][2] = textBoxBoneScaleZ;

			matTexNameCombo[0] = comboBoxMatTex1;
			matTexNameCombo[1] = comboBoxMatTex2;
			matTexNameCombo[2] = comboBoxMatTex3;
			matTexNameCombo[3] = comboBoxMatTex4;
			matTexHexText[0] = textBoxMatTexHex1;
			matTexHexText[1] = textBoxMatTexHex2;
			matTexHexText[2] = textBoxMatTexHex3;
			matTexHexText[3] = textBoxMatTexHex4;
			matMatrixText[0][0] = textBoxMatDiffuseR;
			matMatrixText[0][1] = textBoxMatDiffuseG;
			matMatrixText[0][2] = textBoxMatDiffuseB;
			matMatrixText[0][3] = textBoxMatDiffuseA;
			matMatrixText[1][0] = textBoxMatAmbientR;
			matMatrixText[1][1] = textBoxMatAmbientG;
			matMatrixText[1][2] = textBoxMatAmbientB;
			matMatrixText[1][3] = textBoxMatAmbientA;
			matMatrixText[2][0] = textBoxMatSpecularR;
			matMatrixText[2][1] = textBoxMatSpecularG;
			matMatrixText[2][2] = textBoxMatSpecularB;
			matMatrixText[2][3] = textBoxMatSpecularA;
			matMatrixText[3][0] = textBoxMatEmissiveR;
			matMatrixText[3][1] = textBoxMatEmissiveG;
			matMatrixText[3][2] = textBoxMatEmissiveB;
			matMatrixText[3][3] = textBoxMatEmissiveA;
			matMatrixText[4][0] = textBoxMatSpecularPower;

			// Calling the handlers directly matches the visibility of the cross-reference lists to
			// the checkboxes' initial states, because no CheckedChanged event fires before the
			// user clicks.
			checkBoxCrossRefMesh_CheckedChanged(null, null);
			checkBoxCrossRefMaterial_CheckedChanged(null, null);
			checkBoxCrossRefTexture_CheckedChanged(null, null);

			this.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Descriptions of every MeshExportFormat value, in the order Enum.GetValues returns them
		/// (ascending underlying value). A combo index therefore maps back to the enum value at the
		/// same position.
		/// </summary>
		public static string[] ExportFormatArray
		{
			get
			{
				MeshExportFormat[] itemArray = Enum.GetValues(typeof(MeshExportFormat)) as MeshExportFormat[];
				string[] stringArray = new string[itemArray.Length];
				for (int i = 0; i < stringArray.Length; i++)
					stringArray[i] = itemArray[i].GetDescription();
				return stringArray;
			}
		}

		/// <summary>
		/// Clears the picture box before the model views, releasing the displayed Image.
		/// </summary>
		private void customDispose()
		{
			unloadImage();
			unloadXX();
		}

		/// <summary>
		/// Empties every view of the loaded xx, while BeginUpdate on the tree and all nine list
		/// views holds off redrawing until the matching EndUpdate calls at the end.
		/// </summary>
		public void unloadXX()
		{
			treeViewObjectTree.BeginUpdate();

			listViewMesh.BeginUpdate();
			listViewMeshMaterial.BeginUpdate();
			listViewMeshTexture.BeginUpdate();
			listViewMaterial.BeginUpdate();
			listViewMaterialMesh.BeginUpdate();
			listViewMaterialTexture.BeginUpdate();
			listViewTexture.BeginUpdate();
			listViewTextureMesh.BeginUpdate();
			listViewTextureMaterial.BeginUpdate();

			while (listViewMesh.SelectedItems.Count > 0) listViewMesh.SelectedItems[0].Selected = false;
			while (listViewMaterial.SelectedItems.Count > 0) listViewMaterial.SelectedItems[0].Selected = false;
			while (listViewTexture.SelectedItems.Count > 0) listViewTexture.SelectedItems[0].Selected = false;

			// Each item is deselected one at a time before the lists are cleared. That fires the
			// ItemSelectionChanged handlers, which lower the cross-reference counts and remove
			// meshes from the renderer. It must happen while the cross-reference maps still exist,
			// because those handlers index into them.
			Utility.RemoveViewItems(treeViewObjectTree);

			Utility.RemoveViewItems(listViewMesh);
			Utility.RemoveViewItems(listViewMaterial);
			Utility.RemoveViewItems(listViewTexture);

			Utility.RemoveViewItems(comboBoxMeshObjMaterial);
			for (int i = 0; i < matTexNameCombo.Length; i++)
				Utility.RemoveViewItems(matTexNameCombo[i]);

			// Passing null clears each detail view: empty text boxes, selection index -1 and no
			// image.
			setFrameView(null);
			setMeshView(null);
			setMaterialView(null);
			setBoneView(null);
			setTextureView(null);
			setTextBox(textBoxMaterialSectionHex, string.Empty);

			// Null maps mark "no cross-references built". crossRefsClear checks for this before
			// zeroing counts.
			crossRefMeshMaterials = null;
			crossRefMeshTextures = null;
			crossRefMaterialMeshes = null;
			crossRefMaterialTextures = null;
			crossRefTextureMeshes = null;
			crossRefTextureMaterials = null;

			crossRefMeshMaterialsCount = null;
			crossRefMeshTexturesCount = null;
			crossRefMaterialMeshesCount = null;
			crossRefMaterialTexturesCount = null;
			crossRefTextureMeshesCount = null;
			crossRefTextureMaterialsCount = null;

			treeViewObjectTree.EndUpdate();

			listViewMesh.EndUpdate();
			listViewMeshMaterial.EndUpdate();
			listViewMeshTexture.EndUpdate();
			listViewMaterial.EndUpdate();
			listViewMaterialMesh.EndUpdate();
			listViewMaterialTexture.EndUpdate();
			listViewTexture.EndUpdate();
			listViewTextureMesh.EndUpdate();
			listViewTextureMaterial.EndUpdate();
		}

		public void unloadImage()
		{
			setImageView(null);
		}

		/// <summary>
		/// Fills all views from the subfile's xx data and returns true on success. It returns false
		/// when the data has no frame children or when an exception is reported. With supressInfo
		/// set, the start and finish log lines are skipped, but the error line is still written.
		/// </summary>
		public bool loadXX(bool supressInfo)
		{
			bool result = false;
			try
			{
				xxParser xx = null;
				// A null Tag or an OtherFile Tag means the subfile has not been parsed yet. Any
				// other Tag is taken to be an xxParser that was already built.
				if (loadedSubfileXX.Tag == null || loadedSubfileXX.Tag is OtherFile)
				{
					if (!supressInfo) { Report.ReportLog("Started processing " + loadedSubfileXX.ppParser.ppPath + "\\" + loadedSubfileXX.name + " ..."); Application.DoEvents(); }
					xx = new xxParser(loadedSubfileXX);
				}
				else
				{
					if (!supressInfo) { Report.ReportLog("Started loading cache for " + loadedSubfileXX.ppParser.ppPath + "\\" + loadedSubfileXX.name + " ..."); Application.DoEvents(); }
					xx = (xxParser)loadedSubfileXX.Tag;
				}
				// An object section with no children counts as a failed load. In that case nothing
				// is added to the views.
				if (xx != null && xx.objSection.children.Count > 0)
				{
					// The three roots are inserted at tree positions 0, 1 and 2, so this order
					// puts frames first, then materials, then textures.
					recreateObjectTree(loadedSubfileXX);
					recreateMaterialTree(loadedSubfileXX);
					recreateTextureTree(loadedSubfileXX);

					// One mesh list item per mesh, named after its parent frame and tagged with
					// that FrameInfo rather than the mesh. The cross-reference maps and the
					// selection handlers use the same FrameInfo keys.
					ListViewItem[] newMeshViewItems = new ListViewItem[xx.meshes.Count];
					for (int i = 0; i < xx.meshes.Count; i++)
					{
						MeshListSome mesh = xx.meshes[i];
						FrameInfo frame = (FrameInfo)mesh.parent;
						newMeshViewItems[i] = new ListViewItem(frame.name);
						newMeshViewItems[i].Tag = mesh.parent;
						frame.viewItems.Add(newMeshViewItems[i]);
					}
					listViewMesh.Items.AddRange(newMeshViewItems);
					meshlistHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

					ListViewItem[] newMatViewItems = new ListViewItem[xx.materialSection.Count];
					for (int i = 0; i < xx.materialSection.Count; i++)
					{
						MaterialInfo mat = xx.materialSection[i];
						newMatViewItems[i] = new ListViewItem(mat.name);
						newMatViewItems[i].Tag = mat;
						mat.viewItems.Add(newMatViewItems[i]);
						// The combo box is added to the material's viewItems next to its list
						// item. Materials go into the combo in materialSection order, so a mesh
						// object's materialIdx is also its combo index.
						comboBoxMeshObjMaterial.Items.Add(mat);
						mat.viewItems.Add(comboBoxMeshObjMaterial);
					}
					listViewMaterial.Items.AddRange(newMatViewItems);
					materiallistHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
					setTextBox(textBoxMaterialSectionHex, Utility.BytesToString(xx.materialSection.unknown1));

					// "(none)" must be item 0 in each texture combo before any textures are added.
					// setMaterialView depends on the offset of one.
					for (int i = 0; i < matTexNameCombo.Length; i++)
						matTexNameCombo[i].Items.Add("(none)");

					ListViewItem[] newTexViewItems = new ListViewItem[xx.textureSection.Count];
					for (int i = 0; i < xx.textureSection.Count; i++)
					{
						TextureInfo tex = xx.textureSection[i];
						newTexViewItems[i] = new ListViewItem(tex.name);
						newTexViewItems[i].Tag = tex;
						tex.viewItems.Add(newTexViewItems[i]);
						// Every texture is added to all four slot combos, and each combo is
						// recorded in the texture's viewItems.
						for (int t = 0; t < matTexNameCombo.Length; t++)
						{
							matTexNameCombo[t].Items.Add(tex);
							tex.viewItems.Add(matTexNameCombo[t]);
						}
					}
					listViewTexture.Items.AddRange(newTexViewItems);
					texturelistHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

					// Warnings are not suppressed here, so unknown texture names and bad material
					// indices are logged on every load.
					recreateCrossRefs(false);

					result = true;
					if (!supressInfo)
						Report.ReportLog("Finished processing " + loadedSubfileXX.ppParser.ppPath + "\\" + loadedSubfileXX.name);
				}
				else
					Report.ReportLog("Error processing " + loadedSubfileXX.ppParser.ppPath + "\\" + loadedSubfileXX.name);
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
			return result;
		}

		/// <summary>
		/// Shows the main form's loaded image in the texture view. Returns false, with the picture
		/// cleared, when no image item is loaded.
		/// </summary>
		public bool loadImage()
		{
			bool result = true;
			TextureInfo tex = getTextureFromLoadedImageItem();
			if (tex == null) { Report.ReportLog("Error: couldn't load the image"); result = false; }
			setImageView(tex);
			return result;
		}

		/// <summary>
		/// Builds tree nodes depth-first and records each node in its object's viewItems. Objects
		/// that do not implement IViewItems get no node, and their children are skipped as well.
		/// For such objects, or when an exception is reported, the method returns null.
		/// </summary>
		public static TreeNode makeObjectTree(ObjInfo obj, TreeNode parentNode)
		{
			TreeNode thisTreeNode = null;
			try
			{
				if (obj is IViewItems)
				{
					thisTreeNode = new TreeNode(obj.ToString());
					thisTreeNode.Tag = obj;
					((IViewItems)obj).viewItems.Add(thisTreeNode);
					if (parentNode != null)
						parentNode.Nodes.Add(thisTreeNode);

					foreach (ObjInfo childObj in obj.children)
						makeObjectTree(childObj, thisTreeNode);
				}
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
			return thisTreeNode;
		}

		/// <summary>
		/// Copies the expanded or collapsed state from the old tree onto the rebuilt one. Nodes
		/// match when both are material sections, both are texture sections, or their texts are
		/// equal. Each new child takes its state from the first old child that matches at that
		/// level or below it. The return value tells the caller whether this pair matched.
		/// </summary>
		private bool setNodeExpanded(TreeNode setNode, TreeNode srcNode)
		{
			bool foundMatch = false;
			if ((setNode.Tag is MaterialSection && srcNode.Tag is MaterialSection) ||
				(setNode.Tag is TextureSection && srcNode.Tag is TextureSection) ||
				setNode.Text == srcNode.Text)
			{
				foundMatch = true;
				if (srcNode.IsExpanded)
					setNode.Expand();
				else
					setNode.Collapse();
			}
			foreach (TreeNode setChildNode in setNode.Nodes)
			{
				foreach (TreeNode srcChildNode in srcNode.Nodes)
				{
					if(setNodeExpanded(setChildNode, srcChildNode))
						break;
				}
			}
			return foundMatch;
		}

		/// <summary>
		/// Creates the object tree's frame subtree from the root FrameInfo of the parser in subfile.Tag.
		/// </summary>
		private void recreateObjectTree(ppSubfile subfile)
		{
			try
			{
				treeViewObjectTree.BeginUpdate();

				xxParser xx = (xxParser)subfile.Tag;
				ObjInfo frameRoot = xx.objSection.FrameInfo;
				TreeNode newFrameRootObjTreeNode = makeObjectTree(frameRoot, null);

				// The old root with the same Tag is found, its expansion state is copied to the
				// new root, and only then is it handed to RemoveViewItems. The copy needs the old
				// nodes to still be intact.
				foreach (TreeNode prevObjTreeNode in treeViewObjectTree.Nodes)
				{
					if (prevObjTreeNode.Tag == frameRoot)
					{
						setNodeExpanded(newFrameRootObjTreeNode, prevObjTreeNode);
						Utility.RemoveViewItems(prevObjTreeNode);
						break;
					}
				}
				// Position 0 is for frames. The material and texture trees use positions 1 and 2.
				treeViewObjectTree.Nodes.Insert(0, newFrameRootObjTreeNode);

				treeViewObjectTree.EndUpdate();
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		private void recreateMaterialTree(ppSubfile subfile)
		{
			try
			{
				treeViewObjectTree.BeginUpdate();

				xxParser xx = (xxParser)subfile.Tag;
				ObjInfo matRoot = xx.materialSection;
				TreeNode newMatSectionObjTreeNode = makeObjectTree(matRoot, null);

				foreach (TreeNode prevObjTreeNode in treeViewObjectTree.Nodes)
				{
					if (prevObjTreeNode.Tag == matRoot)
					{
						setNodeExpanded(newMatSectionObjTreeNode, prevObjTreeNode);
						Utility.RemoveViewItems(prevObjTreeNode);
						break;
					}
				}
				treeViewObjectTree.Nodes.Insert(1, newMatSectionObjTreeNode);

				treeViewObjectTree.EndUpdate();
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		private void recreateTextureTree(ppSubfile subfile)
		{
			try
			{
				treeViewObjectTree.BeginUpdate();

				xxParser xx = (xxParser)subfile.Tag;
				ObjInfo texRoot = xx.textureSection;
				TreeNode newTexSectionObjTreeNode = makeObjectTree(texRoot, null);

				foreach (TreeNode prevObjTreeNode in treeViewObjectTree.Nodes)
				{
					if (prevObjTreeNode.Tag == texRoot)
					{
						setNodeExpanded(newTexSectionObjTreeNode, prevObjTreeNode);
						Utility.RemoveViewItems(prevObjTreeNode);
						break;
					}
				}
				treeViewObjectTree.Nodes.Insert(2, newTexSectionObjTreeNode);

				treeViewObjectTree.EndUpdate();
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		/// <summary>
		/// Rebuilds all twelve cross-reference maps from the current parser. It clears the shown
		/// lists and counts first, then reapplies the current list selections through crossRefsSet,
		/// so the panels stay correct after the model changes.
		/// </summary>
		private void recreateCrossRefs(bool supressWarnings)
		{
			crossRefsClear();

			xxParser xx = (xxParser)loadedSubfileXX.Tag;

			crossRefMeshMaterials = new SortedDictionary<FrameInfo, List<MaterialInfo>>(new FrameInfoComparer());
			crossRefMeshTextures = new SortedDictionary<FrameInfo, List<TextureInfo>>(new FrameInfoComparer());
			crossRefMaterialMeshes = new SortedDictionary<MaterialInfo, List<FrameInfo>>(new MaterialInfoComparer());
			crossRefMaterialTextures = new SortedDictionary<MaterialInfo, List<TextureInfo>>(new MaterialInfoComparer());
			crossRefTextureMeshes = new SortedDictionary<TextureInfo, List<FrameInfo>>(new TextureInfoComparer());
			crossRefTextureMaterials = new SortedDictionary<TextureInfo, List<MaterialInfo>>(new TextureInfoComparer());

			crossRefMeshMaterialsCount = new SortedDictionary<MaterialInfo, Count>(new MaterialInfoComparer());
			crossRefMeshTexturesCount = new SortedDictionary<TextureInfo, Count>(new TextureInfoComparer());
			crossRefMaterialMeshesCount = new SortedDictionary<FrameInfo, Count>(new FrameInfoComparer());
			crossRefMaterialTexturesCount = new SortedDictionary<TextureInfo, Count>(new TextureInfoComparer());
			crossRefTextureMeshesCount = new SortedDictionary<FrameInfo, Count>(new FrameInfoComparer());
			crossRefTextureMaterialsCount = new SortedDictionary<MaterialInfo, Count>(new MaterialInfoComparer());

			// Every mesh, material and texture gets an empty list and a zero count up front. The
			// lookups later can then index directly. SortedDictionary.Add throws on a duplicate
			// key, so two meshes must not share one parent frame.
			for (int i = 0; i < xx.meshes.Count; i++)
			{
				MeshListSome mesh = xx.meshes[i];
				crossRefMeshMaterials.Add((FrameInfo)mesh.parent, new List<MaterialInfo>(xx.materialSection.Count));
				crossRefMeshTextures.Add((FrameInfo)mesh.parent, new List<TextureInfo>(xx.textureSection.Count));
				crossRefMaterialMeshesCount.Add((FrameInfo)mesh.parent, new Count(0));
				crossRefTextureMeshesCount.Add((FrameInfo)mesh.parent, new Count(0));
			}
			for (int i = 0; i < xx.materialSection.Count; i++)
			{
				MaterialInfo mat = xx.materialSection[i];
				crossRefMaterialMeshes.Add(mat, new List<FrameInfo>(xx.meshes.Count));
				crossRefMaterialTextures.Add(mat, new List<TextureInfo>(xx.textureSection.Count));
				crossRefMeshMaterialsCount.Add(mat, new Count(0));
				crossRefTextureMaterialsCount.Add(mat, new Count(0));
			}
			for (int i = 0; i < xx.textureSection.Count; i++)
			{
				TextureInfo tex = xx.textureSection[i];
				crossRefTextureMeshes.Add(tex, new List<FrameInfo>(xx.meshes.Count));
				crossRefTextureMaterials.Add(tex, new List<MaterialInfo>(xx.materialSection.Count));
				crossRefMeshTexturesCount.Add(tex, new Count(0));
				crossRefMaterialTexturesCount.Add(tex, new Count(0));
			}

			//link materials to textures and vice versa
			foreach (MaterialInfo mat in xx.materialSection.children)
			{
				for (int i = 0; i < mat.Count; i++)
				{
					MaterialTexture mtex = mat[i];
					string name = mtex.name;
					if (mtex.name != string.Empty)
					{
						bool foundTex = false;
						for (int j = 0; j < xx.textureSection.Count; j++)
						{
							TextureInfo tex = xx.textureSection[j];
							if (name == tex.name)
							{
								crossRefMaterialTextures[mat].Add(tex);
								crossRefTextureMaterials[tex].Add(mat);
								foundTex = true;
								break;
							}
						}
						if (!foundTex)
						{
							mtex.name = string.Empty;
							if (!supressWarnings)
								Report.ReportLog("Warning: Couldn't find texture " + name + " for material " + mat.name + ". Setting it to (none)");
						}
					}
				}
			}

			//link meshes to materials to textures and vice versa
			for (int i = 0; i < xx.meshes.Count; i++)
			{
				FrameInfo frame = (FrameInfo)xx.meshes[i].parent;
				for (int j = 0; j < xx.meshes[i].Count; j++)
				{
					MeshObject mesh = xx.meshes[i][j];
					int matIdx = mesh.materialIdx;
					// A material index is valid only in the range 0 to Count-1. For example, with
					// 5 materials, index 5 or -2 is reset to -1 and logged, while index 4 links to
					// the last material.
					if (matIdx >= 0 && matIdx < xx.materialSection.Count)
					{
						MaterialInfo mat = xx.materialSection[matIdx];
						crossRefMeshMaterials[frame].Add(mat);
						crossRefMaterialMeshes[mat].Add(frame);
						// A mesh is linked to every texture of its material, once for each mesh
						// object that uses that material, so the lists can hold repeats.
						for (int k = 0; k < mat.Count; k++)
						{
							MaterialTexture mtex = mat[k];
							string name = mtex.name;
							if (mtex.name != string.Empty)
							{
								bool foundTex = false;
								for (int l = 0; l < xx.textureSection.Count; l++)
								{
									TextureInfo tex = xx.textureSection[l];
									if (name == tex.name)
									{
										crossRefMeshTextures[frame].Add(tex);
										crossRefTextureMeshes[tex].Add(frame);
										foundTex = true;
										break;
									}
								}
								if (!foundTex)
								{
									mtex.name = string.Empty;
									if (!supressWarnings)
										Report.ReportLog("Warning: Couldn't find texture " + name + " for material " + mat.name + ". Setting it to (none)");
								}
							}
						}
					}
					else
					{
						mesh.materialIdx = -1;
						if (!supressWarnings)
							Report.ReportLog("Warning: Mesh " + frame.name + " Object " + j + " has an invalid material index");
					}
				}
			}

			crossRefsSet();
		}

		/// <summary>
		/// Resizes the main mesh column, and the mesh columns of the material and texture
		/// cross-reference lists when those are shown. It runs after their contents change.
		/// </summary>
		private void adjustMeshListViews()
		{
			try
			{
				meshlistHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				if (checkBoxCrossRefMaterial.Checked)
					listViewMaterialMeshHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				if (checkBoxCrossRefTexture.Checked)
					listViewTextureMeshHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}
		private void adjustMaterialListViews()
		{
			try
			{
				materiallistHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				if (checkBoxCrossRefMesh.Checked) 
					listViewMeshMaterialHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				if (checkBoxCrossRefTexture.Checked)
					listViewTextureMaterialHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		private void adjustTextureListViews()
		{
			try
			{
				texturelistHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				if (checkBoxCrossRefMesh.Checked) 
					listViewMeshTextureHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
				if (checkBoxCrossRefMaterial.Checked)
					listViewMaterialTextureHeader.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		/// <summary>
		/// Picks the detail tab that fits the current list tab and its selection. It changes
		/// nothing when the selection matches none of the cases. Other handlers call it with null
		/// arguments after loading a detail view.
		/// </summary>
		private void tabControlLists_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (tabControlLists.SelectedTab.Equals(tabPageObject) && treeViewObjectTree.SelectedNode != null)
				{
					if (treeViewObjectTree.SelectedNode.Tag is FrameInfo)
						tabControlViews.SelectedTab = tabPageFrameView;
					else if (treeViewObjectTree.SelectedNode.Tag is BoneInfo)
						tabControlViews.SelectedTab = tabPageBoneView;
					else if (treeViewObjectTree.SelectedNode.Tag is MeshListSome)
						tabControlViews.SelectedTab = tabPageMeshView;
					else if (treeViewObjectTree.SelectedNode.Tag is MaterialInfo)
						tabControlViews.SelectedTab = tabPageMaterialView;
					else if (treeViewObjectTree.SelectedNode.Tag is TextureInfo)
						tabControlViews.SelectedTab = tabPageTextureView;
				}
				else if (tabControlLists.SelectedTab.Equals(tabPageMesh) && loadedMeshListSomeParent != null) tabControlViews.SelectedTab = tabPageMeshView;
				else if (tabControlLists.SelectedTab.Equals(tabPageMaterial) && loadedMaterialInfo != null) tabControlViews.SelectedTab = tabPageMaterialView;
				else if (tabControlLists.SelectedTab.Equals(tabPageTexture) && (loadedTextureInfo != null || mainForm.loadedImageItem != null)) 
					tabControlViews.SelectedTab = tabPageTextureView;
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		private void buttonObjectTreeExpand_Click(object sender, EventArgs e)
		{
			try
			{
				// Each pass takes the first root node off, expands it fully, and appends it at the
				// end. After Count passes every root has been expanded once and the original order
				// is back.
				for (int i = 0; i < treeViewObjectTree.Nodes.Count; i++)
				{
					TreeNode rootNode = treeViewObjectTree.Nodes[0];
					treeViewObjectTree.Nodes.RemoveAt(0);
					rootNode.ExpandAll();
					treeViewObjectTree.Nodes.Add(rootNode);
				}
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		private void buttonObjectTreeCollapse_Click(object sender, EventArgs e)
		{
			try
			{
				// Layout is suspended during CollapseAll, and ResumeLayout then lays the tree out
				// once.
				treeViewObjectTree.SuspendLayout();
				treeViewObjectTree.CollapseAll();
				treeViewObjectTree.ResumeLayout();
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		/// <summary>
		/// Loads the xx into the renderer, then adds the meshes of the items already selected, by
		/// frame name.
		/// </summary>
		public void loadRendererMeshes()
		{
			mainForm.RendererView.loadXX(loadedSubfileXX);
			foreach (ListViewItem item in SelectedItems(listViewMesh))
				mainForm.RendererView.AddMesh(loadedSubfileXX, ((FrameInfo)item.Tag).name);
		}

		/// <summary>A texture named after the loaded image subfile, holding its bytes; null when none is loaded.</summary>
		private TextureInfo getTextureFromLoadedImageItem()
		{
			if (mainForm.loadedImageItem == null)
				return null;
			ppSubfile subfile = (ppSubfile)mainForm.loadedImageItem.Tag;
			TextureInfo tex = new TextureInfo();
			tex.name = subfile.name;
			// The image subfile's Tag is cast to OtherFile, and its raw bytes become the texture's
			// imageData.
			tex.imageData = ((OtherFile)subfile.Tag).data;
			return tex;
		}

		private void setMeshExportFormatOptions()
		{
			// Called from the constructor and on every change, so the setting always holds the
			// current combo index.
			Properties.Settings.Default.Mesh_ExportFormat = comboBoxMeshExportFormat.SelectedIndex;
		}

		private void comboBoxMeshExportFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				setMeshExportFormatOptions();
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		private void checkBoxCrossRefMesh_CheckedChanged(object sender, EventArgs e)
		{
			listViewMeshMaterial.Visible = listViewMeshTexture.Visible = checkBoxCrossRefMesh.Checked;
		}

		private void checkBoxCrossRefMaterial_CheckedChanged(object sender, EventArgs e)
		{
			listViewMaterialMesh.Visible = listViewMaterialTexture.Visible = checkBoxCrossRefMaterial.Checked;
		}

		private void checkBoxCrossRefTexture_CheckedChanged(object sender, EventArgs e)
		{
			listViewTextureMesh.Visible = listViewTextureMaterial.Visible = checkBoxCrossRefTexture.Checked;
		}

		/// <summary>
		/// Single place where this view writes text into a text box.
		/// </summary>
		private void setTextBox(TextBox textBox, string text)
		{
			textBox.Text = text;
		}

		/// <summary>Row i of values fills row i of the grid; null values clear it.</summary>
		private void setMatrixText(TextBox[][] grid, float[][] values)
		{
			for (int i = 0; i < grid.Length; i++)
			{
				for (int j = 0; j < grid[i].Length; j++)
					setTextBox(grid[i][j], values == null ? string.Empty : values[i][j].ToString());
			}
		}

		private void setFrameView(FrameInfo frame)
		{
			setMatrixText(frameMatrixText, frame == null ? null : new float[][] { frame.translate, frame.rotate, frame.scale });
		}

		private void setBoneView(BoneInfo bone)
		{
			setMatrixText(boneMatrixText, bone == null ? null : new float[][] { bone.translate, bone.rotate, bone.scale });
		}

		/// <summary>
		/// Records the shown frame and selects the material combo entry for the frame's first mesh
		/// object. Index -1, used for a null frame, clears the selection.
		/// </summary>
		private void setMeshView(FrameInfo frame)
		{
			loadedMeshListSomeParent = frame;
			Safety.SetComboBoxSelectedIndex(comboBoxMeshObjMaterial, frame == null ? -1 : frame.MeshList[0].materialIdx, false);
		}

		private void setMaterialView(MaterialInfo mat)
		{
			loadedMaterialInfo = mat;
			// Specular power is wrapped in a one-element array to match the one-box row 4 of
			// matMatrixText.
			setMatrixText(matMatrixText, mat == null ? null : new float[][] { mat.diffuse, mat.ambient, mat.specular, mat.emissive, new float[] { mat.power } });
			// The code reads mat[0] through mat[3], so a material needs at least four texture
			// entries. For each slot the combo index is 0 ("(none)") unless a texture's name
			// equals the slot's name. For example, a match at textures[2] selects combo item 3.
			for (int i = 0; i < matTexNameCombo.Length; i++)
			{
				int comboIdx = -1;
				if (mat != null)
				{
					TextureSection textures = ((xxParser)loadedSubfileXX.Tag).textureSection;
					comboIdx = 0;
					for (int j = 0; j < textures.Count; j++)
					{
						if (textures[j].name == mat[i].name)
						{
							comboIdx = j + 1;
							break;
						}
					}
				}
				Safety.SetComboBoxSelectedIndex(matTexNameCombo[i], comboIdx, false);
				setTextBox(matTexHexText[i], mat == null ? string.Empty : Utility.BytesToString(mat[i].unknown));
			}
		}

		/// <summary>
		/// Records the texture and shows its image.
		/// </summary>
		private void setTextureView(TextureInfo tex)
		{
			loadedTextureInfo = tex;
			setImageView(tex);
		}

		/// <summary>
		/// The new image is set before the old one is disposed, so the picture box never holds a
		/// disposed image. The MemoryStream stays open because Image.FromStream needs its stream
		/// for the image's whole lifetime.
		/// </summary>
		private void setImageView(TextureInfo tex)
		{
			Image oldImage = pictureBoxTexture.Image;
			pictureBoxTexture.Image = (tex == null) ? null : Image.FromStream(new System.IO.MemoryStream(tex.imageData));
			if (oldImage != null)
				oldImage.Dispose();
		}

		/// <summary>
		/// Empties the six cross-reference lists and zeroes every count, while keeping the maps'
		/// keys. crossRefsSet can then rebuild the lists from zero.
		/// </summary>
		private void crossRefsClear()
		{
			foreach (ListView listView in new ListView[] { listViewMeshMaterial, listViewMeshTexture, listViewMaterialMesh, listViewMaterialTexture, listViewTextureMesh, listViewTextureMaterial })
				Utility.RemoveViewItems(listView);
			// The maps are null until the first recreateCrossRefs.
			if (crossRefMeshMaterialsCount != null)
			{
				foreach (IEnumerable<Count> counts in new IEnumerable<Count>[] {
					crossRefMeshMaterialsCount.Values, crossRefMeshTexturesCount.Values, crossRefMaterialMeshesCount.Values,
					crossRefMaterialTexturesCount.Values, crossRefTextureMeshesCount.Values, crossRefTextureMaterialsCount.Values })
				{
					foreach (Count count in counts)
						count.Value = 0;
				}
			}
		}

		/// <summary>
		/// Replays the current selections as if each item had just been selected. This fills the
		/// cleared cross-reference lists and counts again.
		/// </summary>
		private void crossRefsSet()
		{
			foreach (ListViewItem item in SelectedItems(listViewMesh))
				crossRefMeshSelected((FrameInfo)item.Tag, true);
			foreach (ListViewItem item in SelectedItems(listViewMaterial))
				crossRefMaterialSelected((MaterialInfo)item.Tag, true);
			foreach (ListViewItem item in SelectedItems(listViewTexture))
				crossRefTextureSelected((TextureInfo)item.Tag, true);
		}

		/// <summary>Mono's SelectedItems stays empty until the list has been shown; each item's Selected does not.</summary>
		private static List<ListViewItem> SelectedItems(ListView listView)
		{
			List<ListViewItem> items = new List<ListViewItem>();
			foreach (ListViewItem item in listView.Items)
			{
				if (item.Selected)
					items.Add(item);
			}
			return items;
		}

		/// <summary>
		/// Counts each referred object up or down; its item is added at the first reference and
		/// removed when no selected item refers to it any more.
		/// </summary>
		private static void crossRefUpdate<T>(List<T> refs, SortedDictionary<T, Count> counts, ListView listView, bool selected) where T : class, IViewItems
		{
			// Count.Value++ == 0 is true only on the first reference. For example, two selected
			// meshes using material M take M's count from 0 to 1, adding M's item, then to 2.
			// Deselecting one takes it back to 1, and deselecting the other takes it to 0, which
			// removes the item. Repeated entries in a list are counted on both select and
			// deselect, so they cancel out.
			foreach (T obj in refs)
			{
				Count count = counts[obj];
				if (selected && count.Value++ == 0)
				{
					ListViewItem item = new ListViewItem(obj.ToString());
					item.Tag = obj;
					obj.viewItems.Add(item);
					listView.Items.Add(item);
				}
				else if (!selected && --count.Value == 0)
				{
					foreach (ListViewItem item in listView.Items)
					{
						if (item.Tag == obj)
						{
							obj.viewItems.Remove(item);
							listView.Items.Remove(item);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the mesh panel's material and texture lists for one mesh, then resizes the
		/// material and texture columns.
		/// </summary>
		private void crossRefMeshSelected(FrameInfo frame, bool selected)
		{
			crossRefUpdate(crossRefMeshMaterials[frame], crossRefMeshMaterialsCount, listViewMeshMaterial, selected);
			crossRefUpdate(crossRefMeshTextures[frame], crossRefMeshTexturesCount, listViewMeshTexture, selected);
			adjustMaterialListViews();
			adjustTextureListViews();
		}

		/// <summary>
		/// Updates the material panel's mesh and texture lists for one material, then resizes the
		/// mesh and texture columns.
		/// </summary>
		private void crossRefMaterialSelected(MaterialInfo mat, bool selected)
		{
			crossRefUpdate(crossRefMaterialMeshes[mat], crossRefMaterialMeshesCount, listViewMaterialMesh, selected);
			crossRefUpdate(crossRefMaterialTextures[mat], crossRefMaterialTexturesCount, listViewMaterialTexture, selected);
			adjustMeshListViews();
			adjustTextureListViews();
		}

		/// <summary>
		/// Updates the texture panel's mesh and material lists for one texture, then resizes the
		/// mesh and material columns.
		/// </summary>
		private void crossRefTextureSelected(TextureInfo tex, bool selected)
		{
			crossRefUpdate(crossRefTextureMeshes[tex], crossRefTextureMeshesCount, listViewTextureMesh, selected);
			crossRefUpdate(crossRefTextureMaterials[tex], crossRefTextureMaterialsCount, listViewTextureMaterial, selected);
			adjustMeshListViews();
			adjustMaterialListViews();
		}

		private void treeViewObjectTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				object tag = e.Node.Tag;
				if (tag is FrameInfo)
					setFrameView((FrameInfo)tag);
				else if (tag is BoneInfo)
					setBoneView((BoneInfo)tag);
				else if (tag is MeshListSome)
					setMeshView((FrameInfo)((MeshListSome)tag).parent);
				else if (tag is MaterialInfo)
					setMaterialView((MaterialInfo)tag);
				else if (tag is TextureInfo)
					setTextureView((TextureInfo)tag);
				// Switches to the detail tab that fits the selected node.
				tabControlLists_SelectedIndexChanged(null, null);
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		/// <summary>
		/// Runs for both selection and deselection. The cross-reference counts go up or down with
		/// e.IsSelected, and the mesh is added to or removed from the renderer by its frame name.
		/// </summary>
		private void listViewMesh_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			try
			{
				FrameInfo frame = (FrameInfo)e.Item.Tag;
				// Cross-references are updated before the views on both paths, so the counts stay
				// balanced even when this item is not shown.
				crossRefMeshSelected(frame, e.IsSelected);
				if (e.IsSelected)
				{
					setMeshView(frame);
					tabControlLists_SelectedIndexChanged(null, null);
					mainForm.RendererView.AddMesh(loadedSubfileXX, frame.name);
				}
				else
					mainForm.RendererView.RemoveMesh(loadedSubfileXX, frame.name);
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		private void listViewMaterial_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			try
			{
				MaterialInfo mat = (MaterialInfo)e.Item.Tag;
				// Only a selection loads the material view. A deselection just lowers the
				// cross-reference counts.
				crossRefMaterialSelected(mat, e.IsSelected);
				if (e.IsSelected)
				{
					setMaterialView(mat);
					tabControlLists_SelectedIndexChanged(null, null);
				}
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		private void listViewTexture_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			try
			{
				TextureInfo tex = (TextureInfo)e.Item.Tag;
				// Only a selection loads the texture view and image. A deselection just lowers the
				// cross-reference counts.
				crossRefTextureSelected(tex, e.IsSelected);
				if (e.IsSelected)
				{
					setTextureView(tex);
					tabControlLists_SelectedIndexChanged(null, null);
				}
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}
	}
}
