/*
 * Names live in one static ResourceTable3 shared by every instance, and each reference keeps only
 * the returned id, so GetName looks the string up each time. Equality compares the looked-up name
 * strings. A reference built from a plain string uses -1 for both start and end.
 */
using System.Collections.Generic;

/// <summary>
/// Reference to a name kept in a shared string table.
/// </summary>
internal sealed class NameReference : EqualityHelper
{
    /// <summary>
    /// Stays -1 until SetName assigns an id from the shared table.
    /// </summary>
    private int nameId = -1;

    public NameReference(string name) : base(-1, -1)
    {
        SetName(name);
    }

    public NameReference(EncodedString text) : base(text.GetStart(), text.GetEnd())
    {
        SetName(text.GetText());
    }

    private static readonly ResourceTable3 Names = new ResourceTable3();

    public string GetName()
    {
        return Names.GetString(this.nameId);
    }

    public void SetName(string name)
    {
        Names.GetOrAddId(name, out this.nameId);
    }

    public override ItemKind4 Kind()
    {
        return ItemKind4.Name;
    }

    public override IEnumerable<IndexRange2> GetRanges()
    {
        yield return new EncodedString(GetName(), -1, -1);
    }

    public override bool Equals(EqualityHelper other)
    {
        if ((object)this == (object)other)
        {
            return true;
        }

        NameReference reference = other as NameReference;
        if (reference == null)
        {
            return false;
        }

        return GetName().Equals(reference.GetName());
    }
}
