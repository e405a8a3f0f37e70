using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents a palette
    /// </summary>
    public sealed class EmfPlusPalette : EmfPlusStructureObjectType
	{
        /// <summary>
        /// Style flags
        /// </summary>
        private EmfPlusPaletteStyleFlags paletteStyleFlags;
        /// <summary>
        /// Colors
        /// </summary>
        private int[] argb32Entries;

        /// <summary>
        /// Gets or sets the palette style flags.
        /// </summary>
        /// <value>The palette style flags.</value>
        public EmfPlusPaletteStyleFlags PaletteStyleFlags
        {
            get { return this.paletteStyleFlags; }
            set { this.paletteStyleFlags = value; }
        }

        /// <summary>
        /// Gets or sets the argb32 entries.
        /// </summary>
        /// <value>The argb32 entries.</value>
        public int[] Argb32Entries
        {
            get
            {
                // A null palette stays null rather than becoming an empty array.
                if (this.argb32Entries == null)
                {
                    return null;
                }
                // Returns a copy, so callers cannot change the stored entries through the getter.
                // An empty palette gives a new empty array.
                int[] copy = new int[this.argb32Entries.Length];
                Array.Copy(this.argb32Entries, copy, this.argb32Entries.Length);
                return copy;
            }
            set
            {
                // Keeps the caller's array itself, so that caller's later edits still reach the
                // palette.
                this.argb32Entries = value;
            }
        }
	}
}
