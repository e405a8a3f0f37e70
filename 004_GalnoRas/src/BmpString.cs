using System;

/// <summary> <p>A BMP string value, stored as UTF-16 big-endian bytes when encoded.</p>
/// <hr /></summary>
internal sealed class BmpString : NamedValue
{
    /// <summary>     <p>Return a BmpString from the passed in object.</p>
    /// <hr />   </summary>
    /// <param name="obj">
    /// A BmpString or null.</param>
    /// <exception cref="System.ArgumentException">if the object cannot be converted.</exception>
    public static BmpString FromObject(object obj) {
      // Null passes through and yields null; any other object that is not already a BmpString
      // throws.
      if (obj == null || obj is BmpString) {
        return ((BmpString) obj);
      }

      throw new System.ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
    }

    /// <summary>     <p>Return a BmpString from a tagged object.</p>
    /// <hr />     </summary>
    /// <param name="obj">
    /// the tagged object holding the object we want.</param>
    /// <param name="isExplicit">
    /// true if the object is meant to be explicitly
    /// tagged false otherwise.</param>
    /// <exception cref="System.ArgumentException">
    /// if the tagged object cannot
    /// be converted.</exception>
    public static BmpString FromTagged(Asn1TaggedObject obj, bool isExplicit) {
      PdfObject baseObject = obj.GetBaseObject();
      // Explicit tagging, or an inner BmpString, is converted directly; otherwise the content is
      // read as octets and reinterpreted as UTF-16 big-endian bytes.
      return (isExplicit || ((object) baseObject is BmpString)) ? FromObject(baseObject) : new BmpString(DerOctets2.GetInstance((object) baseObject).GetEncoded());
    }
    
    /// <summary> Gets the string.</summary>
    /// <returns> The string.</returns>
    public override string Text() {
      return this.value;
    }
    
    /// <summary> Determines whether [is equal to] [the specified object].</summary>
    /// <param name="other">   The object.</param>
    /// <returns><c>true</c> if [is equal to] [the specified object]; otherwise, <c>false</c>.
    /// </returns>
    protected override bool IsEqualTo(PdfObject other) {
      BmpString b = other as BmpString;
      if (b == null) {
        return false;
      }

      return this.value.Equals((b).value);
    }
    
    /// <summary> Writes the encoded string.</summary>
    /// <param name="output">The output stream.</param>
    internal override void WriteTo(Asn1OutputStream output) {
      // Each char becomes two bytes, high byte first, so 'A' (0x0041) is written as 0x00, 0x41.
      char[] chars = this.value.ToCharArray();
      byte[] bytes = new byte[(chars.Length * 2)];
      for (int i = 0; i != chars.Length; i++) {
        bytes[  (2 * i)] = (byte) (chars[i] >> 8);
        bytes[  (2 * i) + 1] = (byte) chars[i];
      }
      
      // 30 (0x1E) is the ASN.1 universal tag number for BMPString.
      output.WriteEncoded(30, bytes);
    }

    
    /// <param name="bytes">
    /// the UTF-16 big-endian encoded value.</param>
    public BmpString(byte[] bytes) {
      if (bytes == null) {
        throw new System.ArgumentNullException("str");
      }

      // Integer division drops an odd trailing byte, so 5 input bytes give 2 chars.
      char[] chars = new char[bytes.Length / 2];
      for (int i = 0; i != chars.Length; i++) {
        chars[i] = (char) ((bytes[2 * i] << 8) | (bytes[(2 * i) + 1] & 0xff));
      }
      
      this.value = new string(chars);
    }
    
    /// <param name="str">
    /// the string value.</param>
    public BmpString(string str) {
      if (str == null) {
        throw new System.ArgumentNullException("str");
      }

      this.value = str;
    }

    private readonly string value;
}
