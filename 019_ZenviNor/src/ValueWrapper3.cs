/// <summary>
/// Encodes T0 values polymorphically. The write method puts a byte 0 for null; otherwise it writes
/// a byte 1, then the Int32 id registered for the value's runtime type, and then lets the handler
/// resolved for that type write the body. ReadValue mirrors this: it returns default(T0) on a 0
/// byte, and otherwise maps the id back to a type and deserializes through that type's handler. An
/// unregistered type or id, or a type with no handler, throws. RegisterSubType hands out ids 0, 1,
/// 2 in call order, so both sides must register the same subtypes in the same order, or use
/// MapSubType with fixed ids.
/// </summary>
internal sealed class ValueWrapper3<T0> : IBinaryCodec<T0>, Binding, ObjectMetadata, ISubTypeCodec, ITypeMap<System.Type> {
    private int nextId;
    private readonly BiDictionary<System.Type, int> subTypes = new BiDictionary<System.Type, int>();
    public System.Collections.Generic.IReadOnlyDictionary<System.Type, int> SubTypeIds {
        get {
            return subTypes.ForwardView();
        }
    }
    public void WriteValue222222222222222222222(System.IO.BinaryWriter writer, object value, TypeHandlerResolver resolver) {
        WriteValue222222222222222222222(writer, (T0)value, resolver);
    }
    public void WriteValue222222222222222222222(System.IO.BinaryWriter writer, T0 value, TypeHandlerResolver resolver) {
        if (value == null) {
            writer.Write((byte)0);
            return;
        }
        writer.Write((byte)1);
        System.Type type = value.GetType();
        if (!subTypes.ContainsForward(type)) {
            throw new System.Exception(ResourceStrings2.GetString(-923560717) + type.FullName + ResourceStrings2.GetString(-923560742) + typeof(T0).FullName);
        }
        int id = subTypes.FindValue(type);
        writer.Write(id);
        Binding handler = resolver.ResolveCached(type);
        if (handler == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923560790) + type.FullName);
        }
        handler.WriteValue222222222222222222222(writer, (object)value, resolver);
    }
    public object Deserialize(System.IO.BinaryReader reader, System.Type type, TypeHandlerResolver resolver) {
        return ReadValue(reader, resolver);
    }
    public T0 ReadValue(System.IO.BinaryReader reader, TypeHandlerResolver resolver) {
        if (reader.ReadByte() == 0) {
            return default(T0);
        }
        int id = reader.ReadInt32();
        if (!subTypes.ContainsReverse(id)) {
            throw new System.Exception(ResourceStrings2.GetString(-923560822) + id.ToString() + ResourceStrings2.GetString(-923560849) + typeof(T0).FullName);
        }
        System.Type type = subTypes.FindKey(id);
        Binding handler = resolver.ResolveCached(type);
        if (handler == null) {
            throw new System.Exception(ResourceStrings2.GetString(-923560790) + type.FullName);
        }
        return (T0)handler.Deserialize(reader, type, resolver);
    }
    internal void RegisterSubType<TSub>() where TSub : T0 {
        MapSubType<TSub>(nextId++);
    }
    internal void MapSubType<TSub>(int id) where TSub : T0 {
        subTypes.Set(typeof(TSub), id);
    }
}
