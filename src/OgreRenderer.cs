/*
 * Wraps one Ogre Root: the constructor makes a render window of startSize, a generic scene
 * manager, a camera with its viewport, two lights pointing opposite ways along Z, and two coloured
 * line materials. Render draws one frame; CenterView and SetPolygonMode move or restyle the
 * camera, and Dispose releases the Root.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mogre;

namespace SB3Utility
{
	/// <summary>The control the scene is rendered into, with a camera, two lights and the line materials.</summary>
	public class OgreRenderer : Control
	{
		public Root root;
		public SceneManager sceneManager;
		public Camera camera;
		public Viewport viewport;
		public Light lightFront, lightBack;
		public MaterialPtr normalLineMat, boneLineMat;
		/// <summary>
		/// A new 1024×768 size on each read.
		/// </summary>
		public Size startSize { get { return new Size(1024, 768); } }

		public OgreRenderer()
		{
			this.Size = startSize;
			root = new Root();
			// Window size matches the control's starting size.
			RenderWindow window = root.CreateRenderWindow("RenderWindow", (uint)startSize.Width, (uint)startSize.Height, false);
			sceneManager = root.CreateSceneManager(SceneType.ST_GENERIC);
			camera = sceneManager.CreateCamera("Camera");
			viewport = window.AddViewport(camera);
			// Front light points along -Z, the direction CenterView's camera looks; the back light
			// points the other way.
			lightFront = CreateLight("LightFront", new Vector3(0, 0, -1));
			lightBack = CreateLight("LightBack", new Vector3(0, 0, 1));
			normalLineMat = CreateLineMaterial("NormalLines", new ColourValue(1, 1, 0));
			boneLineMat = CreateLineMaterial("BoneLines", new ColourValue(0, 0.5f, 1));
		}

		Light CreateLight(string name, Vector3 direction)
		{
			Light light = sceneManager.CreateLight(name);
			light.Direction = direction;
			sceneManager.RootSceneNode.AttachObject(light);
			return light;
		}

		static MaterialPtr CreateLineMaterial(string name, ColourValue colour)
		{
			MaterialPtr mat = MaterialManager.Singleton.Create(name);
			// The line colour is set as self-illumination.
			mat.GetTechnique(0).GetPass(0).SelfIllumination = colour;
			return mat;
		}

		public void Render()
		{
			root.RenderOneFrame();
		}

		public void CenterView(Vector3 centre, float distance)
		{
			// Camera sits distance along +Z from centre: centre (0,1,0) and distance 10 give
			// (0,1,10).
			camera.Position = centre + new Vector3(0, 0, distance);
			camera.LookAt(centre);
		}

		public void SetPolygonMode(PolygonMode mode)
		{
			camera.PolygonMode = mode;
			// Re-renders so the new mode shows at once.
			Render();
		}

		protected override void Dispose(bool disposing)
		{
			// Root is nulled after disposal, so a second call does not dispose it again.
			if (disposing && root != null)
			{
				root.Dispose();
				root = null;
			}
			base.Dispose(disposing);
		}
	}
}
