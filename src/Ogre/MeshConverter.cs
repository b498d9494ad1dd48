/*
 * Builds the Ogre resources for one xx file. The constructor walks the frame tree, composing each
 * frame's local transform with its parent's, records a MeshRef for each frame that has a mesh
 * list, and creates one material per material-section entry. CreateMesh then bakes vertices into
 * world space and, for a skinned mesh, builds its own skeleton of the whole frame tree;
 * CreateEntity reads meshPtr, so it must follow CreateMesh. Dispose removes what was created,
 * skipping anything still null.
 */
using System;
using System.Collections.Generic;
using Mogre;

namespace SB3Utility.Ogre
{
	/// <summary>An xx mesh and what was made for it; transform is its frame's world matrix.</summary>
	public class MeshRef
	{
		public FrameInfo frame;
		public Matrix4 transform;
		/// <summary>
		/// Set when any child of the frame's mesh list is a BoneInfo.
		/// </summary>
		public bool skinned;
		/// <summary>
		/// Null until CreateMesh sets meshPtr and, when skinned, skeletonPtr; CreateEntity sets
		/// entity.
		/// </summary>
		public MeshPtr meshPtr;
		public SkeletonPtr skeletonPtr;
		public Entity entity;
		/// <summary>
		/// Dispose destroys these line objects when they are set.
		/// </summary>
		public ManualObject meshNormals, meshBones;

		public MeshRef(FrameInfo frame, Matrix4 transform, bool skinned)
		{
			this.frame = frame;
			this.transform = transform;
			this.skinned = skinned;
		}
	}

	/// <summary>
	/// Makes Ogre meshes, skeletons, materials and entities of one xx file, named with ogreNamespace.
	/// Vertices are in world space; a skeleton has a bone per frame named ogreNamespace + frame name.
	/// </summary>
	public class MeshConverter
	{
		public string ogreNamespace;
		public SceneNode rootNode;
		/// <summary>
		/// Keyed by frame name; Add throws if two frames with meshes share a name.
		/// </summary>
		public Dictionary<string, MeshRef> meshes = new Dictionary<string, MeshRef>();
		xxParser xxFile;
		SceneManager sceneManager;
		/// <summary>
		/// Kept in material-section order, so a submesh's materialIdx indexes it directly.
		/// </summary>
		List<string> materialNames = new List<string>();

		public MeshConverter(xxParser xxFile, SceneManager sceneManager, string ogreNamespace)
		{
			this.xxFile = xxFile;
			this.sceneManager = sceneManager;
			this.ogreNamespace = ogreNamespace;
			// Created detached here; Dispose destroys it.
			rootNode = sceneManager.CreateSceneNode(ogreNamespace + "root");
			// A file without a root frame gets no MeshRefs but still gets its materials.
			if (xxFile.objSection.FrameInfo != null)
				AddMeshRefs(xxFile.objSection.FrameInfo, Matrix4.IDENTITY);
			for (int i = 0; i < xxFile.materialSection.Count; i++)
			{
				MaterialInfo mat = xxFile.materialSection[i];
				// The index keeps two materials of the same name apart: namespace "m1/", index 3,
				// name "skin" gives "m1/3.skin".
				MaterialPtr matPtr = MaterialManager.Singleton.Create(ogreNamespace + i + "." + mat.name);
				Pass pass = matPtr.GetTechnique(0).GetPass(0);
				pass.Diffuse = Colour(mat.diffuse);
				pass.Ambient = Colour(mat.ambient);
				pass.Specular = Colour(mat.specular);
				pass.SelfIllumination = Colour(mat.emissive);
				pass.Shininess = mat.power;
				materialNames.Add(matPtr.Name);
			}
		}

		static ColourValue Colour(float[] c)
		{
			// Reads four components in red, green, blue, alpha order.
			return new ColourValue(c[0], c[1], c[2], c[3]);
		}

		/// <summary>Rotation by degrees about X, then Y, then Z.</summary>
		static Quaternion Rotation(float[] degrees)
		{
			// Degrees become radians, so 90 gives π/2.
			Func<int, Vector3, Quaternion> q = (i, axis) => new Quaternion((float)(degrees[i] * Math.PI / 180), axis);
			return q(2, Vector3.UNIT_Z) * q(1, Vector3.UNIT_Y) * q(0, Vector3.UNIT_X);
		}

		void AddMeshRefs(FrameInfo frame, Matrix4 parentTransform)
		{
			Matrix4 local = new Matrix4();
			// MakeTransform scales first, then rotates, then translates.
			local.MakeTransform(new Vector3(frame.translate), new Vector3(frame.scale), Rotation(frame.rotate));
			// Parent times local, so a child's point goes through its own transform first: parent
			// translate (0,1,0) and child translate (2,0,0), unrotated and unscaled, put the
			// child's origin at (2,1,0).
			Matrix4 transform = parentTransform * local;
			if (frame.MeshList != null)
				meshes.Add(frame.name, new MeshRef(frame, transform, frame.MeshList.children.Exists(child => child is BoneInfo)));
			foreach (ObjInfo child in frame.children)
			{
				// Only frame children recurse; other object children are skipped.
				if (child is FrameInfo)
					AddMeshRefs((FrameInfo)child, transform);
			}
		}

		void AddBones(SkeletonPtr skeleton, FrameInfo frame, Bone parent)
		{
			// Named like AnimationConverter's lookup, namespace plus frame name, so animation
			// tracks find these bones.
			Bone bone = skeleton.CreateBone(ogreNamespace + frame.name);
			// The bone holds the frame's local values; AddChild makes Ogre compose them with the
			// parent's.
			bone.Position = new Vector3(frame.translate);
			bone.Orientation = Rotation(frame.rotate);
			bone.Scale = new Vector3(frame.scale);
			if (parent != null)
				parent.AddChild(bone);
			foreach (ObjInfo child in frame.children)
			{
				if (child is FrameInfo)
					AddBones(skeleton, (FrameInfo)child, bone);
			}
		}

		public void CreateMesh(MeshRef meshRef)
		{
			MeshListSome meshList = meshRef.frame.MeshList;
			string name = ogreNamespace + meshRef.frame.name;
			meshRef.meshPtr = MeshManager.Singleton.CreateManual(name);
			List<BoneInfo> boneInfos = new List<BoneInfo>();
			if (meshRef.skinned)
			{
				meshRef.skeletonPtr = SkeletonManager.Singleton.Create(name);
				// Starts at the root frame, so every frame becomes a bone, not only those under
				// this mesh.
				AddBones(meshRef.skeletonPtr, xxFile.objSection.FrameInfo, null);
				meshRef.meshPtr.SkeletonName = name;
				foreach (ObjInfo child in meshList.children)
				{
					// Kept in mesh-list order, which is what a vertex's boneIndices index.
					if (child is BoneInfo)
						boneInfos.Add((BoneInfo)child);
				}
			}

			// World position of the frame origin, subtracted from transformed normals to cancel
			// translation: translating by (5,0,0) maps normal (0,1,0) to (5,1,0), minus origin
			// gives (0,1,0).
			Vector3 origin = meshRef.transform * Vector3.ZERO;
			for (int i = 0; i < meshList.Count; i++)
			{
				MeshObject obj = meshList[i];
				SubMesh subMesh = meshRef.meshPtr.CreateSubMesh();
				// An out-of-range index leaves the submesh without a material name.
				if (obj.materialIdx >= 0 && obj.materialIdx < materialNames.Count)
					subMesh.SetMaterialName(materialNames[obj.materialIdx]);
				int count = obj.VertexList.Count;
				subMesh.vertexData.positions = new Vector3[count];
				subMesh.vertexData.normals = new Vector3[count];
				for (int j = 0; j < count; j++)
				{
					VertexInfo vertex = (VertexInfo)obj.VertexList.children[j];
					subMesh.vertexData.positions[j] = meshRef.transform * new Vector3(vertex.position);
					subMesh.vertexData.normals[j] = (meshRef.transform * new Vector3(vertex.normal) - origin).NormalisedCopy;
					// Unskinned meshes stop after position and normal.
					if (!meshRef.skinned)
						continue;
					for (int k = 0; k < vertex.boneIndices.Length; k++)
					{
						// A slot of 255 holds no bone; any other value indexes boneInfos, with its
						// weight in the same slot.
						if (vertex.boneIndices[k] != 255)
						{
							// The BoneInfo's name is looked up among bones made from frame names.
							Bone bone = meshRef.skeletonPtr.GetBone(ogreNamespace + boneInfos[vertex.boneIndices[k]].name);
							subMesh.AddBoneAssignment(new VertexBoneAssignment { vertexIndex = (uint)j, boneIndex = bone.Handle, weight = vertex.weights[k] });
						}
					}
				}
			}
		}

		public void CreateEntity(MeshRef meshRef)
		{
			// The entity takes the mesh's name.
			meshRef.entity = sceneManager.CreateEntity(meshRef.meshPtr.Name, meshRef.meshPtr.Name);
		}

		/// <summary>Destroys every entity, line object, mesh, skeleton, material and the root node made for this file.</summary>
		public void Dispose()
		{
			foreach (MeshRef meshRef in meshes.Values)
			{
				if (meshRef.entity != null)
					sceneManager.DestroyEntity(meshRef.entity);
				if (meshRef.meshNormals != null)
					sceneManager.DestroyManualObject(meshRef.meshNormals);
				if (meshRef.meshBones != null)
					sceneManager.DestroyManualObject(meshRef.meshBones);
				if (meshRef.meshPtr != null)
					MeshManager.Singleton.Remove(meshRef.meshPtr.Name);
				if (meshRef.skeletonPtr != null)
					SkeletonManager.Singleton.Remove(meshRef.skeletonPtr.Name);
			}
			foreach (string name in materialNames)
				MaterialManager.Singleton.Remove(name);
			sceneManager.DestroySceneNode(rootNode);
		}
	}
}
