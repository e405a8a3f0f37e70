/// <summary>
/// Holds a token vocabulary, made of a token-to-id map and a list whose positions are the ids, plus
/// groups that map an integer key to lists of token ids. The constructor copies the source index's
/// collections, so later changes here leave the source's own collections unchanged. Merge folds
/// another index in, giving unseen tokens new ids after the existing ones and rekeying its groups
/// through a supplied map. Compact drops tokens no group uses and renumbers the rest densely,
/// rewriting both the map and every group.
/// </summary>
internal sealed class TokenIndex
{
    private SearchIndex4 source;

    private System.Collections.Generic.Dictionary<string, int> tokenIds;

    private System.Collections.Generic.List<string> tokens;

    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> groups;

    public TokenIndex(SearchIndex4 key)
    {
        this.SetSource(key);
        this.SetTokenIds(new System.Collections.Generic.Dictionary<string, int>(key.GetWordIds()));
        this.SetTokens(new System.Collections.Generic.List<string>(key.GetWordList()));
        this.SetGroups(new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>(key.GetWordDocuments().Count));
        foreach (System.Collections.Generic.KeyValuePair<int, int[]> keyValuePair in key.GetWordDocuments())
        {
            System.Collections.Generic.List<int> value = new System.Collections.Generic.List<int>(keyValuePair.Value);
            this.Groups().Add(keyValuePair.Key, value);
        }
    }

    public SearchIndex4 Source()
    {
        return this.source;
    }

    private void SetSource(SearchIndex4 value)
    {
        this.source = value;
    }

    public System.Collections.Generic.Dictionary<string, int> TokenIds()
    {
        return this.tokenIds;
    }

    private void SetTokenIds(System.Collections.Generic.Dictionary<string, int> value)
    {
        this.tokenIds = value;
    }

    public System.Collections.Generic.List<string> Tokens()
    {
        return this.tokens;
    }

    private void SetTokens(System.Collections.Generic.List<string> value)
    {
        this.tokens = value;
    }

    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> Groups()
    {
        return this.groups;
    }

    private void SetGroups(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> value)
    {
        this.groups = value;
    }

    public void Merge(System.Collections.Generic.Dictionary<int, int> behaviorTransition, TokenIndex patch)
    {
        // The next free id equals the current count, so new tokens are appended with ids matching
        // their list positions; this ["a","b"] merged with patch ["b","c"] gives translation [1,2]
        // and adds "c" as 2.
        int num = this.Tokens().Count;
        // Translates a patch token id, taken as its position in the patch list, to that token's id
        // in this index.
        int[] array = new int[patch.Tokens().Count];
        for (int i = 0; i < patch.Tokens().Count; i++)
        {
            string key = patch.Tokens()[i];
            if (this.TokenIds().ContainsKey(key))
            {
                int num2 = this.TokenIds()[key];
                array[i] = num2;
                continue;
            }
            int num3 = num;
            num++;
            array[i] = num3;
            this.Tokens().Add(key);
            this.TokenIds().Add(key, num3);
        }
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<int>> keyValuePair in patch.Groups())
        {
            int key2 = keyValuePair.Key;
            System.Collections.Generic.List<int> value = keyValuePair.Value;
            // Every patch group key must be present in the map, otherwise this lookup throws
            // KeyNotFoundException.
            int key3 = behaviorTransition[key2];
            if (this.Groups().ContainsKey(key3))
            {
                System.Collections.Generic.List<int> list = this.Groups()[key3];
                for (int j = 0; j < value.Count; j++)
                {
                    int num4 = value[j];
                    int num5 = array[num4];
                    // Merging into an existing group skips ids already present, using a linear
                    // Contains scan for each id.
                    if (!list.Contains(num5))
                    {
                        list.Add(num5);
                    }
                }
                continue;
            }
            // A new group copies the translated ids as they are, keeping any duplicates the patch
            // list had.
            System.Collections.Generic.List<int> list2 = new System.Collections.Generic.List<int>(value.Count);
            for (int k = 0; k < value.Count; k++)
            {
                int num6 = value[k];
                int item = array[num6];
                list2.Add(item);
            }
            this.Groups().Add(key3, list2);
        }
    }

    public void Compact()
    {
        // Group entries are used as indexes here, so every id in a group must be below the token
        // count.
        int[] usage = new int[this.Tokens().Count];
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<int>> keyValuePair in this.Groups())
        {
            for (int i = 0; i < keyValuePair.Value.Count; i++)
            {
                int tokenId = keyValuePair.Value[i];
                usage[tokenId]++;
            }
        }

        int[] remap = new int[this.Tokens().Count];
        int removed = 0;
        for (int j = 0; j < usage.Length; j++)
        {
            if (usage[j] == 0)
            {
                removed++;
            }
            // For a used id, remap gives its id after all unused lower ids are removed; usage
            // [2,0,1] gives remap [0,0,1], so id 2 becomes 1. The entry for an unused id is never
            // read.
            remap[j] = j - removed;
        }

        // Removing from the end keeps the indexes of tokens not yet checked valid.
        for (int k = usage.Length - 1; k >= 0; k--)
        {
            if (usage[k] == 0)
            {
                string key = this.Tokens()[k];
                this.Tokens().RemoveAt(k);
                this.TokenIds().Remove(key);
            }
        }

        foreach (string key in this.Tokens())
        {
            int oldId = this.TokenIds()[key];
            this.TokenIds()[key] = remap[oldId];
        }

        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<int>> keyValuePair in this.Groups())
        {
            for (int l = 0; l < keyValuePair.Value.Count; l++)
            {
                int oldId = keyValuePair.Value[l];
                keyValuePair.Value[l] = remap[oldId];
            }
        }
    }
}
