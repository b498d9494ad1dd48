/*
 * Parses the archive generated by TestData and checks the subfile list and the model and animation
 * trees against the values TestData writes. Each parser puts itself in its subfile's Tag, but only
 * when parsing succeeds. Truncated data throws a stream exception, and the Tag stays null.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SB3Utility.Tests
{
	public class ReaderTests
	{
		static ppSubfile Subfile(string name)
		{
			// The archive is parsed again on each call. First throws if no subfile has the name.
			return new ppParser(TestData.Archive()).Subfiles.First(subfile => subfile.name == name);
		}

		[Fact]
		public void ArchiveListsItsSubfiles()
		{
			ppParser pp = new ppParser(TestData.Archive());
			Assert.Equal(new[] { "model.xx", "anim.xa", "image.bmp" }, pp.Subfiles.Select(subfile => subfile.name));
			// Each subfile holds a reference back to the parser that listed it.
			Assert.Same(pp, pp.Subfiles[0].ppParser);
		}

		[Fact]
		public void ModelReadsTreeMeshesMaterialsAndTextures()
		{
			ppSubfile subfile = Subfile("model.xx");
			xxParser xx = new xxParser(subfile);
			Assert.Same(xx, subfile.Tag);

			FrameInfo root = xx.objSection.FrameInfo;
			Assert.Equal("Scene", root.name);
			// Only frames that carry geometry have a MeshList.
			Assert.Null(root.MeshList);
			FrameInfo body = (FrameInfo)root.children[0];
			Assert.Equal(new float[] { 1, 2, 3 }, body.translate);
			Assert.Equal(90f, body.rotate[1]);
			Assert.Equal("Bone1", ((FrameInfo)body.children[1]).name);

			// Meshes are listed in tree order, and each one's parent is its frame.
			Assert.Equal(new[] { "Body", "Head" }, xx.meshes.Select(mesh => ((FrameInfo)mesh.parent).name));
			MeshListSome bodyMesh = body.MeshList;
			Assert.Equal(2, bodyMesh.Count);
			Assert.Equal(new[] { "Bone1", "Bone2" }, bodyMesh.children.OfType<BoneInfo>().Select(bone => bone.name));
			MeshObject obj = bodyMesh[1];
			Assert.Equal(5, obj.materialIdx);
			Assert.Equal(3, obj.VertexList.Count);
			VertexInfo vertex = (VertexInfo)obj.VertexList.children[1];
			Assert.Equal(new float[] { 1, 0, 0 }, vertex.position);
			Assert.Equal(new float[] { 0, 0, 1 }, vertex.normal);
			// The Ogre tests show this vertex gets one bone assignment, to Bone2, which is index 1
			// in the BoneInfo list. The 255 slots are skipped.
			Assert.Equal(new byte[] { 1, 255, 255, 255 }, vertex.boneIndices);
			Assert.Equal(new ushort[] { 0, 1, 2 }, obj.faces);

			// Unknown bytes are kept raw as they were read.
			Assert.Equal(new byte[] { 1, 2, 171 }, xx.materialSection.unknown1);
			MaterialInfo hair = xx.materialSection[1];
			Assert.Equal("Hair", hair.name);
			Assert.Equal(new float[] { 1, 0.5f, 0.25f, 1 }, hair.diffuse);
			Assert.Equal(20f, hair.power);
			Assert.Equal(4, hair.Count);
			Assert.Equal("hair.png", hair[1].name);
			Assert.Equal(new byte[] { 7, 8 }, hair[1].unknown);
			Assert.Equal(new[] { "skin.bmp", "hair.png" }, xx.textureSection.children.Select(tex => ((TextureInfo)tex).name));
			Assert.Equal((byte)'B', xx.textureSection[0].imageData[0]);
		}

		[Fact]
		public void AnimationReadsClipsNodesAndMorphs()
		{
			ppSubfile subfile = Subfile("anim.xa");
			xaParser xa = new xaParser(subfile);
			Assert.Same(xa, subfile.Tag);

			xaSection animation = xa.header.SectionAnimation;
			Assert.True(animation.exists);
			// children[0] of the animation section is the clip list and children[1] is the node
			// list, and each clip's parent points back to its list.
			AnimationClip run = (AnimationClip)animation.children[0].children[1];
			Assert.Equal("Run", run.name);
			Assert.Equal(10f, run.startTime);
			Assert.Equal(20f, run.endTime);
			Assert.Same(animation.children[0], run.parent);
			AnimationNode node = (AnimationNode)((AnimationNodeList)animation.children[1]).children[0];
			Assert.Equal("Bone1", node.name);
			// The Ogre tests turn this key into (0,10,0), relative to the bind position.
			Assert.Equal(new float[] { 0, 11, 0 }, node.keys[1].translate);

			MorphSection morph = xa.header.SectionMorph;
			Assert.True(morph.exists);
			Assert.Equal(new[] { "Smile", "Frown" }, morph.KeyframeList.Select(keyframe => keyframe.name));
			Assert.Equal(new float[] { 0, 0.5f, 0 }, morph.KeyframeList[1].offsets[0].offset);
			MorphClip clip = morph.ClipList[0];
			Assert.Equal("Face", clip.Name);
			Assert.Equal("Head", clip.MeshName);
			Assert.Equal(3, clip.MorphKeyframeRefList.Count);
			// A keyframe reference's parent is the reference list, and that list's parent is the
			// clip.
			Assert.Same(clip, clip.MorphKeyframeRefList[2].parent.parent);
		}

		[Fact]
		public void TruncatedFilesThrow()
		{
			byte[] xx = TestData.Xx();
			// The archive is built around a model with its last 3 bytes removed. The archive still
			// opens, but the model parser runs out of data.
			ppSubfile subfile = new ppParser(TestData.Archive(xx.Take(xx.Length - 3).ToArray())).Subfiles[0];
			Assert.Throws<EndOfStreamException>(() => new xxParser(subfile));
			Assert.Null(subfile.Tag);

			string path = TestData.Archive();
			File.WriteAllBytes(path, File.ReadAllBytes(path).Take(40).ToArray());
			// ThrowsAny also accepts EndOfStreamException, since it derives from IOException.
			Assert.ThrowsAny<IOException>(() => new ppParser(path));
		}
	}
}
