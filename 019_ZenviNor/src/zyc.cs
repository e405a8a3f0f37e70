/*
 * Defines a base for records written to an ExtendedBinaryWriter, plus shared static helpers that
 * serialise typed element values and convert them to floats, ints, pairs, quads, arrays, strings
 * and 0–255 colour components. A value written by WriteObject starts with a type byte from
 * DataTypeTable for its ConvertContext code, then its payload, then a tag index from
 * WriteIndexValue. Counts, lengths and tag indices use a one-byte form up to 255 and a wider form
 * above. MarkerNode is a concrete record that emits the single byte 181 and rolls back the
 * document state when visited.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Subclasses supply the marker byte and the per-value writer. The base makes visiting a no-op,
/// makes name lookup throw and makes ToString return an empty string.
/// </summary>
internal abstract class RecordBase4 : NumericFormatBase
{
    /// <summary>
    /// The data stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public abstract void WriteMarker(ExtendedBinaryWriter stream);

    /// <summary>
    /// The get object data.
    /// </summary>
    /// <param name="obj">The obj.</param>
    protected internal abstract void WriteValue(ElementHolder2 obj);

    /// <summary>
    /// The get object data.
    /// </summary>
    /// <param name="objectsToOutput">The objects to output.</param>
    public virtual void WriteStack(Stack<ElementHolder2> objectsToOutput)
    {
        // Drains the stack, so values are written in pop order, the reverse of push order. Pushing
        // A then B writes B first, then A, and the stack is empty afterwards.
        while (objectsToOutput.Count != 0)
        {
            WriteValue(objectsToOutput.Pop());
        }
    }

    /// <summary>
    /// The get self object data.
    /// </summary>
    /// <returns>The object data.</returns>
    public virtual IList<IBinaryRecord> AsList()
    {
        List<IBinaryRecord> list = new List<IBinaryRecord>();
        // The concrete record must implement IBinaryRecord for this cast to succeed; otherwise it
        // throws InvalidCastException.
        list.Add((IBinaryRecord)this);
        return list;
    }

    /// <summary>
    /// The data object type export byte representation.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The byte representation.</returns>
    public static string ToHexString(int value)
    {
        // Gives lower-case hexadecimal without padding. For example, 181 gives "b5" and -1 gives
        // "ffffffff".
        return Convert.ToString(value, 16);
    }

    /// <summary>
    /// Lookup by name is not available on this record kind and always throws.
    /// </summary>
    public override int IndexOf(string name)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922800446));
    }

    /// <summary>
    /// Visiting does nothing by default; MarkerNode overrides this to roll back the state.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
    }

    public override string ToString()
    {
        return string.Empty;
    }

    /// <summary>
    /// The write data object.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="stream">The stream.</param>
    protected internal static void WriteObject(ElementHolder2 value, ExtendedBinaryWriter stream)
    {
        // A null value writes nothing at all, not even the leading type byte.
        if (value == null)
        {
            return;
        }

        // The ConvertContext code from GetOwner selects both the leading byte and the switch
        // branch below.
        var dbObjectType = value.GetOwner();

        // The type byte is written before the switch. It is emitted even when a branch later
        // writes nothing else, and even when the default branch throws.
        stream.WriteByte((byte)DataTypeTable.GetTypeSize(dbObjectType));

        switch (dbObjectType)
        {
            case ConvertContext.REAL32:
                {
                    // Single-type branches cast directly, so a value whose object does not match
                    // its type code throws InvalidCastException. The multi-type branches use 'as'
                    // and fall through instead.
                    var real = (FloatDataValue)value;
                    stream.WriteSingle(real.bxnz());
                    WriteIndexValue(value, stream);
                    break;
                }

            case ConvertContext.REAL32_ARRAY:
                {
                    var pts = ((FloatArrayObject)value).GetValues();
                    // Array layout is a count from WriteCount, then the elements, then the tag
                    // index. For example, three floats give a UBYTE marker, the byte 3, three
                    // singles, then the tag index.
                    WriteCount(pts.Length, stream);
                    foreach (var pt in pts)
                    {
                        stream.WriteSingle(pt);
                    }

                    WriteIndexValue(value, stream);
                    break;
                }

            case ConvertContext.REAL32_BOX:
                {
                    var box = (FloatQuad)value;
                    // Box components go out in GetFirst to GetFourth order, the same order
                    // GetFloatQuad returns them.
                    stream.WriteSingle(box.GetFirst());
                    stream.WriteSingle(box.GetSecond());
                    stream.WriteSingle(box.GetThird());
                    stream.WriteSingle(box.GetFourth());
                    WriteIndexValue(value, stream);
                    break;
                }

            case ConvertContext.REAL32_XY:
                {
                    var xY = (XyPosition)value;
                    stream.WriteSingle(xY.GetX());
                    stream.WriteSingle(xY.GetY());
                    WriteIndexValue(value, stream);
                    break;
                }

            case ConvertContext.SINT16:
            case ConvertContext.SINT32:
            case ConvertContext.UBYTE:
            case ConvertContext.UINT16:
            case ConvertContext.UINT32:
                {
                    // All five integer scalar codes share this branch. A value that is not an
                    // IndexedEntry leaves only the type byte and no tag index.
                    var ds = value as IndexedEntry;
                    if (ds != null)
                    {
                        var val = ds.GetIndex();

                        // The width follows the declared type. The 16-bit codes keep the low 16
                        // bits, the 32-bit codes write the whole int, and UBYTE keeps the low 8
                        // bits, so an index of 300 written as UBYTE becomes 44.
                        if (dbObjectType == ConvertContext.SINT16 || dbObjectType == ConvertContext.UINT16)
                        {
                            // Write the value
                            stream.WriteInt16((short)val);
                        }
                        else if (dbObjectType == ConvertContext.SINT32 || dbObjectType == ConvertContext.UINT32)
                        {
                            stream.WriteInt32(val);
                        }
                        else
                        {
                            stream.WriteByte((byte)val);
                        }
                        
                        // The tag index always follows the value bytes, as in every branch that
                        // writes a value.
                        WriteIndexValue(value, stream);
                        break;
                    }

                    break;
                }

            case ConvertContext.SINT16_ARRAY:
            case ConvertContext.SINT32_ARRAY:
            case ConvertContext.UINT16_ARRAY:
            case ConvertContext.UINT32_ARRAY:
                {
                    // Integer arrays must be IndexedEntity; any other object writes only the type
                    // byte.
                    var ds = value as IndexedEntity;
                    if (ds != null)
                    {
                        var val = ds.GetIndices();

                        WriteCount(val.Length, stream);

                        // Only 16-bit and 32-bit array codes reach here, so the else covers both
                        // SINT32_ARRAY and UINT32_ARRAY.
                        if (dbObjectType == ConvertContext.SINT16_ARRAY || dbObjectType == ConvertContext.UINT16_ARRAY)
                        {
                            // Write the value
                            foreach (var dv in val)
                            {
                                stream.WriteInt16((short)dv);
                            }
                        }
                        else
                        {
                            foreach (var dv in val)
                            {
                                stream.WriteInt32(dv);
                            }
                        }

                        WriteIndexValue(value, stream);
                        break;
                    }

                    break;
                }

            case ConvertContext.UBYTE_ARRAY:
                {
                    // Byte arrays are written one byte at a time after the count, with no
                    // narrowing needed.
                    var ds = (PayloadBlock2)value;
                    var arr = ds.GetPayload4();
                    WriteCount(arr.Length, stream);
                    foreach (var pt in arr)
                    {
                        stream.WriteByte(pt);
                    }

                    WriteIndexValue(value, stream);
                    break;
                }

            case ConvertContext.SINT16_BOX:
            case ConvertContext.SINT32_BOX:
            case ConvertContext.UBYTE_BOX:
            case ConvertContext.UINT16_BOX:
            case ConvertContext.UINT32_BOX:
                {
                    var box = value as BoundsRecord2;
                    if (box != null)
                    {
                        // Components go out as left, top, right, bottom, narrowed to the declared
                        // width; UBYTE_BOX keeps only the low 8 bits of each.
                        if (dbObjectType == ConvertContext.SINT16_BOX || dbObjectType == ConvertContext.UINT16_BOX)
                        {
                            // Write the box
                            stream.WriteInt16((short)box.GetLeft());
                            stream.WriteInt16((short)box.GetTop());
                            stream.WriteInt16((short)box.GetRight());
                            stream.WriteInt16((short)box.GetBottom());
                        }
                        else if (dbObjectType == ConvertContext.SINT32_BOX || dbObjectType == ConvertContext.UINT32_BOX)
                        {
                            stream.WriteInt32(box.GetLeft());
                            stream.WriteInt32(box.GetTop());
                            stream.WriteInt32(box.GetRight());
                            stream.WriteInt32(box.GetBottom());
                        }
                        else
                        {
                            stream.WriteByte((byte)box.GetLeft());
                            stream.WriteByte((byte)box.GetTop());
                            stream.WriteByte((byte)box.GetRight());
                            stream.WriteByte((byte)box.GetBottom());
                        }

                        WriteIndexValue(value, stream);
                        break;
                    }

                    break;
                }

            case ConvertContext.SINT16_XY:
            case ConvertContext.SINT32_XY:
            case ConvertContext.UBYTE_XY:
            case ConvertContext.UINT16_XY:
            case ConvertContext.UINT32_XY:
                {
                    var xY = value as ObjectTypeEntry;

                    if (xY != null)
                    {
                        // As with boxes, the first and second indices are narrowed to 16 bits,
                        // written whole for 32-bit codes, or cut to one byte for UBYTE_XY.
                        if (dbObjectType == ConvertContext.SINT16_XY || dbObjectType == ConvertContext.UINT16_XY)
                        {
                            // Write the value
                            stream.WriteInt16((short)xY.GetFirstIndex());
                            stream.WriteInt16((short)xY.GetSecondIndex());
                        }
                        else if (dbObjectType == ConvertContext.SINT32_XY || dbObjectType == ConvertContext.UINT32_XY)
                        {
                            stream.WriteInt32(xY.GetFirstIndex());
                            stream.WriteInt32(xY.GetSecondIndex());
                        }
                        else
                        {
                            stream.WriteByte((byte)xY.GetFirstIndex());
                            stream.WriteByte((byte)xY.GetSecondIndex());
                        }

                        WriteIndexValue(value, stream);
                        break;
                    }

                    break;
                }
            // SBYTE has no writer and joins unknown codes in the exception. Its message appends,
            // in hexadecimal, the same DataTypeTable byte already written above.
            case ConvertContext.SBYTE:
            default:
                throw new Exception(ResourceStrings2.GetString(-922800463) + Convert.ToString(DataTypeTable.GetTypeSize(value.GetOwner()), 16));
        }
    }

    /// <summary>
    /// Writes the data object bytes.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="stream">The stream.</param>
    protected internal static void WriteBytes(byte[] value, ExtendedBinaryWriter stream)
    {
        // The length prefix comes before the raw bytes, so a reader knows how many bytes to take;
        // value must not be null.
        WriteEmbeddedLength(value.Length, stream);
        stream.Write(value);
    }

    protected internal static void WriteIndexValue(ElementHolder2 value, ExtendedBinaryWriter stream)
    {
        // Tag indices above 255 get an ATTR_UINT16 marker plus a 16-bit value, and otherwise an
        // ATTR_UBYTE marker plus one byte. For example, tag 200 takes two bytes and tag 300 takes
        // a marker byte plus a short.
        if (TagLookup2.GetTagIndex(value.GetPayload()) > 255)
        {
            stream.WriteByte((byte)DataTypeTable.GetTypeSize(ConvertContext.ATTR_UINT16));
            stream.WriteInt16((short)TagLookup2.GetTagIndex(value.GetPayload()));
        }
        else
        {
            stream.WriteByte((byte)DataTypeTable.GetTypeSize(ConvertContext.ATTR_UBYTE));
            stream.WriteByte((byte)TagLookup2.GetTagIndex(value.GetPayload()));
        }
    }

    protected internal static void WriteCount(int count, ExtendedBinaryWriter stream)
    {
        // Counts from 0 to 255 use a UBYTE marker and one byte. From 256 upward they use a UINT16
        // marker and the low 16 bits through the short cast.
        if (count > 255)
        {
            stream.WriteByte((byte)DataTypeTable.GetTypeSize(ConvertContext.UINT16));
            stream.WriteInt16((short)count);
        }
        else
        {
            stream.WriteByte((byte)DataTypeTable.GetTypeSize(ConvertContext.UBYTE));
            stream.WriteByte((byte)count);
        }
    }

    protected internal static void WriteEmbeddedLength(int length, ExtendedBinaryWriter stream)
    {
        // Unlike counts, long lengths switch to a full 32-bit int, so a 256-byte payload writes
        // the EMBEDDED_DATA marker followed by 256 as an int.
        if (length > 255)
        {
            stream.WriteByte((byte)DataTypeTable.GetTypeSize(ConvertContext.EMBEDDED_DATA));
            stream.WriteInt32(length);
        }
        else
        {
            stream.WriteByte((byte)DataTypeTable.GetTypeSize(ConvertContext.EMBEDDED_DATA_BYTE));
            stream.WriteByte((byte)length);
        }
    }

    /// <summary>
    /// Produces 0–255 colour components. Floats must lie in [0,1] and are scaled by 255 and
    /// truncated, so 0.5 gives 127 and 1.0 gives 255. A UBYTE_ARRAY block is copied as unsigned
    /// bytes, and any other value throws ArgumentException.
    /// </summary>
    protected internal static int[] ToColorIndices(ElementHolder2 value)
    {
        FloatArrayObject floats = value as FloatArrayObject;
        if (floats != null)
        {
            float[] components = floats.GetValues();
            int[] result = new int[components.Length];
            int index = 0;
            foreach (float component in components)
            {
                // A component outside [0,1] aborts the whole conversion. NaN also fails, because
                // every comparison with NaN is false.
                if (component >= 0f && component <= 1f)
                {
                    result[index++] = (int)(component * 255f);
                }
                else
                {
                    throw new ArgumentException(ResourceStrings2.GetString(-922800484) + component.ToString());
                }
            }
            return result;
        }
        // Both conditions are required: a PayloadBlock2 tagged with any other type code is
        // rejected below.
        if (value is PayloadBlock2 block && value.GetOwner() == ConvertContext.UBYTE_ARRAY)
        {
            byte[] bytes = block.GetPayload4();
            int[] result = new int[bytes.Length];
            int index = 0;
            foreach (byte b in bytes)
            {
                result[index++] = b & 0xFF;
            }
            return result;
        }
        throw new ArgumentException(ResourceStrings2.GetString(-922800595) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    /// <summary>
    /// Converts a number to a colour component (0-255).
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The colour component.</returns>
    protected internal static int GetNormalizedByte(ElementHolder2 value)
    {
        // This is the single-value form of ToColorIndices. A float in [0,1] becomes (int)(x *
        // 255), so 0.2 gives 51.
        if (value is FloatDataValue real)
        {
            float number = real.bxnz();
            if (number >= 0f && number <= 1f)
            {
                return (int)(number * 255f);
            }
            throw new ArgumentException(ResourceStrings2.GetString(-922800484) + number.ToString());
        }
        // Only a UBYTE IndexedEntry is accepted, and its index is returned unscaled; other integer
        // codes are rejected even when their value would fit.
        if (!(value is IndexedEntry entry) || value.GetOwner() != ConvertContext.UBYTE)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922800133) + DataTypeTable.GetTypeName(value.GetOwner()));
        }
        return entry.GetIndex();
    }

    /// <summary>
    /// Accepts any float value, or any IndexedEntry whatever its integer code, and widens the index
    /// to float. The error message names the element's tag and type.
    /// </summary>
    protected internal static float GetFloat(ElementHolder2 value)
    {
        if (value is FloatDataValue real)
        {
            return real.bxnz();
        }
        if (value is IndexedEntry entry)
        {
            return entry.GetIndex();
        }
        throw new ArgumentException(TagLookup2.GetTagName(value.GetPayload()) + ResourceStrings2.GetString(-922800250) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    protected internal static int GetInt(ElementHolder2 value)
    {
        if (value is FloatDataValue real)
        {
            // The float-to-int cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
            return (int)real.bxnz();
        }
        if (value is IndexedEntry entry)
        {
            return entry.GetIndex();
        }
        throw new ArgumentException(TagLookup2.GetTagName(value.GetPayload()) + ResourceStrings2.GetString(-922800250) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    /// <summary>
    /// Accepts either a float XY or an integer XY and always returns two entries in first, second
    /// order.
    /// </summary>
    protected internal static float[] GetFloatPair(ElementHolder2 value)
    {
        if (value is XyPosition position)
        {
            return new float[2] { position.GetX(), position.GetY() };
        }
        if (value is ObjectTypeEntry entry)
        {
            return new float[2] { entry.GetFirstIndex(), entry.GetSecondIndex() };
        }
        throw new ArgumentException(TagLookup2.GetTagName(value.GetPayload()) + ResourceStrings2.GetString(-922800316) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    /// <summary>
    /// Gets point data type to arr.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The int[].</returns>
    protected internal static int[] GetIntPair(ElementHolder2 value)
    {
        if (value is XyPosition position)
        {
            // Float coordinates are truncated toward zero, so (1.7, -0.4) gives {1, 0}.
            return new int[2]
            {
                (int)position.GetX(),
                (int)position.GetY()
            };
        }
        if (value is ObjectTypeEntry entry)
        {
            return new int[2] { entry.GetFirstIndex(), entry.GetSecondIndex() };
        }
        throw new ArgumentException(TagLookup2.GetTagName(value.GetPayload()) + ResourceStrings2.GetString(-922800316) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    /// <summary>
    /// Gets box data value to arr.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The float[].</returns>
    protected internal static float[] GetFloatQuad(ElementHolder2 value)
    {
        // Float quads keep first to fourth order and integer boxes give left, top, right, bottom,
        // which is the order FitRectangle reads.
        if (value is FloatQuad quad)
        {
            return new float[4]
            {
                quad.GetFirst(),
                quad.GetSecond(),
                quad.GetThird(),
                quad.GetFourth()
            };
        }
        if (value is BoundsRecord2 bounds)
        {
            return new float[4]
            {
                bounds.GetLeft(),
                bounds.GetTop(),
                bounds.GetRight(),
                bounds.GetBottom()
            };
        }
        throw new ArgumentException(TagLookup2.GetTagName(value.GetPayload()) + ResourceStrings2.GetString(-922800369) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    /// <summary>
    /// Gets box data value to arr.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The int[].</returns>
    protected internal static int[] GetIntQuad(ElementHolder2 value)
    {
        if (value is FloatQuad quad)
        {
            return new int[4]
            {
                (int)quad.GetFirst(),
                (int)quad.GetSecond(),
                (int)quad.GetThird(),
                (int)quad.GetFourth()
            };
        }
        if (value is BoundsRecord2 bounds)
        {
            return new int[4]
            {
                bounds.GetLeft(),
                bounds.GetTop(),
                bounds.GetRight(),
                bounds.GetBottom()
            };
        }
        throw new ArgumentException(TagLookup2.GetTagName(value.GetPayload()) + ResourceStrings2.GetString(-922800369) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    /// <summary>
    /// Gets array data value to arr.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The float[].</returns>
    protected internal static float[] GetFloatArray(ElementHolder2 value)
    {
        // A float array is returned as GetValues gives it, without conversion.
        if (value is FloatArrayObject floats)
        {
            return floats.GetValues();
        }
        if (value is IndexedEntity entity)
        {
            // Integer arrays are widened element by element to float.
            float[] array = new float[entity.GetIndices().Length];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = entity.GetIndices()[i];
            }
            return array;
        }
        if (value is PayloadBlock2 block)
        {
            // Byte blocks are read as unsigned values, so byte 200 gives 200f rather than a
            // negative number.
            float[] array = new float[block.GetPayload4().Length];
            for (int j = 0; j < array.Length; j++)
            {
                array[j] = block.GetPayload4()[j] & 0xFF;
            }
            return array;
        }
        throw new ArgumentException(TagLookup2.GetTagName(value.GetPayload()) + ResourceStrings2.GetString(-922804023) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    /// <summary>
    /// Gets array data value to arr.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The int[].</returns>
    protected internal static int[] GetIntArray(ElementHolder2 value)
    {
        // Float elements are truncated toward zero, so {1.9, -1.9} gives {1, -1}.
        if (value is FloatArrayObject floats)
        {
            int[] array = new int[floats.GetValues().Length];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = (int)floats.GetValues()[i];
            }
            return array;
        }
        if (value is IndexedEntity entity)
        {
            // IndexedEntity indices are returned directly, with no narrowing to their declared
            // width.
            return entity.GetIndices();
        }
        if (value is PayloadBlock2 block)
        {
            int[] array = new int[block.GetPayload4().Length];
            for (int j = 0; j < array.Length; j++)
            {
                array[j] = block.GetPayload4()[j] & 0xFF;
            }
            return array;
        }
        throw new ArgumentException(TagLookup2.GetTagName(value.GetPayload()) + ResourceStrings2.GetString(-922804023) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    /// <summary>
    /// Gets string.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The string.</returns>
    /// <exception cref="ArgumentException">value.</exception>
    protected internal static string GetString(ElementHolder2 value)
    {
        // A byte block is decoded with Encoding.Default, so the text depends on the platform
        // default encoding.
        if (value is PayloadBlock2 block)
        {
            byte[] bytes = block.GetPayload4();
            return Encoding.Default.GetString(bytes);
        }
        if (value is IndexedEntry entry)
        {
            int index = entry.GetIndex();
            // An integer entry becomes a resource prefix followed by its decimal index.
            return ResourceStrings2.GetString(-923398754) + index.ToString();
        }
        throw new ArgumentException(TagLookup2.GetTagName(value.GetPayload()) + ResourceStrings2.GetString(-922804079) + DataTypeTable.GetTypeName(value.GetOwner()));
    }

    protected internal static FloatRect FitRectangle(float[] bounds, IGraphicsContext context)
    {
        // bounds must hold at least four values, read as left, top, right, bottom, and becomes
        // origin plus size. For example, {10, 20, 30, 50} gives x 10, y 20, width 20, height 30.
        FloatRect rect = new FloatRect(bounds[0], bounds[1], bounds[2] - bounds[0], bounds[3] - bounds[1]);
        // Only an ImageEditorBase context triggers the minimum-size check; any other context gets
        // the rectangle unchanged.
        if (context is ImageEditorBase<VisitableNode2, NodeBase5> editor)
        {
            // A width below 0.72 after both scale factors is widened to exactly 0.72 scaled; the
            // height is checked and widened the same way.
            if (rect.GetWidth() * editor.__n98e06a8deccf104882abafca() * editor.budd < 0.72f)
            {
                // With scale factors 2 and 0.5, whose product is 1, a width of 0.5 becomes 0.72 /
                // 2 / 0.5 = 0.72.
                rect.SetWidth(0.72f / editor.__n98e06a8deccf104882abafca() / editor.budd);
            }
            if (rect.GetHeight() * editor.__n712bbdef73991d72b993dc05() * editor.bude < 0.72f)
            {
                rect.SetHeight(0.72f / editor.__n712bbdef73991d72b993dc05() / editor.bude);
            }
        }
        return rect;
    }
}

/// <summary>
/// Represents a marker record.
/// </summary>
internal sealed class MarkerNode : RecordBase4
{
    /// <summary>
    /// Rolls back the specified document state.
    /// </summary>
    /// <param name="renderer">The document state.</param>
    public override void Accept(IDocumentState renderer)
    {
        ((IRecordBuffer)renderer).Rollback();
    }

    /// <summary>
    /// Gets the record name.
    /// </summary>
    [SpecialName]
    public override string GetName()
    {
        // The name is the hex form of the marker byte, "b5", matching what WriteMarker emits.
        return RecordBase4.ToHexString(181);
    }

    /// <summary>
    /// Writes the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public override void WriteMarker(ExtendedBinaryWriter stream)
    {
        // The record is one byte with no payload; WriteValue ignores its input, so stacked values
        // produce no output here.
        stream.WriteByte(181);
    }

    /// <summary>
    /// Gets self object data.
    /// </summary>
    /// <param name="obj">The object data.</param>
    protected internal override void WriteValue(ElementHolder2 obj)
    {
    }
}
