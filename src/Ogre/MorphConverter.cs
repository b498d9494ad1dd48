/*
 * Groups an xa's morph clips by the mesh name they target, then, for a MeshRef whose frame name
 * matches, builds Ogre poses from keyframe offsets and one pose animation per clip on the mesh,
 * with an enabled state on its entity. AddMorphsTo needs the MeshRef's meshPtr and entity already
 * made. Offsets are transformed like normals, so they line up with the world-space vertices
 * MeshConverter bakes.
 */
using System.Collections.Generic;
using Mogre;

namespace SB3Utility.Ogre
{
	/// <summary>Turns an xa's morph clips into poses and pose animations on the meshes of the frames they name.</summary>
	public class MorphConverter
	{
		public string ogreNamespace;
		/// <summary>
		/// Key is the clip's MeshName, matched against frame names; each list keeps ClipList order.
		/// </summary>
		public Dictionary<string, List<MorphClip>> meshClipDic = new Dictionary<string, List<MorphClip>>();
		MorphSection morphSection;

		public MorphConverter(MorphSection morphSection, string ogreNamespace)
		{
			this.morphSection = morphSection;
			this.ogreNamespace = ogreNamespace;
			foreach (MorphClip clip in morphSection.ClipList)
			{
				List<MorphClip> clips;
				if (!meshClipDic.TryGetValue(clip.MeshName, out clips))
				{
					clips = new List<MorphClip>();
					meshClipDic.Add(clip.MeshName, clips);
				}
				clips.Add(clip);
			}
		}

		public string GetPoseName(MorphClip clip, string keyframeName, int submeshIndex)
		{
			// Namespace "x", clip "smile", keyframe "k1", submesh 0 give "xsmile.k1.0".
			return ogreNamespace + clip.Name + "." + keyframeName + "." + submeshIndex;
		}

		string GetAnimationName(MorphClip clip, string xxNamespace)
		{
			return ogreNamespace + xxNamespace + clip.Name;
		}

		/// <summary>
		/// For each clip of the mesh's frame: a pose per distinct keyframe name per submesh (target =
		/// submesh index + 1), and an enabled animation with one pose track per submesh whose only
		/// keyframe refers to those poses at influence 0.
		/// </summary>
		public void AddMorphsTo(MeshRef meshRef, string xxNamespace)
		{
			List<MorphClip> clips;
			// A frame no clip names gets nothing.
			if (!meshClipDic.TryGetValue(meshRef.frame.name, out clips))
				return;
			MeshPtr mesh = meshRef.meshPtr;
			Vector3 origin = meshRef.transform * Vector3.ZERO;
			foreach (MorphClip clip in clips)
			{
				string name = GetAnimationName(clip, xxNamespace);
				Mogre.Animation anim = mesh.CreateAnimation(name, 0);
				for (int i = 0; i < meshRef.frame.MeshList.Count; i++)
				{
					// In Ogre, vertex track handle 0 is shared geometry and submesh i is i + 1.
					VertexPoseKeyFrame keyframe = anim.CreateVertexTrack((ushort)(i + 1), VertexAnimationType.VAT_POSE).CreateVertexPoseKeyFrame(0);
					List<string> keyframeNames = new List<string>();
					for (int j = 0; j < clip.MorphKeyframeRefList.Count; j++)
					{
						string keyframeName = clip.MorphKeyframeRefList[j].Name;
						// A keyframe named twice in one clip makes one pose per submesh.
						if (keyframeNames.Contains(keyframeName))
							continue;
						keyframeNames.Add(keyframeName);
						Pose pose = mesh.CreatePose((ushort)(i + 1), GetPoseName(clip, keyframeName, i));
						// With no keyframe of that name, the pose is created empty.
						MorphKeyframe morphKeyframe = morphSection.KeyframeList.Find(k => k.name == keyframeName);
						if (morphKeyframe != null)
						{
							foreach (MorphOffset offset in morphKeyframe.offsets)
							{
								// Only offsets for this submesh go into its pose.
								if (offset.objectIdx == i)
									pose.AddVertex((uint)offset.vertexIdx, meshRef.transform * new Vector3(offset.offset) - origin);
							}
						}
						// The pose just created is last in the mesh's list, so PoseCount - 1 is
						// its index; influence 0 leaves it without effect until changed.
						keyframe.AddPoseReference((ushort)(mesh.PoseCount - 1), 0);
					}
				}
				// Zero-length state, enabled so later influence changes show.
				meshRef.entity.AllAnimationStates.CreateAnimationState(name, 0, 0).Enabled = true;
			}
		}

		public AnimationState GetMorphState(MeshRef meshRef, string xxNamespace, MorphClip clip)
		{
			string name = GetAnimationName(clip, xxNamespace);
			AnimationStateSet states = meshRef.entity.AllAnimationStates;
			// Null when AddMorphsTo made no state of that name.
			return states.HasAnimationState(name) ? states.GetAnimationState(name) : null;
		}

		public void Dispose()
		{
			meshClipDic.Clear();
			morphSection = null;
		}
	}
}
