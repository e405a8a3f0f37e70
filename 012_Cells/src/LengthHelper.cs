using System;

internal sealed class LengthHelper : RecordBase3
{
	internal LengthHelper(SourceInfo2 source)
	{
		this.RecordType = 677;
		int num = 10;
		PasswordVerifier2 primary = source.PrimaryVerifier;
		PasswordVerifier2 secondary = source.SecondaryVerifier;
		num += LengthHelper.MeasureKeyPart(primary);
		num += LengthHelper.MeasureKeyPart(secondary);
		this.Data = new byte[num];
		int num2 = 0;
		ValueConverter.WriteInt32(this.Data, num2, primary.SpinCount);
		num2 += 4;
		if (secondary != null)
		{
			ValueConverter.WriteInt32(this.Data, num2, secondary.SpinCount);
		}
		num2 += 4;
		if (source.ReadOnlyRecommended)
		{
			this.Data[num2] |= 1;
		}
		if (source.WriteProtected)
		{
			this.Data[num2] |= 2;
		}
		if (source.Enforced)
		{
			this.Data[num2] |= 4;
		}
		num2 += 2;
		num2 = LengthHelper.WriteKeyPart(primary, this.Data, num2);
		num2 = LengthHelper.WriteKeyPart(secondary, this.Data, num2);
	}
	internal static int WriteKeyPart(PasswordVerifier2 patt, byte[] d, int offset)
	{
		if (patt == null || patt.Password == null || patt.Hash == null)
		{
			ValueConverter.WriteInt32(d, offset + 8, -1);
			offset += 12;
			return offset;
		}
		ValueConverter.WriteInt32(d, offset, patt.Hash.Length);
		offset += 4;
		Buffer.BlockCopy(patt.Hash, 0, d, offset, patt.Hash.Length);
		offset += patt.Hash.Length;
		ValueConverter.WriteInt32(d, offset, patt.Salt.Length);
		offset += 4;
		Buffer.BlockCopy(patt.Salt, 0, d, offset, patt.Salt.Length);
		offset += patt.Salt.Length;
		offset = BinaryCodec.WriteNullableString(d, offset, patt.Password);
		return offset;
	}
	internal static int MeasureKeyPart(PasswordVerifier2 patt)
	{
		int num = 12;
		if (patt == null || patt.Password == null)
		{
			return num;
		}
		if (patt.Hash != null)
		{
			num += patt.Hash.Length;
		}
		if (patt.Salt != null)
		{
			num += patt.Salt.Length;
		}
		if (patt.Password != null)
		{
			num += patt.Password.Length * 2;
		}
		return num;
	}
}
