using System;
using System.Windows.Forms;

namespace SB3Utility
{
	/// <summary>The animation tab of an .xa subfile: its clips, playback and morph keyframes.</summary>
	public partial class xaView : UserControl
	{
		Form1 mainForm;
		public ppSubfile loadedSubfileXA;
		public bool animationPlaying = false;
		bool settingNextClip = false;

		public xaView(Form1 mainForm, ListViewItem item)
		{
			this.mainForm = mainForm;
			loadedSubfileXA = (ppSubfile)item.Tag;
			InitializeComponent();
			this.Dock = DockStyle.Fill;
		}

		/// <summary>Parses the subfile unless it already was, lists its clips and morph keyframes and hands it to the renderer.</summary>
		public void loadXA()
		{
			try
			{
				xaParser xa = loadedSubfileXA.Tag as xaParser;
				if (xa == null)
					xa = new xaParser(loadedSubfileXA);

				if (xa.header.SectionAnimation.exists)
				{
					foreach (AnimationClip clip in xa.header.SectionAnimation.children[0].children)
					{
						ListViewItem item = new ListViewItem(new string[] { clip.name, clip.startTime.ToString(), clip.endTime.ToString(), clip.nextIdx.ToString() });
						item.Tag = clip;
						listViewAnimationClip.Items.Add(item);
					}
				}
				if (xa.header.SectionMorph.exists)
				{
					foreach (MorphClip clip in xa.header.SectionMorph.ClipList)
					{
						for (int i = 0; i < clip.MorphKeyframeRefList.Count; i++)
						{
							ListViewItem item = new ListViewItem(new string[] { clip.Name, clip.MorphKeyframeRefList[i].Name });
							item.Tag = clip.MorphKeyframeRefList[i];
							listViewMorphKeyframeRef.Items.Add(item);
						}
					}
				}
				mainForm.RendererView.loadXA(loadedSubfileXA);
			}
			catch (Exception ex)
			{
				Safety.ReportError(ex);
			}
		}

		/// <summary>Selects the clip the renderer moved on to, without setting it again.</summary>
		public void animationSetNextClip(int idx)
		{
			settingNextClip = true;
			listViewAnimationClip.Items[idx].Selected = true;
			settingNextClip = false;
		}

		public void animationClipSetKeyframeNum(int num)
		{
			labelAnimationClipKeyframeNum.Text = num.ToString();
		}

		private void listViewAnimationClip_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (settingNextClip)
				return;
			AnimationClip clip = listViewAnimationClip.SelectedItems.Count > 0 ? (AnimationClip)listViewAnimationClip.SelectedItems[0].Tag : null;
			mainForm.RendererView.setAnimationClip(loadedSubfileXA, clip);
		}

		private void buttonAnimationClipPlayPause_Click(object sender, EventArgs e)
		{
			animationPlaying = !animationPlaying;
			buttonAnimationClipPlayPause.Text = animationPlaying ? "Pause" : "Play";
		}

		private void listViewMorphKeyframeRef_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listViewMorphKeyframeRef.SelectedItems.Count > 0)
			{
				MorphKeyframeRef keyframeRef = (MorphKeyframeRef)listViewMorphKeyframeRef.SelectedItems[0].Tag;
				// One keyframe per clip: the clip's other keyframes go back to 0 before this one is set to 1.
				foreach (MorphKeyframeRef other in keyframeRef.parent.children)
				{
					if (other != keyframeRef)
						mainForm.RendererView.setMorphClip(loadedSubfileXA, other, 0f);
				}
				mainForm.RendererView.setMorphClip(loadedSubfileXA, keyframeRef, 1f);
			}
		}
	}
}
