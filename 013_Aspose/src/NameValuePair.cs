/*
 * Holds a name string and a value string with value equality: two pairs are equal when both
 * strings are equal, and the hash combines both. ToText appends the name and then the value, each
 * through the same format string with a label and a newline character.
 */
using System;

[Codec(MarkerKind.Serializable)]
internal sealed class NameValuePair : ParameterBase, System.IEquatable<NameValuePair>
{
    private string name;
    
    public NameValuePair(string name, string value)
    {
        this.Name = name;
        this.Value = value;
    }
    
    /// <summary>
    /// Both fields start null.
    /// </summary>
    [Constructor]
    public NameValuePair()
        : this((string)null, null)
    {
        
    }
    
    [Exposed]
    public string Name
    {
        get
        {
            return this.name;
        }
        set
        {
            this.name = value;
        }
    }

    private string content;

    [Exposed]
    public string Value
    {
        get
        {
            return this.content;
        }
        set
        {
            this.content = value;
        }
    }

    public override string ToText()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.AppendFormat(StringTable.Get(2013402573), StringTable.Get(2013402533), Name, '\n');
        builder.AppendFormat(StringTable.Get(2013402573), StringTable.Get(2013402523), Value, '\n');
        return builder.ToString();
    }
    
    public override bool Equals(object obj)
    {
        return this.Equals(obj as NameValuePair);
    }
    
    /// <summary>
    /// A null check comes first, so Equals(object) with an argument of another type also returns
    /// false after the as cast.
    /// </summary>
    public bool Equals(NameValuePair other)
    {
        if (other == null)
            return false;

        if (System.Object.ReferenceEquals(this, other))
            return true;

        // The static String.Equals is ordinal and case-sensitive, and two null strings compare
        // equal.
        return (System.String.Equals(this.Name, other.Name)) && (System.String.Equals(Value, other.Value));
    }
    
    /// <summary>
    /// A null string contributes 0; otherwise the name hash times 397 is XORed with the value hash,
    /// so swapping name and value usually changes the hash. String hashes are randomized per
    /// process on .NET Core, so the result must not be stored.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 0;            
        hash = (this.Name != null ? this.Name.GetHashCode() : 0);
        return ((hash * 397) ^ (Value != null ? Value.GetHashCode() : 0));
    }
}
