using System;
using System.Collections;

/// <summary>
/// Collects values and builds a subpacket collection from them.
/// </summary>
internal sealed class ValueCollector
{
    /// <summary>
    /// Values keep their insertion order, and ToArray emits them in that order.
    /// </summary>
    private IList values = EnvironmentHelpers.NewList();

    /// <summary>
    /// Creates new ValueCollector instance
    /// </summary>
    public ValueCollector()
    {
    }

    /// <summary>
    /// Adds a boolean flag value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="value">Flag value</param>
    public void AddFlag(bool isCritical, bool value)
    {
        this.values.Add(new BooleanFlagValue(isCritical, value));
    }

    /// <summary>
    /// Adds a byte flag value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="value">Flag value</param>
    public void AddNegatedFlag(bool isCritical, bool value)
    {
        this.values.Add(new ByteFlag(isCritical, value));
    }

    /// <summary>
    /// Adds a pair of integer values.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="first">First value</param>
    /// <param name="second">Second value</param>
    public void AddIntRange(bool isCritical, int first, int second)
    {
        this.values.Add(new BytePairReader(isCritical, first, second));
    }

    /// <summary>
    /// Adds a long value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="value">Value</param>
    public void AddLongValue(bool isCritical, long value)
    {
        this.values.Add(new BigEndianCodec(isCritical, value));
    }

    /// <summary>
    /// Adds a second kind of long value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="value">Value</param>
    public void AddNegatedLongValue(bool isCritical, long value)
    {
        this.values.Add(new BigEndianConverter2(isCritical, value));
    }

    /// <summary>
    /// Adds a date value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="date">Date value</param>
    public void AddDateValue(bool isCritical, DateTime date)
    {
        this.values.Add(new TimestampCodec(isCritical, date));
    }

    /// <summary>
    /// Adds an integer array value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="items">Array items</param>
    public void AddIntArrayValue(bool isCritical, int[] items)
    {
        // The three array adders differ only in the fixed subpacket tag they write. This one uses
        // PreferredHashAlgorithms.
        this.values.Add(new ByteArrayConverter(SubpacketTag.PreferredHashAlgorithms, isCritical, items));
    }

    /// <summary>
    /// Adds a second kind of integer array value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="items">Array items</param>
    public void AddNegatedIntArray(bool isCritical, int[] items)
    {
        this.values.Add(new ByteArrayConverter(SubpacketTag.PreferredSymmetricAlgorithms, isCritical, items));
    }

    /// <summary>
    /// Adds a third kind of integer array value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="items">Array items</param>
    public void AddIntArrayFlagged(bool isCritical, int[] items)
    {
        this.values.Add(new ByteArrayConverter(SubpacketTag.PreferredCompressionAlgorithms, isCritical, items));
    }

    /// <summary>
    /// Adds an integer value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="value">Value</param>
    public void AddIntValue(bool isCritical, int value)
    {
        this.values.Add(new IntegerBytes(isCritical, value));
    }

    /// <summary>
    /// Adds a user id.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="userId">User id</param>
    public void AddUserId(bool isCritical, string userId)
    {
        // The user id is checked for null up front. The other adders pass their values on
        // unchecked.
        if (userId == null)
        {
            throw new ArgumentNullException("userId");
        }
        this.values.Add(new Latin1Codec(isCritical, userId));
    }

    /// <summary>
    /// Adds the body of an encoded packet.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="packet">Packet</param>
    public void AddHashedBytes(bool isCritical, Packet packet)
    {
        byte[] encoded = packet.GetEncoded();
        byte[] data;
        // This drops the first 2 or 3 bytes of the encoding and keeps the rest. For example, a
        // 100-byte encoding keeps its last 98 bytes. A 257-byte encoding keeps 255 (256 is not
        // over 256), and a 300-byte encoding keeps 297.
        if (encoded.Length - 1 > 256)
        {
            data = new byte[encoded.Length - 3];
        }
        else
        {
            data = new byte[encoded.Length - 2];
        }
        // The data is copied from the end of the encoding, so the dropped bytes are always the
        // leading ones.
        Array.Copy(encoded, encoded.Length - data.Length, data, 0, data.Length);
        this.values.Add(new EmbeddedPacketValue(isCritical, data));
    }

    /// <summary>
    /// Adds a second kind of boolean flag value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="value">Flag value</param>
    public void AddSecondFlag(bool isCritical, bool value)
    {
        this.values.Add(new BoolFlagValue(isCritical, value));
    }

    /// <summary>
    /// Adds a flag with a name and a value.
    /// </summary>
    /// <param name="isCritical">Critical or not</param>
    /// <param name="flag">Flag value</param>
    /// <param name="name">Name</param>
    /// <param name="value">Value</param>
    public void AddFlagWithText(bool isCritical, bool flag, string name, string value)
    {
        this.values.Add(new TaggedRecord2(isCritical, flag, name, value));
    }

    /// <summary>
    /// Builds the collection of the added values.
    /// </summary>
    /// <returns>Collection of the added values.</returns>
    public SignatureSubpacketCollection ToArray()
    {
        // Every stored value must derive from BinaryRecordBase, or the cast below throws. An empty
        // collector yields an empty collection.
        BinaryRecordBase[] records = new BinaryRecordBase[this.values.Count];
        for (int i = 0; i < this.values.Count; i++)
        {
            records[i] = (BinaryRecordBase)this.values[i];
        }
        return new SignatureSubpacketCollection(records);
    }
}
