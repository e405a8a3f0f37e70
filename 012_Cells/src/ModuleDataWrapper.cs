using System;
using System.Runtime.CompilerServices;
/// <summary>
/// Wraps either source kind in a single adapter so that writing and GetSource treat both the same
/// way.
/// </summary>
internal sealed class ModuleDataWrapper : ResourceBase, ITextProvider
{
    internal SourceAdapter wrappedSource;

    public ModuleDataWrapper(LegacySource source)
    {
        wrappedSource = new SourceAdapter(source);
    }

    public ModuleDataWrapper(KeyPart key)
    {
        wrappedSource = new SourceAdapter(key);
    }

    [SpecialName]
    public string GetLabel()
    {
        return StringTable.buhs(-1670055657);
    }

    /// <summary>
    /// Any exception from the base read becomes null, so callers must handle a null result instead
    /// of catching.
    /// </summary>
    public override byte[] GetBytesOrNull()
    {
        try
        {
            return base.GetBytesOrNull();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public override void WriteTo(ElementWriter writer)
    {
        writer.bmok(wrappedSource);
    }

    public KeyPart GetSource()
    {
        return wrappedSource.bcmx();
    }
}
