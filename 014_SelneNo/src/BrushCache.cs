/*
 * Maps texture brushes to BrushHandle values, keyed by brush content rather than by reference.
 * Each lookup builds a new TextureBrushKey from the brush, which hashes its bounds, image-data
 * digest, max dimension, transform, wrap mode and colors. The Hashtable uses that hash and then
 * settles matches through MatchesKey, which compares the same properties one by one. Only texture
 * brushes are handled: any other brush type makes Add, Contains and Get throw
 * NotSupportedException.
 */
using System;
using System.Collections;
using Aspose.Drawing;

internal sealed class BrushCache
{
    /// <summary>
    /// Keys compare by their precomputed hash and then by the brush content, so two different
    /// brushes with the same hash keep separate entries.
    /// </summary>
    private readonly Hashtable entries = new Hashtable();

    public BrushCache()
    {
    }

    public static bool IsTextureBrush(BrushBase brush)
    {
        return (DrBrushType.Texture == brush.GetBrushType()) ? true : false;
    }

    public bool Contains(BrushBase brush)
    {
        return entries.Contains(CreateKey(brush));
    }

    /// <summary>
    /// Non-texture brushes are rejected before a key is built. A brush whose content matches a
    /// stored key throws ArgumentException, so each distinct texture content holds a single handle.
    /// </summary>
    public void Add(BrushBase brush, BrushHandle shading)
    {
        if (DrBrushType.Texture != brush.GetBrushType())
        {
            throw new NotSupportedException(string.Format(StringTable.GetString(1522552143), brush.GetBrushType()));
        }

        var key = CreateKey(brush);
        if (entries.Contains(key))
        {
            throw new ArgumentException(StringTable.GetString(1522552087));
        }

        entries.Add(key, new CacheEntry(key, shading));
    }

    /// <summary>
    /// Returns null when no entry matches. The key is rebuilt on every call, so the image data is
    /// hashed again each time.
    /// </summary>
    public BrushHandle Get(BrushBase brush)
    {
        var key = CreateKey(brush);
        if (entries.Contains(key))
        {
            return ((CacheEntry)entries[key]).GetValue();
        }
        return null;
    }

    /// <summary>
    /// Texture is the only brush type mapped to a key class here, which is why Contains and Get
    /// throw for other types instead of returning false or null.
    /// </summary>
    private static CacheKey CreateKey(BrushBase brush)
    {
        if (DrBrushType.Texture == brush.GetBrushType())
        {
            return new TextureBrushKey((ImageTextureBrush)brush);
        }

        throw new NotSupportedException(string.Format(StringTable.GetString(1522552143), brush.GetBrushType()));
    }

    private abstract class CacheKey
    {
        protected CacheKey()
        {
        }

        /// <summary>
        /// A non-CacheKey argument becomes null, and MatchesKey in TextureBrushKey rejects it
        /// because null fails the type test.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return MatchesKey(obj as CacheKey);
        }

        protected abstract bool MatchesKey(CacheKey other);
    }

    private sealed class TextureBrushKey : CacheKey
    {
        private readonly ImageTextureBrush brush;
        private readonly int hashCode;

        public TextureBrushKey(ImageTextureBrush textureBrush) : base()
        {
            brush = textureBrush;

            // calculate hash code
            int transformHash = textureBrush.GetBounds().GetHashCode();
            int tile_hash = 137;
            var hash = new ByteHasher();
            try
            {
                // Each element of the ByteHasher digest is folded in as 13 * hash ^ element; since
                // * binds tighter than ^, the first step from 137 gives 1781 ^ element.
                foreach (var h in hash.ComputeHash(textureBrush.GetImageData()))
                {
                    tile_hash = 13 * tile_hash ^ h.GetHashCode();
                }
            }
            finally
            {
                ((IDisposable)hash).Dispose();
            }

            int translate = textureBrush.GetMaxDimension().GetHashCode();
            int wrapMode = textureBrush.GetTransform().GetHashCode();
            int weight = textureBrush.GetWrapMode().GetHashCode();
            int gradColor_hash;
            // Null colors get the fixed value -1, so a brush with no colors hashes apart from one
            // with an empty color array, which keeps 137.
            if (textureBrush.GetColors() != null)
            {
                gradColor_hash = 137;
                foreach (var c in textureBrush.GetColors())
                    gradColor_hash = 13 * gradColor_hash ^ c.GetHashCode();
            }
            else
                gradColor_hash = -1;

            // The six parts are chained in a fixed order with the same multiply-then-xor step, so
            // their order affects the final hash.
            hashCode = 137; // Init
            hashCode = 13 * hashCode ^ transformHash;
            hashCode = 13 * hashCode ^ tile_hash;
            hashCode = 13 * hashCode ^ translate;
            hashCode = 13 * hashCode ^ wrapMode;
            hashCode = 13 * hashCode ^ weight;
            hashCode = 13 * hashCode ^ gradColor_hash;
        }

        public override int GetHashCode()
        {
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        protected override bool MatchesKey(CacheKey other)
        {
            if (other is TextureBrushKey)
            {
                var tmp = (TextureBrushKey)other;

                // Equality checks the hash first and then compares the brush content that the
                // hash is built from.
                if (!hashCode.Equals(tmp.hashCode))
                    return false;

                // Keys that hash alike must still agree on every property that feeds the hash;
                // this list and the hash inputs need to stay in step.
                return object.Equals(brush.GetBounds(), tmp.brush.GetBounds())
                       && ArrayHelper2.ArrayEquals(brush.GetImageData(), tmp.brush.GetImageData())
                       && object.Equals(brush.GetMaxDimension(), tmp.brush.GetMaxDimension())
                       && object.Equals(brush.GetTransform(), tmp.brush.GetTransform())
                       && object.Equals(brush.GetWrapMode(), tmp.brush.GetWrapMode())
                       && ArrayHelper2.ArrayEquals(brush.GetColors(), tmp.brush.GetColors());
            }
            return false;
        }
    }

    /// <summary>
    /// Value stored in the Hashtable. It keeps its key beside the handle, and its Equals accepts
    /// either a key or another entry.
    /// </summary>
    private sealed class CacheEntry
    {
        private readonly CacheKey key;
        private readonly BrushHandle value;

        public CacheEntry(CacheKey key, BrushHandle d)
        {
            this.key = key;
            this.value = d;
        }

        public BrushHandle GetValue()
        {
            return value;
        }

        public CacheKey GetKey()
        {
            return key;
        }

        public override int GetHashCode()
        {
            return key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var otherKey = obj as CacheKey;
            if (otherKey != null)
            {
                return this.GetKey().Equals(otherKey);
            }

            var entry = obj as CacheEntry;
            return entry != null && this.GetKey().Equals(entry.GetKey());
        }
    }
}
