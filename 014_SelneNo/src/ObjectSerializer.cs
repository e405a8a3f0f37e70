/*
 * Writes and reads an object as a short header followed by a converter's payload. The header is a
 * flag for a default value, then a flag saying whether a type name follows, then, if it does, the
 * assembly-qualified name. WriteObject and ReadObject must stay in step on this layout. Converters
 * come from ConverterRegistry for the type the header selects, and on read a GraphicsSerializer
 * also receives the buffer pool the caller passes.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class ObjectSerializer
{
    public static void WriteObject(object value, Type declaredType, BinaryWriter writer)
    {
        // A default value writes only this true flag and stops; ReadObject then rebuilds the value
        // from TypeDefaults instead of reading a payload.
        bool isNull = TypeDefaults.IsDefaultValue(value, declaredType);
        writer.Write(isNull);
        if (isNull)
        {
            return;
        }

        var type = value.GetType();
        // The flag is true when the runtime type differs from the declared type. An IList<T>
        // declaration clears it, and the value is then written with the declared type's converter.
        bool instanceOfDeclarationType = type != declaredType;
        if (instanceOfDeclarationType)
        {
            instanceOfDeclarationType = !IsGenericListType(declaredType);
            if (!instanceOfDeclarationType)
            {
                type = declaredType;
            }
        }

        if (instanceOfDeclarationType && TypeDefaults.ImplementsInterface(type, typeof(IElementContainer)))
        {
            // IElementContainer types are written as their base type; if that base is the declared
            // type, no name is written.
            type = type.BaseType;
            instanceOfDeclarationType = type != declaredType;
        }

        writer.Write(instanceOfDeclarationType);
        if (instanceOfDeclarationType)
        {
            writer.Write(type.AssemblyQualifiedName);
        }

        ConverterRegistry.Resolve(type).WriteObject(value, writer);
    }

    public static object ReadObject(Type declaredType, BinaryReader reader, BufferPool2 memoryManager)
    {
        if (reader.ReadBoolean())
        {
            return TypeDefaults.GetOrCreateInstance(declaredType);
        }

        Type actualType;
        bool createInstance = reader.ReadBoolean();
        if (createInstance)
        {
            string typeName = reader.ReadString();
            actualType = Type.GetType(typeName);
            // A name that fails to load, or that names a type not assignable to declaredType,
            // stops the read with InvalidDataException before any payload is read.
            if (actualType == null || !declaredType.IsAssignableFrom(actualType))
            {
                throw new InvalidDataException("Serialized type '" + typeName + "' is not compatible with '" + declaredType.FullName + "'.");
            }
        }
        else
        {
            actualType = declaredType;
        }

        IBinarySerializer instance = ConverterRegistry.Resolve(actualType);
        // Only a GraphicsSerializer gets the pool; the overload below passes null for it.
        if (instance is GraphicsSerializer serializer)
        {
            serializer.MemoryMgr = memoryManager;
        }

        return instance.ReadObject(reader);
    }

    public static object ReadObject(Type declaredType, BinaryReader reader)
    {
        return ReadObject(declaredType, reader, null);
    }

    public static bool IsGenericListType(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>);
}
