/*
 * Decodes a byte array laid out in the CFF DICT encoding into a Hashtable that maps each operator
 * to the operands read before it. Parse calls ReadEntry until position reaches the end of data.
 * ReadEntry either adds one number to the shared operands list or, on an operator byte, stores
 * that list under the operator and starts a new one. ReadReal and ReadByte advance the same
 * position cursor.
 */
using System;
using System.Collections.Generic;

internal sealed class CffDictReader {
	private readonly byte[] data;
	private int position;
	private readonly System.Collections.Hashtable entries;
	private System.Collections.Generic.List<double> operands = new System.Collections.Generic.List<double>();

	internal CffDictReader(byte[] data)
	{
		this.data=data;
		entries=new System.Collections.Hashtable();
	}

	internal System.Collections.Hashtable Parse() {
		while(position<data.Length)
		{
			ReadEntry();
		}
		return entries;
	}

	private void ReadEntry()
	{
		byte[] bytes=new byte[5];
		bytes[0]=ReadByte();
		if(bytes[0]>=0 && bytes[0]<=21)
		{
			if(bytes[0]==12)
			{
				// Byte 12 is an escape, so the next byte is added to 1200: 12 followed by 7 is
				// stored as 1207. A repeated operator key makes Hashtable.Add throw.
				entries.Add(1200+ReadByte(),operands);
			}
			else
			{
				entries.Add((int)bytes[0],operands);
			}
			// The stored list is kept by reference, so a new list must be created here. Operands
			// left after the last operator are never stored.
			operands=new System.Collections.Generic.List<double>();
		}
		else
		{
			if(bytes[0]==30)
			{
				operands.Add(ReadReal());
			}
			else
			{
				if(bytes[0]>=32 && bytes[0]<=246)
				{
					// One-byte integers decode by subtracting 139: 139 gives 0, 32 gives -107 and
					// 246 gives 107.
					operands.Add(bytes[0]-139);
				}
				else
				{
					bytes[1]=ReadByte();
					if(bytes[0]>=247 && bytes[0]<=250)
					{
						operands.Add((bytes[0]-247)*256+bytes[1]+108);
					}
					else
					{
						if(bytes[0]>=251 && bytes[0]<=254)
						{
							operands.Add((-1)*(bytes[0]-251)*256-bytes[1]-108);
						}
						else
						{
							bytes[2]=ReadByte();
							if(bytes[0]==28)
							{
								operands.Add((short)((bytes[1]<<8) | bytes[2]));
							}
							else
							{
								bytes[3]=ReadByte();
								bytes[4]=ReadByte();
								if(bytes[0]==29)
								{
									operands.Add((bytes[1]<<24) | (bytes[2]<<16) | (bytes[3]<<8) | bytes[4]);
								}
								else
								{
									// Bytes 22 to 27, 31 and 255 reach this throw after four more
									// bytes have been consumed.
									throw new System.ArgumentException(ResourceStrings2.GetString(-923522376));
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the number as text one nibble at a time. For example, 0xE2 0xA2 0x5F gives -2.25, and
	/// the nibble 15 stops the loop.
	/// </summary>
	private double ReadReal() {
		var index = default(int);
	
		var text = default(System.Text.StringBuilder);
	
		var nibbles = default(int[]);
	
		var done = false;
		text=new System.Text.StringBuilder();
		while(!done)
		{
			var value=ReadByte();
			nibbles=new int[2];
			nibbles[0]=(value&0xf0)>>4;
			nibbles[1]=(value&0xf);
			for(index=0;index<2;index++)
			{
				if(nibbles[index]>=0 && nibbles[index]<=9)
				{
					text.Append(TextConversion.FormatInteger(nibbles[index]));
				}
				else
				{
					switch(nibbles[index])
					{
						case 10:
							text.Append('.');break;
						case 11:
							text.Append('E');break;
						case 12:
							text.Append(ResourceStrings2.GetString(-923320028));break;
						case 13:
							throw new System.ArgumentException(ResourceStrings2.GetString(-923522489));
						case 14:
							text.Append('-');break;
						case 15:
							done=true;
							break;
					}
				}
			}
		}
		return TextConversion.ParseDoubleOrZero(text.ToString());
	}

	private byte ReadByte() {
		var value=data[position];
	
		position++;
		return value;
	}
}
