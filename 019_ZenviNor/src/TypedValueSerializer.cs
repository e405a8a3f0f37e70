/*
 * Writes a value as a default flag, then a type flag, an optional assembly-qualified type name and
 * the converter's payload. ReadValue reads the same order back. A default value writes only the
 * first flag and reads back as InstanceCache's instance for the declared type.
 */
using System;
using System.Collections.Generic;
using System.IO;

#pragma warning disable 1591

internal static class TypedValueSerializer
{
	public static void WriteValue(object value, Type declaredType, BinaryWriter writer)
{
bool isDefault = InstanceCache.IsDefaultValue(value, declaredType);
writer.Write(isDefault);if (isDefault)
{
return;}
Type actualType = value.GetType();
bool writeType = actualType != declaredType;
if (writeType)
{
 // When the declared type is IList<T>, the declared type's converter is used and no type name is
 // stored.
 if (IsGenericListType(declaredType))
 {
actualType = declaredType;
    writeType = false;}}if (writeType && InstanceCache.HasInterface(actualType, typeof(IElementCollection)))
 {
actualType = actualType.BaseType;
    writeType = actualType != declaredType;}
writer.Write(writeType);if (writeType)
{
writer.Write(actualType.AssemblyQualifiedName);}
var converter = SerializerRegistry3.GetConverter(actualType);converter.WriteValue222222222222222222222(value, writer);}
public static object ReadValue(Type declaredType, BinaryReader reader)
{
if (reader.ReadBoolean())
{
return InstanceCache.GetInstance(declaredType);}
Type actualType;
if (reader.ReadBoolean())
{
 string typeName = reader.ReadString();
 actualType = Type.GetType(typeName);
 // The stored type must resolve and be assignable to the declared type; otherwise
 // InvalidDataException is thrown.
 if (actualType == null || !declaredType.IsAssignableFrom(actualType))
 {
throw new InvalidDataException("Stored type '" + typeName + "' is not compatible with " + declaredType.FullName + ".");}}
else
{
 actualType = declaredType;}
var converter = SerializerRegistry3.GetConverter(actualType);
return converter.ReadValue(reader);}
public static bool IsGenericListType(Type type)
{
if (type.IsGenericType)
{
return type.GetGenericTypeDefinition() == typeof(IList<>);}
return false;}
}
