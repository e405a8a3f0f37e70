/*
 * Maps each EMF+ record type to the ValueSerializer3 that handles it, with a shared RelativeSeeker
 * for any type not in the map. The static constructor builds the map once, before the first
 * GetHandler call, and creates one handler per entry. Every lookup of a type therefore returns the
 * same instance, and any state a handler keeps is shared by all callers.
 */
using System.Collections.Generic;

internal static class HandlerRegistry6
{
	/// <summary>
	/// Filled only in the static constructor; no code here changes it afterwards.
	/// </summary>
	private static Dictionary<EmfPlusRecordType, ValueSerializer3> _handlers;

	/// <summary>
	/// Returned for every type without an entry, such as EmfPlusRecordType.Invalid,
	/// MultiFormatStart and the plain EMF record types in the same enum.
	/// </summary>
	private static RelativeSeeker _defaultHandler;

	static HandlerRegistry6()
	{
		_defaultHandler = new RelativeSeeker();
		_handlers = new Dictionary<EmfPlusRecordType, ValueSerializer3>();
		// Dictionary.Add throws on a repeated key, so adding a type twice would make the static
		// constructor fail and leave the class unusable behind a TypeInitializationException.
		_handlers.Add(EmfPlusRecordType.OffsetClip, new SizeRecordWriter3());
		_handlers.Add(EmfPlusRecordType.ResetClip, new EmptyStreamWriter3());
		_handlers.Add(EmfPlusRecordType.SetClipPath, new NullWriter2());
		_handlers.Add(EmfPlusRecordType.SetClipRect, new PayloadWriter2());
		_handlers.Add(EmfPlusRecordType.SetClipRegion, new NoOpSerializer());
		_handlers.Add(EmfPlusRecordType.Comment, new LineStyleHandler());
		_handlers.Add(EmfPlusRecordType.EndOfFile, new EmptyWriter());
		_handlers.Add(EmfPlusRecordType.GetDC, new EmptyStreamWriter());
		_handlers.Add(EmfPlusRecordType.Header, new RecordSerializer9());
		_handlers.Add(EmfPlusRecordType.Clear, new BinaryStreamWriter2());
		_handlers.Add(EmfPlusRecordType.DrawArc, new CoordinateWriter());
		_handlers.Add(EmfPlusRecordType.DrawBeziers, new ContentSerializer());
		_handlers.Add(EmfPlusRecordType.DrawClosedCurve, new PackageWriter3());
		_handlers.Add(EmfPlusRecordType.DrawCurve, new FloatRecordWriter());
		_handlers.Add(EmfPlusRecordType.DrawDriverString, new ObjectStreamWriter());
		_handlers.Add(EmfPlusRecordType.DrawEllipse, new ContainerSerializer2());
		_handlers.Add(EmfPlusRecordType.DrawImage, new CompositeWriter2());
		_handlers.Add(EmfPlusRecordType.DrawImagePoints, new ObjectWriter3());
		_handlers.Add(EmfPlusRecordType.DrawLines, new ObjectListWriter());
		_handlers.Add(EmfPlusRecordType.DrawPath, new EntryWriter());
		_handlers.Add(EmfPlusRecordType.DrawPie, new PointPairWriter());
		_handlers.Add(EmfPlusRecordType.DrawRects, new ArrayStreamSerializer());
		_handlers.Add(EmfPlusRecordType.DrawString, new RecordWriter6());
		_handlers.Add(EmfPlusRecordType.FillClosedCurve, new SectionWriter3());
		_handlers.Add(EmfPlusRecordType.FillEllipse, new TypedStreamWriter());
		_handlers.Add(EmfPlusRecordType.FillPath, new BrtRecordWriter());
		_handlers.Add(EmfPlusRecordType.FillPie, new BinaryObjectWriter2());
		_handlers.Add(EmfPlusRecordType.FillPolygon, new SoundStreamHandler());
		_handlers.Add(EmfPlusRecordType.FillRects, new ObjectStreamWriter4());
		_handlers.Add(EmfPlusRecordType.FillRegion, new BinaryValueWriter2());
		_handlers.Add(EmfPlusRecordType.Object, new ObjectRecordWriter3());
		_handlers.Add(EmfPlusRecordType.SerializableObject, new BinaryStateWriter());
		_handlers.Add(EmfPlusRecordType.SetAntiAliasMode, new DefineHandler());
		_handlers.Add(EmfPlusRecordType.SetCompositingMode, new EmptyStreamWriter2());
		_handlers.Add(EmfPlusRecordType.SetCompositingQuality, new NullStreamWriter());
		_handlers.Add(EmfPlusRecordType.SetInterpolationMode, new NullRecordWriter());
		_handlers.Add(EmfPlusRecordType.SetPixelOffsetMode, new ObjectWriterNull());
		_handlers.Add(EmfPlusRecordType.SetRenderingOrigin, new BinaryRecordWriter4());
		_handlers.Add(EmfPlusRecordType.SetTextContrast, new NullWriter());
		_handlers.Add(EmfPlusRecordType.SetTextRenderingHint, new NullStreamSerializer());
		_handlers.Add(EmfPlusRecordType.BeginContainer, new ColorTransformHandler());
		_handlers.Add(EmfPlusRecordType.BeginContainerNoParams, new DataWriter2());
		_handlers.Add(EmfPlusRecordType.EndContainer, new BinaryDataWriter2());
		_handlers.Add(EmfPlusRecordType.Restore, new JshRecordWriter());
		_handlers.Add(EmfPlusRecordType.Save, new KeyWriter());
		_handlers.Add(EmfPlusRecordType.SetTSClip, new IndexRecordWriter());
		_handlers.Add(EmfPlusRecordType.SetTSGraphics, new HeaderRecordWriter());
		_handlers.Add(EmfPlusRecordType.MultiplyWorldTransform, new ObjectWriter());
		_handlers.Add(EmfPlusRecordType.ResetWorldTransform, new EmptyRecordWriter());
		_handlers.Add(EmfPlusRecordType.RotateWorldTransform, new FloatWriter());
		_handlers.Add(EmfPlusRecordType.ScaleWorldTransform, new Point2DWriter());
		_handlers.Add(EmfPlusRecordType.SetPageTransform, new FloatValueWriter());
		_handlers.Add(EmfPlusRecordType.SetWorldTransform, new RecordSerializer7());
		// This is the last of the 54 entries.
		_handlers.Add(EmfPlusRecordType.TranslateWorldTransform, new Vector2Serializer());
	}

	/// <summary>
	/// For example, DrawPie returns the PointPairWriter created above, while a type with no entry
	/// returns _defaultHandler.
	/// </summary>
	internal static ValueSerializer3 GetHandler(EmfPlusRecordType type)
	{
		ValueSerializer3 handler = _defaultHandler;
		// A missing key never reaches the indexer, so lookups of unmapped types do not throw
		// KeyNotFoundException.
		if (_handlers.ContainsKey(type))
		{
			handler = _handlers[type];
		}
		return handler;
	}
}
