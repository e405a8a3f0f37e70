using System.Collections.Generic;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Search.Common
{

	/// <summary>
	/// Represents the pattern for wildcard expression. 
	/// 
	/// </summary>
	[ComVisible(false)]
	public class WordPattern
	{
		/// <summary>
		/// Each element is either a lowercased character code or a wildcard code built by
		/// AppendWildcard.
		/// </summary>
		private int[] codes = new int[0];

		/// <summary>
		/// Appends literal string to the search pattern. 
		/// 
		/// </summary>
		/// 
		/// <param name="text"> Literal string. </param>
		public void AppendString(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				// Characters are lowercased with the invariant culture, so literal parts do not
				// depend on the current culture.
				this.AppendCode((int)char.ToLowerInvariant(text[i]));
			}
		}

		/// <summary>
		/// Append a character to the search pattern. 
		/// 
		/// </summary>
		/// 
		/// <param name="character"> A character for search. </param>
		public void AppendCharacter(char character)
		{
			this.AppendCode((int)char.ToLowerInvariant(character));
		}

		/// <summary>
		/// Appends a wildcard for searching words with one arbitrary character at this position.
		/// 
		/// </summary>
		public void AppendOneCharacterWildcard()
		{
			this.AppendWildcard(1, 1);
		}

		/// <summary>
		/// Appends a wildcard for searching words with zero or one arbitrary character at this position. 
		/// 
		/// </summary>
		public void AppendZeroOrOneCharacterWildcard()
		{
			this.AppendWildcard(0, 1);
		}

		/// <summary>
		/// Appends a wildcard for searching words with zero or more arbitrary characters at this position. 
		/// 
		/// </summary>
		public void AppendZeroOrMoreCharactersWildcard()
		{
			// 255 is the largest count AppendWildcard accepts, so "more" here means at most 255
			// characters.
			this.AppendWildcard(0, 255);
		}

		/// <summary>
		/// Appends a wildcard for searching words with one or more arbitrary characters at this position. 
		/// 
		/// </summary>
		public void AppendOneOrMoreCharactersWildcard()
		{
			this.AppendWildcard(1, 255);
		}

		/// <summary>
		/// Appends a wildcard for searching words with different length of arbitrary characters at this position.
		/// 
		/// </summary>
		/// 
		/// <param name="min"> Minimal length of arbitrary character of search pattern. </param>
		/// <param name="max"> Maximal length of arbitrary character of search pattern. </param>
		public void AppendWildcard(int min, int max)
		{
			if (min < 0 || min > 255)
			{
				throw new ArgumentOutOfRangeException("min", "Value must be in the range from 0 to " + 255.ToString() + ".");
			}
			if (max < 0 || max > 255)
			{
				throw new ArgumentOutOfRangeException("max", "Value must be in the range from 0 to " + 255.ToString() + ".");
			}
			if (min > max)
			{
				throw new ArgumentOutOfRangeException("max", "Max value must be greater than or equal to min value.");
			}
			// Bit 16 marks a wildcard, the low byte holds min and the next byte holds max. For
			// example, min 1 and max 3 give 65536 | 1 | 768 = 66305.
			int code = 65536 | min | max << 8;
			this.AppendCode(code);
		}

		/// <summary>
		/// Return a string represents the current search pattern.
		/// 
		/// </summary>
		public override string ToString()
		{
			return WordPattern.RenderPattern(this.codes);
		}

		internal static string RenderPattern(IList<int> pattern)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < pattern.Count; i++)
			{
				int num = pattern[i];

				if ((num & 65536) != 0)
				{
					// Unpacks min and max as AppendWildcard packed them. A one-to-one wildcard
					// prints as '?', and any other range prints as, for example, ?(0~255).
					int num2 = (byte)num;
					int num3 = (byte)(num >> 8);
					if (num2 == 1 && num3 == 1)
					{
						stringBuilder.Append('?');
					}
					else
					{
						stringBuilder.Append("?(");
						stringBuilder.Append(num2.ToString(CultureInfo.InvariantCulture));
						stringBuilder.Append('~');
						stringBuilder.Append(num3.ToString(CultureInfo.InvariantCulture));
						stringBuilder.Append(')');
					}
				}

				else
				{
					stringBuilder.Append((char)num);
				}
			}
			return stringBuilder.ToString();
		}

		internal int[] GetCodes()
		{
			// Returns the live array, not a copy. AppendCode replaces the array, so a returned
			// array never sees later appends.
			return this.codes;
		}

		private void AppendCode(int code)
		{
			// Each append copies the whole array, so building a pattern of n codes costs O(n²).
			int[] array = new int[this.codes.Length + 1];
			for (int i = 0; i < this.codes.Length; i++)
			{
				array[i] = this.codes[i];
			}
			array[this.codes.Length] = code;
			this.codes = array;
		}
	}
}
