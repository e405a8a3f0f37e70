/*
 * Wraps a VectorPathRecord as a path record item, handing the record to the base constructor and
 * adding nothing else.
 */
using VectorPathRecord = Aspose.PSD.FileFormats.Core.VectorPaths.VectorPathRecord;
using Point = Aspose.PSD.Point;
using PointF = Aspose.PSD.PointF;
using Rectangle = Aspose.PSD.Rectangle;
using RectangleF = Aspose.PSD.RectangleF;

internal sealed class VectorPathItem : PathRecordBase
{
	/// <summary>
	/// Default .ctor.
	/// </summary>
	/// <param name="record">The VectorPathRecord item.</param>
	internal VectorPathItem(VectorPathRecord record) : base(record)
	{
	}
}
