namespace GalnoRas.Parser.Data
{
	/// <summary>
	/// Represents the result of a match found.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class HighlightItem
	{
		/// <summary>
		/// Gets the position at which a string matching the regular expression was found. 
		/// </summary>
		public int Position
		{
			get { return m_position; }
		}

		private void SetPosition(int value)
		{
			m_position = value;
		}

		/// <summary>
		/// Gets the string matching the regular expression.
		/// </summary>
		public string Text
		{
			get { return m_text; }
		}

		private void SetText(string value)
		{
			m_text = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HighlightItem"/> class.
		/// </summary>
		/// <param name="position">The position of match in the text.</param>
		/// <param name="matchedText">The matched text.</param>
		internal HighlightItem(int position, string matchedText)
		{
			// A negative position is rejected, while zero is allowed.
			if (position < 0) throw new global::System.ArgumentOutOfRangeException("position");

			this.SetPosition(position);
			// Null matched text becomes an empty string, so Text is never null.
			this.SetText(matchedText == null ? string.Empty : matchedText);
		}

		private int m_position;
		private string m_text;
	}
}
