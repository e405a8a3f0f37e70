/*
 * Holds palette style flags and the palette's colour entries as raw ints. The getter returns a new
 * copy of the array, so edits to the returned array do not change the palette. The setter keeps
 * the caller's own array.
 */
using System;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusPalette : EmfPlusStructureObjectType
    {
        private EmfPlusPaletteStyleFlags paletteStyleFlags;
        private int[] argb32Entries;

        public EmfPlusPalette()
        {
        }

        public EmfPlusPaletteStyleFlags PaletteStyleFlags
        {
            get { return this.paletteStyleFlags; }
            set { this.paletteStyleFlags = value; }
        }

        public int[] Argb32Entries
        {
            get
            {
                // A null array yields null rather than an empty copy.
                if (this.argb32Entries == null)
                    return null;
                int[] array = new int[this.argb32Entries.Length];
                Array.Copy(this.argb32Entries, array, this.argb32Entries.Length);
                return array;
            }
            set
            {
                this.argb32Entries = value;
            }
        }
    }
}
