/*
 * Holds one tag value's type id, offset and length together with its raw bytes, and builds two
 * views of those bytes when they are set. The offset and length must be set before SetRawData,
 * which checks them and then fills asciiText and binaryData. Equality and hashing cover the base
 * record plus every field.
 */
using System;
#nullable disable

#nullable enable
    internal sealed class TagValueBlock : WrapperBase
    {
      private uint typeId;
      private uint valueOffset;
      private uint valueLength;
      private byte[] rawData;
      private string asciiText;
      private byte[] binaryData;

      internal TagValueBlock(Record2 record)
        : base(record)
      {
      }

      internal uint TypeId() => this.typeId;

      internal void TypeId(uint value) => this.typeId = value;

      internal uint ValueOffset() => this.valueOffset;

      internal void ValueOffset(uint value) => this.valueOffset = value;

      internal uint ValueLength() => this.valueLength;

      internal void ValueLength(uint value) => this.valueLength = value;

      internal byte[] RawData() => this.rawData;

      internal void SetRawData(byte[] data)
      {
        // The sum is computed in ulong so a large offset plus length cannot wrap around and get
        // past the check.
        if (data != null && (ulong) this.valueOffset + (ulong) this.valueLength > (ulong) data.Length)
          throw new TiffException("Tag value offset and length exceed the size of the tag data.");
        this.rawData = data;
        // asciiText holds the bytes before the offset, and binaryData holds the valueLength bytes
        // starting at it. Example: with 10 bytes, offset 4 and length 3, the text comes from bytes
        // 0 to 3 and the copy from bytes 4 to 6.
        this.asciiText = System.Text.Encoding.ASCII.GetString(this.rawData, 0, (int) this.valueOffset);
        byte[] dst = new byte[(long) this.valueLength];
        Buffer.BlockCopy((Array) this.rawData, (int) this.valueOffset, (Array) dst, 0, (int) this.valueLength);
        this.binaryData = dst;
      }

      internal string AsciiText() => this.asciiText;

      internal byte[] BinaryData() => this.binaryData;

      protected bool IsEqualTo(TagValueBlock other)
      {
        return base.d((Record2) other) && (int) this.typeId == (int) other.typeId && (int) this.valueOffset == (int) other.valueOffset && (int) this.valueLength == (int) other.valueLength && ArrayComparer.d<byte>(this.rawData, other.rawData) && string.Equals(this.asciiText, other.asciiText) && ArrayComparer.d<byte>(this.binaryData, other.binaryData);
      }

      public override bool Equals(object obj)
      {
        if (obj == null)
          return false;
        if (this == obj)
          return true;
        // Only an object of exactly the same runtime type is compared field by field.
        return obj.GetType() == this.GetType() && this.IsEqualTo((TagValueBlock) obj);
      }

      public override int GetHashCode()
      {
        return (((((base.GetHashCode() * 397 ^ (int) this.typeId) * 397 ^ (int) this.valueOffset) * 397 ^ (int) this.valueLength) * 397 ^ TagValueBlock.ContentHash(this.rawData)) * 397 ^ (this.asciiText != null ? this.asciiText.GetHashCode() : 0)) * 397 ^ TagValueBlock.ContentHash(this.binaryData);
      }

      /// <summary>
      /// Hashes by content, starting at 17 and then multiplying by 31 and adding each byte, so two
      /// arrays with the same bytes get the same hash. A null array hashes to 0.
      /// </summary>
      private static int ContentHash(byte[] data)
      {
        if (data == null)
          return 0;
        int hash = 17;
        foreach (byte b in data)
          hash = hash * 31 + b;
        return hash;
      }
    }
