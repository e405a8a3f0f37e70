/*
 * Shifts characters between a private-use band and their plain forms by a fixed 0xF000 offset. It
 * also checks and rewrites strings against values fetched from ResourceCache.
 */
using System.Text;

namespace Aspose.Drawing.Internal
{
	internal static class PrivateUseCodec
	{
		public static bool NeedsEscaping(string text)
		{
			// True as soon as any of the four looked-up strings occurs in text. The last test is
			// the same as IndexOf >= 0.
			return 0 <= text.IndexOf(ResourceCache.Lookup(596677271)) || 0 <= text.IndexOf(ResourceCache.Lookup(596677272)) || 0 <= text.IndexOf(ResourceCache.Lookup(596677259)) || !(0 > text.IndexOf(ResourceCache.Lookup(596677371)));
		}

		public static string MapKnownName(string name)
		{
			if (name == ResourceCache.Lookup(596677354))
			{
				return ResourceCache.Lookup(596700968);
			}
			else if (name == ResourceCache.Lookup(596677329))
			{
				return ResourceCache.Lookup(596701011);
			}
			else if (name == ResourceCache.Lookup(596677315))
			{
				return ResourceCache.Lookup(596701011);
			}
			else if (name == ResourceCache.Lookup(596677170))
			{
				return ResourceCache.Lookup(596696786);
			}
			else if (name == ResourceCache.Lookup(596677166))
			{
				return ResourceCache.Lookup(596677136);
			}
			// Unmatched names come back unchanged.
			return name;
		}
		
		public static char DecodePrivateUseChar(char value)
		{
			if (!IsPrivateUseChar(value)) return value;
			return (char)(value - 0xF000);
		}

		public static string DecodePrivateUseString(string text)
		{
			StringBuilder builder = new StringBuilder(text.Length);
			for (int index = 0; index < text.Length; index++)
			{
				builder.Append(PrivateUseCodec.DecodePrivateUseChar(text[index]));
			}
			return builder.ToString();
		}

		public static bool IsPrivateUseChar(char value)
		{
			// The band runs from 0xF020 through 0xF2FF, so decoding yields 0x20 through 0x2FF. For
			// example, 0xF041 becomes 0x41.
			return value >= 61472 && value <= 0xF2FF;
		}

		public static char EncodePrivateUseChar(char value)
		{
			// Encoding 0x10 gives 0xF010, which lies below the band, so decoding leaves it
			// unchanged.
			return (char)(value + 0xF000);
		}
	}
}
