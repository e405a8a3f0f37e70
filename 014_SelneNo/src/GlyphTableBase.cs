/// <summary>
/// Json-serialized holder of an attribute Hashtable, a scale and three inset floats. Each new
/// instance seeds its table with a null value for every name in a static default-name list that all
/// instances share.
/// </summary>
internal class GlyphTableBase
{
    /// <summary>
    /// SetDefaultNames swaps this list, which affects only instances constructed afterwards.
    /// </summary>
    private static System.Collections.ArrayList defaultNames = new System.Collections.ArrayList(new string[] { StringDecoder.DecodeString(312485381), StringDecoder.DecodeString(312945355), StringDecoder.DecodeString(312486352) });

    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Collections.Hashtable attributes = new System.Collections.Hashtable();

    [Newtonsoft.Json.JsonPropertyAttribute]
    private float scale;

    [Newtonsoft.Json.JsonPropertyAttribute]
    internal float LeftInset;

    [Newtonsoft.Json.JsonPropertyAttribute]
    internal float TopInset;

    [Newtonsoft.Json.JsonPropertyAttribute]
    internal float RightInset;

    public GlyphTableBase()
    {
        string key;
        foreach (string name in GlyphTableBase.GetDefaultNames())
        {
            key = name;
            // Hashtable.Add throws on a duplicate or null key, so such names in the default list
            // make construction fail.
            this.GetAttributes().Add(key, default(object));
        }
    }

    public static System.Collections.ArrayList GetDefaultNames()
    {
        return GlyphTableBase.defaultNames;
    }

    public static void SetDefaultNames(System.Collections.ArrayList names)
    {
        GlyphTableBase.defaultNames = names;
    }

    public System.Collections.Hashtable GetAttributes()
    {
        return this.attributes;
    }

    public void SetAttributes(System.Collections.Hashtable value)
    {
        this.attributes = value;
    }

    public float GetScale()
    {
        return this.scale;
    }

    public void SetScale(float value)
    {
        this.scale = value;
    }
}
