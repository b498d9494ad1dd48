/*
 * Shared helpers: a log event that Safety formats errors into, removal helpers that unlink tree,
 * list and combo items from the IViewItems objects that hold them, string, enum and binary-reader
 * extensions, ordinal name comparers, and the mesh export formats. Sorted string lists rely on the
 * same ordinal comparison in both search and insert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace SB3Utility
{
	public static class Report
	{
		/// <summary>Receives every line logged; the main window shows them in its log box.</summary>
		public static event Action<string> Log;

		public static void ReportLog(string msg)
		{
			// A local copy, so a handler removed between check and call cannot make it null.
			Action<string> log = Log;
			if (log != null)
				log(msg);
		}
	}

	public static class Safety
	{
		public static void ReportError(Exception ex)
		{
			// Only the message is logged, not the stack trace.
			ReportError(ex.Message);
		}

		public static void ReportError(string msg)
		{
			Report.ReportLog("Error: " + msg);
		}

		/// <summary>Selects index when the combo has it, else selects nothing and, with report, logs why.</summary>
		public static void SetComboBoxSelectedIndex(ComboBox combo, int index, bool report)
		{
			if (index >= 0 && index < combo.Items.Count)
				combo.SelectedIndex = index;
			else
			{
				// -1 clears the selection: index 5 in a three-item combo selects nothing.
				combo.SelectedIndex = -1;
				if (report)
					ReportError("index " + index + " is out of range for " + combo.Name);
			}
		}
	}

	public static class Utility
	{
		public static void RemoveViewItems(TreeView treeView)
		{
			// Each call removes Nodes[0], so the loop ends when the tree is empty.
			while (treeView.Nodes.Count > 0)
				RemoveViewItems(treeView.Nodes[0]);
		}

		public static void RemoveViewItems(TreeNode node)
		{
			// Children go first, depth-first, each unlinked from its IViewItems owner before
			// removal.
			while (node.Nodes.Count > 0)
				RemoveViewItems(node.Nodes[0]);
			IViewItems obj = node.Tag as IViewItems;
			if (obj != null)
				obj.viewItems.Remove(node);
			node.Remove();
		}

		public static void RemoveViewItems(ListView listView)
		{
			// Unlinking happens before Clear, since clearing inside this loop would break the
			// enumeration.
			foreach (ListViewItem item in listView.Items)
			{
				IViewItems obj = item.Tag as IViewItems;
				if (obj != null)
					obj.viewItems.Remove(item);
			}
			listView.Items.Clear();
		}

		public static void RemoveViewItems(ComboBox combo)
		{
			foreach (object item in combo.Items)
			{
				IViewItems obj = item as IViewItems;
				if (obj != null)
					obj.viewItems.RemoveAll(viewItem => viewItem == combo);
			}
			combo.Items.Clear();
		}

		public static string BytesToString(byte[] bytes)
		{
			// Bytes 0x0A and 0xFF give "0A FF"; null gives an empty string.
			return bytes == null ? string.Empty : BitConverter.ToString(bytes).Replace('-', ' ');
		}
	}

	public static class Extensions
	{
		public static string GetDescription(this Enum value)
		{
			DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
			// Falls back to the name; MeshExportFormat.Mqo gives "Metasequoia (.mqo)".
			return attributes.Length > 0 ? attributes[0].Description : value.ToString();
		}

		/// <summary>Reads count bytes, or throws EndOfStreamException when fewer remain.</summary>
		public static byte[] ReadBytesExact(this BinaryReader reader, int count)
		{
			byte[] bytes = reader.ReadBytes(count);
			// ReadBytes returns fewer bytes at stream end instead of throwing.
			if (bytes.Length != count)
				throw new EndOfStreamException();
			return bytes;
		}

		public static float[] ReadSingles(this BinaryReader reader, int count)
		{
			float[] values = new float[count];
			for (int i = 0; i < count; i++)
				values[i] = reader.ReadSingle();
			return values;
		}

		public static bool BinaryContains(this List<string> list, string item)
		{
			// The list must be in ordinal order, as BinaryInsert keeps it.
			return list.BinarySearch(item, StringComparer.Ordinal) >= 0;
		}

		/// <summary>Inserts item in sorted place; without duplicates, an item already there is not inserted again.</summary>
		public static void BinaryInsert(this List<string> list, string item, bool duplicates)
		{
			// Not found returns the complement of the insert point: searching "b" in ["a","c"]
			// gives -2, and ~(-2) is 1.
			int index = list.BinarySearch(item, StringComparer.Ordinal);
			if (index < 0)
				list.Insert(~index, item);
			else if (duplicates)
				list.Insert(index, item);
		}
	}

	/// <summary>A mutable int, so a count held in a dictionary can change in place.</summary>
	public class Count
	{
		public int Value;

		public Count(int value)
		{
			Value = value;
		}
	}

	public class FrameInfoComparer : IComparer<FrameInfo>
	{
		public int Compare(FrameInfo x, FrameInfo y)
		{
			return string.CompareOrdinal(x.name, y.name);
		}
	}

	public class MaterialInfoComparer : IComparer<MaterialInfo>
	{
		public int Compare(MaterialInfo x, MaterialInfo y)
		{
			return string.CompareOrdinal(x.name, y.name);
		}
	}

	public class TextureInfoComparer : IComparer<TextureInfo>
	{
		public int Compare(TextureInfo x, TextureInfo y)
		{
			return string.CompareOrdinal(x.name, y.name);
		}
	}

	public class ppSubfileComparer : IComparer<ppSubfile>
	{
		public int Compare(ppSubfile x, ppSubfile y)
		{
			// By archive path, then name, so one archive's subfiles sort together.
			int result = string.CompareOrdinal(x.ppParser.ppPath, y.ppParser.ppPath);
			return result != 0 ? result : string.CompareOrdinal(x.name, y.name);
		}
	}

	/// <summary>
	/// Values run 0, 1, 2 in declaration order, so the Mesh_ExportFormat default of 0 is Mqo.
	/// </summary>
	public enum MeshExportFormat
	{
		[Description("Metasequoia (.mqo)")]
		Mqo,
		[Description("DirectX (.x)")]
		DirectX,
		[Description("Collada (.dae)")]
		Collada
	}
}
