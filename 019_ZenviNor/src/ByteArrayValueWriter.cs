/*
 * Writes Value as quoted base64 text, e.g. bytes 1,2,3 as "AQID"; flag is unused.
 */
using System;

internal sealed class ByteArrayValueWriter : ValueBase2<byte[]>
	{
		public override void Write(FbxAsciiWriter writer, bool flag)
		{
			writer.WriteChar('"');
			writer.WriteText(Convert.ToBase64String(Value));
			writer.WriteChar('"');
		}
	}
