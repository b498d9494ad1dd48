/*
 * Builds Ogre scene objects from the generated archive. Each test uses its own OgreRenderer and
 * disposes it when the test ends. MeshConverter reads the model subfile with the prefix ".1.",
 * which starts every name it creates. That lets converters with other prefixes share the scene
 * manager without their names clashing. The animation and morph converters work on MeshRefs from
 * an existing MeshConverter, and they are given that converter's prefix when they add to those
 * meshes.
 */
using System.Linq;
using Mogre;
using SB3Utility.Ogre;
using Xunit;

namespace SB3Utility.Tests
{
	public class OgreTests
	{
		static void AssertVector(float x, float y, float z, Vector3 v)
		{
			// Comparisons use 4 decimals because a 90° rotation leaves small float errors, such as
			// a cosine near 1e-8 instead of 0.
			Assert.Equal(x, v.x, 4);
			Assert.Equal(y, v.y, 4);
			Assert.Equal(z, v.z, 4);
		}

		static MeshConverter Converter(OgreRenderer renderer, ppParser pp)
		{
			// Subfiles[0] is model.xx in the archive's order.
			return new MeshConverter(new xxParser(pp.Subfiles[0]), renderer.sceneManager, ".1.");
		}

		static MeshRef Show(MeshConverter converter, string frameName)
		{
			// The converter already holds a MeshRef for each frame that has a mesh. The Ogre mesh
			// is made first, then the entity.
			MeshRef meshRef = converter.meshes[frameName];
			converter.CreateMesh(meshRef);
			converter.CreateEntity(meshRef);
			return meshRef;
		}

		[Fact]
		public void MeshConverterMakesWorldSpaceMeshesMaterialsAndSkeleton()
		{
			using (OgreRenderer renderer = new OgreRenderer())
			{
				MeshConverter converter = Converter(renderer, new ppParser(TestData.Archive()));
				Assert.Equal(new[] { "Body", "Head" }, converter.meshes.Keys.OrderBy(name => name));
				// The skinned flag is already known before the mesh is created.
				Assert.False(converter.meshes["Head"].skinned);
				MeshRef body = Show(converter, "Body");
				MeshRef head = Show(converter, "Head");
				Assert.True(body.skinned);
				Assert.True(body.entity.HasSkeleton);
				Assert.False(head.entity.HasSkeleton);

				// Body is at (1, 2, 3) turned 90° about Y: (1, 0, 0) goes to (1, 2, 2) and the normal Z to X.
				Assert.Equal(2, body.meshPtr.NumSubMeshes);
				SubMesh subMesh = body.meshPtr.GetSubMesh(0);
				AssertVector(1, 2, 2, subMesh.vertexData.positions[1]);
				AssertVector(1, 0, 0, subMesh.vertexData.normals[1]);
				AssertVector(0, 6, 0, head.meshPtr.GetSubMesh(0).vertexData.positions[2]);

				// The material's diffuse and power values become the pass's diffuse colour and
				// shininess.
				MaterialPtr skin = (MaterialPtr)MaterialManager.Singleton.GetByName(subMesh.MaterialName);
				Assert.Equal(0.5f, skin.GetTechnique(0).GetPass(0).Diffuse.g);
				Assert.Equal(20f, skin.GetTechnique(0).GetPass(0).Shininess);
				// Submesh 1 has materialIdx 5 in the reader test, and it gets no material name.
				Assert.Null(body.meshPtr.GetSubMesh(1).MaterialName);

				// A bone per frame, at the frame's world position.
				Assert.Equal(5, body.skeletonPtr.NumBones);
				AssertVector(1, 4, 3, body.skeletonPtr.GetBone(".1.Bone2")._getDerivedPosition());
				Assert.Equal(".1.Body", body.skeletonPtr.GetBone(".1.Bone1").Parent.Name);
				ushort bone1 = body.skeletonPtr.GetBone(".1.Bone1").Handle, bone2 = body.skeletonPtr.GetBone(".1.Bone2").Handle;
				// Bone indices select from the mesh's BoneInfo list {Bone1, Bone2}, and slots
				// holding 255 get no assignment. For example, the reader test's vertex with
				// indices {1,255,255,255} in submesh 1 gets a single assignment, to Bone2.
				Assert.Equal(new[] { bone1, bone2, bone1, bone2, bone1, bone2 }, subMesh.GetBoneAssignmentIterator().Select(vba => vba.boneIndex));
				Assert.Equal(new[] { 0.75f, 0.25f }, subMesh.GetBoneAssignmentIterator().Take(2).Select(vba => vba.weight));
				Assert.Equal(new[] { bone2, bone2, bone2 }, body.meshPtr.GetSubMesh(1).GetBoneAssignmentIterator().Select(vba => vba.boneIndex));

				string[] names = { converter.rootNode.Name, body.meshPtr.Name, body.skeletonPtr.Name, body.entity.Name, subMesh.MaterialName };
				// The converter's prefix begins every name it created, including all bone names.
				Assert.All(names.Concat(body.skeletonPtr.GetBoneIterator().Select(bone => bone.Name)), name => Assert.StartsWith(".1.", name));
			}
		}

		[Fact]
		public void MeshConverterDisposeRemovesWhatWasMade()
		{
			using (OgreRenderer renderer = new OgreRenderer())
			{
				ppParser pp = new ppParser(TestData.Archive());
				MeshConverter converter = Converter(renderer, pp);
				// Everything is attached to the scene first, so Dispose has something to detach.
				renderer.sceneManager.RootSceneNode.AddChild(converter.rootNode);
				MeshRef body = Show(converter, "Body");
				converter.rootNode.AttachObject(body.entity);
				// The test creates this normals object itself and stores it in the MeshRef, and
				// Dispose still removes it.
				body.meshNormals = renderer.sceneManager.CreateManualObject(body.meshPtr.Name + ".normals");
				converter.rootNode.AttachObject(body.meshNormals);

				converter.Dispose();
				Assert.Null(converter.rootNode.Parent);
				Assert.False(body.entity.IsAttached);
				Assert.False(body.meshNormals.IsAttached);

				// The same names can be made again.
				MeshConverter again = Converter(renderer, pp);
				Show(again, "Body");
				renderer.sceneManager.CreateManualObject(body.meshPtr.Name + ".normals");
			}
		}

		[Fact]
		public void AnimationConverterTracksBonesRelativeToBindPose()
		{
			using (OgreRenderer renderer = new OgreRenderer())
			{
				ppParser pp = new ppParser(TestData.Archive());
				MeshConverter converterXX = Converter(renderer, pp);
				MeshRef body = Show(converterXX, "Body");
				xaParser xa = new xaParser(pp.Subfiles[1]);
				// children[1] of the animation section is the node list.
				AnimationConverter converter = new AnimationConverter((AnimationNodeList)xa.header.SectionAnimation.children[1], ".2.");
				// The name depends on both prefixes. A different mesh prefix or a different
				// converter gives a different name, and a null node list still yields a name.
				string name = converter.GetAnimationName(".1.");
				Assert.NotEqual(name, converter.GetAnimationName(".3."));
				Assert.NotEqual(name, new AnimationConverter(null, ".4.").GetAnimationName(".1."));

				converter.AddAnimationsTo(converterXX, body, ".1.");
				Mogre.Animation anim = body.entity.Skeleton.GetAnimation(name);
				// The length comes from the time of the last key.
				Assert.Equal(10f, anim.Length);
				Assert.Equal(10f, body.entity.GetAnimationState(name).Length);
				// NotABone gets no track; Bone1's keys at (0, 1 + t, 0) are offsets from its bind position (0, 1, 0).
				Assert.Equal(1, anim.NumNodeTracks);
				NodeAnimationTrack track = anim.GetNodeTrack(body.skeletonPtr.GetBone(".1.Bone1").Handle);
				Assert.Equal(2, track.NumKeyFrames);
				// The first key is at (0,1,0) and the bind position is (0,1,0), so the offset is
				// zero.
				AssertVector(0, 0, 0, track.GetNodeKeyFrame(0).Translate);
				TransformKeyFrame last = track.GetNodeKeyFrame(1);
				Assert.Equal(10f, last.Time);
				// The key read as (0,11,0) at time 10, minus the bind position (0,1,0), gives
				// (0,10,0). Scale and rotation stay at identity.
				AssertVector(0, 10, 0, last.Translate);
				AssertVector(1, 1, 1, last.Scale);
				Assert.Equal(1f, last.Rotation.w);
			}
		}

		[Fact]
		public void MorphConverterPosesAndAnimationOnlyOnTheClipsFrame()
		{
			using (OgreRenderer renderer = new OgreRenderer())
			{
				ppParser pp = new ppParser(TestData.Archive());
				MeshConverter converterXX = Converter(renderer, pp);
				MeshRef head = Show(converterXX, "Head"), body = Show(converterXX, "Body");
				MorphSection morphSection = new xaParser(pp.Subfiles[1]).header.SectionMorph;
				MorphClip face = morphSection.ClipList[0];
				MorphConverter converter = new MorphConverter(morphSection, ".3.");
				// The dictionary is keyed by the mesh names given by the clips, so only Head has
				// an entry.
				Assert.Equal(new[] { "Head" }, converter.meshClipDic.Keys);

				converter.AddMorphsTo(body, ".1.");
				converter.AddMorphsTo(head, ".1.");
				// Body has no clip, so AddMorphsTo adds nothing to it and GetMorphState returns
				// null for it.
				Assert.Empty(body.meshPtr.GetPoseIterator());
				Assert.Null(converter.GetMorphState(body, ".1.", face));

				// Face refers to Smile, Frown and Smile: one pose per distinct name for the one submesh.
				Pose[] poses = head.meshPtr.GetPoseIterator().ToArray();
				Assert.Equal(new[] { converter.GetPoseName(face, "Smile", 0), converter.GetPoseName(face, "Frown", 0) }, poses.Select(pose => pose.Name));
				// A pose target of 1 means submesh 0, following Ogre's rule that index 0 is shared
				// geometry.
				Assert.Equal(1, poses[0].Target);
				AssertVector(0, 0.5f, 0, poses[0].GetVertexOffsets()[1]);

				AnimationState state = converter.GetMorphState(head, ".1.", face);
				Assert.StartsWith(".3.", state.AnimationName);
				VertexPoseKeyFrame keyframe = head.meshPtr.GetAnimation(state.AnimationName).GetVertexTrack(1).GetVertexPoseKeyFrame(0);
				// The clip's keyframe references every pose at influence 0. Choosing a keyframe
				// later only changes these influences.
				Assert.Equal(new ushort[] { 0, 1 }, keyframe.GetPoseReferenceIterator().Select(poseRef => poseRef.poseIndex));
				Assert.All(keyframe.GetPoseReferenceIterator(), poseRef => Assert.Equal(0f, poseRef.influence));
			}
		}
	}
}
