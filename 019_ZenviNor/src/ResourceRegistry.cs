/*
 * Maps texture brushes to BrushConverterBase values by content rather than by reference. Each
 * Contains, Register or Lookup call builds a new HashedKey, which hashes the brush's sample
 * format, a checksum of its full pixel data, its minimum value, transform, owner and mip levels.
 * The Hashtable then matches keys by that hash plus a field-by-field comparison. Brushes of any
 * other kind get NotSupportedException from every one of those calls. Each stored value is a
 * RegistryEntry that pairs the key with its value.
 */
using System;
using System.Collections;

internal sealed class ResourceRegistry
{
    private readonly Hashtable entries = new Hashtable();

    public ResourceRegistry()
    {
    }

    private abstract class RegistryKey2
    {
        protected abstract bool MatchesKey(ResourceRegistry.RegistryKey2 key);

        /// <summary>
        /// Routes every equality check to MatchesKey. An obj that is not a RegistryKey2 arrives
        /// there as null.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.MatchesKey(obj as ResourceRegistry.RegistryKey2);
        }
    }

    private sealed class HashedKey : ResourceRegistry.RegistryKey2
    {
        private readonly TextureData texture;
        private readonly int hashCode;

        public HashedKey(TextureData context)
        {
            texture = context;

            int contentHash = context.GetSampleFormat().GetHashCode();

            int shadowerHash = 137;
            using (var hasher = new ChecksumHasher())
            {
                foreach (byte b in hasher.ComputeHash(context.GetPixelData()))
                {
                    // The * operator binds tighter than ^, so each step computes (13 * hash) ^
                    // part. In C#'s default unchecked context the multiplication wraps on
                    // overflow. The same fold, starting from 137, combines the six parts below.
                    shadowerHash = 13 * shadowerHash ^ b.GetHashCode();
                }
            }

            int materialHash = context.GetMinimumValue().GetHashCode();
            int positionHash = context.GetTransform().GetHashCode();
            int directionHash = context.GetOwner().GetHashCode();
            // A null mip-level collection hashes as -1, while an empty one hashes as 137, so the
            // two cases hash differently.
            int lightsHash = context.GetMipLevels() == null
                                 ? -1
                                 : ((Func<int>)(() =>
                                        {
                                            int result = 137;
                                            foreach (ArgbColor3 light in context.GetMipLevels())
                                            {
                                                result = 13 * result ^ light.GetHashCode();
                                            }

                                            return result;
                                        }))();

            hashCode = 137;
            hashCode = 13 * hashCode ^ contentHash;
            hashCode = 13 * hashCode ^ shadowerHash;
            hashCode = 13 * hashCode ^ materialHash;
            hashCode = 13 * hashCode ^ positionHash;
            hashCode = 13 * hashCode ^ directionHash;
            hashCode = 13 * hashCode ^ lightsHash;
        }

        public override int GetHashCode()
        {
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            // Defers to RegistryKey2.Equals, which calls MatchesKey.
            return base.Equals(obj);
        }

        protected override bool MatchesKey(ResourceRegistry.RegistryKey2 key)
        {
            ResourceRegistry.HashedKey other = key as ResourceRegistry.HashedKey;
            if (other == null)
            {
                return false;
            }

            // Equality checks the combined hash code first and then compares the texture content
            // that the hash is built from.
            if (!hashCode.Equals(other.hashCode))
            {
                return false;
            }

            // Pixel data and mip levels are compared with ArrayHelper.ArrayEquals. The other parts
            // use static object.Equals, which also treats two nulls as equal.
            return object.Equals(texture.GetSampleFormat(), other.texture.GetSampleFormat())
                   && ArrayHelper.ArrayEquals(texture.GetPixelData(), other.texture.GetPixelData())
                   && object.Equals(texture.GetMinimumValue(), other.texture.GetMinimumValue())
                   && object.Equals(texture.GetTransform(), other.texture.GetTransform())
                   && object.Equals(texture.GetOwner(), other.texture.GetOwner())
                   && ArrayHelper.ArrayEquals(texture.GetMipLevels(), other.texture.GetMipLevels());
        }
    }

    private sealed class RegistryEntry
    {
        private BrushConverterBase storedValue;

        public RegistryEntry(ResourceRegistry.RegistryKey2 key, BrushConverterBase value)
        {
            StoredKey = key;
            storedValue = value;
        }

        private ResourceRegistry.RegistryKey2 StoredKey { get; set; }

        public BrushConverterBase GetValue()
        {
            return storedValue;
        }

        public ResourceRegistry.RegistryKey2 GetKey()
        {
            return StoredKey;
        }

        public override int GetHashCode()
        {
            return StoredKey.GetHashCode();
        }

        /// <summary>
        /// Matches either a bare key or another entry by comparing keys. The Hashtable itself
        /// compares the stored RegistryKey2 keys, not the entries.
        /// </summary>
        public override bool Equals(object obj)
        {
            ResourceRegistry.RegistryKey2 contextKey = obj as ResourceRegistry.RegistryKey2;
            if (contextKey != null)
            {
                return GetKey().Equals(contextKey);
            }

            ResourceRegistry.RegistryEntry otherContextInfo = obj as ResourceRegistry.RegistryEntry;
            if (otherContextInfo != null)
            {
                return GetKey().Equals(otherContextInfo.GetKey());
            }

            return false;
        }
    }

    public static bool IsTexture2D(Brush3 tagType)
    {
        return BrushType3.Texture == tagType.GetKind();
    }

    /// <summary>
    /// Throws NotSupportedException for a non-texture brush, because CreateKey does.
    /// </summary>
    public bool Contains(Brush3 tagType)
    {
        return entries.Contains(CreateKey(tagType));
    }

    /// <summary>
    /// A second brush with equal content is rejected with ArgumentException, even if it is a
    /// different object.
    /// </summary>
    public void Register(Brush3 tagType, BrushConverterBase info)
    {
        if (BrushType3.Texture != tagType.GetKind())
        {
            throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-922779717), tagType.GetKind()));
        }

        ResourceRegistry.RegistryKey2 key = CreateKey(tagType);
        if (entries.Contains(key))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922779805));
        }

        entries.Add(key, new ResourceRegistry.RegistryEntry(key, info));
    }

    /// <summary>
    /// Returns the value registered for a brush with equal content, or null when none is
    /// registered.
    /// </summary>
    public BrushConverterBase Lookup(Brush3 tagType)
    {
        ResourceRegistry.RegistryKey2 key = CreateKey(tagType);
        if (entries.Contains(key))
        {
            return ((ResourceRegistry.RegistryEntry)entries[key]).GetValue();
        }

        return null;
    }

    private static ResourceRegistry.RegistryKey2 CreateKey(Brush3 tagType)
    {
        if (BrushType3.Texture == tagType.GetKind())
        {
            // A Texture-kind brush must be a TextureData here, or the cast throws
            // InvalidCastException.
            return new ResourceRegistry.HashedKey((TextureData)tagType);
        }

        throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-922779717), tagType.GetKind()));
    }
}
