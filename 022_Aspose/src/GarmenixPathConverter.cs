/*
 * Turns a GarmenixPath into named values and child nodes on the writer's cache, and rebuilds a new
 * GarmenixPath from a NodeValueParser by looking up the same keys. The fill mode is written every
 * time, while the transform, brush, clip path, pen and jump link are each guarded by a null check.
 * WriteContent expects a node that Accepts approved, since its as-cast yields null for any other
 * type.
 */
using System;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

/// <summary>
/// Writes and reads GarmenixPath nodes. Each optional part is written only when set and restored only
/// when present.
/// </summary>
internal sealed class GarmenixPathConverter : NodeSerializer
{
	protected override string GetTagName()
	{
		return StringTable.DecodeString(2109718254);
	}

	public override bool Accepts(GarmenixNode node)
	{
		return node is GarmenixPath;
	}

	protected override void WriteContent(GarmenixNode node, StreamBackedSource2 writer)
	{
		GarmenixPath path = node as GarmenixPath;
		writer.GetCache().WriteValue(StringTable.DecodeString(2109718037), (Enum)path.GetFillMode());
		if (((CompositeNodeBase)path).GetTransform() != null)
		{
			writer.GetCache().WriteValue(StringTable.DecodeString(2109716774), ((CompositeNodeBase)path).GetTransform());
		}
		if (path.GetBrush() != null)
		{
			writer.GetCache().WriteNode(StringTable.DecodeString(2109624017), path.GetBrush());
		}
		if (((CompositeNodeBase)path).GetClipPath() != null)
		{
			writer.GetCache().WriteNode(StringTable.DecodeString(2109623948), ((CompositeNodeBase)path).GetClipPath());
		}
		if (path.GetPen() != null)
		{
			writer.GetCache().WriteNode(StringTable.DecodeString(2109623979), path.GetPen());
		}
		if (path.GetJumpLink() != null)
		{
			writer.GetCache().WriteNode(StringTable.DecodeString(2109623995), path.GetJumpLink());
		}
	}

	protected override GarmenixNode CreateNode(NodeValueParser reader)
	{
		GarmenixPath path = new GarmenixPath();
		AffineMatrix2 transform;
		// Each key read here must match the string used for the same part in WriteContent, or that
		// part is skipped on reading.
		if (reader.TryGetMatrix(StringTable.DecodeString(2109716774), out transform))
		{
			path.SetTransform(transform);
		}
		GarmenixPath clipPath;
		if (reader.TryGetPath(StringTable.DecodeString(2109623948), out clipPath))
		{
			path.SetClipPath(clipPath);
		}
		JumpLink link;
		if (reader.TryGetRegion(StringTable.DecodeString(2109623995), out link))
		{
			path.SetJumpLink(link);
		}
		StrokeStyle pen;
		if (reader.TryGetPen(StringTable.DecodeString(2109623979), out pen))
		{
			path.SetPen(pen);
		}
		BrushBase brush;
		if (reader.TryGetFormat(StringTable.DecodeString(2109624017), out brush))
		{
			path.SetBrush(brush);
		}
		// This default only seeds the ref argument; when the key is missing, SetFillMode is not
		// called and the new path keeps its initial fill mode.
		Enum fillMode = FillMode.Alternate;
		if (reader.TryGetEnum(StringTable.DecodeString(2109718037), ref fillMode))
		{
			path.SetFillMode((FillMode)fillMode);
		}
		return path;
	}
}
