/// <summary>
/// Groups element writes mostly by their first parameter, in three families. The first takes a
/// TypedPair item together with typed values, streams, flags, an image fit mode or a revision. The
/// second takes an integer kind and writes, updates, removes, clears or resets headers, or writes
/// flags. The third takes a plain object together with flags, text and sometimes a typed value or
/// streams. WriteHeaderIndex takes only a typed value and an index, and Write and Commit take no
/// arguments. IsCommitted, HasChanges and IsValid report state as booleans. The interface itself
/// fixes no order between writes, Commit and these queries.
/// </summary>
internal interface IElementWriter
{
    void WriteElement(TypedPair item, ITypedValue value, string text, NumberStyleCode style, CaseStyle caseStyle, bool flag);

    void WriteElementFlag(TypedPair item, ITypedValue value, bool flag);

    void WriteElementOption(TypedPair item, ITypedValue value, ImageFitMode mode);

    void WriteElementFlags(TypedPair item, ITypedValue value, bool first, bool second, bool third, bool fourth);

    void WriteElementPair(TypedPair item, ITypedValue first, ITypedValue second);

    void WriteElementIndexed(TypedPair item, StreamPair streams, string text, int index, bool flag);

    void WriteHeaderIndex(ITypedValue value, int index);

    void WriteIndexedHeader(int kind, ITypedValue value, int index);

    void WriteHeader(int kind, ITypedValue value);

    void UpdateHeader(int kind, ITypedValue value);

    void RemoveHeader(int kind, ITypedValue value);

    void ClearHeader(int kind, ITypedValue value);

    void WriteFlags(int kind, bool first, bool second, bool third);

    void ResetHeader(int kind, ITypedValue value);

    void Write();

    void WriteItem(TypedPair item);

    void WriteItemWith(TypedPair item, FieldContext4 context);

    void WriteItemPair(TypedPair item, RevisionKind revision, ITypedValue value);

    void UpdateItem(TypedPair item);

    void WriteItemValue(TypedPair item, ITypedValue value);

    void UpdateItemPair(TypedPair item, ITypedValue first, ITypedValue second);

    void WriteObject(object value, StreamPair streams, bool first, bool second, string text);

    void WriteObjectText(object value, bool flag, string text);

    void WriteObjectFlags(object value, bool first, bool second, string text);

    void UpdateObject(object value, bool flag, string text);

    void WriteObjectValue(object value, ITypedValue typed, bool flag, string text);

    void UpdateObjectFlags(object value, bool first, bool second, string text);

    void UpdateObjectValue(object value, ITypedValue typed, bool flag, string text);

    void RemoveObject(object value, bool flag, string text);

    void RemoveObjectValue(object value, ITypedValue typed, bool flag, string text);

    void ClearObject(object value, bool flag, string text);

    void ClearObjectValue(object value, ITypedValue typed, bool flag, string text);

    void ResetObject(object value, bool flag, string text);

    void Commit();

    bool IsCommitted();

    bool HasChanges();

    bool IsValid();
}
