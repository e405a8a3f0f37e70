/// <summary>
/// Value represented by its text.
/// </summary>
internal abstract class NamedValue : PdfObject, INamedText
{
    public abstract string Text();

    public override string ToString()
    {
        return Text();
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    protected override int ComputeHashCode()
    {
        // The hash follows Text, so equal text gives equal hashes. Text must not change while the
        // value is held in a hash table.
        return Text().GetHashCode();
    }
}
