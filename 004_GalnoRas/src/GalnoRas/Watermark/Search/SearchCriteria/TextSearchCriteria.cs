using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
	/// <summary>
	/// Represents a search criteria for text.
	/// </summary>
	[ComVisible(false)]
	public class TextSearchCriteria : SearchCriteria
	{
		private readonly Regex pattern;
		private bool skipUnreadableChars;
		/// <summary>
		/// Scratch buffer reused between calls; it grows for a longer text and never shrinks.
		/// </summary>
		private char[] charsBuffer = new char[65536];
		private CharacterSet unreadableCharsHolder;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextSearchCriteria"/> class.
		/// </summary>
		/// <param name="searchString">Search string.</param>
		/// <param name="isMatchCase">if set to <c>true</c> then text must match the case of the specified search string; otherwise text can be in any case.</param>
		public TextSearchCriteria(string searchString, bool isMatchCase)
		{
			ArgumentGuard2.RequireNotNullOrEmpty(nameof(searchString), searchString);

			// Escaping makes the search string literal, so "a.b" does not match "axb".
			var pattern = Regex.Escape(searchString);
			// The 100 ms timeout bounds each IsMatch call; Regex throws RegexMatchTimeoutException
			// when it is exceeded.
			this.pattern = isMatchCase ? new Regex(pattern, RegexOptions.None, TimeSpan.FromMilliseconds(100)) : new Regex(pattern, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(100));
			InitializeUnreadableCharsHolder();
		}

		public Regex Pattern => this.pattern;

		internal Regex GetPattern() => this.pattern;

		/// <summary>
		/// Gets or sets a value indicating whether to skip unreadable characters.
		/// </summary>
		public bool SkipUnreadableCharacters
		{
			get { return this.skipUnreadableChars; }
			set { this.skipUnreadableChars = value; }
		}

		internal CharacterSet GetCharacterMap() => this.unreadableCharsHolder;

		private void InitializeUnreadableCharsHolder()
		{
			this.unreadableCharsHolder = new CharacterSet();
		}

		internal override bool Matches(PossibleWatermark instance)
		{
			var text = instance.Text;
			// Empty text can never match, because the search string cannot be empty.
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}

			if (!this.SkipUnreadableCharacters)
			{
				return this.pattern.IsMatch(text);
			}

			if (text.Length > this.charsBuffer.Length)
			{
				this.charsBuffer = new char[text.Length];
			}

			// Characters flagged in the set are dropped before matching, so the pattern can match
			// across them; if "-" were flagged, "wa-ter" would match "water".
			var isUnreadable = this.GetCharacterMap().GetBits();

			var length = 0;
			for (var i = 0; i < text.Length; i++)
			{
				var ch = text[i];
				if (!isUnreadable[ch])
				{
					this.charsBuffer[length] = ch;
					++length;
				}
			}

			// Only the first length characters belong to this text; the rest of the buffer may
			// still hold an earlier, longer text.
			var newText = new string(this.charsBuffer, 0, length);
			return this.pattern.IsMatch(newText);
		}

		internal override void Accept(ISearchCriteriaVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
