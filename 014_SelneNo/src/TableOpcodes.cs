/*
 * Stack operations for keyed values. Each pops its key string first and then its table name
 * through amvy, calls a method on GetResources with them, and pushes any result back onto the
 * operand stack.
 */
using System;
using System.Collections.Generic;

internal sealed class TableOpcodes : OperationBase
{
    public void SetValue()
    {
        string key = GetOperands().amvy();
        // The value is popped between the key and the table, so it must sit between them on the
        // stack.
        object value = GetOperands().Pop();
        string table = GetOperands().amvy();
        GetResources().cdta(key, table, value);
        // The stored value is pushed back so it stays available as the operation's result.
        GetOperands().Push(value);
    }

    public void RemoveValue()
    {
        string key = GetOperands().amvy();
        string table = GetOperands().amvy();
        GetResources().cdte(key, table);
    }

    public void GetValue()
    {
        string key = GetOperands().amvy();
        string table = GetOperands().amvy();
        object value;
        if (GetResources().cdtc(key, table, out value))
        {
            GetOperands().Push(value);
        }
        else
        {
            // A missing entry is an error here. TryGetValue is the variant that reports absence
            // instead.
            throw new ArgumentException($"{StringDecoder.DecodeString(312949560)}{key}{StringDecoder.DecodeString(312949461)}{table}{StringDecoder.DecodeString(312690100)}");
        }
    }

    public void TryGetValue()
    {
        string key = GetOperands().amvy();
        string table = GetOperands().amvy();
        if (GetResources().cdtb(key, table))
        {
            // On success it pushes 0, -1 and then true. On failure it pushes only false, so the
            // caller must check the top flag before popping more.
            GetOperands().Push(0);
            GetOperands().Push(-1);
            GetOperands().Push(true);
        }
        else
        {
            GetOperands().Push(false);
        }
    }

    /// <summary>
    /// Handles one key/value pair. It copies the key into the shared Target buffer, pushes a
    /// segment covering just that key, and passes Items to bgtk.
    /// </summary>
    private sealed class PairVisitor
    {
        public ByteSegment2 Target;

        public TableOpcodes Owner;

        public ArrayValue Items;

        internal void Visit(KeyValuePair<string, object> pair)
        {
            Target.CopyFrom(pair.Key, 0, pair.Key.Length);
            // The segment length is the key's length, so leftover bytes from a longer earlier key
            // in Target are excluded.
            var segment = new ByteSegment2(Target, 0, pair.Key.Length);
            Owner.GetOperands().Push(segment);
            Owner.GetInterpreter().bgtk(Items, false);
        }
    }
}
