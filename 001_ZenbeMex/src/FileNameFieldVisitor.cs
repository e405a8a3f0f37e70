/// <summary>
/// RTF child handler active only when the reader reports CompatMode.File: TryHandle returns itself
/// then and null otherwise, and the filename callbacks do nothing in other modes. ResolveFileName
/// resolves the value text against the document's OriginalFileName, ClearFileName drops it, and
/// CommitFileName stores it under fieldIndex in the named strings.
/// </summary>
internal sealed class FileNameFieldVisitor : ChildHandler
{
  private int fieldIndex;
  private string fileName;
  internal FileNameFieldVisitor(RtfReaderState state) : base(state)
  {
  }

  internal override void ClearFileName(ValueBuffer value)
  {
    if (bjog().ebmc() == CompatMode.File)
    {
      fileName = null;
    }
  }

  internal override void CommitFileName()
  {
    if (bjog().ebmc() == CompatMode.File)
    {
      DocumentServices.GetNamedStrings().abdr(fieldIndex, fileName);
    }
  }

  internal override void ResolveFileName(ValueBuffer value)
  {
    if (bjog().ebmc() == CompatMode.File)
    {
      fileName = UrlHelper.dnij(DocumentServices.GetDocument().OriginalFileName, value.GetText());
    }
  }

  /// <summary>
  /// Any value other than the one fixed table string is reported as a minor formatting loss and
  /// leaves fieldIndex unchanged.
  /// </summary>
  internal override void ReadFieldIndex(ValueBuffer value)
  {
    if (value.GetAsString() == StringTable.cgza(1247298736))
    {
      fieldIndex = value.ParseInt();
      return;
    }
    DocumentServices.RaiseMinorFormattingLoss(value.GetAsString());
  }

  internal override ChildHandler TryHandle(ChildContext context)
  {
    if (context.ebmc() == CompatMode.File)
    {
      return this;
    }
    return null;
  }
}
