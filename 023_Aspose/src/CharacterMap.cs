/*
 * Maps between character entries and characters. Entries hold names taken from a store indexed by
 * position, and characters are resolved through a cache that is created on first use. A reverse
 * index, also built on first use, maps names back to positions in slots 0 to 255. Both lazily
 * built fields use double-checked locking, each on its own lock object. Lookup and Assign are not
 * supported and throw.
 */
using System;

internal sealed class CharacterMap : CharMapBase, ICharMap
{
    private NameLookupTable reverseIndex;

    private Cache2 owner;

    private TagNameTable store;

    private Cache cache;

    private object cacheLock = new object();

    private object reverseIndexLock = new object();

    internal CharacterMap(Cache2 owner)
    {
        this.store = new TagNameTable();
        this.owner = owner;
    }

    internal TagNameTable GetStore()
    {
        return this.store;
    }

    /// <summary>
    /// The null check is repeated inside the lock so that two threads racing here build only one
    /// cache.
    /// </summary>
    internal Cache GetCache()
    {
        if (this.cache == null)
        {
            lock (this.cacheLock)
            {
                if (this.cache == null)
                {
                    this.cache = CacheFactory.d();
                }
            }
        }

        return this.cache;
    }

    /// <summary>
    /// Replaces the cache without taking cacheLock.
    /// </summary>
    internal void SetCache(Cache cache)
    {
        this.cache = cache;
    }

    public CharCode GetEntryAt(int index)
    {
        return new CharEntry(this.GetStore()[index]);
    }

    public CharCode Lookup(Key key, char character)
    {
        throw new NotSupportedException();
    }

    public void Assign(ushort code, char character)
    {
        throw new NotSupportedException();
    }

    public char ToCharacter(CharCode code)
    {
        CharEntry entry = code as CharEntry;
        if (entry != null)
        {
            return GetCache().heiFd(entry.d());
        }

        // A code that is not a CharEntry, including null, maps to the null character.
        return '\0';
    }

    /// <summary>
    /// Tries each name the cache lists for the code in turn and returns the first one the reverse
    /// index holds at a nonzero position. A name stored at position 0 never matches, and if nothing
    /// qualifies CharEntry.v is returned.
    /// </summary>
    public CharCode FindEntryForCode(int code)
    {
        for (int count = GetCache().heiFd((char)code), i = 0; i < count; i++)
        {
            string name = GetCache().heiFd((char)code, i);
            if (GetReverseIndex().jpf(name) && GetReverseIndex()[name] != 0)
            {
                return new CharEntry(name);
            }
        }

        return CharEntry.v;
    }

    public NameLookupTable GetReverseIndex()
    {
        if (reverseIndex == null)
        {
            lock (this.reverseIndexLock)
            {
                if (reverseIndex == null)
                {
                    NameLookupTable index = new NameLookupTable();
                    for (int i = 0; i < 256; i++)
                    {
                        // Null slots are skipped, and a name is added only while index.jpf is
                        // false for it.
                        if (this.GetStore()[i] != null && !index.jpf(this.GetStore()[i]))
                        {
                            index.v(this.GetStore()[i], i);
                        }
                    }

                    reverseIndex = index;
                }
            }
        }

        return reverseIndex;
    }
}
