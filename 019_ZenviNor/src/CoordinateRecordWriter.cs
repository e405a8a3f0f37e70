/*
 * Applies a decoded world-transform record to the render state by translating the state's world
 * matrix by the record's X and Y offsets.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.CadObjects.Solid;
using ZenviNor.FileFormats.Cad.CadObjects.Spline;
using ZenviNor.FileFormats.Cad.CadObjects.Entities;
using ZenviNor.FileFormats.Cad.CadObjects.Tables;
using ZenviNor.FileFormats.Cad.CadObjects.Tables.Classes;
using ZenviNor.FileFormats.Cad.CadObjects.Clasees;
using ZenviNor.FileFormats.Cad.CadObjects.HatchEdgePaths;
using ZenviNor.FileFormats.Cad.CadObjects.HatchPatternDefinitionLines;
using System.Linq;
using ZenviNor.FileFormats.Cad.CadObjects.Attributes;
using ZenviNor.Common.Utils;
using ZenviNor;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Cad.CadEntities;
using ZenviNor.FileFormats.Cad.CadSupportedObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionaries;
using ZenviNor.FileFormats.Cad.CadObjects.Image;

internal sealed class CoordinateRecordWriter : StrategyBase
{
	protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
	{
		// The cast expects a header built as a WorldTransformRecord, as CoordinateRecordReader
		// produces; any other header type throws InvalidCastException.
		WorldTransformRecord record = (WorldTransformRecord)header;
		// The enabled flag picks the matrix order: when set, the translation is appended to the
		// existing world transform, otherwise it is prepended.
		state.GetWorldTransform().Translate(record.GetOffsetX(), record.GetOffsetY(), record.GetIsEnabled() ? MatrixOrder.Append : MatrixOrder.Prepend);
	}
}
