/*
 * Maps each WMF record type to the class that models it, so a record can become a new object and
 * an object can be traced back to its record type. The static constructor fills a single
 * dictionary before either method can run. CreateRecordObject looks up forward by the record's
 * type, and GetRecordType searches backward by the object's runtime class. Types missing from the
 * table fall back to WmfUntyped on the way in and to WmfRecordType.None on the way out.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal static class WmfRecordRegistry
{
    /// <summary>
    /// The key is the record type and the value is the class to instantiate. The table is filled
    /// only in the static constructor. Each class appears once as a value, which keeps the reverse
    /// lookup in GetRecordType unambiguous.
    /// </summary>
    private static readonly Dictionary<WmfRecordType, Type> TypeDictionary;

    static WmfRecordRegistry()
    {
        TypeDictionary = new Dictionary<WmfRecordType, Type>();

        // Dictionary.Add throws on a repeated key, so a duplicated record type in this list would
        // fail the static constructor and make every later use of the class throw
        // TypeInitializationException.
        TypeDictionary.Add(WmfRecordType.ExtTextOut, typeof(WmfExtTextOut));
        TypeDictionary.Add(WmfRecordType.SetWindowExt, typeof(WmfSetWindowExt));
        TypeDictionary.Add(WmfRecordType.SetWindowOrg, typeof(WmfSetWindowOrg));
        TypeDictionary.Add(WmfRecordType.SetMapMode, typeof(WmfSetMapMode));
        TypeDictionary.Add(WmfRecordType.SetBkMode, typeof(WmfSetBkMode));
        TypeDictionary.Add(WmfRecordType.SetPolyfillMode, typeof(WmfSetPolyFillMode));
        TypeDictionary.Add(WmfRecordType.SetTextAlign, typeof(WmfSetTextAlign));
        TypeDictionary.Add(WmfRecordType.SetTextColor, typeof(WmfSetTextColor));
        TypeDictionary.Add(WmfRecordType.SetRop2, typeof(WmfSetRop2));
        TypeDictionary.Add(WmfRecordType.Escape, typeof(WmfEscape));
        TypeDictionary.Add(WmfRecordType.CreatePenIndirect, typeof(WmfCreatePenInDirect));
        TypeDictionary.Add(WmfRecordType.CreateBrushIndirect, typeof(WmfCreateBrushInDirect));
        TypeDictionary.Add(WmfRecordType.CreateFontIndirect, typeof(WmfCreateFontInDirect));
        TypeDictionary.Add(WmfRecordType.Polygon, typeof(WmfPolygon));
        TypeDictionary.Add(WmfRecordType.PolyPolygon, typeof(WmfPolyPolygon));
        TypeDictionary.Add(WmfRecordType.Polyline, typeof(WmfPolyLine));
        TypeDictionary.Add(WmfRecordType.Moveto, typeof(WmfMoveTo));
        TypeDictionary.Add(WmfRecordType.LineTo, typeof(WmfLineTo));
        TypeDictionary.Add(WmfRecordType.SaveDc, typeof(WmfSaveDc));
        TypeDictionary.Add(WmfRecordType.RestoreDc, typeof(WmfRestoreDc));
        TypeDictionary.Add(WmfRecordType.IntersectClipRect, typeof(WmfIntersectClipRect));
        TypeDictionary.Add(WmfRecordType.SelectObject, typeof(WmfSelectObject));
        TypeDictionary.Add(WmfRecordType.DeleteObject, typeof(WmfDeleteObject));
        TypeDictionary.Add(WmfRecordType.CreatePalette, typeof(WmfCreatePalette));
        TypeDictionary.Add(WmfRecordType.SelectPalette, typeof(WmfSelectPalette));
        TypeDictionary.Add(WmfRecordType.RealizePalette, typeof(WmfRealizePalette));
        TypeDictionary.Add(WmfRecordType.SetPaletteEntries, typeof(WmfSetPalentries));
        TypeDictionary.Add(WmfRecordType.SetTextJustification, typeof(WmfSetTextJustification));
        TypeDictionary.Add(WmfRecordType.SetBkColor, typeof(WmfSetBkColor));
        TypeDictionary.Add(WmfRecordType.SetStretchBltMode, typeof(WmfSetStretchbltMode));
        TypeDictionary.Add(WmfRecordType.Rectangle, typeof(WmfRectangle));
        TypeDictionary.Add(WmfRecordType.Ellipse, typeof(WmfEllipse));
        TypeDictionary.Add(WmfRecordType.DibStrechBlt, typeof(WmfDibStrechBlt));
        TypeDictionary.Add(WmfRecordType.SelectClipRegion, typeof(WmfSelectClipRegion));
        TypeDictionary.Add(WmfRecordType.SetTextCharExtra, typeof(WmfSetTextCharExtra));
        TypeDictionary.Add(WmfRecordType.ResizePalette, typeof(WmfResizePalette));
        TypeDictionary.Add(WmfRecordType.DibCreatePatternBrush, typeof(WmfDibCreatePatternBrush));
        TypeDictionary.Add(WmfRecordType.SetLayout, typeof(WmfSetLayout));
        TypeDictionary.Add(WmfRecordType.OffsetViewportOrg, typeof(WmfOffsetViewPortOrg));
        TypeDictionary.Add(WmfRecordType.OffsetClipRegion, typeof(WmfOffsetClipRgn));
        TypeDictionary.Add(WmfRecordType.FillRegion, typeof(WmfFillRegion));
        TypeDictionary.Add(WmfRecordType.SetMapperFlags, typeof(WmfSetMapperFlags));
        TypeDictionary.Add(WmfRecordType.SetViewPortOrg, typeof(WmfSetViewportOrg));
        TypeDictionary.Add(WmfRecordType.SetViewportExt, typeof(WmfSetViewportExt));
        TypeDictionary.Add(WmfRecordType.OffsetWindowOrg, typeof(WmfOffsetWindowOrg));
        TypeDictionary.Add(WmfRecordType.ScaleWindowExt, typeof(WmfScaleWindowExt));
        TypeDictionary.Add(WmfRecordType.ScaleViewportExt, typeof(WmfScaleViewportExt));
        TypeDictionary.Add(WmfRecordType.ExcludeClipRect, typeof(WmfExcludeClipRect));
        TypeDictionary.Add(WmfRecordType.FloodFill, typeof(WmfFloodFill));
        TypeDictionary.Add(WmfRecordType.FrameRegion, typeof(WmfFrameRegion));
        TypeDictionary.Add(WmfRecordType.AnimatePalette, typeof(WmfAnimatePalette));
        TypeDictionary.Add(WmfRecordType.TextOut, typeof(WmfTextOut));
        TypeDictionary.Add(WmfRecordType.ExtFloodFill, typeof(WmfExtFloodFill));
        TypeDictionary.Add(WmfRecordType.SetPixel, typeof(WmfSetPixel));
        TypeDictionary.Add(WmfRecordType.RoundRect, typeof(WmfRoundRect));
        TypeDictionary.Add(WmfRecordType.PatBlt, typeof(WmfPatBlt));
        TypeDictionary.Add(WmfRecordType.Pie, typeof(WmfPie));
        TypeDictionary.Add(WmfRecordType.StretchBlt, typeof(WmfStretchBlt));
        TypeDictionary.Add(WmfRecordType.InvertRegion, typeof(WmfInvertRegion));
        TypeDictionary.Add(WmfRecordType.PaintRegion, typeof(WmfPaintRegion));
        TypeDictionary.Add(WmfRecordType.Arc, typeof(WmfArc));
        TypeDictionary.Add(WmfRecordType.Chord, typeof(WmfChord));
        TypeDictionary.Add(WmfRecordType.BitBlt, typeof(WmfBitBlt));
        TypeDictionary.Add(WmfRecordType.SetDibToDev, typeof(WmfSetDibToDev));
        TypeDictionary.Add(WmfRecordType.DibBitBlt, typeof(WmfDibBitBlt));
        TypeDictionary.Add(WmfRecordType.StretchDib, typeof(WmfStretchDib));
        TypeDictionary.Add(WmfRecordType.CreatePatternBrush, typeof(WmfCreatePatternBrush));
        TypeDictionary.Add(WmfRecordType.CreateRegion, typeof(WmfCreateRegion));
        TypeDictionary.Add(WmfRecordType.SetRelabs, typeof(WmfSetRelabs));
        // Eof is registered like any other record, so the end marker also becomes its own object
        // instead of falling back to WmfUntyped.
        TypeDictionary.Add(WmfRecordType.Eof, typeof(WmfEof));
    }

    /// <summary>
    /// Builds a fresh instance on each call, using the registered class's public parameterless
    /// constructor. The record is read only for its type, and none of its data is copied into the
    /// result.
    /// </summary>
    internal static WmfObject CreateRecordObject(WmfRecord record)
    {
        // Record types outside the table, None among them since it is never added, are not an
        // error; they yield a WmfUntyped object.
        if (!TypeDictionary.ContainsKey(record.RecordType))
        {
            return new WmfUntyped();
        }

        // The cast requires every registered class to derive from WmfObject; otherwise it fails
        // with InvalidCastException at this point.
        var result = (WmfObject)Activator.CreateInstance(TypeDictionary[record.RecordType]);
        return result;
    }

    /// <summary>
    /// Reverse lookup by exact runtime class: a linear scan over the 70 entries that compares Type
    /// objects for equality. A subclass of a registered class therefore does not match its base
    /// class's entry.
    /// </summary>
    internal static WmfRecordType GetRecordType(WmfObject wmfObject)
    {
        foreach (KeyValuePair<WmfRecordType, Type> pair in TypeDictionary)
        {
            // A null wmfObject throws NullReferenceException here on the first comparison, because
            // the table is never empty.
            if (pair.Value == wmfObject.GetType())
            {
                return pair.Key;
            }
        }

        // Reached for WmfUntyped and any class not in the table. Objects made by the fallback in
        // CreateRecordObject therefore map back to None, not to the record type they were read
        // from.
        return WmfRecordType.None;
    }
}
