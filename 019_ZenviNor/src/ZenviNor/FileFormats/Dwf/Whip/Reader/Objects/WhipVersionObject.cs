/*
 * Parses a six-byte version stamp shaped as two digits, a dot, two digits and a closing
 * parenthesis, and rejects any other shape with ImageLoadException. Major and minor come from the
 * digit bytes. Their combined version, major times 100 plus minor, decides whether a
 * PaletteAttribute is created.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Primitives;
using System;
using System.Text;

namespace ZenviNor.FileFormats.Dwf.Whip.Reader.Objects
{
	internal sealed class WhipVersionObject : DwfWhipObject
	{
		private readonly int paletteVersionLimit = 38;

		private int major;

		private int minor;

		private PaletteAttribute payload;

		public int Major()
		{
			return major;
		}

		private void SetMajor(int i)
		{
			major = i;
		}

		public int Minor()
		{
			return minor;
		}

		private void SetMinor(int i)
		{
			minor = i;
		}

		public PaletteAttribute Payload()
		{
			return payload;
		}

		private void SetPayload(PaletteAttribute o)
		{
			payload = o;
		}

		internal override void ReadBody(WhipReader p1, IWhipDataReader p2)
		{
			base.ReadBody(p1, p2);
			byte[] array = p2.ReadBytes(6);
			char[] chars = Encoding.Default.GetString(array).ToCharArray();
			if (chars[0] < '0' || chars[0] > '9' || chars[1] < '0' || chars[1] > '9' || chars[2] != '.' || chars[3] < '0' || chars[3] > '9' || chars[4] < '0' || chars[4] > '9' || chars[5] != ')')
			{
				throw new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923367881));
			}
			byte zero = Convert.ToByte('0');
			SetMajor((array[0] - zero) * 10 + (array[1] - zero));
			SetMinor((array[3] - zero) * 10 + (array[4] - zero));
			// For "00.36)" the version is 36, below the limit of 38, so a payload is set. "06.01)"
			// gives 601 and leaves the payload null.
			int version = Major() * 100 + Minor();
			if (version < paletteVersionLimit)
			{
				SetPayload(new PaletteAttribute(version));
			}
			IsMaterialized = true;
		}
	}
}
