/*
 * Holds a time-stamp response made of a status-info part and an optional token, and converts
 * between that pair and an encodable sequence. FromObject is the entry point for decoded data: it
 * passes null and existing instances through, parses an EncodableSequence by position, and throws
 * ArgumentException for anything else. GetContent rebuilds the sequence and writes the token only
 * when one is present.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class TimeStampResponse: AsnEncodable
{
    private readonly ArgumentSet statusInfo;
    private readonly SequenceItem timeStampToken;

    /// <summary>
    /// Element 0 is always read as the status info; element 1, when the count is above 1, becomes
    /// the token, and any further elements are ignored.
    /// </summary>
    private TimeStampResponse(EncodableSequence sequence)
    {
        this.statusInfo = ArgumentSet.Create(sequence[0]);

        if (sequence.GetCount() > 1)
        {
            this.timeStampToken = SequenceItem.Wrap(sequence[1]);
        }
    }

    public TimeStampResponse(ArgumentSet statusInfo, SequenceItem timeStampToken)
    {
        this.statusInfo = statusInfo;
        this.timeStampToken = timeStampToken;
    }

    public static TimeStampResponse FromObject(object obj)
    {
        if (obj == null || obj is TimeStampResponse)
        {
            return (TimeStampResponse)obj;
        }
        if (obj is EncodableSequence)
        {
            return new TimeStampResponse((EncodableSequence)obj);
        }
        throw new ArgumentException("Unknown object in 'TimeStampResp' factory: " + obj.GetType().FullName);
    }

    public ArgumentSet GetPkiStatusInfo()
    {
        return this.statusInfo;
    }

    public SequenceItem GetTimeStampToken()
    {
        return this.timeStampToken;
    }

    /// <summary>
    /// Status info goes first and the token second, matching the positions the sequence constructor
    /// reads.
    /// </summary>
    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { this.statusInfo });
        if (this.timeStampToken != null)
        {
            items.AddRange(new AsnEncodable[] { this.timeStampToken });
        }
        return new DerSequence(items);
    }
}
