/*
 * Implements stack-machine operators over an operand stack and a stack of dictionaries obtained
 * from the base class. Operators pop their arguments and push their results. Keyed operators pop
 * the value first and then take the key from PopResolvedValue, so a program pushes the key before
 * the value. Lookups search the dictionary stack; stores either go into its top dictionary or
 * through its Store method.
 */
using System;
using System.Collections.Generic;

internal sealed class StackMachine : OperationBase
{
  public void PushNull() => this.GetOperands().Push((object) new TextHolder((object) null));

  public void BuildDictionary()
  {
    object[] objArray = this.GetOperands().PopUntilMarker();
    this.GetOperands().Push((object) this.CreateDictionary(objArray));
  }

  public void PushEmptyDictionary()
  {
    // Like PushMaxInt and PushCapturedValue, this discards the popped operand and pushes a new
    // result in its place, so the stack depth stays the same.
    object obj = this.GetOperands().Pop();
    this.GetOperands().Push((object) new PropertyDictionary());
  }

  public void PushMaxInt()
  {
    object obj = this.GetOperands().Pop();
    this.GetOperands().Push((object) int.MaxValue);
  }

  public void PopScope() => this.GetDictionaries().Pop();

  public void StoreElement()
  {
    object obj1 = this.GetOperands().Pop();
    object key = this.GetOperands().PopResolvedValue();
    // This writes into the topmost dictionary only, unlike StoreVariable, which leaves the choice
    // of dictionary to the dictionary stack's Store.
    this.GetDictionaries().Peek()[key] = obj1;
  }

  public void LoadVariable()
  {
    object key = this.GetOperands().PopResolvedValue();
    object obj;
    // A missing key throws an ApplicationException with the key formatted into its message; the
    // key has already been popped by then.
    if (this.GetDictionaries().TryLoad(key, out obj))
      this.GetOperands().Push(obj);
    else
      throw new ApplicationException(string.Format(StringDecoder.DecodeString(312948922), key));
  }

  public void StoreVariable()
  {
    object obj = this.GetOperands().Pop();
    object key = this.GetOperands().PopResolvedValue();
    this.GetDictionaries().Store(key, obj);
  }

  public void TryLoadVariable()
  {
    object key = this.GetOperands().PopResolvedValue();
    PropertyDictionary dictionary;
    // On success the stack gains two entries, the dictionary and then true; on failure it gains
    // only false, so callers must branch on the boolean before popping further.
    if (this.GetDictionaries().TryFindDictionary(key, out dictionary))
    {
      this.GetOperands().Push((object) dictionary);
      this.GetOperands().Push((object) true);
    }
    else
      this.GetOperands().Push((object) false);
  }

  public void DuplicateScope() => this.GetOperands().Push((object) this.GetDictionaries().Peek());

  public void PushNewMap() => this.GetOperands().Push((object) new PropertyDictionary());

  public void PushCapturedValue()
  {
    object obj = this.GetOperands().Pop();
    this.GetOperands().Push((object) this.GetInternalDictionary());
  }

  public void PushScopeCount() => this.GetOperands().Push((object) this.GetDictionaries().Count);

  private PropertyDictionary CreateDictionary(object[] items)
  {
    PropertyDictionary dictionary = new PropertyDictionary();
    int length = items.Length;
    // Rounding the length down to even drops an unpaired trailing item. Five items give num 4,
    // which pairs items 0/1 and 2/3 and ignores item 4; each even-indexed item is a key.
    int num = length - length % 2;
    for (int index = 0; index < num; index += 2)
    {
      object key = StackMachine.NormalizeKey(items[index]);
      dictionary[key] = items[index + 1];
    }
    return dictionary;
  }

  private static object NormalizeKey(object value)
  {
    // Byte segments become their text and named commands become their name, so a key given either
    // way maps to the same entry; other values pass through unchanged.
    return value switch
    {
      ByteSegment2 segment => (object) segment.GetText(),
      NamedCommand command => (object) command.Name,
      _ => value
    };
  }

  private sealed class EntryWriter
  {
    public StackMachine owner;
    public ArrayValue writer;

    /// <summary>
    /// Pushes the entry's key and then its value, and runs the writer array through the interpreter
    /// with those two on top of the stack.
    /// </summary>
    internal void AddEntry(KeyValuePair<object, object> entry)
    {
      this.owner.GetOperands().Push(entry.Key);
      this.owner.GetOperands().Push(entry.Value);
      this.owner.GetInterpreter().Execute((IEnumerable<object>) this.writer, false);
    }
  }
}
