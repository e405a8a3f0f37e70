/*
 * Builds a GroupShape from a group element and appends it to the parent node. ReadGroup sets the
 * order: copy the group's attributes, apply an optional extension found through the reader,
 * register the group with the context, read the child shapes, then resize the group to fit them.
 * FitToChildren depends on the children already being read. A group with no children is dropped
 * only when its parent is itself a GroupShape.
 */
using ZenbeMex.Drawing;

using System;
using System.Drawing;

namespace ZenbeMex
{
	/// <summary>
	/// Contains methods for reading group shapes.
	/// </summary>
	internal static class GroupShapeReader
	{
		#region Group Import

		/// <summary>
		/// Reads a group element.
		/// </summary>
		internal static void ReadGroup(OCZ reader, CompositeNode parent, qCF context)
		{
			var group = new GroupShape(reader.eK());
			GroupShapeReader.CopyAttributes(reader, group);

			// The null-conditional check below skips the extension step when the indexer finds no
			// extension.
			var extension = (WCY)reader.TK()[reader.FK(), YFP.O(-746344655), reader.o(), true];
			if (extension?.B() != null)
				extension.B().j(group.Om());

			if (context != null)
				context.j(group.f());

			GroupShapeReader.ReadChildNodes(reader, group, context);
			// A top-level group is appended even when empty; an empty nested group is discarded.
			if (group.GetChildNodes(NodeType.Any, false).Count > 0 || (parent is GroupShape) == false)
			{
				GroupShapeReader.FitToChildren(group);
				parent.AppendChild(group);
			}
		}

		private static void FitToChildren(ShapeBase group)
		{
			if (group.GetChildNodes(NodeType.Any, false).Count <= 0)
				return;

			// The extremes start at opposite limits so the first child always replaces them.
			double minLeft = double.MaxValue, minTop = double.MaxValue, maxRight = double.MinValue, maxBottom = double.MinValue;
			foreach (ShapeBase child in group.GetChildNodes(NodeType.Any, false))
			{
				minLeft = Math.Min(child.Left, minLeft);
				minTop = Math.Min(child.Top, minTop);
				maxRight = Math.Max(child.Right, maxRight);
				maxBottom = Math.Max(child.Bottom, maxBottom);
			}

			// Children spanning 10..110 across and 20..70 down give a size of 100 by 50; the int
			// casts drop any fractions.
			var size = new Size((int)(maxRight - minLeft), (int)(maxBottom - minTop));
			// If both sizes truncate to zero, the coordinate size and dimensions stay unchanged,
			// but the origin below is still updated.
			if (size.Height > 0 || size.Width > 0)
			{
				group.CoordSize = size;
				group.Width = size.Width;
				group.Height = size.Height;
			}

			group.v3((int)minLeft);
			group.c3((int)minTop);
			group.Left = group.w();
			group.Top = group.z();
		}

		/// <summary>
		/// Copies the group attributes from the reader to the Group node.
		/// </summary>
		private static void CopyAttributes(OCZ reader, ShapeBase shape)
		{
			// Copy attributes.
			bCZ attributes = reader.YK();
			while (attributes.I())
			{
				// Attributes that i3 or j3 handle are consumed here and skip the name checks.
				if (reader.i3(attributes))
					continue;

				if (reader.j3(reader, shape.Om(), YFP.O(-746555381)))
					continue;

				string name = attributes.s();

				if (name == YFP.O(-745915216))
				{
					// This attribute's value is stored under key 4154 on the shape's Om() object.
					shape.Om().m(4154, attributes.a());
				}
				else if (IsUnsupportedAttribute(name))
				{
					reader.e3(WarningType.MajorFormattingLoss, false, YFP.O(-745829918));
				}
				else
				{
					// Unknown extra attribute on the group.
					reader.Y3(YFP.O(-745829918), attributes.s());
				}
			}
		}

		/// <summary>
		/// Returns true for group attributes that are recognized but not supported.
		/// </summary>
		private static bool IsUnsupportedAttribute(string name)
		{
			return name == YFP.O(-746564294)
				|| name == YFP.O(-746566193)
				|| name == YFP.O(-746562865)
				|| name == YFP.O(-746562906)
				|| name == YFP.O(-746562857)
				|| name == YFP.O(-746562853)
				|| name == YFP.O(-746564309)
				|| name == YFP.O(-745882630)
				|| name == YFP.O(-745893540)
				|| name == YFP.O(-745835818)
				|| name == YFP.O(-746562915);
		}

		/// <summary>
		/// Reads the child elements of the group.
		/// </summary>
		private static void ReadChildNodes(OCZ reader, ShapeBase group, qCF context)
		{
			bCZ elements = reader.YK();
			while (elements.B(YFP.O(-745829918), iCB.c))
			{
				if (OCZ.Q3(reader, group, context, null, YFP.O(-745829918)))
					reader.fK(true);
				else if (!reader.w3(group.Om()))
				{
					// If neither Q3 nor w3 handles an element, it raises a DataLoss warning only
					// when OCZ.tK accepts its name; otherwise it is silently skipped.
					if (OCZ.tK(elements.s()))
						reader.e3(WarningType.DataLoss, true, YFP.O(-745829918));
				}
			}
		}

		#endregion
	}
}
