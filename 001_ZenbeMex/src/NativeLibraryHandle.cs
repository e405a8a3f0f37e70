/// <summary>
/// Resolves native pointers by name through the current Clock context. That context must be an
/// IContextProvider, otherwise ThreadIdException is thrown.
/// </summary>
internal abstract class NativeLibraryHandle : NativeBindingBase
{
    protected nint[] nativePointers;
    protected string[] nativeNames;
    internal nint[] nativeIntPointers;
    internal byte[] nativeBytes;
    internal int[] nativeValues;

    protected NativeLibraryHandle()
    {
    }

    protected override nint ResolveNativePointer(string name)
    {
        if (!(Clock.GetCurrent() is IContextProvider provider))
        {
            throw new ThreadIdException();
        }

        return provider.GetHandleByName(name);
    }
}
