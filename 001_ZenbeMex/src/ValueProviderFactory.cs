/*
 * Builds SourceLoader value providers that all share one CipherBase4, which the constructor
 * requires to be non-null and not empty. Each call casts its argument to CertificateChain, so any
 * other type throws InvalidCastException, while null passes through the cast. The names come from
 * SourceFactory.GetKeys, not from the stored source.
 */
using System;
using System.Collections.Generic;

internal sealed class ValueProviderFactory : IValueProviderFactory
{
    private readonly CipherBase4 source;

    public ValueProviderFactory(CipherBase4 group)
    {
        if (group == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077757268));
        }

        if (group.IsEmpty())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077757313), StringTable2.Lookup(-2077757223));
        }

        this.source = group;
    }

    public IValueProvider CreateValueProvider(object toWhat)
    {
        return new SourceLoader((CertificateChain) toWhat, source);
    }

    public IEnumerable<string> GetNames()
    {
        return SourceFactory.GetKeys();
    }
}
