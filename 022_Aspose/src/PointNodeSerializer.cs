/*
 * Writes and reads BezierSegment2 nodes. WriteContent stores the kind and four points under five
 * keys, and CreateNode reads them back under the same keys.
 */
using System.Drawing;
using Aspose.PSD.FileFormats.Psd.Layers.Text;
using Aspose.Rendering;

internal sealed class PointNodeSerializer : NodeSerializer
{
	public PointNodeSerializer()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string GetTagName()
	{
		return StringTable.DecodeString(2109649154);
	}

	/// <summary>
	/// WriteContent relies on this check: for any other node type its as-cast yields null, and its
	/// first Write call throws NullReferenceException.
	/// </summary>
	public override bool Accepts(GarmenixNode garmenixNode)
	{
		return garmenixNode is BezierSegment2;
	}

	protected override void WriteContent(GarmenixNode garmenixNode, StreamBackedSource2 builder)
	{
		BezierSegment2 nextField = garmenixNode as BezierSegment2;
		builder.GetCache().Write(StringTable.DecodeString(2109716918), nextField.GetKind());
		builder.GetCache().Write(StringTable.DecodeString(2109716903), nextField.GetPoints().GetStart());
		builder.GetCache().Write(StringTable.DecodeString(2109716948), nextField.GetPoints().GetControl1());
		builder.GetCache().Write(StringTable.DecodeString(2109716936), nextField.GetPoints().GetControl2());
		builder.GetCache().Write(StringTable.DecodeString(2109716988), nextField.GetPoints().GetEnd());
	}

	protected override GarmenixNode CreateNode(NodeValueParser reader)
	{
		RgbColor type;
		// Without the kind key no node is built and null is returned. A kind with any of the four
		// points missing yields a segment built from the kind alone.
		if (reader.TryGetId(StringTable.DecodeString(2109716918), out type))
		{
			PointF container, startDistance, controlDistanceOut, controlDistanceIn;

			if (reader.TryGetPointF(StringTable.DecodeString(2109716903), out container) && reader.TryGetPointF(StringTable.DecodeString(2109716948), out startDistance) && reader.TryGetPointF(StringTable.DecodeString(2109716936), out controlDistanceOut) && reader.TryGetPointF(StringTable.DecodeString(2109716988), out controlDistanceIn))
			{
				// The points are read in the same key order WriteContent writes them: start,
				// control 1, control 2, end.
				BezierSegment3 path = new BezierSegment3(PointF.Empty, PointF.Empty, PointF.Empty);
				path.SetStart(container);
				path.SetControl1(startDistance);
				path.SetControl2(controlDistanceOut);
				path.SetEnd(controlDistanceIn);
				return new BezierSegment2(path, type);
			}

			return new BezierSegment2(type);
		}

		return null;
	}
}
