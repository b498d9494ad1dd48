using System;
using Mogre;

namespace SB3Utility.Ogre
{
	/// <summary>Turns an xa's animation nodes into one skeletal animation per mesh that gets them.</summary>
	public class AnimationConverter
	{
		public string ogreNamespace;
		AnimationNodeList nodeList;

		public AnimationConverter(AnimationNodeList nodeList, string ogreNamespace)
		{
			this.nodeList = nodeList;
			this.ogreNamespace = ogreNamespace;
		}

		public string GetAnimationName(string xxNamespace)
		{
			return ogreNamespace + xxNamespace + "animation";
		}

		/// <summary>
		/// Adds the animation to the entity's skeleton, with a track per node that names a bone. Ogre
		/// applies a key on top of the bone's bind pose, so each key is the node's transform relative to it.
		/// </summary>
		public void AddAnimationsTo(MeshConverter converterXX, MeshRef meshRef, string xxNamespace)
		{
			string name = GetAnimationName(xxNamespace);
			float length = 0;
			foreach (AnimationNode node in nodeList.children)
			{
				if (node.keys.Count > 0)
					length = Math.Max(length, node.keys[node.keys.Count - 1].time);
			}

			Mogre.Animation anim = meshRef.entity.Skeleton.CreateAnimation(name, length);
			foreach (AnimationNode node in nodeList.children)
			{
				string boneName = converterXX.ogreNamespace + node.name;
				if (!meshRef.skeletonPtr.HasBone(boneName))
					continue;
				Bone bone = meshRef.skeletonPtr.GetBone(boneName);
				NodeAnimationTrack track = anim.CreateNodeTrack(bone.Handle, bone);
				Quaternion inverse = bone.Orientation.Inverse();
				foreach (AnimationKey key in node.keys)
				{
					TransformKeyFrame keyframe = track.CreateNodeKeyFrame(key.time);
					keyframe.Translate = new Vector3(key.translate) - bone.Position;
					keyframe.Rotation = inverse * new Quaternion(key.rotation[0], key.rotation[1], key.rotation[2], key.rotation[3]);
					keyframe.Scale = new Vector3(key.scale) / bone.Scale;
				}
			}
			meshRef.entity.AllAnimationStates.CreateAnimationState(name, 0, length);
		}

		public void Dispose()
		{
			nodeList = null;
		}
	}
}
