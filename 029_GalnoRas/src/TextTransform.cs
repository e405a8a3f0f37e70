/*
 * Derives two byte arrays, indexed by position, from the key's ASCII bytes and rows 0 and 1 of
 * LookupTables2.byteTable, then produces each character for an index from those arrays.
 */
using System.Text;

internal sealed class TextTransform : CipherBase
{
  internal TextTransform(string key)
    : base(key)
  {
    byte[] bytes = Encoding.ASCII.GetBytes(key);
    // bytes[index] is read for every array position, so a key shorter than either array throws
    // IndexOutOfRangeException.
    for (int index = 0; index < this.mkg().Length; ++index)
      this.mkg()[index] = (byte) checked (LookupTables2.byteTable[0, index] ^ ((int) bytes[index] - 15));
    for (int index = 0; index < this.mkh().Length; ++index)
      this.mkh()[index] = (byte) checked (LookupTables2.byteTable[1, index] + (int) bytes[index] & 204);
  }

  internal override char XorChar(string text, int index)
  {
    return (char) ((uint) this.mkg()[index] ^ (uint) text[index]);
  }

  internal override char OrChar(string text, int index)
  {
    return (char) ((uint) this.mkh()[index] | (uint) LookupTables2.byteTable[1, index]);
  }

  internal override char ShiftChar(string text, int index)
  {
    return index % 3 == 0 ? (char) (this.mkh()[index] ^ LookupTables2.byteTable[1, index] - 50) : (char) (this.mkh()[index] - LookupTables2.byteTable[1, index] + 61);
  }

  internal override CipherBase Create(string key) => (CipherBase) new TextTransform(key);
}
