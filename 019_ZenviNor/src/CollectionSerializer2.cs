/*
 * Base class for binary serializers of collection types: subclasses say how to count, enumerate,
 * build and finish a collection, and this class writes and reads the shared layout. The layout is
 * one kind byte (0 for null, CollectionKind.Collection otherwise), an Int32 count, then each item
 * encoded by BinaryValueCodec as TItem. ReadValue mirrors WriteValue222222222222222222222 step for
 * step, so the two must change together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal abstract class CollectionSerializer2<TItem, TCollection> : IBinaryCodec<TCollection>, Binding where TCollection : IEnumerable
{
  public void WriteValue222222222222222222222(BinaryWriter writer, object value, TypeHandlerResolver resolver)
  {
    WriteValue222222222222222222222(writer, (TCollection)value, resolver);
  }

  public object Read(BinaryReader reader, Type type, TypeHandlerResolver resolver)
  {
    return ReadValue(reader, resolver);
  }

  public void WriteValue222222222222222222222(BinaryWriter writer, TCollection value, TypeHandlerResolver resolver)
  {
    if (value == null)
    {
      writer.Write((byte)0);
      return;
    }
    writer.Write((byte)CollectionKind.Collection);
    // Reading trusts this count, so GetCount must equal the number of items GetItems yields.
    writer.Write(GetCount(value));
    foreach (object item in GetItems(value))
    {
      BinaryValueCodec.WriteValue(writer, typeof(TItem), item, resolver);
    }
  }

  public TCollection ReadValue(BinaryReader reader, TypeHandlerResolver resolver)
  {
    int i;
    CollectionKind kind = (CollectionKind)reader.ReadByte();
    if (kind == 0)
    {
      return default(TCollection);
    }
    // Any byte other than 0 or the collection kind throws, with the kind appended to the message.
    if (kind != CollectionKind.Collection)
    {
      throw new Exception(ResourceStrings2.GetString(-923561128) + kind.ToString());
    }
    int count = reader.ReadInt32();
    // The collection is built as a plain object and only becomes a TCollection through
    // FinishCollection, after all items are added.
    object collection = CreateCollection(count);
    for (i = 0; i < count; i++)
    {
      TItem item = (TItem)BinaryValueCodec.ReadValue(reader, typeof(TItem), resolver);
      AddItem(collection, item);
    }
    return FinishCollection(collection);
  }

  protected abstract int GetCount(TCollection collection);

  protected abstract IEnumerable<object> GetItems(TCollection collection);

  protected abstract object CreateCollection(int count);

  protected abstract void AddItem(object collection, TItem item);

  protected abstract TCollection FinishCollection(object collection);
}
