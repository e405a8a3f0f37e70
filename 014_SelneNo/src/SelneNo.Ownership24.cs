/*
 * Builds and serializes CAD and document objects and converts a few values to and from text.
 * DwgPointObject registers its extrusion, format, column class id and thickness entries in its
 * constructor, then writes them as group-coded fields. DwgDataObject holds an integer and a byte
 * payload and hands itself to a visitor. The other types fill an EMF end-group comment, test
 * whether a category occurs in a space-separated list resolved from a store, and map search
 * directions to strings.
 */
using System;
using System.Globalization;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

[Tag]
internal sealed partial class DwgPointObject : CadObjectBase
{
  public DwgPointObject()
  {
    // The entity type is set before any entry is registered.
    SetEntityType(DxfEntityType.POINT);
    GetExtrusionDirection().SaveTo(StringDecoder.DecodeString(312963898), this);
    GetFormat().SaveTo(StringDecoder.DecodeString(312963898), this);
    AddEntry(StringDecoder.DecodeString(312963898), m_columnClassId);
    // The thickness is optional under group code 50 and defaults to 0.0. It is created before
    // AddEntry, so the registered entry is the same object that GetThickness and SetThickness use.
    m_thickness = new DoubleProperty(CadGroupCode.Cad050, AttributeFlag.Optional, 0.0);
    AddEntry(StringDecoder.DecodeString(312963898), m_thickness);
  }

  public Vector3D GetPoint()
  {
    // The point is stored in the format slot, so SetPoint and SetFormat change the same value.
    return GetFormat();
  }

  public void SetPoint(Vector3D className)
  {
    SetFormat(className);
  }

  public double GetThickness()
  {
    return m_thickness.Value;
  }

  public void SetThickness(double value)
  {
    m_thickness.Value = value;
  }

  public override DwgObjectKind2 DwgObjectType => DwgObjectKind2.POINT;

  internal override void WriteData(DocumentWriter writer, StreamContainer commonStream)
  {
    // val holds the group code text for each coordinate. It is set to 10, 20 and then 30, so X, Y
    // and Z get codes "10", "20" and "30". The invariant culture keeps the digits independent of
    // the locale.
    int val = 10;
    WriteEntityCommon(writer, commonStream, string.Empty, false);
    writer.WriteField(commonStream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963898), AutoCadVersion.NONE, 3, 1);
    writer.WriteField(commonStream, val.ToString(CultureInfo.InvariantCulture), GetPoint().X, AutoCadVersion.NONE, 3, 1);
    val = 20;
    writer.WriteField(commonStream, val.ToString(CultureInfo.InvariantCulture), GetPoint().Y, AutoCadVersion.NONE, 3, 1);
    val = 30;
    writer.WriteField(commonStream, val.ToString(CultureInfo.InvariantCulture), GetPoint().Z, AutoCadVersion.NONE, 3, 1);
    // After the coordinates come height (39), extrusion X/Y/Z (210/220/230) and thickness (50).
    // Xdata is written last.
    writer.WriteProperty(EntriesByHandle, commonStream, CadGroupCode.Cad039, GetHeight(), StringDecoder.DecodeString(312963898));
    writer.WriteProperty(EntriesByHandle, commonStream, CadGroupCode.Cad210, GetExtrusionDirection().X, StringDecoder.DecodeString(312963898));
    writer.WriteProperty(EntriesByHandle, commonStream, CadGroupCode.Cad220, GetExtrusionDirection().Y, StringDecoder.DecodeString(312963898));
    writer.WriteProperty(EntriesByHandle, commonStream, CadGroupCode.Cad230, GetExtrusionDirection().Z, StringDecoder.DecodeString(312963898));
    writer.WriteProperty(EntriesByHandle, commonStream, CadGroupCode.Cad050, GetThickness(), StringDecoder.DecodeString(312963898));
    writer.WriteXdata(commonStream, XdataContainer);
  }
}

[Tag]
internal sealed partial class DwgDataObject : EntityWithChildren
{
  public DwgDataObject()
  {
    SetStyleRef(ObjectType.VBA_PROJECT);
    // The factory creates and registers the integer column at code 90, and the result is cast to
    // IntProperty, which GetValue and SetValue use.
    m_ownerObjectHandleValue = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312964249));
    m_columnData = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.Optional);
    // The payload starts as a zero-length array, so GetData returns an empty array until SetData
    // replaces it.
    m_columnData.Data = new byte[0];
  }

  public int GetValue()
  {
    return m_ownerObjectHandleValue.Value;
  }

  public void SetValue(int value)
  {
    m_ownerObjectHandleValue.Value = value;
  }

  public byte[] GetData()
  {
    return m_columnData.Data;
  }

  public void SetData(byte[] value)
  {
    m_columnData.Data = value;
  }

  internal override void Accept(RecordVisitor visitor)
  {
    // Double dispatch: the visitor's VisitRecord27 overload receives this object.
    visitor.VisitRecord27(this);
  }
}

internal sealed class EmfCommentEndGroupFactory
{
  public static EmfCommentEndGroup CreateEndGroup(EmfRecord record, BinaryReader reader, EmfCommentRecordType.CommentIdentifierEnum commentIdentifier, EmfEmrComment publicCommentIdentifier)
  {
    // The end group is built from the record header and given both comment identifiers.
    var cmt = new EmfCommentEndGroup(record);
    cmt.CommentIdentifier = commentIdentifier;
    cmt.PublicCommentIdentifier = publicCommentIdentifier;
    return cmt;
  }
}

internal sealed class TokenMatchRule : NamespacedNameBase
{
  public override string GetLabel()
  {
    return StringDecoder.DecodeString(312676437) + GetNamespace() + StringDecoder.DecodeString(312677348) + GetCategory() + StringDecoder.DecodeString(312676450);
  }

  public override bool Validate(IDocumentStore controlData, string key)
  {
    // A category that is empty or contains a space could never equal a single split token, so it
    // is rejected at once.
    if (string.IsNullOrEmpty(GetCategory()) || GetCategory().IndexOf(' ') != -1)
    {
      return false;
    }

    if (!HasQualifiedName(controlData))
    {
      return false;
    }

    var classList = ResolveQualifiedName(controlData);
    // Empty entries are dropped and each token is compared ordinally and case-sensitively. For
    // example, the list "a  b" with category "b" gives the tokens "a" and "b" and returns true.
    foreach (var className in classList.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
    {
      if (className.Equals(GetCategory()))
      {
        return true;
      }
    }

    return false;
  }
}

internal sealed class FlagTextConverter : ValueConverter<SearchDirection>
{
  public override string Encode(SearchDirection value)
  {
    switch (value)
    {
      case SearchDirection.Next:
        return StringDecoder.DecodeString(312695025);
      case SearchDirection.Prev:
        return StringDecoder.DecodeString(312694298);
      default:
        // Any direction other than Next or Prev throws.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
  }

  public override bool TryParse(string valueString, out SearchDirection value)
  {
    // A null valueString throws from ToLower. The lowered text is compared with the same two
    // strings that Encode returns.
    var lowered = valueString.ToLower();
    if (lowered == StringDecoder.DecodeString(312694298))
    {
      value = SearchDirection.Prev;
      return true;
    }

    if (lowered == StringDecoder.DecodeString(312695025))
    {
      value = SearchDirection.Next;
      return true;
    }

    // When neither string matches, the method throws instead of returning false, so callers never
    // receive false.
    throw new ArgumentException(StringDecoder.DecodeString(312690325));
  }
}
