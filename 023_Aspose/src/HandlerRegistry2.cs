/*
 * Maps each record type to the stream serializer that handles it. The static constructor fills the
 * table once, before first use, with one instance per type. Every caller of GetHandler for a given
 * type therefore shares that same object and any state it keeps. Types that are not in the table
 * fall through to one shared JUk instance instead of raising an error.
 */
using System.Collections.Generic;

internal static class HandlerRegistry2
{
	/// <summary>
	/// Filled only in the static constructor and never changed afterward, so later access is
	/// lookups only.
	/// </summary>
	private static Dictionary<EmfPlusRecordType2, StreamSerializerBase> handlers;

	/// <summary>
	/// Returned for every record type that has no entry in handlers.
	/// </summary>
	private static JUk defaultHandler;

	/// <summary>
	/// Dictionary.Add throws on a repeated key. Listing a record type twice here would make the
	/// type initializer fail, and every later use of HandlerRegistry2 would then throw
	/// TypeInitializationException.
	/// </summary>
	static HandlerRegistry2()
	{
		defaultHandler = new JUk();
		handlers = new Dictionary<EmfPlusRecordType2, StreamSerializerBase>();
		handlers.Add(EmfPlusRecordType2.OffsetClip, new sUk());
		handlers.Add(EmfPlusRecordType2.ResetClip, new AUk());
		handlers.Add(EmfPlusRecordType2.SetClipPath, new wUk());
		handlers.Add(EmfPlusRecordType2.SetClipRect, new zUk());
		handlers.Add(EmfPlusRecordType2.SetClipRegion, new lUk());
		handlers.Add(EmfPlusRecordType2.Comment, new GUW());
		handlers.Add(EmfPlusRecordType2.EndOfFile, new YUk());
		handlers.Add(EmfPlusRecordType2.GetDC, new FUk());
		handlers.Add(EmfPlusRecordType2.Header, new jUk());
		handlers.Add(EmfPlusRecordType2.Clear, new JUW());
		handlers.Add(EmfPlusRecordType2.DrawArc, new ZUW());
		handlers.Add(EmfPlusRecordType2.DrawBeziers, new dUk());
		handlers.Add(EmfPlusRecordType2.DrawClosedCurve, new vUk());
		handlers.Add(EmfPlusRecordType2.DrawCurve, new cUk());
		handlers.Add(EmfPlusRecordType2.DrawDriverString, new tUk());
		handlers.Add(EmfPlusRecordType2.DrawEllipse, new nUk());
		handlers.Add(EmfPlusRecordType2.DrawImage, new bUk());
		handlers.Add(EmfPlusRecordType2.DrawImagePoints, new BUk());
		handlers.Add(EmfPlusRecordType2.DrawLines, new mUk());
		handlers.Add(EmfPlusRecordType2.DrawPath, new OUk());
		handlers.Add(EmfPlusRecordType2.DrawPie, new RectangleWriter2());
		handlers.Add(EmfPlusRecordType2.DrawRects, new ArrayPayloadSerializer());
		handlers.Add(EmfPlusRecordType2.DrawString, new eUk());
		handlers.Add(EmfPlusRecordType2.FillClosedCurve, new MUk());
		handlers.Add(EmfPlusRecordType2.FillEllipse, new TUk());
		handlers.Add(EmfPlusRecordType2.FillPath, new KUk());
		handlers.Add(EmfPlusRecordType2.FillPie, new IUk());
		handlers.Add(EmfPlusRecordType2.FillPolygon, new VUk());
		handlers.Add(EmfPlusRecordType2.FillRects, new UUk());
		handlers.Add(EmfPlusRecordType2.FillRegion, new XUk());
		handlers.Add(EmfPlusRecordType2.Object, new yUk());
		handlers.Add(EmfPlusRecordType2.SerializableObject, new aUk());
		handlers.Add(EmfPlusRecordType2.SetAntiAliasMode, new HUk());
		handlers.Add(EmfPlusRecordType2.SetCompositingMode, new xUk());
		handlers.Add(EmfPlusRecordType2.SetCompositingQuality, new kUk());
		handlers.Add(EmfPlusRecordType2.SetInterpolationMode, new SUk());
		handlers.Add(EmfPlusRecordType2.SetPixelOffsetMode, new PUk());
		handlers.Add(EmfPlusRecordType2.SetRenderingOrigin, new HeaderStreamWriter());
		handlers.Add(EmfPlusRecordType2.SetTextContrast, new qUk());
		handlers.Add(EmfPlusRecordType2.SetTextRenderingHint, new DUk());
		handlers.Add(EmfPlusRecordType2.BeginContainer, new oUW());
		handlers.Add(EmfPlusRecordType2.BeginContainerNoParams, new WUW());
		handlers.Add(EmfPlusRecordType2.EndContainer, new NUk());
		handlers.Add(EmfPlusRecordType2.Restore, new LUk());
		handlers.Add(EmfPlusRecordType2.Save, new fUk());
		handlers.Add(EmfPlusRecordType2.SetTSClip, new hUk());
		handlers.Add(EmfPlusRecordType2.SetTSGraphics, new RecordStreamSerializer());
		handlers.Add(EmfPlusRecordType2.MultiplyWorldTransform, new pUk());
		handlers.Add(EmfPlusRecordType2.ResetWorldTransform, new rUk());
		handlers.Add(EmfPlusRecordType2.RotateWorldTransform, new iUk());
		handlers.Add(EmfPlusRecordType2.ScaleWorldTransform, new QUk());
		handlers.Add(EmfPlusRecordType2.SetPageTransform, new RUk());
		handlers.Add(EmfPlusRecordType2.SetWorldTransform, new WUk());
		handlers.Add(EmfPlusRecordType2.TranslateWorldTransform, new oUk());
	}

	/// <summary>
	/// Never returns null. The result starts as the shared default and is replaced only when
	/// recordType has an entry. For example, DrawPie yields the RectangleWriter2 instance, while a
	/// type missing from the list yields the JUk instance.
	/// </summary>
	internal static StreamSerializerBase GetHandler(EmfPlusRecordType2 recordType)
	{
		StreamSerializerBase result = defaultHandler;
		// ContainsKey guards the indexer, which would throw KeyNotFoundException for a missing
		// key.
		if (handlers.ContainsKey(recordType))
		{
			result = handlers[recordType];
		}
		return result;
	}
}
