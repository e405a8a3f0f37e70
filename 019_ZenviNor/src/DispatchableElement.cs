/*
 * Reads a record whose body starts with a 16-bit dispatch code at the data offset and hands the
 * reader to one of two installed delegates: code 1 goes to the primary handler and code 2 to the
 * secondary one. Any other code raises a format exception. Subclasses also fill an index that maps
 * integer keys to ints, kept ordered by KeyComparer. They look entries up with FindIndex. A flag
 * decides whether a duplicate key is dropped silently or reported.
 */
using System.Collections.Generic;
using sy = System;

internal abstract class DispatchableElement : DwfRecordBase
{
    /// <summary>
    /// Ordered by KeyComparer, so every key stored here must be an IntegerKey.
    /// </summary>
    protected SortedDictionary<EquatableKey, sy.Int32> OrderIndex;
    protected int DispatchCode;
    private sy.Boolean checkReferencedObjects;
    private PrimaryHandler onReadFunctor;
    private SecondaryHandler onWriteFunctor;

    protected abstract string GetKeyName();

    internal DispatchableElement(sy.Int64 offset, sy.Int64 continuationOffset) : base(offset, continuationOffset)
    {
        Initialize();
    }

    internal DispatchableElement(sy.Int64 offset) : base(offset)
    {
        Initialize();
    }

    internal sy.Boolean IsIgnoringDuplicates()
    {
        return checkReferencedObjects;
    }

    internal void SetIgnoringDuplicates(sy.Boolean val)
    {
        checkReferencedObjects = val;
    }

    private void Initialize()
    {
        OrderIndex = new SortedDictionary<EquatableKey, sy.Int32>(new KeyComparer(GetKeyName()));
        SetIgnoringDuplicates(false);
    }

    /// <summary>
    /// The catch turns a failed Add into a LabelFormatter error unless duplicates are being
    /// ignored. That failed Add may be a duplicate key or KeyComparer's own ArgumentException for a
    /// non-IntegerKey. When duplicates are ignored, the first value stored for a key is kept.
    /// </summary>
    protected void AddEntry(EquatableKey key, sy.Int32 q2)
    {
        try
        {
            OrderIndex.Add(key, q2);
        }
        catch (sy.ArgumentException ex)
        {
            if (!IsIgnoringDuplicates())
            {
                throw new LabelFormatter(key, GetKeyName(), ex);
            }
        }
    }

    /// <summary>
    /// Returns -1 instead of throwing when the key is absent. A non-IntegerKey still throws from
    /// the comparer, because only KeyNotFoundException is caught.
    /// </summary>
    protected sy.Int32 FindIndex(EquatableKey header_length)
    {
        sy.Int32 opposite_face;
        try
        {
            opposite_face = OrderIndex[header_length];
        }
        catch (sy.Collections.Generic.KeyNotFoundException)
        {
            opposite_face = -1;
        }
        return opposite_face;
    }

    internal override void ReadBody(BinaryStreamReader3 reader)
    {
        // The dispatch code is the first UInt16 at DataOffset, so the position is reset before
        // reading it. Each handler then gets the reader placed just past those two bytes.
        reader.SetPosition(base.DataOffset);
        DispatchCode = reader.ReadUInt16();

        if (DispatchCode == 1)
        {
            // A missing handler makes the body a no-op: the code is consumed and nothing further
            // is read.
            if (GetPrimaryHandler() != null)
                GetPrimaryHandler()(reader);
            return;
        }

        if (DispatchCode == 2)
        {
            if (GetSecondaryHandler() != null)
                GetSecondaryHandler()(reader);
            return;
        }

        throw (new DwfFormatException(sy.String.Format(ResourceStrings2.GetString(-923717602), DispatchCode, GetKeyName())));
    }

    internal PrimaryHandler GetPrimaryHandler()
    {
        return onReadFunctor;
    }

    internal void SetPrimaryHandler(PrimaryHandler val)
    {
        onReadFunctor = val;
    }

    internal SecondaryHandler GetSecondaryHandler()
    {
        return onWriteFunctor;
    }

    internal void SetSecondaryHandler(SecondaryHandler val)
    {
        onWriteFunctor = val;
    }

    protected sealed class KeyComparer : Comparer<EquatableKey>
    {
        private sy.String className;

        public KeyComparer(sy.String className)
        {
            this.className = className;
        }

        /// <summary>
        /// Orders keys by their integer values. If either argument is not an IntegerKey, it throws
        /// an ArgumentException that names the owning class's key name.
        /// </summary>
        public override sy.Int32 Compare(EquatableKey q0, EquatableKey q1)
        {
            IntegerKey left = q0 as IntegerKey;
            IntegerKey right = q1 as IntegerKey;
            if (left == null || right == null)
            {
                throw new sy.ArgumentException(sy.String.Format(ResourceStrings2.GetString(-923717588), className));
            }

            return left.GetValue().CompareTo(right.GetValue());
        }
    }

    internal delegate void PrimaryHandler(BinaryStreamReader3 reader);

    internal delegate void SecondaryHandler(BinaryStreamReader3 reader);
}
