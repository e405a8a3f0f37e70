/*
 * Fills an array from a field's static data through one delegate over
 * RuntimeHelpers.InitializeArray, created once; on Mono the field's metadata token is also read
 * before that call.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

internal static class ArrayInitializerHelper
{
    private delegate void ArrayInitializer(Array array, RuntimeFieldHandle fieldHandle);

    private static readonly ArrayInitializer initializer = new ArrayInitializer(RuntimeHelpers.InitializeArray);

    public static void InitializeArrayFromField(Array array, RuntimeFieldHandle fieldHandle)
    {
        if (MonoRuntimeDetector.IsMono())
        {
            int metadataToken = FieldInfo.GetFieldFromHandle(fieldHandle).MetadataToken;
        }
        initializer.Invoke(array, fieldHandle);
    }
}
