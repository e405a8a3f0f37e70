/// <summary>
/// Document element contract that extends ICharReader. It adds value getters and a setter, an Apply
/// step that takes a RangeContext and an IDisposalTarget, a Flush into IFlushable3, many Is and Can
/// flag queries, a name, and start and end ints.
/// </summary>
internal interface IDocumentElement : ICharReader
{
  IValueHolder2 GetValue();

  IValueHolder2 GetDefaultValue();

  IValueHolder2 GetValueFor(object key);

  void Apply(RangeContext context, object value, IDisposalTarget target);

  void SetValue(object value);

  void Flush(IFlushable3 target);

  int GetKind();

  bool IsEmpty();

  bool IsReadOnly();

  bool IsHidden();

  bool IsDeleted();

  bool IsInserted();

  bool IsFormatted();

  bool IsComplex();

  bool IsComposite();

  bool IsInline();

  bool IsBlock();

  string GetName();

  int GetStart();

  int GetEnd();

  object GetOwner();

  bool CanSplit();

  bool CanMerge();

  bool CanMove();

  bool CanCopy();

  bool CanDelete();
}
