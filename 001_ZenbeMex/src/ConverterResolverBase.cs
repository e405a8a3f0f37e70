/*
 * Binds a SerializationContext to a converter resolver and builds converters for types. The
 * constructor attaches a supplied context, or Settings creates one on first read; both paths set
 * the context's fjtj back-reference to this resolver and call awri before storing it. ResolveType
 * calls ErrorReporter3.epjm when handed a context other than the stored one, then defers to
 * CreateConverter, and IsAllowed compares a context against DefaultSettings.
 */
using System;

internal abstract class ConverterResolverBase : ITypeResolver, IPolicyCheck {
    private SerializationContext settings;

    protected abstract SerializationContext DefaultSettings { get; }

    public abstract DelegateFactories CreateConverter(Type type);

    protected ConverterResolverBase(SerializationContext context) {
        if (context != null) {
            context.awrm();
            AttachSettings(context);
        }
    }

    public SerializationContext Settings {
        get {
            SerializationContext params2 = settings;
            if (params2 == null) {
                // Created lazily with the same steps as AttachSettings, so a resolver built with a
                // null context still gets one.
                params2 = new SerializationContext {fjtj = this};
                params2.awri();
                settings = params2;
            }

            return params2;
        }
    }

    internal void AttachSettings(SerializationContext context) {
        context.fjtj = this;
        context.awri();
        settings = context;
    }

    /// <summary>
    /// False when DefaultSettings is null; otherwise each listed collection, flag and reference
    /// must be empty, unset or equal to the defaults.
    /// </summary>
    bool IPolicyCheck.IsAllowed(SerializationContext context) {
        SerializationContext params2 = DefaultSettings;
        return params2 != null && context.awrk().Count == 0 && context.fjtk == null && !DictionaryHelper.dlua(new SchemaContext?(context.awry())) && context.awrc == 0 && !context.awrw() &&
               context.awrx() == params2.awrx() && context.awsq() == params2.awsq() && context.awsb() == params2.awsb() && context.awsa() == params2.awsa() && context.awsc() == params2.awsc() &&
               ReferenceEquals(context.fjtm, params2.fjtm) && context.fjtl == null;
    }

    DelegateFactories ITypeResolver.ResolveType(Type type, SerializationContext context) {
        if (context != null && !ReferenceEquals(context, settings)) ErrorReporter3.epjm();

        return CreateConverter(type);
    }
}
