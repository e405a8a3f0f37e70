using System;
using System.Text;
using System.Globalization;

internal sealed class CborReader : ReaderBase
{
	public CborReader(ByteWindowStack stream) : base(stream)
	{
	}

	#region Operation
	/// <summary>Gets a value describing the semantics of the operand at the current position</summary>
	/// <returns>A value describing the semantics of the next operand in the byte stream</returns>
	public ItemKind GetItemKind()
	{
		byte firstByte = (byte)data[position];
		if ((firstByte >= 28 && firstByte <= 29) || (firstByte >= 32 && firstByte <= 254))
		{
			return ItemKind.Integer;
		}
		if (firstByte == 30)
		{
			return ItemKind.Real;
		}
		return ItemKind.Unknown;
	}

	/// <summary>Reads an integer. Can be either signed or unsigned, check GetItemKind to be sure</summary>
	public int ReadInteger()
	{
		byte firstByte = (byte)data[position];

		if (firstByte == 28)
		{
			//get the next two; this is a big endian short
			if (this.position + 2 < this.data.CurrentLength())
			{
				byte hiByte = (byte)data[++this.position];
				byte lowByte = (byte)data[++this.position];
				return (short)((hiByte << 8) | lowByte);
			}
		}
		else if (firstByte == 29)
		{
			//get the next four; this is a big endian int
			if (this.position + 4 < this.data.CurrentLength())
			{
				byte ll = (byte)data[++this.position];
				byte lh = (byte)data[++this.position];
				byte hl = (byte)data[++this.position];
				byte hh = (byte)data[++this.position];

				return (ll << 24) | (lh << 16) | (hl << 8) | hh;
			}
		}
		else
		{
			if (firstByte <= 246)
			{
				return firstByte - 139;
			}
			if (firstByte <= 250)
			{
				//get the next one
				if (position + 1 < data.CurrentLength())
				{
					byte b1 = (byte)data[++position];

					return (firstByte - 247) * (1 << 8) + b1 + 108;
				}
			}
			else if (firstByte <= 254)
			{
				//get the next one
				if (position + 1 < data.CurrentLength())
				{
					byte b1 = (byte)data[++position];

					return -((firstByte - 251) * (1 << 8)) - b1 - 108;
				}
			}
		}

		return 0;
	}

	public double ReadReal()
	{
		//12 nibbles encoded in binary coded decimal (BCD) format. 
		/*
		characters	returns
		0–9	Decimal digits 0–9
		10	. (decimal place holder)
		11	E (use with 12)
		12	E-	(use with 11)
		14	- (minus sign)
		15	Expression separator*/

		if (position + 1 >= data.CurrentLength())
		{
			return 0;
		}

		byte nibbles = (byte)data[++position];
		byte b;

		StringBuilder sb = new StringBuilder();

		bool upper = true;

		bool exit = false;
		while (!exit)
		{
			if (upper)
				b = (byte)(nibbles >> 4);
			else
				b = (byte)(nibbles & 15);

			if (b >= 0 && b <= 9) //digit
				sb.Append(b);
			else
				switch (b)
				{
					case 10:      //point
						sb.Append(NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
						break;
					case 11:      //E
						sb.Append('E');
						break;
					case 12:      //E-
						sb.Append("E-");
						break;
					case 14:      //-
						sb.Append('-');
						break;
					case 15:      //expression sep.
						exit = true;
						break;
				}

			if (exit)
				break; //exit


			//toggle upperhalf
			upper = !upper;
			if (upper)
			{
				if (position + 1 >= data.CurrentLength())
					break;
				nibbles = (byte)data[++position];
			}
		}

		return double.Parse(sb.ToString(), CultureInfo.InvariantCulture);
	}
	#endregion

	#region SpecialCases

	public string ReadSpecialString()
	{
		byte firstByte = (byte)data[position];

		if (firstByte > 31)
		{
			throw new ImageDataException("Not a GDIP clip operation!");
		}

		switch (firstByte)
		{
			case 6:
				return "IntersectClip:Rectangle";
			case 7:
				return "ReplaceClip:Rectangle";
			case 8:
				return "ExcludeClip:Rectangle";
			case 9:
				return "CompleteClip:";
			case 10:
				return "IntersectClip:Region";
			case 11:
				return "ReplaceClip:Region";
			case 19:
				return "IntersectClip:Path";
			case 20:
				return "ReplaceClip:Path";
			case 21:
				return "ExcludeClip:Path";
			case 12:
				//second byte
				if (position + 1 < data.CurrentLength())
				{
					position++;
					int nextByte = (byte)data[position];
					switch (nextByte)
					{
						case 9:
							return "SetTSGraphics:";
						case 10:
							return "SetTSClip:";
						case 11:
							return "ExcludeClip:Rectangle";
						case 12:
							return "ExcludeClip:Region";
						case 13:
							return "IntersectClip:Rectangle";
						case 14:
							return "IntersectClip:Region";
						case 17:
							return "ExcludeClip:Path";
						case 18:
							return "IntersectClip:Reset";
						case 19:
							return "ReplaceClip:Reset";
						default:
							return "Unknown clip key";
					}
				}
				return "Unknown clip key";
			default:
				return "Unknown clip key";
		}
	}

	#endregion
}
