/*
 * Holds a fixed header of two 16-bit values, five 32-bit values and two flags, and writes it field
 * by field in big-endian order.
 */
using System;
using SelneNo;

[Label]
internal sealed class SectionHeader {
    private short leadShort;
    private short trailShort;
    private int intA;
    private int intB;
    private int intC;
    private int intD;
    private int intE;
    private bool flagA;
    private bool flagB;
    public SectionHeader()
    {
    }
    public Int16 GetLeadShort()=> leadShort;
    public void SetLeadShort(Int16 value)=> leadShort = value;
    public Int16 GetTrailShort()=> trailShort;
    public void SetTrailShort(Int16 value)=> trailShort = value;
    public Int32 GetIntA()=> intA;
    public void SetIntA(Int32 value)=> intA = value;
    public Int32 GetIntB()=> intB;
    public void SetIntB(Int32 value)=> intB = value;
    public Int32 GetIntC()=> intC;
    public void SetIntC(Int32 value)=> intC = value;
    public Int32 GetIntD()=> intD;
    public void SetIntD(Int32 value)=> intD = value;
    public Int32 GetIntE()=> intE;
    public void SetIntE(Int32 value)=> intE = value;
    public Boolean GetFlagA()=> flagA;
    public void SetFlagA(Boolean value)=> flagA = value;
    public Boolean GetFlagB()=> flagB;
    public void SetFlagB(Boolean value)=> flagB = value;

    /// <summary>
    /// Emits 26 bytes in declaration order: 2 + 2 for the shorts, 5 × 4 for the ints, then one byte
    /// per flag, 1 for true and 0 for false. A lead short of 1 comes out as bytes 00 01. A null
    /// stream throws before any byte is written.
    /// </summary>
    public void WriteHeader(StreamContainer stream, Int32 size)
      {
          if (stream == null)
             throw new ArgumentNullException(StringTable.GetString(1522729149));
          stream.Write(BigEndianConverter.GetBytesBigEndianInt16(GetLeadShort()));
          stream.Write(BigEndianConverter.GetBytesBigEndianInt16(GetTrailShort()));
          stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetIntA()));
          stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetIntB()));
          stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetIntC()));
          stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetIntD()));
          stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetIntE()));
          stream.WriteByte(GetFlagA() ? (Byte) 1 : (Byte) 0);
          stream.WriteByte(GetFlagB() ? (Byte) 1 : (Byte) 0);
      }
}
