/*
 * Supports caching images by content in a Hashtable whose keys let a bare key and an entry
 * wrapping it match each other. Each CacheEntry reports its key's hash. ImageKey computes a fixed
 * hash once from several source values, the data bytes and the palette. Equality runs through
 * KeyBase.Equals, which casts any argument to KeyBase and hands it to the abstract IsEqual.
 */
using System;
using System.Collections;

internal sealed partial class EqualityCache
{
    private readonly Hashtable entries = new Hashtable();

    public EqualityCache()
    {
    }

    private sealed partial class CacheEntry
    {
        private KeyBase key;
        private ImageLoadingBase image;

        public CacheEntry(KeyBase key, ImageLoadingBase image)
        {
            this.key = key;
            this.image = image;
        }

        public override int GetHashCode()
        {
            // Uses the key's own hash, so an entry and its bare key fall into the same Hashtable
            // bucket and either can find the other.
            return key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // A bare key argument is compared directly; apart from that, only another CacheEntry
            // can be equal.
            KeyBase otherKey = obj as KeyBase;
            if (otherKey != null)
            {
                return afel().Equals(otherKey);
            }

            CacheEntry other = obj as CacheEntry;
            return other != null && afel().Equals(other.afel());
        }
    }

    private sealed partial class ImageKey : KeyBase
    {
        private cbo source;
        private int hash;

        public ImageKey(cbo source)
        {
            this.source = source;

            int firstHash = source.aeur().GetHashCode();

            // Folds each byte of the ComputeHash result as hash = 13 * hash XOR byte, starting
            // from 137. A single byte 5 gives 1781 XOR 5 = 1776.
            int dataHash = 137;
            using (li hasher = new li())
            {
                foreach (byte value in hasher.ComputeHash(source.qge()))
                {
                    dataHash = 13 * dataHash ^ value.GetHashCode();
                }
            }

            int secondHash = source.aeup().GetHashCode();
            int thirdHash = source.tgj().GetHashCode();
            int fourthHash = source.afja().GetHashCode();

            int paletteHash;
            if (source.aeuq() != null)
            {
                paletteHash = 137;
                foreach (ArgbColor color in source.aeuq())
                {
                    paletteHash = 13 * paletteHash ^ color.GetHashCode();
                }
            }
            else
            {
                // A missing palette gets -1, so it hashes differently from an empty palette, which
                // leaves 137.
                paletteHash = -1;
            }

            // The hash is computed once here and GetHashCode only returns it, so the key keeps the
            // same bucket afterwards.
            hash = 137;
            hash = 13 * hash ^ firstHash;
            hash = 13 * hash ^ dataHash;
            hash = 13 * hash ^ secondHash;
            hash = 13 * hash ^ thirdHash;
            hash = 13 * hash ^ fourthHash;
            hash = 13 * hash ^ paletteHash;
        }

        public override int GetHashCode()
        {
            return hash;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
    }

    private abstract class KeyBase
    {
        protected KeyBase()
        {
        }

        protected abstract bool IsEqual(KeyBase other);

        public override bool Equals(object obj)
        {
            // An argument that is not a KeyBase reaches IsEqual as null, so every implementation
            // must handle null.
            return IsEqual(obj as KeyBase);
        }
    }
}
