/// <summary>
/// Reads operands and operators from the inherited source buffer at the inherited position.
/// PeekOperandKind classifies the current byte, and the caller then picks ReadIntegerOperand or
/// ReadOperatorName. Both read methods leave position on the last byte they consumed, not past it,
/// so the caller must advance position before the next peek.
/// </summary>
internal sealed class CffDictReader2 : SequenceReader2
{
	public MessageType PeekOperandKind()
	{
		return (this.source[this.position] > 31 ? MessageType.Operand : MessageType.Operator);
	}

	/// <summary>
	/// Lead bytes 32 to 246 encode one-byte values, 247 to 254 take one following byte, and 255
	/// takes four following bytes. When the needed bytes are not in the source, the method returns
	/// 0 without moving position.
	/// </summary>
	public int ReadIntegerOperand()
	{
		byte value = this.source[this.position];
		if (value <= 31)
		{
			throw new ProcessingException(StringDecoder.DecodeString(312646771));
		}
		// A bias of 139 maps 32..246 onto -107..107. For example, byte 139 gives 0 and byte 32
		// gives -107.
		if (value <= 246)
		{
			return value - 139;
		}
		if (value <= 250)
		{
			if (this.position + 1 < this.source.CurrentLength())
			{
				this.position = this.position + 1;
				// For example, lead 247 followed by 0 gives 108, and lead 250 followed by 255
				// gives 3*256+255+108 = 1131.
				return ((value - 247) * 256 + this.source[this.position]) + 108;
			}
		}
		else if (value <= 254)
		{
			if (this.position + 1 < this.source.CurrentLength())
			{
				this.position = this.position + 1;
				// This mirrors the positive case: lead 251 followed by 0 gives -108, and lead 254
				// followed by 255 gives -1131.
				return (-((value - 251) * 256) - this.source[this.position]) - 108;
			}
		}
		else if (this.position + 4 < this.source.CurrentLength())
		{
			// The four following bytes form a big-endian 32-bit value, so lead 255 followed by
			// 0x00 0x00 0x01 0x00 gives 256.
			this.position = this.position + 1;
			int byte1 = this.source[this.position];
			this.position = this.position + 1;
			int byte2 = this.source[this.position];
			this.position = this.position + 1;
			int byte3 = this.source[this.position];
			this.position = this.position + 1;
			int byte4 = this.source[this.position];
			return (((byte1 << 24) | (byte2 << 16)) | (byte3 << 8)) | byte4;
		}
		return 0;
	}

	public double ReadRealOperand()
	{
		return 0;
	}

	public string ReadOperatorName()
	{
		// Bytes above 31 are operands, so only 0..31 reach the switch. Codes without a case of
		// their own fall to the shared fallback name.
		byte value = this.source[this.position];
		if (value > 31)
		{
			throw new ProcessingException(StringDecoder.DecodeString(312646771));
		}
		switch (value)
		{
			case 1:
			{
				return StringDecoder.DecodeString(312646339);
			}
			case 3:
			{
				return StringDecoder.DecodeString(312646379);
			}
			case 4:
			{
				return StringDecoder.DecodeString(312646387);
			}
			case 5:
			{
				return StringDecoder.DecodeString(312646313);
			}
			case 6:
			{
				return StringDecoder.DecodeString(312646221);
			}
			case 7:
			{
				return StringDecoder.DecodeString(312646277);
			}
			case 8:
			{
				return StringDecoder.DecodeString(312646261);
			}
			case 9:
			{
				return StringDecoder.DecodeString(312481382);
			}
			case 10:
			{
				return StringDecoder.DecodeString(312647125);
			}
			case 11:
			{
				return StringDecoder.DecodeString(312647046);
			}
			case 13:
			{
				return StringDecoder.DecodeString(312481308);
			}
			case 14:
			{
				return StringDecoder.DecodeString(312646243);
			}
			case 21:
			{
				return StringDecoder.DecodeString(312646331);
			}
			case 22:
			{
				return StringDecoder.DecodeString(312646225);
			}
			case 30:
			{
				return StringDecoder.DecodeString(312646165);
			}
			case 31:
			{
				return StringDecoder.DecodeString(312646197);
			}
			// Code 12 is a two-byte escape whose second byte selects the name. A missing second
			// byte, or one that is not listed, yields the same fallback name as an unknown
			// single-byte code.
			case 12:
			{
				if (this.position + 1 < this.source.CurrentLength())
				{
					this.position = this.position + 1;
					switch (this.source[this.position])
					{
						case 0:
						{
							return StringDecoder.DecodeString(312481318);
						}
						case 1:
						{
							return StringDecoder.DecodeString(312481398);
						}
						case 2:
						{
							return StringDecoder.DecodeString(312481291);
						}
						case 6:
						{
							return StringDecoder.DecodeString(312481299);
						}
						case 7:
						{
							return StringDecoder.DecodeString(312481335);
						}
						case 12:
						{
							return StringDecoder.DecodeString(312646932);
						}
						case 16:
						{
							return StringDecoder.DecodeString(312482243);
						}
						case 17:
						{
							return StringDecoder.DecodeString(312482253);
						}
						case 33:
						{
							return StringDecoder.DecodeString(312482287);
						}
						default:
						{
							return StringDecoder.DecodeString(312646690);
						}
					}
				}
				return StringDecoder.DecodeString(312646690);
			}
			case 2:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 23:
			case 24:
			case 25:
			case 26:
			case 27:
			case 28:
			case 29:
			default:
			{
				return StringDecoder.DecodeString(312646690);
			}
		}
	}
}
