using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Dictionaries
{
	/// <summary>
	/// Represents a pair of characters for character replacement dictionary.
	/// </summary>
	[ComVisible(false)]
	public class CharacterReplacementPair
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly int character, replacement;

		/// <summary>
		/// Initializes a new instance of the <see cref="CharacterReplacementPair"/>.
		/// </summary>
		/// <param name="character">Character.</param>
		/// <param name="replacement">Replacement character.</param>
		public CharacterReplacementPair(char character, char replacement)
		{
			// Each char is widened to its UTF-16 code unit, so it cannot express code points above
			// U+FFFF.
			this.character = character;
			this.replacement = replacement;
		}

		/// <summary>
		/// Values are not checked. Equal values make AddRange remove the mapping instead of adding
		/// it.
		/// </summary>
		public CharacterReplacementPair(int character, int replacement)
		{
			this.character = character;
			this.replacement = replacement;
		}

		/// <summary>
		/// Gets a character to be replaced.
		/// </summary>
		public int Character { get { return character; } }

		/// <summary>
		/// Gets a replacement character for the character specified in <see cref="Character"/> property.
		/// </summary>
		public int Replacement { get { return replacement; } }
	}
}
