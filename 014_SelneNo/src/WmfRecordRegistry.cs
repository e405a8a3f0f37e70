/*
 * Maps WMF record type codes to the object classes that represent them, in both directions. The
 * static constructor fills one dictionary once. CreateRecordObject reads that dictionary forward
 * to create an empty object for a parsed record's type, and GetRecordType scans it in reverse to
 * recover the code from an object's class. Record types with no entry become WmfUntyped objects,
 * and classes with no entry map back to WmfRecordType.None. Both methods depend on the table being
 * complete before first use, which the static constructor ensures.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal static class WmfRecordRegistry
{
    /// <summary>
    /// Forward table from record code to object class that also serves the reverse lookup. Each
    /// class appears under exactly one key below, which keeps GetRecordType's reverse scan
    /// unambiguous.
    /// </summary>
    private static readonly Dictionary<WmfRecordType, Type> WmfObjectRecordTypesList;
    /// <summary>
    /// Runs once, before the first use of either method. Dictionary.Add throws on a repeated key,
    /// so adding one record type twice here would make this constructor fail, and every later call
    /// into the class would throw TypeInitializationException.
    /// </summary>
    static WmfRecordRegistry()
    {
        WmfObjectRecordTypesList = new Dictionary<WmfRecordType, Type>();
        // Every class registered here must derive from WmfObject and have a public parameterless
        // constructor, because CreateRecordObject builds it with Activator.CreateInstance and
        // casts the result.
        WmfObjectRecordTypesList.Add(WmfRecordType.ExtTextOut, typeof(WmfExtTextOut));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetWindowExt, typeof(WmfSetWindowExt));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetWindowOrg, typeof(WmfSetWindowOrg));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetMapMode, typeof(WmfSetMapMode));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetBkMode, typeof(WmfSetBkMode));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetPolyFillMode, typeof(WmfSetPolyFillMode));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetTextAlign, typeof(WmfSetTextAlign));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetTextColor, typeof(WmfSetTextColor));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetRop2, typeof(WmfSetRop2));
        WmfObjectRecordTypesList.Add(WmfRecordType.Escape, typeof(WmfEscape));
        WmfObjectRecordTypesList.Add(WmfRecordType.CreatePenIndirect, typeof(WmfCreatePenInDirect));
        WmfObjectRecordTypesList.Add(WmfRecordType.CreateBrushIndirect, typeof(WmfCreateBrushInDirect));
        WmfObjectRecordTypesList.Add(WmfRecordType.CreateFontIndirect, typeof(WmfCreateFontInDirect));
        WmfObjectRecordTypesList.Add(WmfRecordType.Polygon, typeof(WmfPolygon));
        WmfObjectRecordTypesList.Add(WmfRecordType.PolyPolygon, typeof(WmfPolyPolygon));
        WmfObjectRecordTypesList.Add(WmfRecordType.Polyline, typeof(WmfPolyLine));
        WmfObjectRecordTypesList.Add(WmfRecordType.MoveTo, typeof(WmfMoveTo));
        WmfObjectRecordTypesList.Add(WmfRecordType.LineTo, typeof(WmfLineTo));
        WmfObjectRecordTypesList.Add(WmfRecordType.SaveDC, typeof(WmfSaveDc));
        WmfObjectRecordTypesList.Add(WmfRecordType.RestoreDC, typeof(WmfRestoreDc));
        WmfObjectRecordTypesList.Add(WmfRecordType.IntersectClipRect, typeof(WmfIntersectClipRect));
        WmfObjectRecordTypesList.Add(WmfRecordType.SelectObject, typeof(WmfSelectObject));
        WmfObjectRecordTypesList.Add(WmfRecordType.DeleteObject, typeof(WmfDeleteObject));
        WmfObjectRecordTypesList.Add(WmfRecordType.CreatePalette, typeof(WmfCreatePalette));
        WmfObjectRecordTypesList.Add(WmfRecordType.SelectPalette, typeof(WmfSelectPalette));
        WmfObjectRecordTypesList.Add(WmfRecordType.RealizePalette, typeof(WmfRealizePalette));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetPalEntries, typeof(WmfSetPalentries));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetTextJustification, typeof(WmfSetTextJustification));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetBkColor, typeof(WmfSetBkColor));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetStretchBltMode, typeof(WmfSetStretchbltMode));
        WmfObjectRecordTypesList.Add(WmfRecordType.Rectangle, typeof(WmfRectangle));
        WmfObjectRecordTypesList.Add(WmfRecordType.Ellipse, typeof(WmfEllipse));
        WmfObjectRecordTypesList.Add(WmfRecordType.DibStretchBlt, typeof(WmfDibStrechBlt));
        WmfObjectRecordTypesList.Add(WmfRecordType.SelectClipRegion, typeof(WmfSelectClipRegion));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetTextCharacterExtra, typeof(WmfSetTextCharExtra));
        WmfObjectRecordTypesList.Add(WmfRecordType.ResizePalette, typeof(WmfResizePalette));
        WmfObjectRecordTypesList.Add(WmfRecordType.DibCreatePatternBrush, typeof(WmfDibCreatePatternBrush));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetLayout, typeof(WmfSetLayout));
        WmfObjectRecordTypesList.Add(WmfRecordType.OffsetViewportOrg, typeof(WmfOffsetViewPortOrg));
        WmfObjectRecordTypesList.Add(WmfRecordType.OffsetClipRgn, typeof(WmfOffsetClipRgn));
        WmfObjectRecordTypesList.Add(WmfRecordType.FillRegion, typeof(WmfFillRegion));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetMapperFlags, typeof(WmfSetMapperFlags));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetViewPortOrg, typeof(WmfSetViewportOrg));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetViewPortExt, typeof(WmfSetViewportExt));
        WmfObjectRecordTypesList.Add(WmfRecordType.OffsetWindowOrg, typeof(WmfOffsetWindowOrg));
        WmfObjectRecordTypesList.Add(WmfRecordType.ScaleWindowExt, typeof(WmfScaleWindowExt));
        WmfObjectRecordTypesList.Add(WmfRecordType.ScaleViewportExt, typeof(WmfScaleViewportExt));
        WmfObjectRecordTypesList.Add(WmfRecordType.ExcludeClipRect, typeof(WmfExcludeClipRect));
        WmfObjectRecordTypesList.Add(WmfRecordType.FloodFill, typeof(WmfFloodFill));
        WmfObjectRecordTypesList.Add(WmfRecordType.FrameRegion, typeof(WmfFrameRegion));
        WmfObjectRecordTypesList.Add(WmfRecordType.AnimatePalette, typeof(WmfAnimatePalette));
        WmfObjectRecordTypesList.Add(WmfRecordType.TextOut, typeof(WmfTextOut));
        WmfObjectRecordTypesList.Add(WmfRecordType.ExtFloodFill, typeof(WmfExtFloodFill));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetPixel, typeof(WmfSetPixel));
        WmfObjectRecordTypesList.Add(WmfRecordType.RoundRect, typeof(WmfRoundRect));
        WmfObjectRecordTypesList.Add(WmfRecordType.PatBlt, typeof(WmfPatBlt));
        WmfObjectRecordTypesList.Add(WmfRecordType.Pie, typeof(WmfPie));
        WmfObjectRecordTypesList.Add(WmfRecordType.StretchBlt, typeof(WmfStretchBlt));
        WmfObjectRecordTypesList.Add(WmfRecordType.InvertRegion, typeof(WmfInvertRegion));
        WmfObjectRecordTypesList.Add(WmfRecordType.PaintRegion, typeof(WmfPaintRegion));
        WmfObjectRecordTypesList.Add(WmfRecordType.Arc, typeof(WmfArc));
        WmfObjectRecordTypesList.Add(WmfRecordType.Chord, typeof(WmfChord));
        WmfObjectRecordTypesList.Add(WmfRecordType.BitBlt, typeof(WmfBitBlt));
        WmfObjectRecordTypesList.Add(WmfRecordType.SetDibToDev, typeof(WmfSetDibToDev));
        WmfObjectRecordTypesList.Add(WmfRecordType.DibBitBlt, typeof(WmfDibBitBlt));
        WmfObjectRecordTypesList.Add(WmfRecordType.StretchDIB, typeof(WmfStretchDib));
        WmfObjectRecordTypesList.Add(WmfRecordType.CreatePatternBrush, typeof(WmfCreatePatternBrush));
        WmfObjectRecordTypesList.Add(WmfRecordType.CreateRegion, typeof(WmfCreateRegion));
        // Entries are found by key alone, so the order of these Add calls changes neither lookup
        // as long as each key and each class appears only once.
        WmfObjectRecordTypesList.Add(WmfRecordType.SetRelabs, typeof(WmfSetRelabs));
        //to get EOF used record id value  
        WmfObjectRecordTypesList.Add(WmfRecordType.Unknown_0000, typeof(WmfEof));

    }

    /// <summary>
    /// Returns a new, empty object chosen by the record's type. Only RecordType is read from
    /// sourceRecord, and a null sourceRecord throws NullReferenceException.
    /// </summary>
    internal static WmfObject CreateRecordObject(WmfRecord sourceRecord)
    {
        // Codes missing from the table fall back to WmfUntyped instead of failing, so an
        // unrecognized record still yields an object.
        if (!WmfObjectRecordTypesList.ContainsKey(sourceRecord.RecordType))
            return new WmfUntyped();
        // The cast succeeds only if the registered class derives from WmfObject; otherwise an
        // InvalidCastException is thrown here.
        return (WmfObject) Activator.CreateInstance(WmfObjectRecordTypesList[sourceRecord.RecordType]);
    }

    /// <summary>
    /// Linear scan that compares exact runtime types. A subclass of a registered class, or a
    /// WmfUntyped returned by CreateRecordObject, is not found and yields WmfRecordType.None. A
    /// null argument throws NullReferenceException at GetType.
    /// </summary>
    internal static WmfRecordType GetRecordType(WmfObject wmfObject)
    {
        foreach (var kvp in WmfObjectRecordTypesList)
        {
            if (kvp.Value != wmfObject.GetType())
                continue;
            return kvp.Key;
        }

        // None is the not-found result, distinct from Unknown_0000, which the table uses for
        // WmfEof.
        return WmfRecordType.None;
    }
}
