/*
 * Filter bound at construction to one of three accepted transfer-syntax values, and any other
 * value throws. Matches compares it with the value resolved from the config, which is searched
 * through enclosing scopes and falls back to the third accepted value.
 */
using System;
#pragma warning disable 1591
internal sealed class TransferSyntaxFilter : ReservedNameFilterBase
{
    private string type;
    public TransferSyntaxFilter(string type)
        : base(StringTable.GetString(1522946021))
    {
        if (StringTable.GetString(1522925807) != type && StringTable.GetString(1522925777) != type && StringTable.GetString(1522926965) != type)
        {
            throw new NamedElement(type);
        }

        this.type = type;
    }
    public override bool Matches(IScopedConfig config, string name)
    {
        string tSyntax = GetTransferSyntax(config);

        // Besides exact equality, a resolved third value also satisfies a filter built for the
        // first value.
        if (tSyntax.Equals(this.type))
            return true;
        if (tSyntax.Equals(StringTable.GetString(1522926965))
            && this.type.Equals(StringTable.GetString(1522925807)))
            return true;

        return false;

    }
    private static string GetTransferSyntax(IScopedConfig config)
    {
        if (config.HasKey2(StringTable.GetString(1522946030)))
        {
            string ts = config.GetValue(StringTable.GetString(1522946030));
            // Only one of the three accepted values is returned; any other value falls through
            // to the owning scope or the default.
            if (StringTable.GetString(1522925807) == ts
                || StringTable.GetString(1522925777) == ts
                || StringTable.GetString(1522926965) == ts)
                return ts;
        }

        // The owner is searched next only when its parent kind is Scope; otherwise the default
        // below applies.
        if (config.GetOwner() != null && config.GetOwner().GetParent() == NodeKind2.Scope)
        {
            return GetTransferSyntax(config.GetOwner() as IScopedConfig);
        }

        return StringTable.GetString(1522926965);
    }

    public override string GetName()
    {
        return String.Format(StringTable.GetString(1522945822), StringTable.GetString(1522946021), type);
    }
}
#pragma warning restore 1591
