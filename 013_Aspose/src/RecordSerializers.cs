/*
 * Maps each record kind to the encoder that writes that kind's data, building the table once in
 * the static constructor and reading it through Resolve. Kinds missing from the table fall back to
 * one shared NullRecordWriter. Each registered encoder is a single instance reused on every call
 * for its kind.
 */
using System.Collections.Generic;

internal static class RecordSerializers
{
    #region Fields

    /// <summary>
    /// Filled only by the static constructor and only read afterwards; Dictionary.Add throws on a
    /// repeated key, so each kind may be registered once.
    /// </summary>
    private static Dictionary<ColorKind, RecordEncoder> serializers;
    /// <summary>
    /// Returned by Resolve for any kind that has no entry in the table.
    /// </summary>
    private static NullRecordWriter defaultSerializer;

    #endregion

    /// <summary>
    /// Runs once before first use of the class. A duplicate key here would throw inside the type
    /// initializer, and every later access would then fail with TypeInitializationException.
    /// </summary>
    static RecordSerializers()
    {
        defaultSerializer = new NullRecordWriter();
        serializers = new Dictionary<ColorKind, RecordEncoder>();

        serializers.Add(ColorKind.OffsetClip, new cUY());
        serializers.Add(ColorKind.ResetClip, new tUY());
        serializers.Add(ColorKind.SetClipPath, new eUY());
        serializers.Add(ColorKind.SetClipRect, new NUY());
        serializers.Add(ColorKind.SetClipRegion, new YUY());
        serializers.Add(ColorKind.Comment, new rUk());
        serializers.Add(ColorKind.EndOfFile, new EUk());
        serializers.Add(ColorKind.GetDC, new GUk());
        serializers.Add(ColorKind.Header, new ZUk());
        serializers.Add(ColorKind.Clear, new AUk());
        // DrawArc is served by PointRecordWriter, which writes two floats and then the rectangle
        // data.
        serializers.Add(ColorKind.DrawArc, new PointRecordWriter());
        serializers.Add(ColorKind.DrawBeziers, new iUk());
        serializers.Add(ColorKind.DrawClosedCurve, new fUk());
        serializers.Add(ColorKind.DrawCurve, new QUk());
        serializers.Add(ColorKind.DrawDriverString, new aUk());
        serializers.Add(ColorKind.DrawEllipse, new HUk());
        serializers.Add(ColorKind.DrawImage, new zUk());
        serializers.Add(ColorKind.DrawImagePoints, new wUk());
        serializers.Add(ColorKind.DrawLines, new lUk());
        serializers.Add(ColorKind.DrawPath, new xUk());
        serializers.Add(ColorKind.DrawPie, new kUk());
        serializers.Add(ColorKind.DrawRects, new SUk());
        serializers.Add(ColorKind.DrawString, new RUk());
        serializers.Add(ColorKind.FillClosedCurve, new qUk());
        serializers.Add(ColorKind.FillEllipse, new DUk());
        serializers.Add(ColorKind.FillPath, new hUk());
        serializers.Add(ColorKind.FillPie, new CUk());
        serializers.Add(ColorKind.FillPolygon, new WUk());
        serializers.Add(ColorKind.FillRects, new oUk());
        serializers.Add(ColorKind.FillRegion, new JUk());
        serializers.Add(ColorKind.Object, new vUY());
        serializers.Add(ColorKind.SerializableObject, new uUY());
        serializers.Add(ColorKind.SetAntiAliasMode, new gUY());
        // SetCompositingMode, SetTextContrast and SetTextRenderingHint have explicit entries, so
        // Resolve returns these classes rather than the NullRecordWriter default.
        serializers.Add(ColorKind.SetCompositingMode, new EmptyStreamWriter());
        serializers.Add(ColorKind.SetCompositingQuality, new TUY());
        serializers.Add(ColorKind.SetInterpolationMode, new KUY());
        serializers.Add(ColorKind.SetPixelOffsetMode, new VUY());
        serializers.Add(ColorKind.SetRenderingOrigin, new UUY());
        serializers.Add(ColorKind.SetTextContrast, new NoOpRecordSerializer());
        serializers.Add(ColorKind.SetTextRenderingHint, new EmptyWriter());
        serializers.Add(ColorKind.BeginContainer, new sUk());
        serializers.Add(ColorKind.BeginContainerNoParams, new yUk());
        serializers.Add(ColorKind.EndContainer, new PUk());
        serializers.Add(ColorKind.Restore, new BUY());
        serializers.Add(ColorKind.Save, new mUY());
        serializers.Add(ColorKind.SetTSClip, new jUY());
        serializers.Add(ColorKind.SetTSGraphics, new pUY());
        serializers.Add(ColorKind.MultiplyWorldTransform, new dUY());
        serializers.Add(ColorKind.ResetWorldTransform, new nUY());
        serializers.Add(ColorKind.RotateWorldTransform, new bUY());
        serializers.Add(ColorKind.ScaleWorldTransform, new OUY());
        serializers.Add(ColorKind.SetPageTransform, new IUY());
        serializers.Add(ColorKind.SetWorldTransform, new yUY());
        serializers.Add(ColorKind.TranslateWorldTransform, new sUY());
    }

    #region Methods

    /// <summary>
    /// Never returns null: a kind with an entry gets its encoder, and any other ColorKind value
    /// gets the shared default writer.
    /// </summary>
    internal static RecordEncoder Resolve(ColorKind d)
    {
        RecordEncoder r = defaultSerializer;

        if (serializers.ContainsKey(d))
        {
            r = serializers[d];
        }

        return r;
    }

    #endregion
}
