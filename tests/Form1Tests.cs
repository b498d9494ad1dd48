/*
 * Drives the main window through TestData.StartForm on a generated archive and checks the result
 * through private fields of RendererView, read by reflection: the renderer, the mesh converters,
 * and the animation and morph references. Saved settings are reset when each test starts and again
 * in Dispose, so a value written by one test cannot reach another. Subfiles are opened with
 * OpenSubfile followed by Application.DoEvents, so queued window messages run before any
 * assertion. The helpers call Single(), which throws unless exactly one model is loaded.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mogre;
using SB3Utility.Properties;
using Xunit;

namespace SB3Utility.Tests
{
	/// <summary>The main window, driven as Program starts it.</summary>
	public class Form1Tests : IDisposable
	{
		/// <summary>
		/// Each test sets this. Dispose closes it unless it is null, so a test that closes the
		/// window itself must set it back to null.
		/// </summary>
		Form1 form;

		public Form1Tests()
		{
			Settings.Default.Reset();
		}

		public void Dispose()
		{
			if (form != null)
				form.Close();
			Settings.Default.Reset();
		}

		static object Field(object obj, string name)
		{
			// Only the runtime type's instance fields are searched. A wrong name makes GetField
			// return null, and the GetValue call then throws NullReferenceException.
			return obj.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
		}

		OgreRenderer Renderer
		{
			get { return (OgreRenderer)Field(form.RendererView, "renderer"); }
		}

		IDictionary Converters
		{
			get { return (IDictionary)Field(form.RendererView, "converterXXDic"); }
		}

		Ogre.MeshRef Mesh(string name)
		{
			// Throws if the number of loaded mesh converters is not exactly one, or if the
			// converter has no mesh under that frame name.
			return Converters.Values.Cast<Ogre.MeshConverter>().Single().meshes[name];
		}

		ListViewItem Item(string listName, string text)
		{
			// First throws InvalidOperationException when no item has this text.
			return TestData.Find<ListView>(form, listName).Items.Cast<ListViewItem>().First(item => item.Text == text);
		}

		void Open(string name)
		{
			form.OpenSubfile(Item("listViewSubfiles", name));
			// Processes the messages posted while the subfile opened, so its views exist before
			// the caller looks for them.
			Application.DoEvents();
		}

		/// <summary>Starts with the archive, opens the model, shows the given meshes, then opens the animation.</summary>
		void OpenModelAndAnimation(params string[] meshes)
		{
			form = TestData.StartForm(TestData.Archive());
			Open("model.xx");
			// Selecting a mesh list item shows that mesh. This happens before the animation opens.
			foreach (string mesh in meshes)
				Item("listViewMesh", mesh).Selected = true;
			Open("anim.xa");
		}

		/// <summary>
		/// Runs the message loop for at least the given wall-clock time, with a 5 ms sleep between
		/// passes so window timers can fire. Pump(200) gives roughly 40 passes.
		/// </summary>
		static void Pump(int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
		}

		[Fact]
		public void StartAppliesSavedSettingsAndOpensTheArchive()
		{
			// These settings are set before the window starts, so they only take effect if the
			// window reads them at startup.
			Settings.Default.Renderer_Wireframe = CheckState.Checked;
			Settings.Default.Renderer_DiffuseLight = 0.3m;
			form = TestData.StartForm(TestData.Archive());

			Assert.Equal(PolygonMode.PM_WIREFRAME, Renderer.camera.PolygonMode);
			// The decimal 0.3 setting becomes the float red component of the front light, so the
			// comparison uses 3 decimals.
			Assert.Equal(0.3f, Renderer.lightFront.DiffuseColour.r, 3);
			Assert.Equal(new[] { "model.xx", "anim.xa", "image.bmp" }, TestData.Find<ListView>(form, "listViewSubfiles").Items.Cast<ListViewItem>().Select(item => item.Text));

			// A window disposed before it is shown has no renderer or timer yet.
			new Form1(new string[0]).Dispose();
		}

		[Fact]
		public void UnreadableArchiveIsReportedAndNothingOpened()
		{
			string path = TestData.Archive();
			// The archive file is overwritten with a few bytes that cannot be parsed. The error
			// goes to the log and StartForm does not throw.
			System.IO.File.WriteAllBytes(path, new byte[] { 5, 0, 0, 0, 9 });
			form = TestData.StartForm(path);

			Assert.Empty(TestData.Find<ListView>(form, "listViewSubfiles").Items);
			Assert.Contains("Error: ", TestData.Find<RichTextBox>(form, "richTextBoxLog").Text);
		}

		[Fact]
		public void ShowingAMeshCentresTheViewAndHidingItDetaches()
		{
			form = TestData.StartForm(TestData.Archive());
			Open("model.xx");
			ListViewItem head = Item("listViewMesh", "Head");
			head.Selected = true;

			Assert.True(Mesh("Head").entity.IsAttached);
			// Head's triangle spans (0,5,0)–(1,6,0): centre (0.5,5.5,0), half-diagonal √0.5, times 8.
			Vector3 position = Renderer.camera.Position;
			Assert.Equal(0.5f, position.x, 3);
			Assert.Equal(5.5f, position.y, 3);
			Assert.Equal(8 * (float)Math.Sqrt(0.5), position.z, 3);

			// The MeshRef remains in the converter after deselection; only its entity is detached.
			head.Selected = false;
			Assert.False(Mesh("Head").entity.IsAttached);
		}

		[Fact]
		public void AnimationClipPlaysAndMovesOnToTheNextClip()
		{
			OpenModelAndAnimation("Body");
			ListView clips = TestData.Find<ListView>(form, "listViewAnimationClip");
			// Each clip item holds its AnimationClip in Tag, and the items follow file order.
			Assert.Equal(new[] { "Walk", "Run" }, clips.Items.Cast<ListViewItem>().Select(item => ((AnimationClip)item.Tag).name));

			clips.Items[0].Selected = true;
			// The animation state name comes from the animation converter, combined with the mesh
			// converter's prefix. Selecting the clip enables this state.
			AnimationState state = Mesh("Body").entity.AllAnimationStates.GetAnimationState(((Ogre.AnimationConverter)Field(((IDictionary)Field(form.RendererView, "animationRefDic")).Values.Cast<object>().Single(), "converter")).GetAnimationName(Converters.Values.Cast<Ogre.MeshConverter>().Single().ogreNamespace));
			Assert.True(state.Enabled);
			TestData.Find<Button>(form, "buttonAnimationClipPlayPause").PerformClick();
			Pump(200);
			// After 200 ms at the default speed, playback has moved forward but is still below
			// Run's start time of 10.
			Assert.InRange(state.TimePosition, 0.01f, 9.99f);

			xaView view = form.xaViewDic.Values.Single();
			// At speed 100, playback passes the end of Walk within 100 ms. With load-next-clip on,
			// the selection moves to Run and the time lands in Run's 10–20 range.
			view.numericAnimationClipSpeed.Value = 100;
			view.checkBoxAnimationClipLoadNextClip.Checked = true;
			Pump(100);
			Assert.Equal("Run", clips.SelectedItems[0].Text);
			Assert.InRange(state.TimePosition, 10f, 20f);
			// The keyframe label shows the time truncated to an integer, so 12.7 is shown as "12".
			Assert.Equal(((int)state.TimePosition).ToString(), TestData.Find<Label>(form, "labelAnimationClipKeyframeNum").Text);
		}

		[Fact]
		public void ChoosingAMorphKeyframeSetsItsPoses()
		{
			OpenModelAndAnimation("Head");
			ListViewItem smile = TestData.Find<ListView>(form, "listViewMorphKeyframeRef").Items[0];
			ListViewItem frown = TestData.Find<ListView>(form, "listViewMorphKeyframeRef").Items[1];

			Ogre.MeshRef head = Mesh("Head");
			Ogre.MorphConverter converter = (Ogre.MorphConverter)Field(((IDictionary)Field(form.RendererView, "morphRefDic")).Values.Cast<object>().Single(), "converter");
			MorphKeyframeRef keyframeRef = (MorphKeyframeRef)frown.Tag;
			MorphClip clip = (MorphClip)keyframeRef.parent.parent;
			AnimationState state = converter.GetMorphState(head, Converters.Values.Cast<Ogre.MeshConverter>().Single().ogreNamespace, clip);
			string[] poses = head.meshPtr.GetPoseIterator().Select(pose => pose.Name).ToArray();
			// In Ogre, vertex track 0 is shared geometry and track N is submesh N−1, so track 1
			// belongs to Head's first submesh.
			VertexPoseKeyFrame keyframe = head.meshPtr.GetAnimation(state.AnimationName).GetVertexTrack(1).GetVertexPoseKeyFrame(0);
			// Single throws unless the keyframe references the named pose exactly once.
			Func<string, float> influence = name => keyframe.GetPoseReferenceIterator().Single(poseRef => poses[poseRef.poseIndex] == converter.GetPoseName(clip, name, 0)).influence;
			// The keyframe is fetched once and read after each selection, so a selection must
			// change the influences in place: 1 for the chosen pose and 0 for the others.
			smile.Selected = true;
			Assert.Equal(1f, influence("Smile"));
			frown.Selected = true;
			Assert.Equal(1f, influence("Frown"));
			Assert.Equal(0f, influence("Smile"));
		}

		[Fact]
		public void RendererTogglesReachTheSceneAreSavedAndEnabledReloads()
		{
			form = TestData.StartForm(TestData.Archive());
			Open("model.xx");
			Item("listViewMesh", "Body").Selected = true;
			TestData.Find<CheckBox>(form, "checkBoxShowBoundingBox").CheckState = CheckState.Checked;
			TestData.Find<CheckBox>(form, "checkBoxNormals").CheckState = CheckState.Checked;
			TestData.Find<CheckBox>(form, "checkBoxBones").CheckState = CheckState.Checked;
			TestData.Find<CheckBox>(form, "checkBoxCulling").CheckState = CheckState.Unchecked;
			TestData.Find<NumericUpDown>(form, "numericSpecularLight").Value = 0.65m;

			Assert.True(Renderer.sceneManager.ShowBoundingBoxes);
			Assert.True(Mesh("Body").meshNormals.IsAttached);
			Assert.True(Mesh("Body").meshBones.IsAttached);
			Assert.Equal(CullingMode.CULL_NONE, Renderer.root.RenderSystem.CullingMode);
			Assert.Equal(0.65f, Renderer.lightBack.SpecularColour.g, 3);
			// The culling value is written to the settings as soon as the checkbox changes.
			Assert.Equal(CheckState.Unchecked, Settings.Default.Renderer_Culling);

			CheckBox enabled = TestData.Find<CheckBox>(form, "checkBoxEnabled");
			// Unchecking Enabled drops every mesh converter. Checking it again rebuilds them from
			// the open views and reattaches the selected Body.
			enabled.CheckState = CheckState.Unchecked;
			Assert.Empty(Converters);
			enabled.CheckState = CheckState.Checked;
			Assert.True(Mesh("Body").entity.IsAttached);

			form.Close();
			form = null;
			// The value in memory is overwritten, and Reload reads it back as Unchecked, which
			// shows that closing the window saved the settings.
			Settings.Default.Renderer_Culling = CheckState.Indeterminate;
			Settings.Default.Reload();
			Assert.Equal(CheckState.Unchecked, Settings.Default.Renderer_Culling);
		}

		[Fact]
		public void ClosingTabsUnloadsTheirFiles()
		{
			OpenModelAndAnimation("Body");
			TabControl tabs = TestData.Find<TabControl>(form, "tabControlEditors");
			tabs.SelectedIndex = 0;
			// Tab 0 is the model's tab. Closing it removes its view and its converter, and the
			// animation tab becomes selected.
			form.CloseTab();
			Assert.Empty(form.xxViewDic);
			Assert.Empty(Converters);
			Assert.True(tabs.SelectedTab.Visible);
			// The animation tab is now the only tab left, so this call closes it and drops its
			// animation reference.
			form.CloseTab();
			Assert.Empty(form.xaViewDic);
			Assert.Empty((IDictionary)Field(form.RendererView, "animationRefDic"));
			Assert.Empty(tabs.TabPages);
		}
	}
}
