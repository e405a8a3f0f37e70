/*
 * An ASN.1 structure holding a required status and optional response bytes. It is built either
 * from those parts or from a parsed sequence, and GetContent encodes it back as a DER sequence.
 */
using System;

internal sealed class ResponseEnvelope : AsnEncodable {
    private readonly ResponseStatusInfo responseStatus;
    private readonly ResponsePair responseBytes;
    public ResponseEnvelope(ResponseStatusInfo responseStatus, ResponsePair responseBytes) {
        // Only the status is required. A null responseBytes gives a status-only envelope.
        if (responseStatus == null) {
            throw new ArgumentNullException("responseStatus");
        }
        this.responseStatus = responseStatus;
        this.responseBytes = responseBytes;
    }
    /// <summary>
    /// Element 0 is always read as the status. The response bytes are read only when the sequence
    /// has exactly two elements, and the second is cast to a tagged object and parsed explicitly.
    /// </summary>
    private ResponseEnvelope(EncodableSequence sequence) {
        responseStatus = new ResponseStatusInfo(DerOctets.GetInstance(sequence[0]));
        if (sequence.GetCount() == 2) {
            responseBytes = ResponsePair.FromSequence((Asn1TaggedObject)(object)sequence[1], true);
        }
    }
    public static ResponseEnvelope GetInstanceTagged(Asn1TaggedObject tagged, bool explicitly) {
        return GetInstance(EncodableSequence.FromParser(tagged, explicitly));
    }
    /// <summary>
    /// Null comes back as null and an existing envelope comes back unchanged. A sequence is parsed,
    /// and any other type throws ArgumentException naming that type.
    /// </summary>
    public static ResponseEnvelope GetInstance(object obj) {
        if (obj == null || obj is ResponseEnvelope) {
            return (ResponseEnvelope)obj;
        }
        if (obj is EncodableSequence) {
            return new ResponseEnvelope((EncodableSequence)obj);
        }
        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }
    public ResponseStatusInfo GetResponseStatus() {
        return responseStatus;
    }
    /// <summary>
    /// Returns the response bytes, or null when none were given.
    /// </summary>
    public ResponsePair GetExtensions() {
        return responseBytes;
    }
    public override PdfObject GetContent() {
        ItemList items = new ItemList(new AsnEncodable[] { responseStatus });
        // The bytes entry is added only when present, so a status-only envelope encodes as a
        // one-element sequence.
        if (responseBytes != null) {
            items.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, responseBytes) });
        }
        return new DerSequence(items);
    }
}
