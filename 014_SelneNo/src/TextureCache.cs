/*
 * Caches a pattern per texture brush, keyed by the brush's content rather than its identity:
 * brushes with equal image bytes, area offsets, opacity, transform, wrap mode and color map find
 * the same entry. Every Contains, Add and Get builds a fresh ImageCacheKey, which hashes the image
 * bytes again, and the Hashtable matches keys through CacheKey.Equals, which forwards to
 * KeyEquals. Only brushes of FillType.Texture are accepted; any other type throws
 * NotSupportedException.
 */
using System;
using System.Collections;

internal sealed class TextureCache
{
    private abstract class CacheKey
    {
        public override bool Equals(object obj)
        {
            // Passes null to KeyEquals when the other object is not a CacheKey.
            return this.KeyEquals(obj as TextureCache.CacheKey);
        }

        protected abstract bool KeyEquals(CacheKey other);
    }

    private sealed class ImageCacheKey : CacheKey
    {
        private TextureBrushModel textureBrush;
        /// <summary>
        /// Computed once in the constructor from the brush state at that moment.
        /// </summary>
        private int hash;

        public ImageCacheKey(TextureBrushModel textureBrush)
        {
            this.textureBrush = textureBrush;

            int areaOffsetsHash = textureBrush.GetImageAreaOffsets().GetHashCode();

            // Each step is hash = 13 * hash ^ value; starting at 137 with the byte 5 gives 1781 ^
            // 5 = 1776.
            int imageHash = 137;
            using (FontHasher hasher = new FontHasher()) 
            {
                foreach (byte hashByte in hasher.ComputeHash(textureBrush.GetImageBytes()))
                {
                    imageHash = 13*imageHash^hashByte.GetHashCode();
                }
            }

            int opacityHash = textureBrush.GetOpacity().GetHashCode();
            int transformHash = textureBrush.GetTransform().GetHashCode();
            int wrapModeHash = textureBrush.GetWrapMode().GetHashCode();

            int colorsHash;
            // A null color map hashes to -1 and an empty one to 137, so the two give different
            // keys.
            if (textureBrush.GetColorMap() != null) 
            {
                colorsHash = 137;
                foreach (ArgbColor color in textureBrush.GetColorMap())
                    colorsHash = 13*colorsHash^color.GetHashCode();
            }
            else colorsHash = -1;

            hash = 137;
            hash = 13*hash^areaOffsetsHash;
            hash = 13*hash^imageHash;
            hash = 13*hash^opacityHash;
            hash = 13*hash^transformHash;
            hash = 13*hash^wrapModeHash;
            hash = 13*hash^colorsHash;
        }

        public override int GetHashCode()
        {
            return hash;
        }

        public override bool Equals(object obj) 
        {
            return base.Equals(obj);
        }

        protected override bool KeyEquals(CacheKey other)
        {
            var b = other as ImageCacheKey;
            if (b == null)
                return false;

            // Unequal hashes reject cheaply; equal hashes still need the full field-by-field check
            // below, since different brushes can share a hash.
            if (!this.hash.Equals(b.hash))
                return false;

            TextureBrushModel x = this.textureBrush;
            TextureBrushModel y = b.textureBrush;
            return object.Equals(x.GetImageAreaOffsets(), y.GetImageAreaOffsets())
                && SequenceEquals(x.GetImageBytes(), y.GetImageBytes())
                && object.Equals(x.GetOpacity(), y.GetOpacity())
                && object.Equals(x.GetTransform(), y.GetTransform())
                && object.Equals(x.GetWrapMode(), y.GetWrapMode())
                && SequenceEquals(x.GetColorMap(), y.GetColorMap());
        }

        /// <summary>
        /// Compares element by element with object.Equals; two nulls are equal, one null is not,
        /// and sequences of different length differ.
        /// </summary>
        private static bool SequenceEquals(IEnumerable a, IEnumerable b)
        {
            if (a == null || b == null)
                return a == null && b == null;

            IEnumerator ea = a.GetEnumerator();
            IEnumerator eb = b.GetEnumerator();
            while (true)
            {
                bool hasA = ea.MoveNext();
                bool hasB = eb.MoveNext();
                if (hasA != hasB)
                    return false;
                if (!hasA)
                    return true;
                if (!object.Equals(ea.Current, eb.Current))
                    return false;
            }
        }
    }

    /// <summary>
    /// Maps each CacheKey to the CacheEntry holding its pattern.
    /// </summary>
    private readonly Hashtable _gradients = new Hashtable();

    public static bool IsTextureType(BrushDescriptor brush) 
    {
        if (FillType.Texture != brush.GetBrushType())
            return false;

        return true;
    }

    public bool Contains(BrushDescriptor brush) 
    {
        return _gradients.Contains(CreateKey(brush));
    }

    public void Add(BrushDescriptor brush, PatternBase pattern)
    {
        if (FillType.Texture != brush.GetBrushType())
            throw new System.NotSupportedException(string.Format(StringDecoder.DecodeString(312805669), brush.GetBrushType()));

        CacheKey key = CreateKey(brush);
        // A brush equal in content to a cached one throws instead of replacing its pattern.
        if (_gradients.Contains(key))
            throw new System.ArgumentException(StringDecoder.DecodeString(312805597));
        _gradients.Add(key, new CacheEntry(key, pattern));
    }

    public PatternBase Get(BrushDescriptor brush)
    {
        var key = CreateKey(brush);
        // Returns null when absent, which looks the same as a cached null pattern.
        if (_gradients.Contains(key))
            return ((CacheEntry) _gradients[key]).GetValue();

        return null;
    }

    private static CacheKey CreateKey(BrushDescriptor brush)
    {
        if (FillType.Texture != brush.GetBrushType())
            throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312805669), brush.GetBrushType()));

        // Casting through object throws InvalidCastException if a texture-typed descriptor is not
        // a TextureBrushModel.
        return new ImageCacheKey((TextureBrushModel)(object)brush);
    }

    /// <summary>
    /// Hashes as its key, and equals either a key equal to its own or another entry whose key is
    /// equal.
    /// </summary>
    private sealed class CacheEntry
    {
        private CacheKey _hashKey;
        private PatternBase pattern;

        public CacheEntry(CacheKey key, PatternBase pattern)
        {
            _hashKey = key;
            this.pattern = pattern;
        }

        public PatternBase GetValue()
        {
            return pattern;
        }

        public CacheKey GetKey()
        {
            return _hashKey;
        }

        public override int GetHashCode()
        {
            return _hashKey.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var knownKey = obj as CacheKey;
            if (knownKey != null)
                return this.GetKey().Equals(knownKey);

            var knownEntry = obj as CacheEntry;
            if (knownEntry != null)
                return this.GetKey().Equals(knownEntry.GetKey());

            return false;
        }
    }
}
