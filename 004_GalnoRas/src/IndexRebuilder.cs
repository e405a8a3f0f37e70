/*
 * Builds an array that maps trie word indexes to ids. Each element key is looked up in the trie:
 * known words write their id at their existing index, new words are appended after the existing
 * count, and the result is cut to the final word count.
 */
using System.Collections.Generic;

internal sealed class IndexRebuilder
{
    private CompactTrie _trie;
    private Dictionary<string, long> _elementMapping;
    private int[] _positions;

    public IndexRebuilder(CompactTrie trie, Dictionary<string, long> elementMapping, int[] positions)
    {
        _trie = trie;
        _elementMapping = elementMapping;
        _positions = positions;
    }

    public int[] RebuildIndex()
    {
        var wordCount = _trie.GetWordCount();

        // Sized for the worst case, in which every mapping entry is a new word.
        var idList = new int[_trie.GetWordCount() + _elementMapping.Count];

        //Make the list initial fill with empty IDs
        for (var i = 0; i < idList.Length; i++)
        {
            idList[i] = -1;
        }

        foreach (var pair in _elementMapping)
        {
            var element = pair.Key;
            // Only the low 32 bits are used as a position into _positions; for example,
            // 0x0000000500000003 gives position 3. int.MaxValue marks an entry to skip.
            var position = (int)(pair.Value & 0xFFFFFFFF);

            if (position == int.MaxValue)
                continue;

            var index = _trie.GetOrAdd(element, wordCount);
            // A return equal to the current word count is treated as a newly added word, which
            // takes the next free slot.
            if (index == wordCount)
            {
                var id = _positions[position];
                idList[wordCount] = id;
                ++wordCount;
            }
            else
            {
                var id = _positions[position];
                idList[index] = id;
            }
        }

        //Truncate the list to the resulting unique ID list
        var resultList = new int[wordCount];
        // Slots of existing words that no entry touched stay -1.
        for (var i = 0; i < resultList.Length; i++)
        {
            resultList[i] = idList[i];
        }

        return resultList;
    }

    public void Release()
    {
        _trie = null;
        _elementMapping = null;
        _positions = null;
    }
}
