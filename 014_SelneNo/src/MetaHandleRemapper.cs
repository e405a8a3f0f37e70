/*
 * Renumbers object handles in metafile records. For WMF objects, AssignIndex gives each graphic
 * object the smallest index freed by an earlier delete record, or otherwise the next new index, so
 * indices are reused in playback order. HandleTable carries the next index and the free list
 * across single-object calls. For EMF records, RemapPaletteHandles rewrites the handle fields of
 * create, select, delete and fill records through an index map. GetNextIndex reports one past the
 * largest graphic index.
 */
using System.Collections;
using System.Collections.Generic;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Objects;

internal static class MetaHandleRemapper
{
    //fields
    private sealed class HandleIndexMatcher
    {
        /// <summary>
        /// The index MatchesIndex compares against; it must be set before the matcher is passed to
        /// List.Find.
        /// </summary>
        public int targetIndex;
        public HandleIndexMatcher()
        {
        }

        internal bool MatchesIndex(int index)
        {
            return index == targetIndex;
        }
    }

    /// <summary>
    /// Assigns an object index to a single meta object, reusing indexes freed by delete records
    /// </summary>
    public static void RemapHandles(MetaObject metaObject, MetaHandleRemapper.HandleTable table)
    {
        table.nextIndex = AssignIndex((WmfObject)metaObject, table.nextIndex, table.freeIndices);
    }

    /// <summary>
    /// Starts at index 0 with no free slots and writes results into each object's Index; nothing is
    /// returned.
    /// </summary>
    public static void RemapHandles(IList objects)
    {
        List<int> freeIndices = new System.Collections.Generic.List<int>();
        int nextIndex = 0;
        foreach (MetaObject metaObject in objects)
        {
            nextIndex = AssignIndex((WmfObject)metaObject, nextIndex, freeIndices);
        }
    }

    /// <summary>
    /// Non-graphic objects are ignored. An empty list, or indices all at or below 0, gives 1.
    /// </summary>
    public static int GetNextIndex(IList objects)
    {
        int maxIndex = 0;
        for (int i = 0; i < objects.Count; i++)
        {
            WmfGraphicObject graphicObject = objects[i] as WmfGraphicObject;
            if (graphicObject != null && graphicObject.Index > maxIndex)
            {
                maxIndex = graphicObject.Index;
            }
        }
        return maxIndex + 1;
    }

    /// <summary>
    /// Replaces object handles in EMF records using the given index map
    /// </summary>
    public static void RemapPaletteHandles(MetaObjectList records, int[] indexMap)
    {
        // Each cast relies on Type matching the record's concrete class; other record types pass
        // through unchanged.
        foreach (EmfRecord record in records)
        {
            switch (record.Type)
            {
                case EmfRecordType.EMR_SETPALETTEENTRIES:
                    EmfSetPaletteEntries setPaletteEntries = record as EmfSetPaletteEntries;
                    setPaletteEntries.IhPal = RemapIndex(indexMap, setPaletteEntries.IhPal);
                    break;
                case EmfRecordType.EMR_CREATEDIBPATTERNBRUSHPT:
                    EmfCreateDibPatternBrushPt createDibPatternBrush = record as EmfCreateDibPatternBrushPt;
                    createDibPatternBrush.IhBrush = RemapIndex(indexMap, createDibPatternBrush.IhBrush);
                    break;
                case EmfRecordType.EMR_EXTCREATEFONTINDIRECTW:
                    EmfExtCreateFontIndirectW createFont = record as EmfExtCreateFontIndirectW;
                    createFont.IhFonts = RemapIndex(indexMap, createFont.IhFonts);
                    break;
                case EmfRecordType.EMR_CREATEPALETTE:
                    EmfCreatePalette createPalette = record as EmfCreatePalette;
                    createPalette.IhPal = RemapIndex(indexMap, createPalette.IhPal);
                    break;
                case EmfRecordType.EMR_CREATEPEN:
                    EmfCreatePen createPen = record as EmfCreatePen;
                    createPen.IhPen = RemapIndex(indexMap, createPen.IhPen);
                    break;
                case EmfRecordType.EMR_CREATEBRUSHINDIRECT:
                    EmfCreateBrushIndirect createBrush = record as EmfCreateBrushIndirect;
                    createBrush.IhBrush = RemapIndex(indexMap, createBrush.IhBrush);
                    break;
                case EmfRecordType.EMR_DELETEOBJECT:
                    EmfDeleteObject deleteObject = record as EmfDeleteObject;
                    deleteObject.ObjectHandle = RemapIndex(indexMap, deleteObject.ObjectHandle);
                    break;
                case EmfRecordType.EMR_EXTCREATEPEN:
                    EmfExtCreatePen extCreatePen = record as EmfExtCreatePen;
                    extCreatePen.IhPen = RemapIndex(indexMap, extCreatePen.IhPen);
                    break;
                case EmfRecordType.EMR_FILLRGN:
                    EmfFillRgn fillRgn = record as EmfFillRgn;
                    fillRgn.IhBrush = RemapIndex(indexMap, fillRgn.IhBrush);
                    break;
                case EmfRecordType.EMR_SELECTOBJECT:
                    EmfSelectObject selectObject = record as EmfSelectObject;
                    selectObject.ObjectHandle = RemapIndex(indexMap, selectObject.ObjectHandle);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Looks the handle up in indexMap and adds 1; example: indexMap[3] = 5 turns handle 3 into 6.
    /// Handles outside the map, including negative ones, are returned unchanged.
    /// </summary>
    private static int RemapIndex(int[] indexMap, int index)
    {
        if (index >= 0 && index < indexMap.Length)
        {
            return indexMap[index] + 1;
        }
        return index;
    }

    /// <summary>
    /// Example sequence: create, create, delete 0, create. This gives the indices 0 and 1, then
    /// reuses 0 for the third create, and nextIndex ends at 2.
    /// </summary>
    private static int AssignIndex(WmfObject wmfObject, int nextIndex, List<int> freeIndices)
    {
        WmfGraphicObject graphicObject = wmfObject as WmfGraphicObject;
        if (graphicObject != null)
        {
            HandleIndexMatcher matcher = new HandleIndexMatcher();
            matcher.targetIndex = -1;
            foreach (int objectIndex in freeIndices)
            {
                // Finds the smallest free index; -1 here means none was found.
                if (objectIndex < matcher.targetIndex || matcher.targetIndex == -1)
                {
                    matcher.targetIndex = objectIndex;
                }
            }
            // Removes the chosen index from the free list so it is not handed out twice.
            freeIndices.Remove(freeIndices.Find(matcher.MatchesIndex));
            matcher.targetIndex = (matcher.targetIndex != -1) ? matcher.targetIndex : (nextIndex++);
            graphicObject.Index = matcher.targetIndex;
        }
        else if (wmfObject is WmfDeleteObject)
        {
            // A delete record frees its index for the next graphic object and takes no index
            // itself.
            freeIndices.Add(((WmfDeleteObject)wmfObject).ObjectIndex);
        }
        return nextIndex;
    }

    /// <summary>
    /// State for the single-object RemapHandles overload. Use one instance per record stream and
    /// pass the objects in order.
    /// </summary>
    internal sealed class HandleTable
    {
        //fields
        public List<int> freeIndices = new System.Collections.Generic.List<int>();

        public int nextIndex;
        //methods
        public HandleTable()
        {
        }
    }
}
