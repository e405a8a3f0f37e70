/*
 * Holds two unrelated types. EmlMetadataHandler loads a metadata package only when Aspose.Email
 * detects the stream as EML and validation reports no error of the default error type; otherwise
 * it returns null. RecordSequence is an ASN.1 structure whose private constructor parses up to
 * five elements in a fixed order. That order is an optional tagged algorithm identifier, a
 * required entries sequence, then an optional entry list, description and extensions. FromObject
 * routes raw objects to the constructor, and GetContent re-encodes the members that are present as
 * a DER sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Tools;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Email;
using GalnoRas.Metadata.Options;

internal sealed class EmlMetadataHandler : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat() => FileFormat.Eml;

    /// <summary>
    /// Returns null both when detection reports another format and when validation flags an error
    /// of the default type.
    /// </summary>
    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions options)
    {
        if (FileFormatUtil.DetectFileFormat(stream).FileFormatType == Aspose.Email.FileFormatType.Eml)
        {
            // Rewinds before validation so the message is read from its first byte, wherever
            // detection left the position.
            stream.Seek(0, SeekOrigin.Begin);
            List<Aspose.Email.EmlValidationError> errors = Aspose.Email.MailMessage.ValidateMessage(stream);
            // Only errors whose type equals the enum's default value reject the stream; other
            // reported errors still let the package load.
            if (errors.Any(e => e.ErrorType == default(Aspose.Email.EmlValidationErrorType)))
            {
                return null;
            }

            return new EmlRootPackage(stream);
        }

        return null;
    }
}

/// <summary>
/// Each field stays null when its element is absent. The getters return fields as stored, except
/// GetOptionalEntries, which turns null into an empty array.
/// </summary>
internal sealed class RecordSequence : AsnEncodable {
  private readonly AlgorithmIdentifier2 _algorithmIdentifier;
  private readonly EncodableSequence _entries;
  private readonly EncodableSequence _optionalEntries;
  private readonly string _description;
  private readonly DerOctets2 _extensions;

  /// <summary>
  /// Each later slot accepts fewer kinds of object, which enforces the order entry list,
  /// description, extensions. For example, [entries, description, entry list] throws at the third
  /// element, because that slot accepts only a string or a BinaryPartWriter.
  /// </summary>
  private RecordSequence(EncodableSequence seq) {
    if (seq.GetCount() > 5) {
      throw new ArgumentException("Bad sequence size: " + seq.GetCount());
    }

    IEnumerator en = seq.GetEnumerator();
    en.MoveNext();

    object obj = en.Current;
    // A leading tagged object is read as the algorithm identifier and must report Size() 0. Any
    // other first element is taken as the entries sequence, which makes the identifier optional.
    if (obj is Asn1TaggedObject) {
      Asn1TaggedObject taggedObject = (Asn1TaggedObject) obj;
      if (taggedObject.Size() != 0) {
        throw new ArgumentException("Bad tag number: " + taggedObject.Size());
      }

      _algorithmIdentifier = AlgorithmIdentifier2.FromPrimitive(taggedObject, true);
      en.MoveNext();
      obj = en.Current;
    }

    // The element in this position is always taken as the required entries sequence, and
    // EncodableSequence.FromObject decides whether it is acceptable.
    _entries = EncodableSequence.FromObject(obj);

    if (en.MoveNext()) {
      obj = en.Current;
      if (obj is EncodableSequence) {
        _optionalEntries = EncodableSequence.FromObject(obj);
      } else if (obj is PrintableString) {
        _description = PrintableString.GetInstance(obj).Text();
      } else if (obj is DerOctets2) {
        _extensions = DerOctets2.GetInstance(obj);
      } else {
        throw new ArgumentException("Bad object encountered: " + obj.GetType().Name);
      }
    }

    // A BinaryPartWriter found here is stored in the DerOctets2 field through a cast.
    if (en.MoveNext()) {
      obj = en.Current;
      if (obj is PrintableString) {
        _description = PrintableString.GetInstance(obj).Text();
      } else if (obj is BinaryPartWriter) {
        _extensions = (BinaryPartWriter) obj;
      } else {
        throw new ArgumentException("Bad object encountered: " + obj.GetType().Name);
      }
    }

    // Only extensions may occupy this last slot, and the early return ends parsing.
    if (en.MoveNext()) {
      obj = en.Current;
      if (obj is BinaryPartWriter) {
        _extensions = (BinaryPartWriter) obj;
        return;
      }

      throw new ArgumentException("Bad object encountered: " + obj.GetType().Name);
    }
  }

  /// <summary>
  /// optionalEntries may be null, which leaves the field null so GetContent omits it. Both arrays
  /// are wrapped in new DerSequence objects.
  /// </summary>
  public RecordSequence(
    AlgorithmIdentifier2 algorithmIdentifier,
    Asn1Element[] entries,
    ObjectIdentifier[] optionalEntries,
    string description,
    DerOctets2 extensions) {

    _algorithmIdentifier = algorithmIdentifier;
    _entries = new DerSequence((AsnEncodable[]) entries);
    if (optionalEntries != null) {
      _optionalEntries = new DerSequence((AsnEncodable[]) optionalEntries);
    }

    _description = description;
    _extensions = extensions;
  }

  /// <summary>
  /// Nineteen identifiers, with arcs 1 to 19 directly under AlgorithmIdentifier2.BaseOid.
  /// </summary>
  public static readonly ObjectIdentifier
          Oid1 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".1"),
          Oid2 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".2"),
          Oid3 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".3"),
          Oid4 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".4"),
          Oid5 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".5"),
          Oid6 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".6"),
          Oid7 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".7"),
          Oid8 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".8"),
          Oid9 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".9"),
          Oid10 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".10"),
          Oid11 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".11"),
          Oid12 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".12"),
          Oid13 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".13"),
          Oid14 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".14"),
          Oid15 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".15"),
          Oid16 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".16"),
          Oid17 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".17"),
          Oid18 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".18"),
          Oid19 = new ObjectIdentifier(AlgorithmIdentifier2.BaseOid + ".19");

  /// <summary>
  /// null and existing instances come back unchanged, and a sequence is parsed by the private
  /// constructor. Anything else throws ArgumentException naming its type.
  /// </summary>
  public static RecordSequence FromObject(object obj) {
    switch (obj) {
      case null:
      case RecordSequence _:
        return (RecordSequence) obj;
      case EncodableSequence _:
        return new RecordSequence((EncodableSequence) obj);
      default:
        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, nameof(obj));
    }
  }

  /// <summary>
  /// Appends members in the order the parsing constructor reads them and skips null ones. The
  /// algorithm identifier is wrapped in a ByteValueEntry with true and 0 rather than added bare.
  /// </summary>
  public override PdfObject GetContent() {
    var v = new ItemList(new AsnEncodable[0]);
    if (_algorithmIdentifier != null) {
      v.AddRange(new AsnEncodable[] { new ByteValueEntry(true, 0, (AsnEncodable) _algorithmIdentifier) });
    }

    v.AddRange(new AsnEncodable[] { _entries });
    if (_optionalEntries != null) {
      v.AddRange(new AsnEncodable[] { _optionalEntries });
    }

    if (_description != null) {
      v.AddRange(new AsnEncodable[] { new PrintableString(_description, true) });
    }

    if (_extensions != null) {
      v.AddRange(new AsnEncodable[] { _extensions });
    }

    return new DerSequence(v);
  }

  public DerOctets2 GetExtensions() {
    return _extensions;
  }

  public AlgorithmIdentifier2 GetAlgorithmIdentifier() {
    return _algorithmIdentifier;
  }

  /// <summary>
  /// Builds a new array on every call, wrapping each stored element with Asn1Element.Wrap.
  /// </summary>
  public Asn1Element[] GetEntries() {
    var values = new Asn1Element[_entries.GetCount()];
    for (var i = 0; i < _entries.GetCount(); i++) {
      values[i] = Asn1Element.Wrap(_entries[i]);
    }

    return values;
  }

  /// <summary>
  /// Never returns null. An absent list yields an empty array; otherwise each element is converted
  /// by ObjectIdentifier.GetInstance.
  /// </summary>
  public ObjectIdentifier[] GetOptionalEntries() {
    if (_optionalEntries == null) {
      return new ObjectIdentifier[0];
    }

    var values = new ObjectIdentifier[_optionalEntries.GetCount()];
    for (var i = 0; i < _optionalEntries.GetCount(); i++) {
      values[i] = ObjectIdentifier.GetInstance(_optionalEntries[i]);
    }

    return values;
  }

  public string GetDescription() {
    return _description;
  }
}
