/*
 * Late-bound access to values: lookups by identity key, index and name, conversion and unwrapping,
 * length, rank, depth, slots and elements, naming, ownership, offsets, binding and splicing, all
 * on plain object arguments.
 */
using System;

interface IDynamicAccessor
{
    object GetValue(IIdentityProperties key);

    object Unwrap(object value);

    object Convert(object value);

    object Acquire();

    object Resolve(IItemSet items, IIdentityProperties source, IIdentityProperties target, ReferenceResolutionException error);

    bool IsMatch(object value);

    void SetField(object target, object value);

    /// <summary>
    /// Combine is overloaded: this form joins two objects, while the other joins an identity key
    /// with a value.
    /// </summary>
    object Combine(object left, object right);

    object Evaluate(object value);

    int GetCount(object value);

    object Combine(IIdentityProperties key, object value);

    /// <summary>
    /// GetValue(int, IIdentityProperties) and GetValue(int, string) both accept null as their
    /// second argument, so a call passing a bare null there is ambiguous and will not compile
    /// without a cast.
    /// </summary>
    object GetValue(int index, IIdentityProperties key);

    object GetValue(int index, IIdentityProperties key, string name);

    object GetValue(int index, string name);

    int GetLength(object value);

    void SetLength(object value, int length);

    string GetName(object value);

    void SetName(object value, string name);

    IIdentityProperties GetKind(object value);

    void Replace(object value, IIdentityProperties oldKey, IIdentityProperties newKey);

    int GetRank(object value);

    int GetSize(object value);

    object GetSlot(object value, int index);

    void SetSlot(object value, int index, object item);

    object GetElement(object value, int index);

    int GetDepth(object value);

    object GetOwner(object value);

    void Bind(object target, object source);

    int GetOffset(object value);

    void SetOffset(object value, int offset);

    void Splice(object value, int start, int count, object items);
}
