/*
 * Holds a key-to-replacement table, turns keys into placeholders and back, and builds replacement
 * text for a matched placeholder. Entries come from Add or from captured regex matches. GetKeys
 * lists them, GetPlaceholder formats a key with KeyToPlaceholderFormat, and GetKeyFromPlaceholder
 * recovers a key through a pattern's "key" group. GetReplacement applies ReplacementFormat and
 * then pads the result to the width of the text being replaced.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Linq;

namespace MFiles.DocUtils
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("B469C417-9BAC-4bf5-8002-65CC0073B9EC")]
	[ComVisible(true)]
	public class DictionaryTextReplacer
		: IDictionaryTextReplacer
	{
		public DictionaryTextReplacer()
		{
		}

		/// <summary>
		/// Reads each captured match's find and replacement groups into the table; a find string
		/// seen twice makes Dictionary.Add throw.
		/// </summary>
		internal DictionaryTextReplacer(
			CapturedMatches matches,
			string findGroup,
			string replacementGroup
		)
		{
			foreach (ICapturedMatch match in matches)
			{
				var findString = match.GetValueOfGroup(findGroup);
				var replacementString =
					match.GetValueOfGroup(replacementGroup);
				this.Replacements.Add(findString,replacementString);
			}
		}

		public bool PlaceholderIsRegularExpression { get; set; }
		public string KeyToPlaceholderFormat { get; set; }
		public string ReplacementFormat { get; set; }

		public string PaddingMode { get; set; }
		public string PaddingCharacter { get; set; }

		private readonly Dictionary<string, string> Replacements =
			new Dictionary<string,string>();

		public string[] GetKeys()
		{
			return this.Replacements.Keys.ToArray();
		}

		/// <summary>
		/// With format "[{0}]", key "Name" gives "[Name]"; with no format the key is returned as
		/// is.
		/// </summary>
		public string GetPlaceholder(
			string key
		)
		{
			var placeholder = key;
			if (!string.IsNullOrEmpty(this.KeyToPlaceholderFormat))
			{
				placeholder = string.Format(
					this.KeyToPlaceholderFormat,
					key
				);
			}

			return placeholder;
		}

		/// <summary>
		/// The expression must define a group named key. No match returns null, and a match without
		/// that group throws. For example, @"\[(?&lt;key&gt;\w+)\]" on "[Name]" returns "Name".
		/// </summary>
		public string GetKeyFromPlaceholder(
			string placeholder,
			string captureExpression
		)
		{
			var regex = new Regex(captureExpression);
			var m = regex.Match(placeholder);
			if (!m.Success)
				return null;

			if (!m.Groups["key"].Success)
			{
				throw new ArgumentException(
					string.Format(
						"Unable to locate the key capture group from the placeholder {0} "
						+ "with regular expression {1}.",
						placeholder,
						captureExpression
					)
				);
			}

			return m.Groups["key"].Value;
		}

		private enum ReplacementPaddingMode
		{
			None,
			Left,
			Right,
		}

		public string GetReplacement(
			string key,
			string text
		)
		{
			// Throws KeyNotFoundException when the key was never added.
			var replacement = this.Replacements[key];
			if (!string.IsNullOrEmpty(this.ReplacementFormat))
			{
				replacement = string.Format(
					this.ReplacementFormat,
					replacement
				);
			}

			replacement = ApplyPadding(replacement, text);

			return replacement;
		}

		private const char DefaultPaddingCharacter = ' ';

		private string ApplyPadding(
			string replacement,
			string text
		)
		{
			// Pads up to the length of the replaced text, and a longer replacement is not cut. For
			// example, text "[Name]" (6 chars) and replacement "Al" padded left give four spaces
			// then "Al".
			int totalWidth = text.Length;

			switch (this.GetPaddingMode())
			{
				case ReplacementPaddingMode.None:
					return replacement;
				case ReplacementPaddingMode.Left:
					return replacement.PadLeft(
						totalWidth,
						this.GetPaddingCharacter()
					);
				case ReplacementPaddingMode.Right:
					return replacement.PadRight(
						totalWidth,
						this.GetPaddingCharacter()
					);
				default:
					throw new ApplicationException("Unknown padding mode.");
			}
		}

		private char GetPaddingCharacter()
		{
			// Null or empty falls back to a space; anything else must be exactly one character.
			if (string.IsNullOrEmpty(this.PaddingCharacter))
			{
				return DictionaryTextReplacer.DefaultPaddingCharacter;
			}

			if (this.PaddingCharacter.Length != 1)
			{
				throw new ApplicationException(
					string.Format(
						"The padding character {0} is invalid.",
						this.PaddingCharacter
					)
				);
			}

			return this.PaddingCharacter[0];
		}

		private ReplacementPaddingMode GetPaddingMode()
		{
			if (string.IsNullOrEmpty(this.PaddingMode))
				return ReplacementPaddingMode.None;

			// Case is ignored but spaces are not, so " left" throws.
			switch (this.PaddingMode.ToLowerInvariant())
			{
				case "":
				case "none":
					return ReplacementPaddingMode.None;
				case "left":
					return ReplacementPaddingMode.Left;
				case "right":
					return ReplacementPaddingMode.Right;
				default:
					throw new ApplicationException(
						string.Format(
							"Unknown padding mode {0}.",
							this.PaddingMode
						)
					);
			}
		}

		public void Add(
			string key,
			string replacement
		)
		{
			this.Replacements.Add(
				key,
				replacement
			);
		}

		public bool Remove(
			string key
		)
		{
			return this.Replacements.Remove(key);
		}
	}
}
