/*
 * Holds three values (a byte sequence, a Marker and an aza) and turns them into an encoded
 * collection. The factory methods build an instance from an existing object or from a source
 * stream through ArgumentList helpers. Encode writes the primary bytes first and then the
 * secondary and tertiary values together, so this order is the layout a decoder sees.
 */
namespace ZenbeMex
{
    internal sealed partial class CompositeSpec : NodeBase2
    {
        private readonly ByteSource2 m_primary;
        private readonly Marker m_secondary;
        private readonly aza m_tertiary;

        public CompositeSpec(byte[] b, Marker algorithm, aza encryptionAlgorithms)
        {
            // The raw byte array is wrapped once here, so Primary returns the ByteSource2 and not
            // the original array.
            m_primary = ByteSequence.FromBytes(b);
            m_secondary = algorithm;
            m_tertiary = encryptionAlgorithms;
        }

        /// <summary>
        /// A null argument returns null, and an existing CompositeSpec is returned as the same
        /// instance. Anything else is parsed through ArgumentList.amml.
        /// </summary>
        public static CompositeSpec FromObject(object o)
        {
            if (o == null)
                return null;
            CompositeSpec c = o as CompositeSpec;
            if (c != null)
                return c;
            return new CompositeSpec(ArgumentList.amml(o));
        }

        /// <summary>
        /// The two stream factories differ only in the ArgumentList helper they call (amml or
        /// ammm), and each passes the explicit flag through.
        /// </summary>
        public static CompositeSpec FromStreamWithFlag(SourceStream obj, bool explicitly)
        {
            return new CompositeSpec(ArgumentList.amml(obj, explicitly));
        }

        public static CompositeSpec FromDataWithFlag(SourceStream obj, bool explicitly)
        {
            return new CompositeSpec(ArgumentList.ammm(obj, explicitly));
        }

        public ByteSource2 Primary()
        {
            return m_primary;
        }

        public Marker Secondary()
        {
            return m_secondary;
        }

        public aza Tertiary()
        {
            return m_tertiary;
        }

        public override AsnObject Encode()
        {
            ItemList5 items = new ItemList5(3);
            items.eivr(m_primary);
            items.eivt(m_secondary, m_tertiary);
            return new ValueCollection2(items);
        }
    }
}
