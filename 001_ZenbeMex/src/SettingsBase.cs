/*
 * Gives resolvers one SerializationContext that points back to them, either attached at
 * construction or created on first read. It also checks whether a context still matches the
 * defaults.
 */
using System;

internal abstract class SettingsBase : ITypeResolver2, IBlockChecker
{
    private SerializationContext settings;

    protected abstract SerializationContext DefaultSettings
    {
        get;
    }

    public abstract CallState ResolveProvider(Type type);

    protected SettingsBase(SerializationContext context)
    {
        if (context != null)
        {
            // The supplied context gets carw() before being attached, which links it back to this
            // object and calls cars().
            context.carw();
            AttachSettings(context);
        }
    }

    public SerializationContext Settings
    {
        get
        {
            // The context is created on the first read only, and that same instance is returned
            // from then on.
            SerializationContext context = settings;
            if (context == null)
            {
                context = new SerializationContext { fjvm = this };
                context.cars();
                settings = context;
            }
            return context;
        }
    }

    internal void AttachSettings(SerializationContext value)
    {
        value.fjvm = this;
        value.cars();
        settings = value;
    }

    bool IBlockChecker.IsBlocked(SerializationContext box)
    {
        SerializationContext source = DefaultSettings;
        // A context counts as blocked only if defaults exist, it has none of the listed extras,
        // and every compared member matches the defaults.
        return source != null && box.caru().Count == 0 && box.fjvn == null && !BitArrayUtil.fbvn(new SchemaContext?(box.casj())) && box.carm == 0 && !box.cash() && box.casi() == source.casi() && box.catb() == source.catb() && box.casm() == source.casm() && box.casl() == source.casl() && box.casn() == source.casn() && ReferenceEquals(box.fjvp, source.fjvp) && box.fjvo == null;
    }

    CallState ITypeResolver2.ResolveType(Type t, SerializationContext o)
    {
        // A context other than the attached one triggers Diagnostics2.awok(), and the type is
        // still resolved afterwards.
        if (o != null && !ReferenceEquals(o, settings))
        {
            Diagnostics2.awok();
        }
        return ResolveProvider(t);
    }
}
