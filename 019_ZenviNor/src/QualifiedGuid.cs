using System;

/// Identifier made of an optional scope and a guid.
/// 
internal sealed class QualifiedGuid : BooleanValueBase
{

    private string scope;

    private Guid id;

    /// Initializes a new instance of the QualifiedGuid class.
    /// 
    /// Text in the form "scope:guid" or "guid"
    public QualifiedGuid(string name)
    {
        // Null and empty input are both rejected with the same not-found message.
        if (string.IsNullOrEmpty(name))
            throw new ArgumentNullException(common.messages.ExceptionsLocalization.GetMessage("CadTaxonomyHandleNotFound"));

        // Only one colon is allowed: "s:g" gives scope s, a lone "g" gives no scope, and "a:b:c"
        // is rejected.
        string[] values = name.Split(new char[] { ':' });
        if (values.Length > 2)
            throw new ArgumentException(common.messages.ExceptionsLocalization.GetMessage("CadTaxonomyHandleInvalid"), "name");
        string guidStr = values.Length == 2 ? values[1] : values[0];
        // Any parse failure of the guid part becomes an ArgumentException, so callers see one
        // exception type for bad text.
        try
        {
            var g = new Guid(guidStr);
            SetId(g);
        }
        catch (Exception)
        {
            throw new ArgumentException(common.messages.ExceptionsLocalization.GetMessage("CadDbGuidInvalid"),
                common.messages.ExceptionsLocalization.GetMessage("CadTaxonomyParsingGuid"));
        }
        // The scope is set only after the guid has parsed, so a failed parse never leaves a scope
        // behind.
        SetScope(values.Length == 2 ? values[0] : null);
    }

    /// Gets the scope.

    public string Scope()
    {
        return this.scope;
    }

    /// Sets the scope.

    public void SetScope(string value)
    {
        this.scope = value;
    }

    /// Gets the guid.

    public Guid Id()
    {
        return this.id;
    }

    /// Sets the guid.

    public void SetId(Guid value)
    {
        this.id = value;
    }

    /// Provides string representation of this entity
    /// 
    public override string GetDescriptor()
    {
        // With a scope the text is built from a format of scope and guid; without one it is only
        // the guid text.
        if (this.Scope() != null)
        {
            return string.Format(ResourceStrings2.GetString(-923294776), this.Scope(), this.Id());
        }
        return this.Id().ToString();
    }
}
