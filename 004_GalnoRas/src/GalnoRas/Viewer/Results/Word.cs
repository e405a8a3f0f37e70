using System;
using System.Collections.Generic;
using System.Linq;

namespace GalnoRas.Viewer.Results
{
	/// <summary>
	/// Represents the word on a page.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class Word : TextElement<string>
	{
		List<Character> characters;

		/// <summary>
		/// Initializes a new instance of <see cref="Word" /> class.
		/// </summary>
		/// <param name="word">The word.</param>
		/// <param name="x">The X coordinate in pixels.</param>
		/// <param name="y">The Y coordinate in pixels.</param>
		/// <param name="width">The width in pixels.</param>
		/// <param name="height">The height in pixels.</param>
		/// <param name="characters">The characters which the word contains.</param>
		public Word(string word, double x, double y, double width, double height, List<Character> characters) : base(word, x, y, width, height)
		{
			// A null word has already thrown ArgumentNullException in the TextElement constructor,
			// so only the empty string reaches this check.
			if (String.IsNullOrEmpty(word))
			{
				throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "word");
			}

			if (characters == null)
			{
				throw new ArgumentNullException(nameof(characters));
			}

			// The caller's list is kept as is. An empty list is accepted, and nothing ties its
			// count to the word's length.
			Characters = characters;
		}

		/// <summary>
		/// Gets the characters.
		/// </summary>
		/// <value>
		/// The characters.
		/// </value>
		public List<Character> Characters
		{
			get
			{
				return characters;
			}
			set
			{
				characters = value;
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// For example, "cat" holding three characters ends in "with 3 character(s)."
			return string.Format("Word '{0}' X={1} Y={2} {3}x{4}px with {5} character(s).", Value, X, Y, Width, Height, Characters.Count);
		}
	}
}
