/*
 * Names the rendition class tokens as constants and joins a list of tokens into one
 * colon-separated value.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Metadata.Standards.Xmp
{
	[ComVisible(false)]
	public sealed class XmpRenditionClass : XmpText
	{
		public const string Default = "default";

		public const string Draft = "draft";

		public const string LowRes = "low-res";

		public const string Proof = "proof";

		public const string Screen = "screen";

		public const string Thumbnail = "thumbnail";

		private static string JoinTokens(string[] tokens)
		{
			Guard.ThrowIfNull(tokens, "tokens");
			StringBuilder stringBuilder = new StringBuilder();
			string[] array = tokens;
			// Null and empty tokens are skipped and the trailing colon is cut, so {"low-res", "",
			// "screen"} gives "low-res:screen". A list with no usable token throws.
			foreach (string text in array)
			{
				if (!string.IsNullOrEmpty(text))
				{
					stringBuilder.AppendFormat("{0}:", text);
				}
			}
			if (stringBuilder.Length == 0)
			{
				throw new ArgumentException("Non-empty list of tokens must be provided", "tokens");
			}
			stringBuilder.Length--;
			return stringBuilder.ToString();
		}
	}
}
