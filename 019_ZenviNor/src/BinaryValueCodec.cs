/// <summary>
/// Serializes values to a BinaryWriter as a one-byte tag followed by a payload, and reads them back
/// from a BinaryReader. Writing tries a registered handler for the declared or actual type first,
/// then the built-in primitives (enums as their underlying type), then arrays, which recurse
/// through WriteValue for each element; a null is tag 0. Reading asks a handler for the declared
/// type before any tag is read, otherwise it switches on the tag and converts the payload to the
/// declared type. Writer and reader must therefore be given matching declared types and type maps,
/// and the numeric tags written in WritePrimitive must agree with the CollectionKind values read
/// back.
/// </summary>
internal static class BinaryValueCodec {
    internal static void WriteValue(System.IO.BinaryWriter writer, System.Type declaredType, object value, TypeHandlerResolver typeMap) {
        // Null has no payload. On read, tag 0 yields the declared type's default, so a null
        // written where an int is declared comes back as 0.
        if (value == null) {
            writer.Write((byte)0);
        } else {
            System.Type actualType = value.GetType();

            // A handler is tried first so that registered types override the built-in encoding;
            // only when none applies are primitives and then arrays tried.
            if (!TryWriteWithHandler(writer, declaredType, actualType, value, typeMap)) {
                if (!WritePrimitive(writer, actualType, value)) {
                    if (actualType.IsArray) {
                        WriteArray(writer, declaredType, actualType, value, typeMap);
                    } else {
                        throw new System.Exception(ResourceStrings2.GetString(-923561453) + actualType.FullName);
                    }
                }
            }
        }
    }

    internal static object ReadValue(System.IO.BinaryReader reader, System.Type declaredType, TypeHandlerResolver typeMap) {
        object converted;

        // The handler path runs before the tag byte is read, so handler-written data carries no
        // tag from this class.
        if (TryReadWithHandler(reader, declaredType, typeMap, out converted)) {
            return converted;
        }

        CollectionKind tag = (CollectionKind)reader.ReadByte();
        // Tag 0 gives null for reference types and Nullable<T>, and a zero-initialized instance
        // for other value types.
        if ((byte)tag == 0) {
            return GetDefault(declaredType);
        }

        switch (tag) {
            case CollectionKind.Boolean: return ConvertValue(reader.ReadBoolean(), declaredType);
            case CollectionKind.Byte: return ConvertValue(reader.ReadByte(), declaredType);
            case CollectionKind.SByte: return ConvertValue(reader.ReadSByte(), declaredType);
            case CollectionKind.Int16: return ConvertValue(reader.ReadInt16(), declaredType);
            case CollectionKind.UInt16: return ConvertValue(reader.ReadUInt16(), declaredType);
            case CollectionKind.Int32: return ConvertValue(reader.ReadInt32(), declaredType);
            case CollectionKind.UInt32: return ConvertValue(reader.ReadUInt32(), declaredType);
            case CollectionKind.Int64: return ConvertValue(reader.ReadInt64(), declaredType);
            case CollectionKind.UInt64: return ConvertValue(reader.ReadUInt64(), declaredType);
            case CollectionKind.Float32: return ConvertValue(reader.ReadSingle(), declaredType);
            case CollectionKind.Float64: return ConvertValue(reader.ReadDouble(), declaredType);
            // The four Int32 parts are read in the order Decimal.GetBits wrote them, which the
            // decimal constructor accepts directly.
            case CollectionKind.Decimal: return ConvertValue(new decimal(new[]{
                reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32()
            }), declaredType);
            case CollectionKind.Char: return ConvertValue(reader.ReadChar(), declaredType);
            case CollectionKind.String: return ConvertValue(reader.ReadString(), declaredType);
            case CollectionKind.Guid: return ConvertValue(new System.Guid(reader.ReadBytes(16)), declaredType);
            // ToBinary and FromBinary round-trip the DateTime together with its Kind.
            case CollectionKind.DateTime: return ConvertValue(System.DateTime.FromBinary(reader.ReadInt64()), declaredType);
            case CollectionKind.TimeSpan: return ConvertValue(new System.TimeSpan(reader.ReadInt64()), declaredType);
            // The value is rebuilt in UTC and then shifted to the stored offset. For example,
            // 12:00+02:00 is stored as UTC ticks for 10:00 plus 120 minutes, and it reads back as
            // 12:00+02:00. This case returns without ConvertValue.
            case CollectionKind.DateTimeOffset: {
                long utcTicks = reader.ReadInt64();
                short minutes = reader.ReadInt16();
                var utc = new System.DateTime(utcTicks, System.DateTimeKind.Utc);
                return new System.DateTimeOffset(utc).ToOffset(System.TimeSpan.FromMinutes(minutes));
            }
            case CollectionKind.Array:
                return ReadArray(reader, declaredType, typeMap);
            case CollectionKind.MultiDimArray:
                return ReadMultiDimArray(reader, declaredType, typeMap);
            // Any tag outside the known kinds throws, with the tag value appended to the message.
            default:
                throw new System.Exception(ResourceStrings2.GetString(-923560965) + tag);
        }
    }

    /// <summary>
    /// Returns false for types it does not know, which tells WriteValue to try the array path next.
    /// </summary>
    private static bool WritePrimitive(System.IO.BinaryWriter writer, System.Type actualType, object value) {
        if (actualType == typeof(bool)) { writer.Write((byte)10); writer.Write((bool)value); return true; }
        if (actualType == typeof(byte)) { writer.Write((byte)11); writer.Write((byte)value); return true; }
        if (actualType == typeof(sbyte)) { writer.Write((byte)12); writer.Write((sbyte)value); return true; }
        if (actualType == typeof(short)) { writer.Write((byte)13); writer.Write((short)value); return true; }
        if (actualType == typeof(ushort)) { writer.Write((byte)14); writer.Write((ushort)value); return true; }
        if (actualType == typeof(int)) { writer.Write((byte)15); writer.Write((int)value); return true; }
        if (actualType == typeof(uint)) { writer.Write((byte)16); writer.Write((uint)value); return true; }
        if (actualType == typeof(long)) { writer.Write((byte)17); writer.Write((long)value); return true; }
        if (actualType == typeof(ulong)) { writer.Write((byte)18); writer.Write((ulong)value); return true; }
        if (actualType == typeof(float)) { writer.Write((byte)19); writer.Write((float)value); return true; }
        if (actualType == typeof(double)) { writer.Write((byte)20); writer.Write((double)value); return true; }
        if (actualType == typeof(char)) { writer.Write((byte)21); writer.Write((char)value); return true; }
        if (actualType == typeof(string)) { writer.Write((byte)22); writer.Write((string)value); return true; }
        if (actualType == typeof(System.Guid)) { writer.Write((byte)23); writer.Write(((System.Guid)value).ToByteArray()); return true; }
        if (actualType == typeof(System.DateTime)) { writer.Write((byte)25); writer.Write(((System.DateTime)value).ToBinary()); return true; }
        if (actualType == typeof(decimal)) {
            writer.Write((byte)24);
            foreach (int bit in System.Decimal.GetBits((decimal)value)) {
                writer.Write(bit);
            }
            return true;
        }
        // The enum type itself is not recorded. For example, an enum with a byte base and value 3
        // is written as tag 11 followed by byte 3, and the enum is recovered on read only through
        // ConvertValue with the declared enum type.
        if (actualType.IsEnum) {
            System.Type underlying = System.Enum.GetUnderlyingType(actualType);
            object underlyingValue = System.Convert.ChangeType(value, underlying);
            return WritePrimitive(writer, underlying, underlyingValue);
        }
        if (actualType == typeof(System.TimeSpan)) { writer.Write((byte)27); writer.Write(((System.TimeSpan)value).Ticks); return true; }
        if (actualType == typeof(System.DateTimeOffset)) {
            writer.Write((byte)26);
            var dto = (System.DateTimeOffset)value;
            writer.Write(dto.UtcTicks);
            // TotalMinutes is truncated to an int and checked against the short range before it is
            // written in two bytes.
            int minutes = (int)dto.Offset.TotalMinutes;
            if (minutes < short.MinValue || minutes > short.MaxValue) {
                throw new System.Exception(ResourceStrings2.GetString(-923560998) + minutes);
            }
            writer.Write((short)minutes);
            return true;
        }
        return false;
    }

    /// <summary>
    /// The read value is converted towards the declared type. With no declared type, the raw value
    /// is returned. Nullable&lt;T&gt; is unwrapped to T, values already of that type pass through
    /// unchanged, and enums are converted through their underlying type. Anything else goes to
    /// Convert.ChangeType; for example, an Int32 5 declared as long becomes 5L, while an
    /// unconvertible string throws.
    /// </summary>
    private static object ConvertValue(object value, System.Type effectiveType) {
        if (effectiveType == null) return value;
        var finalType = System.Nullable.GetUnderlyingType(effectiveType) ?? effectiveType;

        if (value == null) return GetDefault(effectiveType);

        if (finalType.IsInstanceOfType(value)) return value;

        if (finalType.IsEnum) {
            var underlying = System.Enum.GetUnderlyingType(finalType);
            var numeric = System.Convert.ChangeType(value, underlying);
            return System.Enum.ToObject(finalType, numeric);
        }

        return System.Convert.ChangeType(value, finalType);
    }

    private static object GetDefault(System.Type effectiveType) {
        if (effectiveType == null) return null;
        var nullable = System.Nullable.GetUnderlyingType(effectiveType);
        if (effectiveType.IsValueType) {
            return nullable != null
                ? null
                : System.Activator.CreateInstance(effectiveType);
        }
        return null;
    }

    /// <summary>
    /// The declared type's handler is used only when the declared type equals the actual type, is
    /// abstract or an interface, or when the handler is exactly ValueWrapper3 of the declared type.
    /// Otherwise the actual type's handler is tried. For example, a string written under a declared
    /// object type falls through to the string handler, because object is neither abstract nor an
    /// interface.
    /// </summary>
    private static bool TryWriteWithHandler(System.IO.BinaryWriter writer, System.Type declaredType, System.Type actualType, object value, TypeHandlerResolver typeMap) {
        if (typeMap == null) return false;

        if (declaredType != null) {
            Binding declCodec = typeMap.ResolveCached(declaredType);
            if (declCodec != null && (declaredType == actualType || declaredType.IsAbstract || declaredType.IsInterface || IsExactWrapper(declCodec, declaredType))) {
                declCodec.WriteValue222222222222222222222(writer, value, typeMap);
                return true;
            }
        }

        Binding actualCodec = typeMap.ResolveCached(actualType);
        if (actualCodec != null) {
            actualCodec.WriteValue222222222222222222222(writer, value, typeMap);
            return true;
        }

        return false;
    }

    private static bool TryReadWithHandler(System.IO.BinaryReader reader, System.Type declaredType, TypeHandlerResolver typeMap, out object result) {
        result = null;

        // Only the declared type can select a handler on read, since the actual type is not known
        // before anything is read.
        if (typeMap == null || declaredType == null) return false;

        Binding codec = typeMap.ResolveCached(declaredType);
        if (codec == null) return false;

        result = codec.Deserialize(reader, declaredType, typeMap);
        return true;
    }

    /// <summary>
    /// Matches only a handler whose runtime type is the generic ValueWrapper3 closed over exactly
    /// the declared type.
    /// </summary>
    private static bool IsExactWrapper(Binding codec, System.Type declaredType) {
        var codecType = codec.GetType();
        if (codecType.IsGenericType &&
            codecType.GetGenericTypeDefinition() == typeof(ValueWrapper3<>) &&
            codecType.GetGenericArguments()[0] == declaredType) {
            return true;
        }

        return false;
    }

    private static void WriteArray(System.IO.BinaryWriter writer, System.Type declaredType, System.Type actualType, object value, TypeHandlerResolver typeMap) {
        // byte[] is written as a raw block under the same tag as other one-dimensional arrays only
        // when the declared type is byte[], since reading it back raw depends on that.
        if (actualType == typeof(byte[]) && declaredType == typeof(byte[])) {
            var bytes = (byte[])value;
            writer.Write((byte)30);
            // The length is an Int32 prefix followed by the raw bytes, with no per-element tags;
            // this pairs with the byte[] branch in ReadArray.
            writer.Write(bytes.Length);
            writer.Write(bytes);
            return;
        }

        var array = (System.Array)value;
        int rank = array.Rank;

        // A one-dimensional array is written as tag 30, its length, then each element tagged
        // individually. The element type is taken from the declared array type, falling back to
        // the actual type.
        if (rank == 1) {
            writer.Write((byte)30);
            writer.Write(array.Length);

            System.Type elementType = GetElementType(declaredType, actualType);

            for (int i = 0; i < array.Length; i++) {
                WriteValue(writer, elementType, array.GetValue(i), typeMap);
            }

            return;
        }

        // The rank must fit the single byte written below, and the limit of 32 matches the check
        // in ReadMultiDimArray.
        if (rank > 32) {
            throw new System.Exception(ResourceStrings2.GetString(-923561071) + rank.ToString());
        }

        // The layout is tag 31, the rank byte, one Int32 length per dimension, then every element
        // in row-major order.
        writer.Write((byte)31);
        writer.Write((byte)rank);

        int[] lengths = new int[rank];
        for (int i = 0; i < rank; i++) {
            int len = array.GetLength(i);
            lengths[i] = len;
            writer.Write(len);
        }

        System.Type multiElementType = GetElementType(declaredType, actualType);

        // Array.Length counts the elements of all dimensions together, and GetIndices turns each
        // flat position back into a coordinate.
        for (int flat = 0; flat < array.Length; flat++) {
            int[] idx = GetIndices(flat, lengths);

            object item = array.GetValue(idx);
            WriteValue(writer, multiElementType, item, typeMap);
        }
    }

    private static object ReadArray(System.IO.BinaryReader reader, System.Type declaredType, TypeHandlerResolver typeMap) {
        int len = reader.ReadInt32();
        // A negative length throws before any allocation is made.
        if (len < 0) {
            throw new System.Exception(ResourceStrings2.GetString(-923561102) + "0");
        }

        if (declaredType == typeof(byte[])) {
            EnsureAvailable(reader, len);
            return reader.ReadBytes(len);
        }

        // Without an array declared type, the elements are read as object, so the result is an
        // object[].
        System.Type elementType = (declaredType?.IsArray ?? false)
            ? (declaredType.GetElementType() ?? typeof(object))
            : typeof(object);

        // Each tagged element takes at least one byte, so len elements need at least len bytes. On
        // a seekable stream an impossible length is rejected before the array is allocated.
        // Handler-read elements have no such lower bound here, so the check is skipped for them.
        if (typeMap == null || typeMap.ResolveCached(elementType) == null) {
            EnsureAvailable(reader, len);
        }

        System.Array arr = System.Array.CreateInstance(elementType, len);

        for (int i = 0; i < len; i++) {
            arr.SetValue(ReadValue(reader, elementType, typeMap), i);
        }

        return arr;
    }

    private static object ReadMultiDimArray(System.IO.BinaryReader reader, System.Type declaredType, TypeHandlerResolver typeMap) {
        byte rank = reader.ReadByte();
        if (rank > 32) {
            throw new System.Exception(ResourceStrings2.GetString(-923561071) + rank.ToString());
        }

        int[] lengths = new int[rank];
        int flatCount = 1;

        for (int i = 0; i < rank; i++) {
            int len = reader.ReadInt32();
            if (len < 0) {
                throw new System.Exception(ResourceStrings2.GetString(-923561102) + i.ToString());
            }

            lengths[i] = len;
            // The checked product throws an OverflowException when the element count exceeds int.
            // For example, dimensions of 70000 by 70000 throw here rather than wrapping around.
            flatCount = checked(flatCount * len);
        }

        System.Type elementType = (declaredType?.IsArray ?? false)
            ? (declaredType.GetElementType() ?? typeof(object))
            : typeof(object);

        if (typeMap == null || typeMap.ResolveCached(elementType) == null) {
            EnsureAvailable(reader, flatCount);
        }

        // The elements are filled in the same row-major order the writer used, so both sides must
        // agree on GetIndices.
        System.Array arr = System.Array.CreateInstance(elementType, lengths);

        for (int flat = 0; flat < flatCount; flat++) {
            int[] idx = GetIndices(flat, lengths);

            object item = ReadValue(reader, elementType, typeMap);
            arr.SetValue(item, idx);
        }

        return arr;
    }

    /// <summary>
    /// On a non-seekable or absent stream, no check is made and a short stream surfaces later as a
    /// read error.
    /// </summary>
    private static void EnsureAvailable(System.IO.BinaryReader reader, long count) {
        System.IO.Stream stream = reader.BaseStream;
        if (stream != null && stream.CanSeek && count > stream.Length - stream.Position) {
            throw new System.IO.EndOfStreamException();
        }
    }

    /// <summary>
    /// The declared array type wins over the actual one, so elements are written with the same
    /// element type the reader will derive.
    /// </summary>
    private static System.Type GetElementType(System.Type declaredType, System.Type actualType) {
        if (declaredType != null && declaredType.IsArray) {
            return declaredType.GetElementType() ?? typeof(object);
        }
        if (actualType != null && actualType.IsArray) {
            return actualType.GetElementType() ?? typeof(object);
        }
        return typeof(object);
    }

    /// <summary>
    /// Works backwards from the last dimension, which varies fastest. For example, lengths [2,3]
    /// with flat index 4 give 4%3=1 and then 1%2=1, so the result is [1,1], and 1*3+1=4 confirms
    /// it. When any length is 0 the element count is 0, so the modulo by zero is never reached.
    /// </summary>
    private static int[] GetIndices(int flatIndex, int[] lengths) {
        int[] indices = new int[lengths.Length];
        for (int dim = lengths.Length - 1; dim >= 0; dim--) {
            int len = lengths[dim];
            indices[dim] = flatIndex % len;
            flatIndex /= len;
        }
        return indices;
    }
}
