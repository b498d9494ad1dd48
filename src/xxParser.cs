/*
 * Reads a .xx model subfile into a tree of ObjInfo nodes in one forward pass: root frames first,
 * then a length-prefixed block and the materials, then the textures, and finally the parser stores
 * itself in the subfile's Tag. Frames are read depth-first. Each frame that has objects gets a
 * mesh list (object records, then bone records) as its first child, ahead of its child frames, and
 * that mesh list is also appended to the flat meshes list. A node's position among its parent's
 * children carries meaning, so most typed accessors read children by index.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SB3Utility
{
	/// <summary>
	/// Base of every parsed node: a two-way tree whose child order is the order the records appear
	/// in the file.
	/// </summary>
	public abstract class ObjInfo
	{
		public ObjInfo parent;
		public List<ObjInfo> children = new List<ObjInfo>();

		/// <summary>
		/// Sets the back link before adding. Adding a node to a second parent overwrites its parent
		/// but leaves it in the first parent's children.
		/// </summary>
		public void AddChild(ObjInfo child)
		{
			child.parent = this;
			children.Add(child);
		}
	}

	/// <summary>An object shown in the views: its tree nodes, list items and the combos listing it.</summary>
	public interface IViewItems
	{
		List<object> viewItems { get; }
	}

	/// <summary>
	/// Each node gets its own list of view objects, empty when the node is created.
	/// </summary>
	public abstract class ViewObjInfo : ObjInfo, IViewItems
	{
		List<object> items = new List<object>();

		public List<object> viewItems
		{
			get { return items; }
		}
	}

	/// <summary>
	/// A .xx model read from its subfile: the frame tree, then the material and texture sections.
	/// </summary>
	public class xxParser
	{
		/// <summary>
		/// Holds the same MeshListSome objects that sit under their frames, in depth-first read
		/// order.
		/// </summary>
		public ObjSection objSection = new ObjSection();
		public List<MeshListSome> meshes = new List<MeshListSome>();
		public MaterialSection materialSection = new MaterialSection();
		public TextureSection textureSection = new TextureSection();

		public xxParser(ppSubfile subfile)
		{
			using (BinaryReader reader = subfile.CreateReader())
			{
				// Every root frame is read and kept as a child, but ObjSection.FrameInfo returns
				// only the first one.
				int rootCount = reader.ReadInt32();
				for (int i = 0; i < rootCount; i++)
					objSection.AddChild(ReadFrame(reader));

				// The Int32 length is read before the block it sizes, because the argument is
				// evaluated before the call.
				materialSection.unknown1 = reader.ReadBytesExact(reader.ReadInt32());
				int materialCount = reader.ReadInt32();
				for (int i = 0; i < materialCount; i++)
					materialSection.AddChild(ReadMaterial(reader));

				int textureCount = reader.ReadInt32();
				for (int i = 0; i < textureCount; i++)
				{
					TextureInfo tex = new TextureInfo();
					tex.name = reader.ReadString();
					tex.imageData = reader.ReadBytesExact(reader.ReadInt32());
					textureSection.AddChild(tex);
				}
			}
			// Reached only after the whole subfile is read; if reading throws, Tag keeps its
			// earlier value.
			subfile.Tag = this;
		}

		/// <summary>
		/// A frame with zero objects has no mesh list and no bone count in the stream. Its child
		/// frames are read recursively after its own record.
		/// </summary>
		FrameInfo ReadFrame(BinaryReader reader)
		{
			FrameInfo frame = new FrameInfo();
			frame.name = reader.ReadString();
			frame.translate = reader.ReadSingles(3);
			frame.rotate = reader.ReadSingles(3);
			frame.scale = reader.ReadSingles(3);
			int objectCount = reader.ReadInt32();
			if (objectCount > 0)
			{
				MeshListSome meshList = new MeshListSome();
				// Added before any child frame, so it is children[0], which is where
				// FrameInfo.MeshList looks.
				frame.AddChild(meshList);
				meshes.Add(meshList);
				for (int i = 0; i < objectCount; i++)
					meshList.AddChild(ReadObject(reader));
				// Bones go into the same list after the objects, so indexes 0 to Count-1 of
				// MeshListSome are objects.
				int boneCount = reader.ReadInt32();
				for (int i = 0; i < boneCount; i++)
				{
					BoneInfo bone = new BoneInfo();
					bone.name = reader.ReadString();
					bone.translate = reader.ReadSingles(3);
					bone.rotate = reader.ReadSingles(3);
					bone.scale = reader.ReadSingles(3);
					meshList.AddChild(bone);
				}
			}
			int childCount = reader.ReadInt32();
			for (int i = 0; i < childCount; i++)
				frame.AddChild(ReadFrame(reader));
			return frame;
		}

		/// <summary>
		/// Each vertex takes 52 bytes: 8 floats for position, normal and uv, 4 index bytes, then 4
		/// weight floats.
		/// </summary>
		static MeshObject ReadObject(BinaryReader reader)
		{
			MeshObject obj = new MeshObject();
			obj.materialIdx = reader.ReadInt32();
			obj.VertexList = new VertexList();
			obj.AddChild(obj.VertexList);
			int vertexCount = reader.ReadInt32();
			for (int i = 0; i < vertexCount; i++)
			{
				VertexInfo vertex = new VertexInfo();
				vertex.position = reader.ReadSingles(3);
				vertex.normal = reader.ReadSingles(3);
				vertex.uv = reader.ReadSingles(2);
				vertex.boneIndices = reader.ReadBytesExact(4);
				vertex.weights = reader.ReadSingles(4);
				obj.VertexList.AddChild(vertex);
			}
			int faceCount = reader.ReadInt32();
			// faceCount counts triangles: 2 faces give 6 ushorts, which is 12 bytes.
			obj.faces = new ushort[faceCount * 3];
			for (int i = 0; i < obj.faces.Length; i++)
				obj.faces[i] = reader.ReadUInt16();
			return obj;
		}

		/// <summary>
		/// The loop fixes exactly four texture slots, so a parsed material's Count is always 4.
		/// </summary>
		static MaterialInfo ReadMaterial(BinaryReader reader)
		{
			MaterialInfo mat = new MaterialInfo();
			mat.name = reader.ReadString();
			mat.diffuse = reader.ReadSingles(4);
			mat.ambient = reader.ReadSingles(4);
			mat.specular = reader.ReadSingles(4);
			mat.emissive = reader.ReadSingles(4);
			mat.power = reader.ReadSingle();
			for (int i = 0; i < 4; i++)
			{
				MaterialTexture mtex = new MaterialTexture();
				mtex.name = reader.ReadString();
				mtex.unknown = reader.ReadBytesExact(reader.ReadInt32());
				mat.AddChild(mtex);
			}
			return mat;
		}
	}

	/// <summary>Holds the root frame, when the model has one.</summary>
	public class ObjSection : ObjInfo
	{
		public FrameInfo FrameInfo
		{
			get { return children.Count > 0 ? (FrameInfo)children[0] : null; }
		}
	}

	/// <summary>A frame: its mesh list, if any, is its first child, followed by its child frames.</summary>
	public class FrameInfo : ViewObjInfo
	{
		public string name;
		public float[] translate, rotate, scale;

		public MeshListSome MeshList
		{
			// With as, the result is null when the first child is a child frame, which means the
			// frame has no mesh.
			get { return children.Count > 0 ? children[0] as MeshListSome : null; }
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>A frame's mesh: its MeshObjects come first among the children, then its BoneInfos.</summary>
	public class MeshListSome : ViewObjInfo
	{
		public int Count
		{
			// Builds a new filtered list on each call, so it counts the MeshObjects and skips the
			// BoneInfos that follow them.
			get { return children.FindAll(child => child is MeshObject).Count; }
		}

		public MeshObject this[int index]
		{
			// Valid only below Count. A larger index reaches a BoneInfo, and the cast then throws
			// InvalidCastException.
			get { return (MeshObject)children[index]; }
		}

		public override string ToString()
		{
			return "Mesh";
		}
	}

	public class MeshObject : ObjInfo
	{
		public int materialIdx;
		public VertexList VertexList;
		/// <summary>Three vertex indices per triangle.</summary>
		public ushort[] faces;
	}

	public class VertexList : ObjInfo
	{
		public int Count
		{
			get { return children.Count; }
		}
	}

	public class VertexInfo : ObjInfo
	{
		public float[] position, normal, uv;
		/// <summary>Four bone indices into the mesh's bones; 255 means none.</summary>
		public byte[] boneIndices;
		public float[] weights;
	}

	/// <summary>A bone of a mesh: the frame it follows, and its bind transform.</summary>
	public class BoneInfo : ViewObjInfo
	{
		public string name;
		public float[] translate, rotate, scale;

		public override string ToString()
		{
			return name;
		}
	}

	public class MaterialSection : ViewObjInfo
	{
		public byte[] unknown1;

		public int Count
		{
			get { return children.Count; }
		}

		public MaterialInfo this[int index]
		{
			get { return (MaterialInfo)children[index]; }
		}

		public override string ToString()
		{
			return "Materials";
		}
	}

	/// <summary>Colours are RGBA; its four children are the texture slots.</summary>
	public class MaterialInfo : ViewObjInfo
	{
		public string name;
		public float[] diffuse, ambient, specular, emissive;
		public float power;

		public int Count
		{
			get { return children.Count; }
		}

		public MaterialTexture this[int index]
		{
			get { return (MaterialTexture)children[index]; }
		}

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>A material's texture slot: a texture name, empty for none.</summary>
	public class MaterialTexture : ObjInfo
	{
		public string name;
		public byte[] unknown;
	}

	public class TextureSection : ViewObjInfo
	{
		public int Count
		{
			get { return children.Count; }
		}

		public TextureInfo this[int index]
		{
			get { return (TextureInfo)children[index]; }
		}

		public override string ToString()
		{
			return "Textures";
		}
	}

	public class TextureInfo : ViewObjInfo
	{
		public string name;
		/// <summary>An image file (BMP or PNG).</summary>
		public byte[] imageData;

		public override string ToString()
		{
			return name;
		}
	}
}
