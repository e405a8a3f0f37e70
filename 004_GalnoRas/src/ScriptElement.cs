/// <summary>
/// The script element
/// </summary>
internal sealed class ScriptElement : TextValue, IFinalizable
{
    /// <summary>
    /// Tag name returned by GetTagName for every instance.
    /// </summary>
    public const string TagName = "script";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string _scriptType;

    public override string GetTagName()
    {
        return TagName;
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Metadata | ElementCategory.Flow | ElementCategory.Phrasing;
    }

    /// <summary>
    /// Writes the stored script type back into the "type" attribute; until this runs, the field and
    /// the attribute can differ.
    /// </summary>
    public void FinalizeNode()
    {
        attributes.SetAttribute("type", _scriptType);
    }

    /// <summary>
    /// The copy keeps content and the script type field but copies every attribute except "type",
    /// which FinalizeNode later rebuilds from the field.
    /// </summary>
    protected internal override CssNodeBase CloneNode()
    {
        ScriptElement clone = new ScriptElement();
        clone.content = content;
        clone._scriptType = _scriptType;
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), new string[] { "type" });
        return clone;
    }

    public string GetScriptType()
    {
        return this._scriptType;
    }

    /// <summary>
    /// A whitespace-only value stores "text/javascript" instead, so the type is never left blank by
    /// this setter.
    /// </summary>
    public void SetScriptType(string scriptType)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(scriptType))
        {
            _scriptType = "text/javascript";
            return;
        }

        _scriptType = scriptType;
    }

    /// <summary>
    /// With no attributes the element is returned with its type unset. A whitespace-only "type"
    /// also leaves the field unset rather than using the setter's default, and every other
    /// attribute is copied.
    /// </summary>
    internal static ScriptElement FromElement(AttributeCollection2 attributes)
    {
        ScriptElement element = new ScriptElement();
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes))
        {
            return element;
        }

        string scriptType = attributes.GetValue("type");
        if (!TextDirectionHelper.IsWhiteSpaceOnly(scriptType))
        {
            element._scriptType = scriptType;
        }

        AttributeCollection2.CopyExcept(attributes, element.GetAttributes(), new string[] { "type" });
        return element;
    }
}
