/*
 * Encoder fallback buffer that offers the same fixed replacement string for every unencodable
 * character or surrogate pair. Each Fallback call rewinds to the start and returns true, so the
 * encoder then pulls the replacement one character at a time through GetNextChar. Remaining
 * reports how many are left.
 */
using System.Diagnostics;

internal sealed class CharArrayFallbackBuffer : System.Text.EncoderFallbackBuffer
	{
		public CharArrayFallbackBuffer(string s)
		{ 
			this.chars = s.ToCharArray();
            this.position = 0;
		}

		public override bool Fallback(char unknownChar, int index)
		{
            this.position = 0;
			return true;
		} 

        public override bool Fallback(char charUnknownHigh, char charUnknownLow, int index)
        {
            this.position = 0;
            return true;
        }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly char[] chars;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int position;

		public override char GetNextChar()
		{
			// Once the replacement is used up, '\0' is returned, which tells the encoder no more
			// characters follow.
			if (this.position < this.chars.Length)
				return this.chars[this.position++];
            return '\0'; 
		}

		public override bool MovePrevious()
		{
			// Stepping back is never supported.
			return false;
		}

		public override int Remaining
		{
			[ZenbeMex.XAttr.DisplayName]
			get { return chars.Length - position; }
		}
	}
