/*
 * A binary codec for collections of key-value pairs. Subclasses supply counting, enumeration and
 * container building, and this class fixes the wire layout. Writing emits a one-byte
 * CollectionKind tag, then an Int32 entry count, then each key and value through BinaryValueCodec.
 * Reading follows the same order, passes each pair to AddEntry, and lets FinishContainer turn the
 * scratch container into the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class DictionarySerializer<T0, T1, T2> : IBinaryCodec<T2>, Binding where T2 : class, IEnumerable<KeyValuePair<T0, T1>>
{
    protected abstract int GetCount(T2 a);
    
    protected abstract IEnumerable<KeyValuePair<T0, T1>> GetEntries(T2 a);
    
    protected abstract object CreateContainer(int a);
    
    protected abstract void AddEntry(object a, T0 b, T1 c);
    
    protected abstract T2 FinishContainer(object a);
    
    /// <summary>
    /// The untyped entry point casts the object to T2, so a non-null object of another type throws.
    /// </summary>
    public void WriteValue222222222222222222222(System.IO.BinaryWriter a, object b, TypeHandlerResolver c)
    {
        WriteValue222222222222222222222(a, (T2)b, c);
    }
    
    public object ReadObject(System.IO.BinaryReader a, Type b, TypeHandlerResolver c)
    {
        return ReadValue(a, c);
    }
    
    public void WriteValue222222222222222222222(System.IO.BinaryWriter a, T2 b, TypeHandlerResolver c)
    {
        if (b == null)
        {
            a.Write((byte)CollectionKind.Null);
            return;
        }
        
        a.Write((byte)CollectionKind.Dictionary);
        // The count comes from GetCount rather than from the enumeration, so GetCount and
        // GetEntries must agree for the reader to consume exactly the entries written.
        int d = GetCount(b);
        a.Write(d);
        
        foreach (KeyValuePair<T0, T1> e in GetEntries(b))
        {
            BinaryValueCodec.WriteValue(a, typeof(T0), e.Key, c);
            BinaryValueCodec.WriteValue(a, typeof(T1), e.Value, c);
        }
    }
    
    public T2 ReadValue(System.IO.BinaryReader a, TypeHandlerResolver b)
    {
        CollectionKind c = (CollectionKind)a.ReadByte();
        
        if (c == CollectionKind.Null)
        {
            return null;
        }
        
        // Any tag other than Null or Dictionary throws, and the tag name is appended to the
        // message.
        if (c != CollectionKind.Dictionary)
        {
            throw new Exception(ResourceStrings2.GetString(-923561201) + c.ToString());
        }
        
        int e = a.ReadInt32();
        // The container is created from the read count before any entry is added. With a count of
        // zero the loop is skipped and FinishContainer still runs.
        object f = CreateContainer(e);
        
        for (int d = 0; d < e; d++)
        {
            T0 g = (T0)BinaryValueCodec.ReadValue(a, typeof(T0), b);
            T1 h = (T1)BinaryValueCodec.ReadValue(a, typeof(T1), b);
            AddEntry(f, g, h);
        }
        
        return FinishContainer(f);
    }
}
