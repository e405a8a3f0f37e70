/// <summary>
/// Writes a value to a binary stream with a short header. The header holds a flag for the declared
/// type's default value, then a flag saying whether a type name follows, then that name. The body
/// comes from the serializer registered for the chosen type. Deserialize reads the same fields in
/// the same order, so both sides must pass the same declaredType.
/// </summary>
internal static class TypedObjectSerializer
{
    // Methods
    public static void Serialize(object value, System.Type declaredType, System.IO.BinaryWriter writer)
    {
        bool isDefault = TypeDefaults.IsDefaultValue(value, declaredType);
        writer.Write(isDefault);
        if (isDefault) return;
        System.Type actualType = value.GetType();
        bool writeType = actualType != declaredType;
        // Values declared as IList<T> are written with the declared type's serializer and no type
        // name.
        if (writeType && IsGenericList(declaredType))
        {
            actualType = declaredType;
            writeType = false;
        }

        // A type implementing IRecordWriter is written as its direct base type, and a name is
        // written only if that base still differs from the declared type.
        if (writeType && TypeDefaults.ImplementsInterface(actualType, typeof(IRecordWriter)))
        {
            actualType = actualType.BaseType;
            writeType = actualType != declaredType;
        }

        writer.Write(writeType);
        if (writeType) writer.Write(actualType.AssemblyQualifiedName);
        SerializerRegistry2.ResolveSerializer(actualType).Serialize(value, writer);
    }

    public static object Deserialize(System.Type declaredType, System.IO.BinaryReader reader, MemoryTracker tracker)
    {
        if (reader.ReadBoolean()) return TypeDefaults.DefaultOf(declaredType);
        System.Type actualType;
        if (reader.ReadBoolean())
        {
            actualType = System.Type.GetType(reader.ReadString());
            // A named type that cannot be assigned to the declared type is rejected before any
            // body is read.
            if (actualType != null && !declaredType.IsAssignableFrom(actualType)) throw new System.Runtime.Serialization.SerializationException();
        }
        else
        {
            actualType = declaredType;
        }

        ISerializer serializer = SerializerRegistry2.ResolveSerializer(actualType);
        // The tracker reaches only ObjectSerializer instances; other serializers do not receive
        // it.
        if (serializer is ObjectSerializer) ((ObjectSerializer)serializer).SetSerializationContext(tracker);
        return serializer.Deserialize(reader);
    }

    public static object Deserialize(System.Type declaredType, System.IO.BinaryReader reader)
    {
        return Deserialize(declaredType, reader, null);
    }

    public static bool IsGenericList(System.Type type)
    {
        return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>);
    }
}
