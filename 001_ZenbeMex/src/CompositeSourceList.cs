/*
 * Gathers encodable items from up to four enumerators into two lists, and then turns each list
 * into an optional part of a result. The first list takes document and people items, and the
 * second takes styles and tracked-value items. A list stays null when neither of its two sources
 * is given. The single-stream constructor seeds the first list with one item from zky and leaves
 * the second null. BuildResult converts each non-null list through StreamUtil.dfpo and passes
 * nulls through. A caller can therefore tell an absent part (null) from a given but empty source
 * (an empty list).
 */
using System.Collections.Generic;

internal sealed class CompositeSourceList
{
    private readonly List<Asn1Encodable> m_writers;
    private readonly List<Asn1Encodable> m_stylesWriters;

    #region Constructors

    public CompositeSourceList(ByteSource3 stream)
    {
        m_writers = new List<Asn1Encodable>
        {
            stream.zky()
        };
        m_stylesWriters = null;
    }

    public CompositeSourceList(IMatchEnumerator<ByteSource3> documentWriters)
        : this(documentWriters, null, null, null)
    {
    }

    public CompositeSourceList(IMatchEnumerator<ByteSource3> documentWriters, IMatchEnumerator<StreamSource2> stylesWriters)
        : this(documentWriters, stylesWriters, null, null)
    {
    }

    public CompositeSourceList(IMatchEnumerator<ByteSource3> documentWriters, IMatchEnumerator<StreamSource2> stylesWriters,
        IMatchEnumerator<DocumentModel2> peopleWriters, IMatchEnumerator<TaggedValue> trackedValuesWriters)
    {
        List<Asn1Encodable> writers = null;
        // The list exists once either source is non-null. Document items are appended before
        // people items, so their order in the list follows that.
        if (documentWriters != null || peopleWriters != null)
        {
            writers = new List<Asn1Encodable>();
            if (documentWriters != null)
                StreamUtil.dfpn(writers, documentWriters);
            if (peopleWriters != null)
                StreamUtil.dfpn(writers, peopleWriters);
        }

        List<Asn1Encodable> stylesWriters1 = null;
        // The same rule applies here, with styles items appended before tracked-value items.
        if (stylesWriters != null || trackedValuesWriters != null)
        {
            stylesWriters1 = new List<Asn1Encodable>();
            if (stylesWriters != null)
                StreamUtil.dfpn(stylesWriters1, stylesWriters);
            if (trackedValuesWriters != null)
                StreamUtil.dfpn(stylesWriters1, trackedValuesWriters);
        }

        m_writers = writers;
        m_stylesWriters = stylesWriters1;
    }

    #endregion Constructors

    #region Methods

    public cbx BuildResult()
    {
        CertificateName documentPart = m_writers == null ? null : StreamUtil.dfpo(m_writers);
        CertificateName stylesPart = m_stylesWriters == null ? null : StreamUtil.dfpo(m_stylesWriters);
        return new cbx(documentPart, stylesPart);
    }

    #endregion Methods
}
