/*
 * Decodes each byte as one char by adding 0xF000, so 0x41 becomes U+F041. The legacy path uses
 * code page 1252 instead.
 */
using System.Text;

sealed class ByteStringCodec:TextEncoding
{
public override string DecodeBytes(byte[] a0)
{
var v=new StringBuilder (a0.Length);
for (int w=0;w<a0.Length;w++)
{
v.Append ((char)(a0[w]+0xf000));
}
return v.ToString();
}

public override int ReadCount(int a0)
{
return 1;
}

public override string DecodeLegacyBytes(byte[] a0)
{
var v=Encoding.GetEncoding (1252);
var c=a0;
{
return v.GetString (c);
}
}

}
