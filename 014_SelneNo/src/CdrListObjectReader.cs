/// <summary>
/// Reads the body of a list-object chunk. A short header gives the chunk size, an entry count,
/// where an offsets table and a types table start, and a child type. Each entry is then visited at
/// its offset and handled according to its type code. Some entries create nested child objects
/// through the object factory and mapper. Others set fill, outline, style, opacity, page size,
/// transform or clip data on the list. Power-clip state is shared through the header's
/// DefaultClipId and the document's ClipIds and PowerClips collections, so the order in which list
/// objects are read decides which clip each one joins.
/// </summary>
internal sealed class CdrListObjectReader : CdrObjectReader
{
    /// <summary>
    /// The two table starts and every entry offset are relative to the stream position on entry,
    /// and size limits how far they may reach.
    /// </summary>
    protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader header, global::SelneNo.FileFormats.Cdr.Objects.CdrObject obj, int size)
    {
        // Objects that are not CdrListObjects are left untouched, and nothing is read.
        global::SelneNo.FileFormats.Cdr.Objects.CdrListObjects listObject = obj as global::SelneNo.FileFormats.Cdr.Objects.CdrListObjects;
        if (listObject == null)
        {
            return;
        }
        // Everything below is measured from this entry position, and the final seek returns to
        // this position plus chunkSize.
        long position = reader.GetStream().Position;
        long length = reader.GetStream().Length;
        if (position >= length)
        {
            return;
        }
        // Clamps size to the bytes actually left. With length 1000, position 900 and size 200,
        // 1000 - 200 = 800 is below 900, so size becomes 100.
        if (size > length || length - size < position)
        {
            size = (int)(length - position);
        }
        // The header fields are read in this fixed order, each at the width chosen by
        // header.Precision.
        int chunkSize = reader.ReadSizedValue(header.Precision);
        int count = reader.ReadSizedValue(header.Precision);
        if (count < 0)
        {
            return;
        }
        int offsetsStart = reader.ReadSizedValue(header.Precision);
        // A table start outside size abandons the body without reading any entry.
        if (offsetsStart < 0 || offsetsStart >= size)
        {
            return;
        }
        int typesStart = reader.ReadSizedValue(header.Precision);
        if (typesStart < 0 || typesStart >= size)
        {
            return;
        }
        // Caps count so that an offsets table of four bytes per entry fits within size. Size 100
        // with offsetsStart 60 allows at most 10 entries.
        if (count > (size - offsetsStart) / 4)
        {
            count = (size - offsetsStart) / 4;
        }
        int childType = reader.ReadSizedValue(header.Precision);
        // Child type 38 marks the list with LoadToLastChild. The child type is also the type that
        // type-30 entries are created as.
        if (childType == 38)
        {
            listObject.LoadToLastChild = true;
        }
        int[] offsets = new int[count];
        int[] types = new int[count];
        int index = 0;
        // Offsets are read front to back, which leaves index equal to count for the next loop.
        reader.GetStream().Seek(position + offsetsStart, System.IO.SeekOrigin.Begin);
        while (index < count)
        {
            offsets[index++] = reader.ReadSizedValue(header.Precision);
        }
        reader.GetStream().Seek(position + typesStart, System.IO.SeekOrigin.Begin);
        // Types are read while index counts back down. The first type value in the stream
        // therefore lands in the last slot of types and pairs with the last offset.
        while (index > 0)
        {
            types[index = index - 1] = reader.ReadSizedValue(header.Precision);
        }
        int fillId = 0;
        int outlineId = 0;
        int styleId = 0;
        short clipId = 0;
        int opacityFillId = 0;
        // result tracks the most recent child read. When that child is a container, later entries
        // nest inside it instead of in the list.
        global::SelneNo.FileFormats.Cdr.Objects.CdrObject result = listObject;
        for (index = 0; index < types.Length; index++)
        {
            // An entry with a negative offset is skipped.
            if (offsets[index] < 0)
            {
                continue;
            }
            reader.GetStream().Seek(position + offsets[index], System.IO.SeekOrigin.Begin);
            // A null or non-container result falls back to the list itself as the parent.
            global::SelneNo.FileFormats.Cdr.Objects.CdrObjectContainer containerModel = (result is global::SelneNo.FileFormats.Cdr.Objects.CdrObjectContainer) ? (global::SelneNo.FileFormats.Cdr.Objects.CdrObjectContainer)result : listObject;
            switch (types[index])
            {
                case 30:
                    result = ReadChildObject(reader, header, containerModel, chunkSize, childType);
                    break;
                // Fill and outline ids are raw 32-bit values read only from version 400 on.
                // Earlier versions leave them at zero.
                case 20:
                    if (header.Version >= 400)
                    {
                        fillId = reader.ReadInt32();
                    }
                    break;
                case 10:
                    if (header.Version >= 400)
                    {
                        outlineId = reader.ReadInt32();
                    }
                    break;
                case 200:
                    styleId = reader.ReadSizedValue(header.Precision);
                    break;
                case 11000:
                    result = ReadChildObject(reader, header, containerModel, chunkSize, 11000);
                    break;
                // Opacity is stored in thousandths, so a raw 750 gives 0.75. Before version 1300
                // it sits 10 bytes into the entry. Later layouts carry their own record version.
                case 8000:
                    if (header.Version < 1300)
                    {
                        reader.GetStream().Seek(10L, System.IO.SeekOrigin.Current);
                        listObject.Opacity = (double)reader.ReadInt16() / 1000.0;
                        break;
                    }
                    reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
                    int version = reader.ReadInt32();
                    reader.GetStream().Seek(6L, System.IO.SeekOrigin.Current);
                    listObject.Opacity = (double)reader.ReadInt16() / 1000.0;
                    // Records past version 106 add a second opacity encoding, used only when the
                    // thousandths value is zero. They also hold an opacity fill id 36 bytes after
                    // it.
                    if (version > 106)
                    {
                        reader.GetStream().Seek(57L, System.IO.SeekOrigin.Current);
                        int opacityBits = reader.ReadInt32();
                        if (listObject.Opacity == 0.0)
                        {
                            // The helper returns a whole percentage, which is then scaled to 0 to
                            // 1. A return of 15 gives 0.15.
                            listObject.Opacity = (double)OpacityFromDoubleBits(opacityBits) / 100.0;
                        }
                        reader.GetStream().Seek(36L, System.IO.SeekOrigin.Current);
                        opacityFillId = reader.ReadInt16();
                    }
                    break;
                // Transforms are read here only for versions below 400.
                case 100:
                    if (header.Version < 400)
                    {
                        ReadTransforms(reader, header, listObject);
                    }
                    break;
                // Page width and height follow each other as scaled lengths.
                case 19130:
                    listObject.PageWidth = reader.ReadScaledLength(header.Precision);
                    listObject.PageHeight = reader.ReadScaledLength(header.Precision);
                    break;
                // Sets the default clip for the whole document. Every list object read after this
                // joins that power clip until an entry resets it.
                case 3500:
                    header.DefaultClipId = (short)reader.ReadInt32();
                    break;
                // Clip entries are ignored during a scan pass.
                case 8005:
                    if (header.Scan)
                    {
                        break;
                    }
                    // Stored ids are shifted up by one so that zero keeps meaning "no clip".
                    clipId = (short)(reader.ReadInt32() + 1);
                    header.CdrDocument.ClipIds.Add(clipId);
                    // Once as many clip ids are registered as there are power clips, the default
                    // clip is cleared.
                    if (header.CdrDocument.ClipIds.Count >= header.CdrDocument.PowerClips.Count)
                    {
                        header.DefaultClipId = 0;
                    }
                    break;
                // Outside a scan, these entry types end the current default clip.
                case 8500:
                case 19201:
                case 40050:
                    if (!header.Scan)
                    {
                        header.DefaultClipId = 0;
                    }
                    break;
                case 5000:
                    result = ReadChildObject(reader, header, containerModel, chunkSize, 5000);
                    break;
            }
        }
        // The style ids are applied together, and only when at least one of fill, outline or style
        // is nonzero.
        SetStyleIds(fillId, opacityFillId, outlineId, styleId, (global::SelneNo.FileFormats.Cdr.Objects.CdrListObjects)obj);
        if (!header.Scan)
        {
            // The clip id goes to the last child read, not to the list, and only if that child is
            // a graphic object.
            if (clipId != 0 && result is global::SelneNo.FileFormats.Cdr.Objects.CdrGraphicObject graphicObject)
            {
                graphicObject.ClipId = clipId;
            }
            // While a default clip is active, the list is inserted at the front of that power
            // clip's children. The power clip is created as a new list on first use. The list is
            // then hidden so it is not drawn on its own.
            if (header.DefaultClipId != 0)
            {
                if (header.CdrDocument.PowerClips.ContainsKey(header.DefaultClipId))
                {
                    header.CdrDocument.PowerClips[header.DefaultClipId].Childs.Insert(0, obj);
                }
                else
                {
                    global::SelneNo.FileFormats.Cdr.Objects.CdrListObjects powerClip = new global::SelneNo.FileFormats.Cdr.Objects.CdrListObjects();
                    powerClip.Childs.Add(obj);
                    header.CdrDocument.PowerClips.Add(header.DefaultClipId, powerClip);
                }
                listObject.Hidden = true;
            }
        }
        // Always leaves the stream chunkSize bytes past the entry position, however much the
        // entries consumed.
        reader.GetStream().Seek(position + chunkSize, System.IO.SeekOrigin.Begin);
    }

    /// <summary>
    /// Builds one affine matrix from a pre-400 transform record and adds it to the list as a
    /// CdrTransforms child. For version 400 and later it does nothing.
    /// </summary>
    private void ReadTransforms(ChunkStreamReader reader, CdrImageLoader container, global::SelneNo.FileFormats.Cdr.Objects.CdrListObjects parentObject)
    {
        global::SelneNo.FileFormats.Cdr.Objects.CdrTransforms cdrTransforms = new global::SelneNo.FileFormats.Cdr.Objects.CdrTransforms();
        if (container.Version < 400)
        {
            double m11 = 0.0;
            double m12 = 0.0;
            double dx = 0.0;
            double m21 = 0.0;
            double m22 = 0.0;
            double dy = 0.0;
            if (container.Version >= 300)
            {
                // From version 300 on, the matrix sits at an offset stored 10 bytes into the
                // record, measured from the record start.
                long position = reader.GetStream().Position;
                reader.GetStream().Seek(10L, System.IO.SeekOrigin.Current);
                int offset = reader.ReadSizedValue(container.Precision);
                reader.GetStream().Seek(position + (long)offset, System.IO.SeekOrigin.Begin);
                m11 = reader.ReadFixedFraction();
                m12 = reader.ReadFixedFraction();
                // Translations here are integers in thousandths, so 2500 becomes 2.5.
                dx = (double)reader.ReadInt32() / 1000.0;
                m21 = reader.ReadFixedFraction();
                m22 = reader.ReadFixedFraction();
                dy = (double)reader.ReadInt32() / 1000.0;
            }
            else
            {
                // Older records start with a scaled translation. A fractional correction in
                // thousandths is added after each matrix row.
                dx = (double)reader.ReadScaledLength(container.Precision);
                dy = (double)reader.ReadScaledLength(container.Precision);
                m11 = reader.ReadFixedFraction();
                m12 = reader.ReadFixedFraction();
                dx += (double)reader.ReadFixedFraction() / 1000.0;
                m21 = reader.ReadFixedFraction();
                m22 = reader.ReadFixedFraction();
                dy += (double)reader.ReadFixedFraction() / 1000.0;
            }
            cdrTransforms.Transforms = new global::System.Collections.Generic.List<global::SelneNo.Matrix>();
            // The Matrix arguments are m11, m12, m21, m22, dx, dy, each narrowed to float.
            cdrTransforms.Transforms.Add(new global::SelneNo.Matrix((float)m11, (float)m12, (float)m21, (float)m22, (float)dx, (float)dy));
            parentObject.AddChildObject(cdrTransforms);
        }
    }

    /// <summary>
    /// A nonzero opacityFillId alone never triggers the assignment. When any of the other three ids
    /// is nonzero, all four are overwritten, zeros included.
    /// </summary>
    private void SetStyleIds(int fillId, int opacityFillId, int outlineId, int styleId, global::SelneNo.FileFormats.Cdr.Objects.CdrListObjects parentObject)
    {
        if (fillId == 0 && outlineId == 0 && styleId == 0)
        {
            return;
        }
        parentObject.FillId = fillId;
        parentObject.OpacityFillId = opacityFillId;
        parentObject.OutLineId = outlineId;
        parentObject.StyleId = styleId;
    }

    /// <summary>
    /// Returns the created object even when no reader is mapped for it; such an object is neither
    /// read nor added to parent. A null from the factory is returned as null.
    /// </summary>
    private global::SelneNo.FileFormats.Cdr.Objects.CdrObject ReadChildObject(ChunkStreamReader reader, CdrImageLoader header, global::SelneNo.FileFormats.Cdr.Objects.CdrObjectContainer parent, int endOffset, int objectType)
    {
        global::SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject = header.GetObjectFactory().CreateObject(objectType);
        if (cdrObject != null)
        {
            // The child takes its parent's document before it is read.
            cdrObject.Document = parent.Document;
            CdrObjectReader objectReader = CdrObjectMapper.CreateMapped(cdrObject);
            if (objectReader != null)
            {
                objectReader.ReadObject(reader, header, cdrObject, endOffset);
                parent.AddChildObject(cdrObject);
            }
        }
        return cdrObject;
    }

    /// <summary>
    /// Maps the raw value to a whole percentage by linear interpolation over ten bands. 1072693248
    /// gives 1, and each later band adds ten. Zero gives 0. Any value outside the bands, including
    /// nonzero values below 1072693248, gives 100.
    /// </summary>
    private int OpacityFromDoubleBits(int value)
    {
        switch (value)
        {
            case 0:
                return 0;
            case 1072693248:
                return 1;
        }
        if (value > 1072693248 && value < 1076101120)
        {
            return 1 + Interpolate(1072693248, 1076101120, 9, value);
        }
        if (value >= 1076101120 && value < 1077149696)
        {
            // At the band start 1076101120 the result is 10. Halfway, at 1076625408, it is 10 + 5
            // = 15.
            return 10 + Interpolate(1076101120, 1077149696, 10, value);
        }
        if (value >= 1077149696 && value < 1077805056)
        {
            return 20 + Interpolate(1077149696, 1077805056, 10, value);
        }
        if (value >= 1077805056 && value < 1078198272)
        {
            return 30 + Interpolate(1077805056, 1078198272, 10, value);
        }
        if (value >= 1078198272 && value < 1078525952)
        {
            return 40 + Interpolate(1078198272, 1078525952, 10, value);
        }
        if (value >= 1078525952 && value < 1078853632)
        {
            return 50 + Interpolate(1078525952, 1078853632, 10, value);
        }
        if (value >= 1078853632 && value < 1079083008)
        {
            return 60 + Interpolate(1078853632, 1079083008, 10, value);
        }
        if (value >= 1079083008 && value < 1079246848)
        {
            return 70 + Interpolate(1079083008, 1079246848, 10, value);
        }
        if (value >= 1079246848 && value < 1079410688)
        {
            return 80 + Interpolate(1079246848, 1079410688, 10, value);
        }
        if (value >= 1079410688 && value < 1079574528)
        {
            return 90 + Interpolate(1079410688, 1079574528, 10, value);
        }
        return 100;
    }

    /// <summary>
    /// Splits the band into steps equal parts and rounds the position. Start 1076101120, end
    /// 1077149696 and 10 steps give a step of 104857.6, so value 1076625408 yields 524288 /
    /// 104857.6 = 5. Math.Round uses banker's rounding on exact halves.
    /// </summary>
    private int Interpolate(int start, int end, int steps, int value)
    {
        double stepSize = (double)(end - start) / (double)steps;
        return (int)global::System.Math.Round((double)(value - start) / stepSize);
    }
}
