internal sealed partial class NodeSequence : ElementList
{
    /// <summary>Empty sequence.</summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NodeSequence Empty = new NodeSequence();

    /// <summary>
    /// Input with fewer than one item returns the shared Empty instance, so every empty sequence
    /// created here is the same object; otherwise the items are passed to the constructor.
    /// </summary>
    public static NodeSequence Create2(ItemList atoms)
    {
        ItemList array = atoms;
        if (array.Length() < 1)
        {
            return Empty;
        }

        ItemList safeCtorAtoms = atoms;
        NodeSequence returnValue = new NodeSequence(safeCtorAtoms);
        return returnValue;
    }

    internal static NodeSequence CreateWithFlag(ItemList atoms, bool safeCtor)
    {
        ItemList array = atoms;
        if (array.Length() < 1)
        {
            // As in Create2, empty input returns Empty and ignores the flag; the flag reaches the
            // constructor only for non-empty input.
            return Empty;
        }

        ItemList safeCtorAtoms = atoms;
        bool safeCtorAcceptAtomArray = safeCtor;
        NodeSequence returnValue = new NodeSequence(safeCtorAtoms, safeCtorAcceptAtomArray);
        return returnValue;
    }

    internal override void WriteTo(Asn1OutputStream streamWriter)
    {
        // For these two writer types the output is a two-byte header, every element in enumeration
        // order through WriteObject, and two zero bytes at the end; no total length is computed
        // first. Any other writer uses the base class encoding.
        if (streamWriter is Asn1ObjectWriter || streamWriter is BerObjectWriter)
        {
            streamWriter.WriteByte((byte)0x31);
            streamWriter.WriteByte((byte)0x80);

            foreach (AsnEncodable element in this)
            {
                streamWriter.WriteObject(element);
            }

            streamWriter.WriteByte((byte)0);
            streamWriter.WriteByte((byte)0);
        }
        else
        {
            base.WriteTo(streamWriter);
        }
    }
}
