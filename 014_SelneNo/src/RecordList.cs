using System.Text;

/// <summary>
/// Represents a collection of <see cref="StyleDefinition" /> objects.
/// </summary>
internal sealed class RecordList : System.Collections.Generic.IEnumerable<StyleDefinition>, System.Collections.IEnumerable
{
    private CssRuleBase rule;

    private System.Collections.Generic.List<StyleDefinition> items = new System.Collections.Generic.List<StyleDefinition>();

    public RecordList(CssRuleBase rule)
    {
        this.rule = rule;
    }

    /// <summary>
    /// Gets the number of the items in the collection.
    /// </summary>
    public int GetCount()
    {
        return items.Count;
    }

    /// <summary>
    /// Gets a <see cref="StyleDefinition" /> item at the specified index.
    /// </summary>
    /// <param name="index">The index value.</param>
    /// <returns>The <see cref="StyleDefinition" /> item instance.</returns>
    public StyleDefinition this[int index]
    {
        get
        {
            // Out-of-range indexes return null rather than throwing.
            if (index < 0 || index > items.Count - 1)
            {
                return null;
            }
            return items[index];
        }
    }

    /// <summary>
    /// Attaching while an enumeration is running makes the list enumerator throw on its next step.
    /// </summary>
    public System.Collections.Generic.IEnumerator<StyleDefinition> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    public override string ToString()
    {
        // Names are joined with a decoded separator between them; an empty list gives an empty
        // string.
        if (GetCount() > 0)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(this[0].GetName());
            for (int i = 1; i < GetCount(); i++)
            {
                stringBuilder.Append(StringDecoder.DecodeString(312690111));
                stringBuilder.Append(this[i].GetName());
            }
            return stringBuilder.ToString();
        }
        return string.Empty;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal void Attach(ResourceReferenceBase reference)
    {
        // The rule is set on the reference before it is added, and the reference must be a
        // StyleDefinition for the cast. The same reference can be added twice.
        reference.SetStyle(rule);
        items.Add((StyleDefinition)reference);
    }
}
