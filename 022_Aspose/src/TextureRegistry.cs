/*
 * Caches one GradientBrushBase per texture brush. The key is a hash built from the fill's type, a
 * digest of its image data, its scale, offset, wrap mode and palette. Only texture brushes are
 * accepted: building a key for any other kind throws NotSupportedException, so Contains and Get
 * throw as well as Add. Add rejects a second value for an equal key with ArgumentException, and
 * Get returns null when nothing matches. Every call builds a fresh key, so the image data is
 * hashed again on each lookup.
 */
using System;
using System.Collections;

internal sealed partial class TextureRegistry
{
    private readonly Hashtable entries = new Hashtable();

    /// <summary>
    /// Tests only the brush kind and builds no key, so it is cheap to call before Contains, Add or
    /// Get.
    /// </summary>
    public static bool IsTexture(BrushBase brush)
    {
        return brush.GetBrushType() == BrushKind.Texture;
    }

    public bool Contains(BrushBase brush)
    {
        return this.entries.Contains(CreateKey(brush));
    }

    public void Add(BrushBase brush, GradientBrushBase value)
    {
        // The kind is checked before the key is built, so an unsupported brush fails here with the
        // same message CreateKey would give.
        if (brush.GetBrushType() != BrushKind.Texture)
        {
            throw new NotSupportedException(string.Format(StringTable.DecodeString(2109711080), brush.GetBrushType()));
        }

        CacheKey key = CreateKey(brush);
        if (this.entries.Contains(key))
        {
            throw new ArgumentException(StringTable.DecodeString(2109710896));
        }

        // Each entry keeps its own key and takes its hash and equality from that key, so the
        // Hashtable treats the entry like the key.
        this.entries.Add(key, new CacheEntry(key, value));
    }

    public GradientBrushBase Get(BrushBase brush)
    {
        CacheKey key = CreateKey(brush);
        if (this.entries.Contains(key))
        {
            // A stored null value cannot be told apart from a missing entry by the caller.
            return ((CacheEntry)this.entries[key]).GetValue();
        }

        return null;
    }

    private static CacheKey CreateKey(BrushBase brush)
    {
        if (brush.GetBrushType() == BrushKind.Texture)
        {
            // The brush is cast to ImageFill, so a brush of texture kind that is not an ImageFill
            // throws InvalidCastException.
            return new HashedTextureKey((ImageFill)brush);
        }

        throw new NotSupportedException(string.Format(StringTable.DecodeString(2109711080), brush.GetBrushType()));
    }

    private sealed partial class CacheEntry
    {
        private CacheKey key;
        private GradientBrushBase value;

        public CacheEntry(CacheKey key, GradientBrushBase value)
        {
            this.key = key;
            this.value = value;
        }

        public override int GetHashCode()
        {
            return this.key.GetHashCode();
        }

        /// <summary>
        /// Accepts either a bare key or another entry, and compares through the key's Equals in
        /// both cases.
        /// </summary>
        public override bool Equals(object obj)
        {
            CacheKey otherKey = obj as CacheKey;
            if (otherKey != null)
            {
                return this.GetKey().Equals(otherKey);
            }

            CacheEntry otherEntry = obj as CacheEntry;
            return otherEntry != null && this.GetKey().Equals(otherEntry.GetKey());
        }
    }

    private sealed partial class HashedTextureKey : CacheKey
    {
        private ImageFill fill;
        private int hash;

        public HashedTextureKey(ImageFill fill)
        {
            this.fill = fill;

            // Each part is folded as 13 times the running hash XOR the part, starting from 137.
            // For example, bytes 1 then 2 give 13*137^1 = 1780, then 13*1780^2 = 23142.
            int typeHash = fill.GetFillType().GetHashCode();

            int dataHash = 137;
            using (Md5Hasher hasher = new Md5Hasher())
            {
                foreach (byte b in hasher.ComputeHash(fill.GetImageData()))
                {
                    dataHash = 13 * dataHash ^ b.GetHashCode();
                }
            }

            int scaleHash = fill.GetScale().GetHashCode();
            int offsetHash = fill.GetOffset().GetHashCode();
            int modeHash = fill.GetWrapMode().GetHashCode();

            int paletteHash;
            if (fill.GetPalette() != null)
            {
                paletteHash = 137;
                foreach (RgbColor color in fill.GetPalette())
                {
                    paletteHash = 13 * paletteHash ^ color.GetHashCode();
                }
            }
            else
            {
                // -1 marks a missing palette, which differs from the 137 that an empty palette
                // leaves.
                paletteHash = -1;
            }

            this.hash = 137;
            this.hash = 13 * this.hash ^ typeHash;
            this.hash = 13 * this.hash ^ dataHash;
            this.hash = 13 * this.hash ^ scaleHash;
            this.hash = 13 * this.hash ^ offsetHash;
            this.hash = 13 * this.hash ^ modeHash;
            this.hash = 13 * this.hash ^ paletteHash;
        }

        /// <summary>
        /// The hash is fixed in the constructor, so later changes to the fill do not change it.
        /// </summary>
        public override int GetHashCode()
        {
            return this.hash;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Subclasses define equality in IsEqualTo; Equals passes null to it when the other object is
    /// not a CacheKey.
    /// </summary>
    private abstract class CacheKey
    {
        protected abstract bool IsEqualTo(CacheKey other);

        public override bool Equals(object obj)
        {
            return this.IsEqualTo(obj as CacheKey);
        }
    }
}
