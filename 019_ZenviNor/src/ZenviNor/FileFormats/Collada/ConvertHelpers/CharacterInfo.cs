namespace ZenviNor.FileFormats.Collada.ConvertHelpers
{
	using System;
	using ZenviNor.FileFormats.Collada.FileParser.Elements;

	/// <summary>
	/// A character with its index and start and end offsets.
	/// </summary>
	[Serializable]
	internal sealed class CharacterInfo
    {
        /// <summary>
        /// The four fields are set once in the constructor and never change, so an instance can be
        /// shared freely.
        /// </summary>
        private readonly char symbol;
        private readonly int index;
        private readonly int startOffset;
        private readonly int endOffset;

        /// <summary>
        /// Initialises a new instance of the <see cref="CharacterInfo"/> class.
        /// </summary>
        /// <param name="symbol">the symbol</param>
        /// <param name="index">the index</param>
        /// <param name="startOffset">the start offset</param>
        /// <param name="endOffset">the end offset</param>
        public CharacterInfo(char symbol, int index, int startOffset, int endOffset)
        {
            // The values are stored as given, without checks, so the start offset may come after
            // the end offset and any index is accepted.
            this.symbol = symbol;
            this.index = index;
            this.startOffset = startOffset;
            this.endOffset = endOffset;
        }

        /// <summary>
        /// Method for getting the <see cref="GetSymbol"/> property value.
        /// </summary>
        /// <returns>The property value.</returns>
        public char GetSymbol()
        {
            return symbol;
        }

        /// <summary>
        /// Method for getting the <see cref="GetIndex"/> property value.
        /// </summary>
        /// <returns>The property value.</returns>
        public int GetIndex()
        {
            return index;
        }

        /// <summary>
        /// Method for getting the <see cref="GetStartOffset"/> property value.
        /// </summary>
        /// <returns>The property value.</returns>
        public int GetStartOffset()
        {
            return startOffset;
        }

        /// <summary>
        /// Method for getting the <see cref="GetEndOffset"/> property value.
        /// </summary>
        /// <returns>The property value.</returns>
        public int GetEndOffset()
        {
            return endOffset;
        }
    }
}
