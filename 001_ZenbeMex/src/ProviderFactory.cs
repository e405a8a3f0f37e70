/*
 * Creates Provider objects that carry the factory's RandomSource and flag plus a per-call argument
 * count. The factory rejects a null source when it is constructed, and Provider repeats that check
 * itself.
 */
using System;

internal sealed class ProviderFactory : ixp
{
    public ProviderFactory(RandomSource source, bool useShortNotationSet)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246145684));
        }

        this.source = source;
        this.useShortNotationSet = useShortNotationSet;
    }

    public pzl CreateProvider(int argumentCount)
    {
        return new Provider(this.source, this.useShortNotationSet, argumentCount);
    }

    private sealed class Provider : pzl
    {
        /// <summary>
        /// argumentCount is stored as given with no range check, so zero or negative values are
        /// accepted.
        /// </summary>
        internal Provider(RandomSource source, bool useShortNotationSet, int argumentCount)
        {
            if (source == null)
            {
                throw new ArgumentNullException(StringTable.cgza(1246145695));
            }

            this.source = source;
            this.useShortNotationSet = useShortNotationSet;
            this.argumentCount = argumentCount;
        }

        private readonly RandomSource source;
        private readonly bool useShortNotationSet;
        private readonly int argumentCount;
    }

    private readonly RandomSource source;

    private readonly bool useShortNotationSet;
}
