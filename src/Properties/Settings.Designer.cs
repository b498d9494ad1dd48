using System.Configuration;
using System.Windows.Forms;

namespace SB3Utility.Properties
{
	/// <summary>The user's settings, saved when the main window closes.</summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[UserScopedSetting, DefaultSettingValue("Checked")]
		public CheckState Renderer_Enabled
		{
			get { return (CheckState)this["Renderer_Enabled"]; }
			set { this["Renderer_Enabled"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("Unchecked")]
		public CheckState Renderer_Wireframe
		{
			get { return (CheckState)this["Renderer_Wireframe"]; }
			set { this["Renderer_Wireframe"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("Unchecked")]
		public CheckState Renderer_ShowBoundingBox
		{
			get { return (CheckState)this["Renderer_ShowBoundingBox"]; }
			set { this["Renderer_ShowBoundingBox"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("Unchecked")]
		public CheckState Renderer_ShowNormals
		{
			get { return (CheckState)this["Renderer_ShowNormals"]; }
			set { this["Renderer_ShowNormals"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("Unchecked")]
		public CheckState Renderer_ShowBones
		{
			get { return (CheckState)this["Renderer_ShowBones"]; }
			set { this["Renderer_ShowBones"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("Checked")]
		public CheckState Renderer_Culling
		{
			get { return (CheckState)this["Renderer_Culling"]; }
			set { this["Renderer_Culling"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("0.8")]
		public decimal Renderer_DiffuseLight
		{
			get { return (decimal)this["Renderer_DiffuseLight"]; }
			set { this["Renderer_DiffuseLight"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("0.2")]
		public decimal Renderer_SpecularLight
		{
			get { return (decimal)this["Renderer_SpecularLight"]; }
			set { this["Renderer_SpecularLight"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("0")]
		public int Mesh_ExportFormat
		{
			get { return (int)this["Mesh_ExportFormat"]; }
			set { this["Mesh_ExportFormat"] = value; }
		}
	}
}
