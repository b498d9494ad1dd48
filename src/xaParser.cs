using System;
using System.Collections.Generic;
using System.IO;

namespace SB3Utility
{
	/// <summary>
	/// A .xa animation file read from its subfile: an optional animation section (clips and
	/// keyframed nodes), then an optional morph section (keyframes and clips).
	/// </summary>
	public class xaParser
	{
		public xaHeader header = new xaHeader();

		public xaParser(ppSubfile subfile)
		{
			using (BinaryReader reader = subfile.CreateReader())
			{
				xaSection animation = header.SectionAnimation;
				animation.exists = reader.ReadInt32() == 1;
				if (animation.exists)
				{
					AnimationClipList clips = new AnimationClipList();
					animation.AddChild(clips);
					int clipCount = reader.ReadInt32();
					for (int i = 0; i < clipCount; i++)
					{
						AnimationClip clip = new AnimationClip();
						clip.name = reader.ReadString();
						clip.startTime = reader.ReadSingle();
						clip.endTime = reader.ReadSingle();
						clip.nextIdx = reader.ReadInt32();
						clip.speed = reader.ReadSingle();
						clips.AddChild(clip);
					}
					AnimationNodeList nodes = new AnimationNodeList();
					animation.AddChild(nodes);
					int nodeCount = reader.ReadInt32();
					for (int i = 0; i < nodeCount; i++)
					{
						AnimationNode node = new AnimationNode();
						node.name = reader.ReadString();
						int keyCount = reader.ReadInt32();
						for (int j = 0; j < keyCount; j++)
						{
							AnimationKey key = new AnimationKey();
							key.time = reader.ReadSingle();
							key.rotation = reader.ReadSingles(4);
							key.translate = reader.ReadSingles(3);
							key.scale = reader.ReadSingles(3);
							node.keys.Add(key);
						}
						nodes.AddChild(node);
					}
				}

				MorphSection morph = header.SectionMorph;
				morph.exists = reader.ReadInt32() == 1;
				if (morph.exists)
				{
					int keyframeCount = reader.ReadInt32();
					for (int i = 0; i < keyframeCount; i++)
					{
						MorphKeyframe keyframe = new MorphKeyframe();
						keyframe.name = reader.ReadString();
						int count = reader.ReadInt32();
						for (int j = 0; j < count; j++)
						{
							MorphOffset offset = new MorphOffset();
							offset.objectIdx = reader.ReadInt32();
							offset.vertexIdx = reader.ReadInt32();
							offset.offset = reader.ReadSingles(3);
							keyframe.offsets.Add(offset);
						}
						morph.KeyframeList.Add(keyframe);
					}
					int clipCount = reader.ReadInt32();
					for (int i = 0; i < clipCount; i++)
					{
						MorphClip clip = new MorphClip();
						clip.Name = reader.ReadString();
						clip.MeshName = reader.ReadString();
						clip.MorphKeyframeRefList = new MorphKeyframeRefList();
						clip.AddChild(clip.MorphKeyframeRefList);
						int refCount = reader.ReadInt32();
						for (int j = 0; j < refCount; j++)
						{
							MorphKeyframeRef keyframeRef = new MorphKeyframeRef();
							keyframeRef.Name = reader.ReadString();
							clip.MorphKeyframeRefList.AddChild(keyframeRef);
						}
						morph.ClipList.Add(clip);
					}
				}
			}
			subfile.Tag = this;
		}
	}

	public class xaHeader
	{
		/// <summary>children[0] is the AnimationClipList, children[1] the AnimationNodeList.</summary>
		public xaSection SectionAnimation = new xaSection();
		public MorphSection SectionMorph = new MorphSection();
	}

	public class xaSection : ObjInfo
	{
		public bool exists;
	}

	public class AnimationClipList : ObjInfo
	{
	}

	public class AnimationClip : ObjInfo
	{
		public string name;
		public float startTime, endTime;
		/// <summary>The clip to take after this one, as an index in its list.</summary>
		public int nextIdx;
		public float speed;

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>Its children are the AnimationNodes.</summary>
	public class AnimationNodeList : ObjInfo
	{
	}

	/// <summary>The keyframes of one bone, named after the frame it moves.</summary>
	public class AnimationNode : ObjInfo
	{
		public string name;
		public List<AnimationKey> keys = new List<AnimationKey>();
	}

	public class AnimationKey
	{
		public float time;
		/// <summary>A quaternion as w, x, y, z.</summary>
		public float[] rotation;
		public float[] translate, scale;
	}

	public class MorphSection : xaSection
	{
		public List<MorphKeyframe> KeyframeList = new List<MorphKeyframe>();
		public List<MorphClip> ClipList = new List<MorphClip>();
	}

	/// <summary>A morph target: offsets added to vertices of the mesh's objects.</summary>
	public class MorphKeyframe
	{
		public string name;
		public List<MorphOffset> offsets = new List<MorphOffset>();
	}

	public class MorphOffset
	{
		public int objectIdx, vertexIdx;
		public float[] offset;
	}

	/// <summary>A morph clip of the mesh of the frame named MeshName.</summary>
	public class MorphClip : ObjInfo
	{
		public string Name;
		public string MeshName;
		public MorphKeyframeRefList MorphKeyframeRefList;

		public override string ToString()
		{
			return Name;
		}
	}

	public class MorphKeyframeRefList : ObjInfo
	{
		public int Count
		{
			get { return children.Count; }
		}

		public MorphKeyframeRef this[int index]
		{
			get { return (MorphKeyframeRef)children[index]; }
		}
	}

	/// <summary>Names a MorphKeyframe; its parent is the ref list, whose parent is the clip.</summary>
	public class MorphKeyframeRef : ObjInfo
	{
		public string Name;

		public override string ToString()
		{
			return Name;
		}
	}
}
