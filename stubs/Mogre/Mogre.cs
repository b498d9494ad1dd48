// Plain stand-in for the Mogre binding of the Ogre renderer: keeps the scene in memory and draws nothing.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mogre
{
	public class OgreException
	{
		public static bool IsThrown { get; private set; }
		public static OgreException LastException { get; private set; }
		public string FullDescription { get; private set; }

		internal static SEHException Raise(string description)
		{
			LastException = new OgreException { FullDescription = "OGRE EXCEPTION: " + description };
			IsThrown = true;
			return new SEHException(description);
		}

		internal static T Find<K, T>(Dictionary<K, T> dic, K name, string what)
		{
			T value;
			if (!dic.TryGetValue(name, out value))
				throw Raise("Cannot find " + what + " '" + name + "'");
			return value;
		}

		internal static T Add<K, T>(Dictionary<K, T> dic, K name, T value, string what)
		{
			if (dic.ContainsKey(name))
				throw Raise(what + " with the name '" + name + "' already exists");
			dic.Add(name, value);
			return value;
		}
	}

	public enum PolygonMode { PM_POINTS = 1, PM_WIREFRAME = 2, PM_SOLID = 3 }
	public enum CullingMode { CULL_NONE = 1, CULL_CLOCKWISE = 2, CULL_ANTICLOCKWISE = 3 }
	public enum VertexAnimationType { VAT_NONE, VAT_MORPH, VAT_POSE }
	public enum SceneType { ST_GENERIC = 1 }

	public class RenderOperation { public enum OperationTypes { OT_LINE_LIST = 2 } }

	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 ZERO = new Vector3(0, 0, 0), UNIT_X = new Vector3(1, 0, 0), UNIT_Y = new Vector3(0, 1, 0), UNIT_Z = new Vector3(0, 0, 1), UNIT_SCALE = new Vector3(1, 1, 1);

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float[] v) : this(v[0], v[1], v[2]) { }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator /(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		public float Length { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 CrossProduct(Vector3 v) { return new Vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x); }
		public Vector3 NormalisedCopy { get { float l = Length; return l > 0 ? this * (1 / l) : this; } }

		public Vector3 Perpendicular
		{
			get
			{
				Vector3 perp = CrossProduct(UNIT_X);
				if (perp.Length < 1e-6f)
					perp = CrossProduct(UNIT_Y);
				return perp.NormalisedCopy;
			}
		}

		public void MakeFloor(Vector3 v) { x = Math.Min(x, v.x); y = Math.Min(y, v.y); z = Math.Min(z, v.z); }
		public void MakeCeil(Vector3 v) { x = Math.Max(x, v.x); y = Math.Max(y, v.y); z = Math.Max(z, v.z); }
	}

	public struct Quaternion
	{
		public float w, x, y, z;
		public static readonly Quaternion IDENTITY = new Quaternion(1, 0, 0, 0);

		public Quaternion(float w, float x, float y, float z) { this.w = w; this.x = x; this.y = y; this.z = z; }

		/// <summary>A rotation of angle radians about the unit axis.</summary>
		public Quaternion(float angle, Vector3 axis)
		{
			float s = (float)Math.Sin(angle / 2);
			w = (float)Math.Cos(angle / 2); x = axis.x * s; y = axis.y * s; z = axis.z * s;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z, a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z, a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 qv = new Vector3(q.x, q.y, q.z);
			Vector3 uv = qv.CrossProduct(v), uuv = qv.CrossProduct(uv);
			return v + uv * (2 * q.w) + uuv * 2;
		}

		public Quaternion Inverse()
		{
			float n = w * w + x * x + y * y + z * z;
			return new Quaternion(w / n, -x / n, -y / n, -z / n);
		}
	}

	public class Matrix4
	{
		readonly float[,] m = new float[4, 4];

		public static Matrix4 IDENTITY { get { Matrix4 r = new Matrix4(); r.MakeTransform(Vector3.ZERO, Vector3.UNIT_SCALE, Quaternion.IDENTITY); return r; } }

		public void MakeTransform(Vector3 position, Vector3 scale, Quaternion orientation)
		{
			Vector3[] cols = { orientation * new Vector3(scale.x, 0, 0), orientation * new Vector3(0, scale.y, 0), orientation * new Vector3(0, 0, scale.z), position };
			for (int j = 0; j < 4; j++)
			{
				m[0, j] = cols[j].x; m[1, j] = cols[j].y; m[2, j] = cols[j].z; m[3, j] = j == 3 ? 1 : 0;
			}
		}

		public static Matrix4 operator *(Matrix4 a, Matrix4 b)
		{
			Matrix4 r = new Matrix4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++)
						r.m[i, j] += a.m[i, k] * b.m[k, j];
			return r;
		}

		public static Vector3 operator *(Matrix4 a, Vector3 v)
		{
			Func<int, float> row = i => a.m[i, 0] * v.x + a.m[i, 1] * v.y + a.m[i, 2] * v.z + a.m[i, 3];
			return new Vector3(row(0), row(1), row(2)) * (1 / row(3));
		}
	}

	public class AxisAlignedBox
	{
		public Vector3 Minimum = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		public Vector3 Maximum = new Vector3(float.MinValue, float.MinValue, float.MinValue);

		public AxisAlignedBox() { }
		public AxisAlignedBox(AxisAlignedBox box) { Minimum = box.Minimum; Maximum = box.Maximum; }

		public bool IsNull { get { return Minimum.x > Maximum.x; } }
		public Vector3 Size { get { return IsNull ? Vector3.ZERO : Maximum - Minimum; } }
		public void Merge(Vector3 v) { Minimum.MakeFloor(v); Maximum.MakeCeil(v); }

		internal AxisAlignedBox Transformed(Matrix4 m)
		{
			AxisAlignedBox box = new AxisAlignedBox();
			if (!IsNull)
				for (int i = 0; i < 8; i++)
					box.Merge(m * new Vector3((i & 1) == 0 ? Minimum.x : Maximum.x, (i & 2) == 0 ? Minimum.y : Maximum.y, (i & 4) == 0 ? Minimum.z : Maximum.z));
			return box;
		}
	}

	public struct ColourValue
	{
		public float r, g, b, a;
		public ColourValue(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class Node
	{
		public string Name { get; private set; }
		public Node Parent { get; private set; }
		public Vector3 Position = Vector3.ZERO, Scale = Vector3.UNIT_SCALE;
		public Quaternion Orientation = Quaternion.IDENTITY;
		readonly List<Node> children = new List<Node>();

		internal Node(string name) { Name = name; }

		public void AddChild(Node child)
		{
			if (child.Parent != null)
				throw OgreException.Raise("Node '" + child.Name + "' already was a child of '" + child.Parent.Name + "'");
			child.Parent = this;
			children.Add(child);
		}

		public void RemoveChild(Node child) { if (children.Remove(child)) child.Parent = null; }

		public Quaternion _getDerivedOrientation() { return Parent == null ? Orientation : Parent._getDerivedOrientation() * Orientation; }
		public Vector3 _getDerivedScale() { return Parent == null ? Scale : Parent._getDerivedScale() * Scale; }
		public Vector3 _getDerivedPosition() { return Parent == null ? Position : Parent._getDerivedOrientation() * (Parent._getDerivedScale() * Position) + Parent._getDerivedPosition(); }

		public Matrix4 _getFullTransform()
		{
			Matrix4 m = new Matrix4();
			m.MakeTransform(_getDerivedPosition(), _getDerivedScale(), _getDerivedOrientation());
			return m;
		}
	}

	public class SceneNode : Node
	{
		readonly List<MovableObject> objects = new List<MovableObject>();

		internal SceneNode(string name) : base(name) { }

		public void AttachObject(MovableObject obj)
		{
			if (obj.IsAttached)
				throw OgreException.Raise("Object '" + obj.Name + "' already attached to a SceneNode");
			obj.ParentSceneNode = this;
			objects.Add(obj);
		}

		public void DetachObject(MovableObject obj)
		{
			if (obj == null || !objects.Remove(obj))
				throw OgreException.Raise("Object is not attached to node '" + Name + "'");
			obj.ParentSceneNode = null;
		}

		public void DetachAllObjects() { while (objects.Count > 0) DetachObject(objects[0]); }

		/// <summary>Derived transforms are computed when asked for, so there is nothing to update.</summary>
		public void _update(bool updateChildren, bool parentHasChanged) { }
	}

	public class Bone : Node
	{
		public ushort Handle { get; private set; }
		internal Bone(string name, ushort handle) : base(name) { Handle = handle; }
	}

	public abstract class MovableObject
	{
		public string Name { get; private set; }
		public SceneNode ParentSceneNode { get; internal set; }
		public bool IsAttached { get { return ParentSceneNode != null; } }
		public byte RenderQueueGroup = 50;

		protected MovableObject(string name) { Name = name; }
	}

	public class ManualObject : MovableObject
	{
		public AxisAlignedBox BoundingBox = new AxisAlignedBox();

		internal ManualObject(string name) : base(name) { }

		/// <summary>
		/// The stub keeps none of the geometry passed between Begin and End. Ogre's ManualObject
		/// stores each vertex and grows its bounding box with every Position call. Here BoundingBox
		/// stays null unless a caller sets it.
		/// </summary>
		public void Begin(string materialName, RenderOperation.OperationTypes opType) { }
		public void Position(Vector3 pos) { }
		public void End() { }
	}

	public class Light : MovableObject
	{
		public Vector3 Direction = Vector3.UNIT_Z;
		public ColourValue DiffuseColour { get; private set; }
		public ColourValue SpecularColour { get; private set; }

		internal Light(string name) : base(name) { }

		public void SetDiffuseColour(float r, float g, float b) { DiffuseColour = new ColourValue(r, g, b); }
		public void SetSpecularColour(float r, float g, float b) { SpecularColour = new ColourValue(r, g, b); }
	}

	public class Camera : MovableObject
	{
		public Vector3 Position;
		public Vector3 Direction = -Vector3.UNIT_Z;
		public PolygonMode PolygonMode = PolygonMode.PM_SOLID;

		internal Camera(string name) : base(name) { }

		public void LookAt(Vector3 target) { Direction = (target - Position).NormalisedCopy; }
	}

	public class Entity : MovableObject
	{
		readonly MeshPtr mesh;
		public AnimationStateSet AllAnimationStates { get; private set; }
		public SkeletonInstance Skeleton { get; private set; }
		public bool HasSkeleton { get { return mesh.Skeleton != null; } }

		internal Entity(string name, MeshPtr mesh) : base(name) { this.mesh = mesh; _initialise(true); }

		public AnimationState GetAnimationState(string name) { return AllAnimationStates.GetAnimationState(name); }
		public AxisAlignedBox GetWorldBoundingBox(bool derive) { return mesh.Bounds.Transformed(IsAttached ? ParentSceneNode._getFullTransform() : Matrix4.IDENTITY); }

		/// <summary>Rebuilds the skeleton instance and one animation state per animation of the mesh and its skeleton.</summary>
		public void _initialise(bool forceReinitialise)
		{
			AllAnimationStates = new AnimationStateSet();
			List<Animation> anims = new List<Animation>(mesh.animations.Values);
			if (HasSkeleton)
			{
				Skeleton = new SkeletonInstance(mesh.Skeleton);
				anims.AddRange(mesh.Skeleton.animations.Values);
			}
			foreach (Animation anim in anims)
				AllAnimationStates.CreateAnimationState(anim.Name, 0, anim.Length);
		}

		public void _deinitialise() { AllAnimationStates = null; Skeleton = null; }
	}

	public class AnimationStateSet
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState CreateAnimationState(string name, float timePos, float length) { return OgreException.Add(states, name, new AnimationState(this, name, timePos, length), "AnimationState"); }
		public AnimationState GetAnimationState(string name) { return OgreException.Find(states, name, "AnimationState"); }
		public bool HasAnimationState(string name) { return states.ContainsKey(name); }
		public void RemoveAnimationState(string name) { states.Remove(name); }
		public void _notifyDirty() { }
	}

	public class AnimationState
	{
		public AnimationStateSet Parent { get; private set; }
		public string AnimationName { get; private set; }
		public float TimePosition, Length;
		public bool Enabled;

		internal AnimationState(AnimationStateSet parent, string name, float timePos, float length)
		{
			Parent = parent; AnimationName = name; TimePosition = timePos; Length = length;
		}
	}

	public class Animation
	{
		public string Name { get; private set; }
		public float Length;
		readonly Dictionary<ushort, NodeAnimationTrack> nodeTracks = new Dictionary<ushort, NodeAnimationTrack>();
		readonly Dictionary<ushort, VertexAnimationTrack> vertexTracks = new Dictionary<ushort, VertexAnimationTrack>();

		internal Animation(string name, float length) { Name = name; Length = length; }

		public ushort NumNodeTracks { get { return (ushort)nodeTracks.Count; } }
		public NodeAnimationTrack GetNodeTrack(ushort handle) { return OgreException.Find(nodeTracks, handle, "node track with handle"); }
		public VertexAnimationTrack GetVertexTrack(ushort handle) { return OgreException.Find(vertexTracks, handle, "vertex track with handle"); }

		public NodeAnimationTrack CreateNodeTrack(ushort handle, Node node) { return OgreException.Add(nodeTracks, handle, new NodeAnimationTrack { AssociatedNode = node }, "Node track"); }
		/// <summary>
		/// The animType argument is ignored in this stub. Ogre's vertex track records whether it is
		/// a morph or pose track.
		/// </summary>
		public VertexAnimationTrack CreateVertexTrack(ushort handle, VertexAnimationType animType) { return OgreException.Add(vertexTracks, handle, new VertexAnimationTrack(), "Vertex track"); }
	}

	public class NodeAnimationTrack
	{
		public Node AssociatedNode;
		readonly List<TransformKeyFrame> keys = new List<TransformKeyFrame>();

		public ushort NumKeyFrames { get { return (ushort)keys.Count; } }
		public TransformKeyFrame GetNodeKeyFrame(ushort index) { return keys[index]; }
		/// <summary>
		/// Keyframes are appended in call order, so indices follow creation order. Ogre inserts
		/// each keyframe in time order. Callers that create frames out of time order see a
		/// different index sequence here.
		/// </summary>
		public TransformKeyFrame CreateNodeKeyFrame(float timePos) { keys.Add(new TransformKeyFrame { Time = timePos }); return keys[keys.Count - 1]; }
	}

	public class TransformKeyFrame
	{
		public float Time;
		public Vector3 Translate = Vector3.ZERO, Scale = Vector3.UNIT_SCALE;
		public Quaternion Rotation = Quaternion.IDENTITY;
	}

	public class VertexAnimationTrack
	{
		readonly List<VertexPoseKeyFrame> keys = new List<VertexPoseKeyFrame>();

		/// <summary>
		/// Pose keyframes are appended in call order as well. Ogre keeps them sorted by time.
		/// </summary>
		public VertexPoseKeyFrame CreateVertexPoseKeyFrame(float timePos) { keys.Add(new VertexPoseKeyFrame { Time = timePos }); return keys[keys.Count - 1]; }

		public VertexPoseKeyFrame GetVertexPoseKeyFrame(ushort index)
		{
			if (index >= keys.Count)
				throw OgreException.Raise("Keyframe index out of bounds: " + index);
			return keys[index];
		}
	}

	public class VertexPoseKeyFrame
	{
		public class PoseRef { public ushort poseIndex; public float influence; }

		public float Time;
		readonly List<PoseRef> refs = new List<PoseRef>();

		public IEnumerable<PoseRef> GetPoseReferenceIterator() { return refs; }
		public void AddPoseReference(ushort poseIndex, float influence) { refs.Add(new PoseRef { poseIndex = poseIndex, influence = influence }); }

		public void UpdatePoseReference(ushort poseIndex, float influence)
		{
			PoseRef poseRef = refs.Find(r => r.poseIndex == poseIndex);
			if (poseRef == null)
				AddPoseReference(poseIndex, influence);
			else
				poseRef.influence = influence;
		}
	}

	public class Pose
	{
		public string Name { get; private set; }
		public ushort Target { get; private set; }
		readonly Dictionary<uint, Vector3> offsets = new Dictionary<uint, Vector3>();

		internal Pose(ushort target, string name) { Target = target; Name = name; }

		public void AddVertex(uint index, Vector3 offset) { offsets[index] = offset; }
		public IDictionary<uint, Vector3> GetVertexOffsets() { return offsets; }
	}

	public struct VertexBoneAssignment { public uint vertexIndex; public ushort boneIndex; public float weight; }

	/// <summary>Positions and normals only; nothing is drawn.</summary>
	public class VertexData
	{
		public Vector3[] positions = new Vector3[0], normals = new Vector3[0];
	}

	public class SubMesh
	{
		public VertexData vertexData = new VertexData();
		public string MaterialName { get; private set; }
		readonly List<VertexBoneAssignment> boneAssignments = new List<VertexBoneAssignment>();

		public void SetMaterialName(string name) { MaterialName = name; }
		public void AddBoneAssignment(VertexBoneAssignment vba) { boneAssignments.Add(vba); }
		public IEnumerable<VertexBoneAssignment> GetBoneAssignmentIterator() { return boneAssignments; }
	}

	public class ResourcePtr
	{
		public string Name { get; private set; }
		internal Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

		internal ResourcePtr(string name) { Name = name; }

		public Animation GetAnimation(string name) { return OgreException.Find(animations, name, "animation"); }
		public Animation CreateAnimation(string name, float length) { return OgreException.Add(animations, name, new Animation(name, length), "Animation"); }
		public void RemoveAnimation(string name) { animations.Remove(OgreException.Find(animations, name, "animation").Name); }
	}

	public class MeshPtr : ResourcePtr
	{
		readonly List<SubMesh> subMeshes = new List<SubMesh>();
		readonly List<Pose> poses = new List<Pose>();
		public SkeletonPtr Skeleton { get; private set; }

		internal MeshPtr(string name) : base(name) { }

		public string SkeletonName
		{
			get { return Skeleton == null ? "" : Skeleton.Name; }
			set { Skeleton = (SkeletonPtr)OgreException.Find(SkeletonManager.Singleton.resources, value, "skeleton"); }
		}

		public ushort NumSubMeshes { get { return (ushort)subMeshes.Count; } }
		public SubMesh GetSubMesh(ushort index) { return subMeshes[index]; }
		public SubMesh CreateSubMesh() { subMeshes.Add(new SubMesh()); return subMeshes[subMeshes.Count - 1]; }

		public AxisAlignedBox Bounds
		{
			get
			{
				AxisAlignedBox box = new AxisAlignedBox();
				foreach (SubMesh sub in subMeshes)
					foreach (Vector3 v in sub.vertexData.positions)
						box.Merge(v);
				return box;
			}
		}

		public ushort PoseCount { get { return (ushort)poses.Count; } }
		public IEnumerable<Pose> GetPoseIterator() { return poses; }
		public Pose CreatePose(ushort target, string name) { poses.Add(new Pose(target, name)); return poses[poses.Count - 1]; }

		public void RemovePose(string name)
		{
			if (poses.RemoveAll(p => p.Name == name) == 0)
				throw OgreException.Raise("No pose named " + name + " found in mesh " + Name);
		}
	}

	public class SkeletonPtr : ResourcePtr
	{
		internal Dictionary<string, Bone> bones = new Dictionary<string, Bone>();

		internal SkeletonPtr(string name) : base(name) { }

		public ushort NumBones { get { return (ushort)bones.Count; } }
		public IEnumerable<Bone> GetBoneIterator() { return bones.Values; }
		public Bone CreateBone(string name) { return OgreException.Add(bones, name, new Bone(name, NumBones), "Bone"); }
		public Bone GetBone(string name) { return OgreException.Find(bones, name, "bone"); }
		public bool HasBone(string name) { return bones.ContainsKey(name); }
	}

	/// <summary>An entity's skeleton: shares the bones and animations of the mesh's skeleton.</summary>
	public class SkeletonInstance : SkeletonPtr
	{
		/// <summary>
		/// The instance shares the master's bones dictionary and Bone objects, so changing a bone
		/// moves it for every entity built on that skeleton. Ogre's SkeletonInstance gives each
		/// entity its own copy of the bones.
		/// </summary>
		internal SkeletonInstance(SkeletonPtr master) : base(master.Name) { bones = master.bones; animations = master.animations; }
	}

	public class MaterialPtr : ResourcePtr
	{
		readonly Technique technique = new Technique();

		internal MaterialPtr(string name) : base(name) { }

		/// <summary>
		/// The stub has exactly one technique holding one pass. GetTechnique and GetPass ignore
		/// their index and return that same object for any value. Ogre materials can hold several
		/// techniques and passes, and an index past the end is an error there.
		/// </summary>
		public ushort NumTechniques { get { return 1; } }
		public Technique GetTechnique(ushort index) { return technique; }
	}

	public class Technique
	{
		readonly Pass pass = new Pass();
		public CullingMode CullingMode { get; private set; }

		public Pass GetPass(ushort index) { return pass; }
		public void SetCullingMode(CullingMode mode) { CullingMode = mode; }
	}

	public class Pass
	{
		public ColourValue Ambient, Diffuse, Specular, SelfIllumination;
		public float Shininess;
	}

	public class ResourceManager
	{
		internal readonly Dictionary<string, ResourcePtr> resources = new Dictionary<string, ResourcePtr>();

		public class ResourceMapIterator
		{
			readonly IEnumerator<ResourcePtr> e;
			internal ResourceMapIterator(IEnumerable<ResourcePtr> list) { e = list.GetEnumerator(); }
			public bool MoveNext() { return e.MoveNext(); }
			public ResourcePtr Current { get { return e.Current; } }
		}

		public ResourceMapIterator GetResourceIterator() { return new ResourceMapIterator(new List<ResourcePtr>(resources.Values)); }
		public ResourcePtr GetByName(string name) { ResourcePtr res; resources.TryGetValue(name, out res); return res; }
		public void Remove(string name) { resources.Remove(name); }
		protected T Add<T>(T res) where T : ResourcePtr { return (T)OgreException.Add(resources, res.Name, res, "Resource"); }
	}

	public class MaterialManager : ResourceManager
	{
		public static MaterialManager Singleton { get; internal set; }
		public MaterialPtr Create(string name) { return Add(new MaterialPtr(name)); }
	}

	public class MeshManager : ResourceManager
	{
		public static MeshManager Singleton { get; internal set; }
		public MeshPtr CreateManual(string name) { return Add(new MeshPtr(name)); }
	}

	public class SkeletonManager : ResourceManager
	{
		public static SkeletonManager Singleton { get; internal set; }
		public SkeletonPtr Create(string name) { return Add(new SkeletonPtr(name)); }
	}

	public class RenderSystem
	{
		public CullingMode CullingMode { get; private set; }
		public void _setCullingMode(CullingMode mode) { CullingMode = mode; }
	}

	public class Viewport
	{
		public Camera Camera { get; private set; }
		internal Viewport(Camera camera) { Camera = camera; }
	}

	public class RenderWindow
	{
		public Viewport AddViewport(Camera camera) { return new Viewport(camera); }
	}

	/// <summary>Creating a Root starts empty resource managers; disposing it ends them.</summary>
	public class Root : IDisposable
	{
		public RenderSystem RenderSystem { get; private set; }

		public Root()
		{
			RenderSystem = new RenderSystem();
			MaterialManager.Singleton = new MaterialManager();
			MeshManager.Singleton = new MeshManager();
			SkeletonManager.Singleton = new SkeletonManager();
		}

		/// <summary>
		/// No window is opened and the name, size and fullscreen flag are ignored. RenderOneFrame
		/// always returns true without drawing, whereas Ogre returns false when a frame listener
		/// asks rendering to stop.
		/// </summary>
		public RenderWindow CreateRenderWindow(string name, uint width, uint height, bool fullScreen) { return new RenderWindow(); }
		/// <summary>
		/// The scene type is ignored, and every call gives a new, independent scene manager with
		/// its own root node.
		/// </summary>
		public SceneManager CreateSceneManager(SceneType type) { return new SceneManager(); }
		public bool RenderOneFrame() { return true; }

		public void Dispose()
		{
			MaterialManager.Singleton = null;
			MeshManager.Singleton = null;
			SkeletonManager.Singleton = null;
		}
	}

	public class SceneManager
	{
		public SceneNode RootSceneNode { get; private set; }
		public bool ShowBoundingBoxes;
		readonly Dictionary<string, SceneNode> nodes = new Dictionary<string, SceneNode>();
		readonly Dictionary<string, MovableObject> entities = new Dictionary<string, MovableObject>(), manualObjects = new Dictionary<string, MovableObject>();

		internal SceneManager() { RootSceneNode = new SceneNode("root node"); }

		public SceneNode CreateSceneNode(string name) { return OgreException.Add(nodes, name, new SceneNode(name), "SceneNode"); }

		public void DestroySceneNode(SceneNode node)
		{
			OgreException.Find(nodes, node.Name, "SceneNode");
			nodes.Remove(node.Name);
			node.DetachAllObjects();
			if (node.Parent != null)
				node.Parent.RemoveChild(node);
		}

		public Entity CreateEntity(string entityName, string meshName)
		{
			MeshPtr mesh = (MeshPtr)OgreException.Find(MeshManager.Singleton.resources, meshName, "mesh");
			return (Entity)OgreException.Add(entities, entityName, new Entity(entityName, mesh), "Entity");
		}

		public ManualObject CreateManualObject(string name) { return (ManualObject)OgreException.Add(manualObjects, name, new ManualObject(name), "ManualObject"); }
		/// <summary>
		/// Lights and cameras are not registered by name in this stub, so a duplicate name raises
		/// nothing. Ogre's SceneManager throws when a light or camera with that name already
		/// exists.
		/// </summary>
		public Light CreateLight(string name) { return new Light(name); }
		public Camera CreateCamera(string name) { return new Camera(name); }
		public void DestroyEntity(Entity entity) { Destroy(entities, entity); }
		public void DestroyManualObject(ManualObject obj) { Destroy(manualObjects, obj); }

		static void Destroy(Dictionary<string, MovableObject> dic, MovableObject obj)
		{
			OgreException.Find(dic, obj.Name, "object");
			dic.Remove(obj.Name);
			if (obj.IsAttached)
				obj.ParentSceneNode.DetachObject(obj);
		}
	}
}
