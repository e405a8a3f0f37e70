/*
 * Maps WMF escape codes to handler types and creates a fresh handler on each call. The table is
 * built once in the static constructor, and escapes not in it get a plain WmfEscapeHandler2.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class EscapeRecordFactory
{
    private static readonly Dictionary<WmfMetafileEscapes, Type> escapeHandlerTypes;

    static EscapeRecordFactory()
    {
        Dictionary<WmfMetafileEscapes, Type> handlerTypes = new Dictionary<WmfMetafileEscapes, Type>();
        handlerTypes.Add(WmfMetafileEscapes.MetaEscapeEnhancedMetafile, typeof(EnhancedMetafileEscapeSerializer));
        handlerTypes.Add(WmfMetafileEscapes.PostscriptData, typeof(PostScriptEscapeReader));
        EscapeRecordFactory.escapeHandlerTypes = handlerTypes;
    }

    public EscapeRecordFactory()
    {
    }

    internal static WmfEscapeHandler2 CreateEscapeRecord(WmfMetafileEscapes escape)
    {
        if (!EscapeRecordFactory.escapeHandlerTypes.ContainsKey(escape))
        {
            return new WmfEscapeHandler2();
        }
        // Activator.CreateInstance needs a public parameterless constructor on the mapped type,
        // and the cast requires that type to derive from WmfEscapeHandler2.
        return (WmfEscapeHandler2)Activator.CreateInstance(EscapeRecordFactory.escapeHandlerTypes[escape]);
    }
}
