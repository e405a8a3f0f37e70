using System;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// An utility methods that help to workaround CLR limitations regarding static initialization of arrays.
/// </summary>
internal static class ArrayInitializer
{
    //The following definition is needed as some environments (e.g. .NETCF) have no such a kind of predefined delegate.
    private delegate void InitializeArrayHandler(Array arr, RuntimeFieldHandle fieldHandle);

    /// <summary>
    /// The delegate is bound once to RuntimeHelpers.InitializeArray, which fills the array from the
    /// field's static data block.
    /// </summary>
    private static readonly InitializeArrayHandler initializer = new InitializeArrayHandler(RuntimeHelpers.InitializeArray);

    /// <summary>
    /// Initializes array with initializer, stored in the IL byte block associated with the specified well known field.
    /// </summary>
    public static void InitializeArray(Array array, System.RuntimeFieldHandle staticArrayInitFieldHandle)
    {
        if (PlatformInfo.RequiresFieldToken())
        {
            // On platforms that need it, the field's metadata token is read before initializing;
            // the token value itself is discarded.
            int forceMdTokenCreationDummy = FieldInfo.GetFieldFromHandle(staticArrayInitFieldHandle).MetadataToken;
        }

        initializer(array, staticArrayInitFieldHandle);
    }
}
