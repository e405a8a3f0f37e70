/// <summary>
/// Abstract base whose subclasses each read one Record from a BinaryReader.
/// </summary>
abstract class BinaryElementReader
{
    internal abstract Record ReadElement (System.IO.BinaryReader reader);

    protected BinaryElementReader ()
    {
    }
}
