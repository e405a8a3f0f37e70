/*
 * Writes and reads values in a small tagged layout. First comes a flag saying the value is the
 * declared type's default, in which case nothing follows. Next comes a flag saying a concrete type
 * name follows, then that assembly-qualified name if present, and finally the payload from the
 * codec chosen for the type. ReadObject mirrors WriteObject, so both sides must pass the same
 * declared type.
 */
using System;

internal static class ObjectSerializer
{
    public static void WriteObject(object value, System.Type declaredType, System.IO.BinaryWriter writer)
    {
        bool isDefault = DefaultValues.IsDefaultOf(value, declaredType);
        writer.Write(isDefault);
        if (isDefault)
        {
            return;
        }

        System.Type actualType = value.GetType();
        Boolean writeType = actualType != declaredType;
        // Values declared as IList<T> never record their runtime type; the codec for the declared
        // interface writes them.
        if (writeType && ObjectSerializer.IsGenericList(declaredType))
        {
            actualType = declaredType;
            writeType = false;
        }

        // Types implementing WrapperBase3 are recorded as their base type, and no name is written
        // when that base equals the declared type.
        if (writeType && DefaultValues.ImplementsInterface(actualType, typeof(WrapperBase3)))
        {
            actualType = actualType.BaseType;
            writeType = actualType != declaredType;
        }

        writer.Write(writeType);
        if (writeType)
        {
            writer.Write(actualType.AssemblyQualifiedName);
        }

        SerializerLookup.GetCodec(actualType).Write(value, writer);
    }

    public static System.Object ReadObject(System.Type declaredType, System.IO.BinaryReader reader, CachedObject cache)
    {
        if (reader.ReadBoolean())
        {
            return DefaultValues.GetDefaultValue(declaredType);
        }

        System.Type actualType;
        if (reader.ReadBoolean())
        {
            System.String typeName = reader.ReadString();
            actualType = System.Type.GetType(typeName, false);
            // An unresolvable name, or a type not assignable to the declared type, throws
            // SerializationException carrying the name.
            if ((actualType == null) || !declaredType.IsAssignableFrom(actualType))
            {
                throw new System.Runtime.Serialization.SerializationException(typeName);
            }
        }
        else
        {
            actualType = declaredType;
        }

        ValueCodec codec = SerializerLookup.GetCodec(actualType);
        if (codec is InitializableSerializer)
        {
            ((InitializableSerializer)codec).Initialize(cache);
        }

        return codec.Read(reader);
    }

    public static System.Object ReadObject(System.Type declaredType, System.IO.BinaryReader reader)
    {
        return ObjectSerializer.ReadObject(declaredType, reader, null);
    }

    public static Boolean IsGenericList(System.Type type)
    {
        return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>);
    }
}
