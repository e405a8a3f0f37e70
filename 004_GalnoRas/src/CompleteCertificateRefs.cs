/*
 * Wraps an ASN.1 sequence whose elements are OtherCertId entries. Each constructor ends with the
 * sequence field set. The private constructor checks an existing sequence by parsing each of its
 * items, and the public ones build a DerSequence from ids they are given. FromObject chooses
 * between these paths. ToArray parses the stored items again on each call instead of keeping
 * parsed copies.
 */
using System;

internal sealed class CompleteCertificateRefs : AsnEncodable
{
    private readonly EncodableSequence sequence;

    private CompleteCertificateRefs(EncodableSequence seq)
    {
      if (seq == null)
      {
        throw new System.ArgumentNullException("seq");
      }
      // Each element is parsed as an OtherCertId and the result is thrown away, so any failure
      // from GetInstance happens before the sequence is stored.
      foreach (AsnEncodable item in seq)
      {
        OtherCertId.GetInstance(item.GetContent());
      }
      sequence = seq;
    }

    public CompleteCertificateRefs(params OtherCertId[] otherCertIDs)
    {
      if (otherCertIDs == null)
      {
        throw new System.ArgumentNullException("otherCertIDs");
      }
      sequence = new DerSequence(otherCertIDs);
    }

    public CompleteCertificateRefs(System.Collections.IEnumerable otherCertIDs)
    {
      if (otherCertIDs == null)
      {
        throw new System.ArgumentNullException("otherCertIDs");
      }
      // The enumerable is checked for type up front, so a list of mixed types is rejected before
      // any sequence is built.
      if (!CollectionUtilities.AllAreOfType(otherCertIDs, typeof(OtherCertId)))
      {
        throw new System.ArgumentException("Must contain only 'OtherCertID' objects", "otherCertIDs");
      }
      sequence = new DerSequence(ItemList.FromSequence(otherCertIDs));
    }

    public static CompleteCertificateRefs FromObject(object obj)
    {
      // Null comes back as null and an existing instance is returned as it is. Only a raw sequence
      // is wrapped; any other object throws.
      if (obj == null || obj is CompleteCertificateRefs)
      {
        return (CompleteCertificateRefs) obj;
      }
      if (obj is EncodableSequence)
      {
        return new CompleteCertificateRefs((EncodableSequence) obj);
      }
      throw new System.ArgumentException("Unknown object in 'CompleteCertificateRefs' factory: " + obj.GetType().Name, "obj");
    }

    public OtherCertId[] ToArray()
    {
      OtherCertId[] result = new OtherCertId[sequence.GetCount()];
      for (int i = 0; i < sequence.GetCount(); i++)
      {
        result[i] = OtherCertId.GetInstance(sequence[i].GetContent());
      }
      return result;
    }

    public override PdfObject GetContent()
    {
      return sequence;
    }
}
