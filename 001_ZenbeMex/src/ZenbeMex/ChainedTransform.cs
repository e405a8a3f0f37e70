/*
 * Holds a required ContentPart and an optional ObjectConverter, and ToChain turns them into a
 * ValueCollection2. The static Wrap methods build instances from an arbitrary object or a
 * SourceStream through ArgumentList helpers.
 */
using System;

namespace ZenbeMex
{
    internal sealed class ChainedTransform : NodeBase2
    {
        public ChainedTransform(ContentPart primary)
            : this(primary, null)
        { }

        public ChainedTransform(ContentPart primary, ObjectConverter secondary)
        {
            // A null primary throws ArgumentNullException, whose parameter name comes from
            // StringTable2.
            this.primary = primary ?? throw new ArgumentNullException(StringTable2.Lookup(-2077928809));
            // Secondary may be null; ToChain then leaves it out.
            this.secondary = secondary;
        }

        public static ChainedTransform Wrap(object value)
        {
            if (value == null)
            {
                // A null input yields null rather than an empty wrapper.
                return null;
            }
            if (value is ChainedTransform sw)
            {
                // An existing instance is returned as is, not wrapped again.
                return sw;
            }
            return new ChainedTransform(ArgumentList.FromObject(value));
        }

        public static ChainedTransform Wrap(SourceStream stream, bool isExplicit)
        {
            return new ChainedTransform(ArgumentList.FromStream(stream, isExplicit));
        }

        public static ChainedTransform WrapAlternate(SourceStream stream, bool isExplicit)
        {
            // Differs from Wrap only in calling ArgumentList.ReadFromStream instead of FromStream.
            return new ChainedTransform(ArgumentList.ReadFromStream(stream, isExplicit));
        }

        public ContentPart GetPrimary()
        {
            return primary;
        }

        public ObjectConverter GetSecondary()
        {
            return secondary;
        }

        public override AsnObject ToChain()
        {
            // The secondary is passed on only when present; otherwise the single-argument
            // ValueCollection2 constructor is used.
            if (secondary != null)
            {
                return new ValueCollection2(primary, secondary);
            }

            return new ValueCollection2(primary);
        }

        private readonly ContentPart primary;
        private readonly ObjectConverter secondary;
    }
}
