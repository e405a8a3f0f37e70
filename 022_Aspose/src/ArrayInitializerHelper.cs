/// <summary>
/// Holds a cached delegate bound to RuntimeHelpers.InitializeArray, which fills an array from a
/// field's static data block.
/// </summary>
internal static class ArrayInitializerHelper
{
    private static readonly ArrayInitializerHelper.InitializeArrayHandler initializeArray = new ArrayInitializerHelper.InitializeArrayHandler(System.Runtime.CompilerServices.RuntimeHelpers.InitializeArray);

    private delegate void InitializeArrayHandler(System.Array array, System.RuntimeFieldHandle fieldHandle);
}
