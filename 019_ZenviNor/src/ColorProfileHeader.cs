/*
 * Holds the fields of a color profile header and renders them into one string in ToString. Each
 * field is appended as one formatted entry, using a format string fetched from ResourceStrings2 by
 * its numeric id. Most fields go straight to AppendFormat, but Version, Signature, ProfileId and
 * Reserved are first broken into bytes.
 */
using System;
using System.Text;

internal struct ColorProfileHeader
{
  public uint Size;
  public uint CmmType;
  public uint Version;
  public ColorSpaceTag DeviceClass;
  public ColorSpaceKind DataColorSpace;
  public ColorSpaceKind ConnectionSpace;
  public ComponentSet2 CreationDate;
  public uint Signature;
  public PlatformSignature Platform;
  public ColorProfileFlags Flags;
  public uint Manufacturer;
  public uint Model;
  public DeviceAttributes Attributes;
  public RenderingIntent Intent;
  public Vector3Value2 Illuminant;
  public uint Creator;
  public byte[] ProfileId;
  public byte[] Reserved;

  public override string ToString()
  {
    StringBuilder stringBuilder1 = new StringBuilder();
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704915), (object) this.Size);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704900), (object) this.CmmType);
    // BitConverter.GetBytes follows machine byte order, so on a little-endian machine bytes1[3] is
    // the most significant byte and the version prints high byte first; for example 0x02100000
    // yields 2, 16, 0, 0.
    byte[] bytes1 = BitConverter.GetBytes(this.Version);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704950), (object) bytes1[3], (object) bytes1[2], (object) bytes1[1], (object) bytes1[0]);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704974), (object) ColorMath2.GetDataFormatName(this.DeviceClass));
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923705014), (object) this.DataColorSpace);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923705053), (object) this.ConnectionSpace);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923705037), (object) this.CreationDate);
    // Each byte of Signature is cast to a char, high byte first on a little-endian machine, so the
    // value prints as four characters.
    byte[] bytes2 = BitConverter.GetBytes(this.Signature);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923705086), (object) (char) bytes2[3], (object) (char) bytes2[2], (object) (char) bytes2[1], (object) (char) bytes2[0]);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704601), (object) this.Platform);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704590), (object) this.Flags);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704640), (object) this.Manufacturer);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704665), (object) this.Model);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704651), (object) this.Attributes);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704690), (object) this.Intent);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704734), (object) this.Illuminant);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704709), (object) this.Creator);
    StringBuilder stringBuilder2 = new StringBuilder();
    // ProfileId must be non-null; each byte is formatted on its own and the joined result is
    // passed as a single argument.
    foreach (byte num in this.ProfileId)
      stringBuilder2.AppendFormat(ResourceStrings2.GetString(-923704745), (object) num);
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704741), (object) stringBuilder2);
    // Only the first Reserved byte is printed, so Reserved must hold at least one element or this
    // throws.
    stringBuilder1.AppendFormat(ResourceStrings2.GetString(-923704779), (object) this.Reserved[0]);
    return stringBuilder1.ToString();
  }
}
