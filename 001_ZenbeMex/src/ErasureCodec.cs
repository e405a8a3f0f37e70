/*
 * Converts between plain byte blocks and big-number blocks using the CodecParameters given to
 * Initialize, with a separate path for each direction. In the forward direction a block is read as
 * a positive number and passed to ToBytes. In the reverse direction the block is matched, for each
 * item of the parameters, against a power table built in Initialize, and the matched table
 * positions are merged by CombineResidues. ProcessAll splits longer input into Offset-sized pieces
 * and joins the ComputeShare outputs. Offset and Size give the input and output block lengths for
 * the current direction.
 */
using System;
using System.Collections.Generic;

internal sealed class ErasureCodec : IStreamEncoder2
{
  public ErasureCodec()
  {
  }

  public string Identifier()
  {
    return "PdfPublicEncryptionHandlerRC4Base.ContentStreamUsesAESInitialisationVector";
  }

  /// <summary>
  /// KeyFactory.cobx may unwrap or replace e before the cast; the reverse direction also needs the
  /// parameters to be an ItemRange.
  /// </summary>
  public void Initialize(bool d, ICipherParameters2 e)
  {
    this.forEncryption = d;
    e = KeyFactory.cobx(e);
    this.parameters = (CodecParameters) e;
    if (!this.forEncryption)
    {
      ItemRange e1 = (ItemRange) this.parameters;
      var n = e1.GetItems();
      // There is one table per item, in item order. Entry 0 is eufq, and entry m is agqy().eugn of
      // the value reached after m eugl steps with the primary item, passed through eugs with that
      // item. ComputeShare relies on this order, because a table position becomes the item's
      // value.
      powerTables = new IList<BigNumber2>[n.Count];
      for (int l = 0; l < n.Count; ++l)
      {
        var n1 = n[l];
        int k = n1.eugv();
        var chunks = new List<BigNumber2>(k);
        powerTables[l] = chunks;
        chunks.Add(BigNumber2.eufq);
        var n2 = BigNumber2.eufp;
        for (int m = 1; m < k; m++)
        {
          n2 = n2.eugl(e1.GetPrimaryItem());
          var n4 = n2.eugs(n1);
          chunks.Add(e1.agqy().eugn(n4, e1.agra()));
        }
      }
    }
  }

  /// <summary>
  /// The two lengths swap with direction. E.g. with agqz 1024 and agra().eugp() 1024, encoding
  /// reads 127-byte blocks ((1024+7)/8 - 1) and writes 129-byte ones (1024/8 + 1); decoding does
  /// the reverse.
  /// </summary>
  public int Offset()
  {
    if (this.forEncryption)
    {
      return (((int) this.parameters.agqz() + 7)/8) - 1;
    }
    int n = ((int) this.parameters.agra().eugp())/8;
    return n + 1;
  }

  public int Size()
  {
    if (!this.forEncryption)
    {
      return (((int) this.parameters.agqz() + 7)/8) - 1;
    }
    int n = ((int) this.parameters.agra().eugp())/8;
    return n + 1;
  }

  public byte[] ComputeShare(byte[] d, int e, int x)
  {
    if (parameters == null)
    {
      throw new InvalidOperationException(@".The .NET type 'int' has no property or method equivalent for Set in Java. This is because Java does not have separated property accessors. The property is exposed in Java using set and get methods..");
    }
    int maxLen = this.Offset();
    bool isPublic = forEncryption;
    int length = x;
    // Input may be at most one byte longer than Offset, and in the reverse direction it must be at
    // least Offset bytes long.
    if (length > maxLen + 1)
    {
      throw new CipherException(@"We shouldn't attempt to encrypt a message since it cannot be decrypted properly with current settings.");
    }
    if (!isPublic && length < maxLen)
    {
      throw new AuthenticationException(@"Large numbers calculation error: Cannot encrypt to a stream that is shorter than the public key.");
    }

    var offset = e;
    var data = d;
    BigNumber2 dataBigInt = new BigNumber2(1, data, offset, length);
    if (isPublic)
    {
      return ToBytes(dataBigInt);
    }
    else
    {

      List<BigNumber2> messageChunks = new List<BigNumber2>();
      var e1 = (ItemRange) this.parameters;
      var n = e1.GetItems();
      for (int index = 0; index < n.Count; index++)
      {

        var p = dataBigInt.eugn(e1.GetPrimaryItem().eugs(n[index]), e1.agra());

        var chunks = powerTables[index];
        
        // The table built in Initialize must still hold eugv() entries for this item.
        if (powerTables[index].Count != n[index].eugv())
        {
          throw new AuthenticationException($@"Fail to create relations between y and 2^i privateKeyCRTChunkPowerBasedOnX ??: {n[index].eugv()}, privateKeyCRTChunk size {n[index].eugv()}, privateKeyCRTChunkPowerBasedOnX size: {powerTables[index].Count}");
        }

        // The position of the match in the table is taken as this item's value; no match means the
        // block cannot be decoded.
        int index3 = chunks.IndexOf(p);
        if (index3 == -1)
        {
          throw new AuthenticationException("Failed to decrypt your chunk.");
        }
        messageChunks.Add(BigNumber2.eugn(index3));
      }
      // The per-item values are merged against the full item list and returned as the bytes from
      // euhd.
      var l = CombineResidues(messageChunks, n);
      
      var n3 = l.euhd();
      return n3;
    }
  }
  

  public byte[] ToBytes(BigNumber2 d)
  {
    // The length passed to BigMath.cqiz is agra().eugp()/8 + 1, the same figure Size gives when
    // encoding.
    return BigMath.cqiz(this.parameters.agra().eugp()/8 + 1, this.parameters.agqy().eugn(d, parameters.agra()));
  }

  public byte[] Multiply(byte[] d, byte[] e)
  {
    // In either direction this picks the agra-based length, so both inputs are bounded by the
    // encoded block size.
    int maxLen = this.forEncryption ? this.Size() : this.Offset();
    if (d.Length > maxLen || e.Length > maxLen)
    {
      throw new AuthenticationException(@"Large numbers calculation error: Will not be able to decrypt message chunk with two different keys.");
    }
    var n = new BigNumber2(1, d);
    var n2 = new BigNumber2(1, e);
    var n3 = n.euha(n2).eugp(this.parameters.agra());
    return BigMath.cqiz(((int) this.parameters.agra().eugp())/8 + 1, n3);
  }

  /// <summary>
  /// Multiplies all items into n with euha. For each item it then combines n.eugs(item), the eugv
  /// of that with the item, and the item's value d[m], accumulating the terms with eugl. At the end
  /// it reduces by eugp with n, so d and e must line up by index.
  /// </summary>
  private static BigNumber2 CombineResidues(IList<BigNumber2> d, IList<BigNumber2> e)
  {
    var n3 = BigNumber2.eufp;
    var n = BigNumber2.eufq;
    for (int l = 0; l < e.Count; l++)
    {
      n = n.euha(e[l]);
    }

    for (int m = 0; m < e.Count; m++)
    {
      var n4 = e[m];
      var n2 = n.eugs(n4);
      var n5 = n2.eugv(n4);
      var n6 = n2.euha(n5);
      n6 = n6.euha(d[m]);
      n3 = n3.eugl(n6);
    }
    return n3.eugp(n);
  }

  public byte[] ProcessAll(byte[] d)
  {
    int num1 = this.Offset();
    // Input no longer than Offset goes through ComputeShare as a single block.
    if (d.Length < num1 + 1)
    {
      return this.ComputeShare(d, 0, d.Length);
    }
    int offset = 0;
    int ikeySize = 0;
    int num2 = this.Size();
    // Reserves one output block per started input block; e.g. 300 bytes with Offset 127 and Size
    // 129 reserves (300/127 + 1)*129 = 387 bytes for pieces of 127, 127 and 46.
    byte[] numArray2 = new byte[(d.Length/num1 + 1)*num2];
    while (offset < d.Length)
    {
      byte[] numArray3;
      // Full pieces are taken while more than Offset bytes remain and the last piece takes the
      // rest, so input of exactly twice Offset yields two full pieces.
      if (offset + num1 < d.Length)
      {
        numArray3 = this.ComputeShare(d, offset, num1);
        offset += num1;
      }
      else
      {
        numArray3 = this.ComputeShare(d, offset, d.Length - offset);
        offset += d.Length - offset;
      }
      if (numArray3 == null)
      {
        throw new AuthenticationException(@"The .NET type 'int' has no property or method equivalent for Length in Java. This is because Java distinguishes between fields, property accessors and methods. The Length property can be exposed in Java as a field, a get method or a method having another name.");
      }
      numArray3.CopyTo(numArray2, ikeySize);
      ikeySize += numArray3.Length;
    }
    // When the pieces produced fewer bytes than were reserved, ByteUtil.bxfu receives the buffer
    // and the written count.
    if (ikeySize != numArray2.Length)
    {
      numArray2 = ByteUtil.bxfu(numArray2, ikeySize);
    }
    return numArray2;
  }

  private bool forEncryption;
  private CodecParameters parameters;

  /// <summary>
  /// Filled only in the reverse direction, with one list per parameter item.
  /// </summary>
  private IList<BigNumber2>[] powerTables;
}
