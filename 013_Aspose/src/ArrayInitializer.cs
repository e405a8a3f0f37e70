/*
 * Fills an array from a field's static data by calling RuntimeHelpers.InitializeArray through a
 * cached delegate, first resolving the field's metadata by reflection when
 * PlatformProbe.IsAvailable returns true.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

internal static class ArrayInitializer
{
	private delegate void InitializeArrayHandler(Array array, RuntimeFieldHandle fieldHandle);

	private static readonly ArrayInitializer.InitializeArrayHandler initializeArray = RuntimeHelpers.InitializeArray;

	public static void InitializeArray(Array array, RuntimeFieldHandle fieldHandle)
	{
		if (PlatformProbe.IsAvailable())
		{
			FieldInfo fieldFromHandle = FieldInfo.GetFieldFromHandle(fieldHandle);
			_ = fieldFromHandle.MetadataToken;
		}
		ArrayInitializer.initializeArray(array, fieldHandle);
	}
}
