/*
 * Finds dictionary words within an edit distance of a given word by walking a trie stored in a
 * byte array. It computes one Levenshtein row per trie depth and prunes branches whose row minimum
 * exceeds the limit. SuggestWords rents prepared instances from the pool, walks the roots itself
 * or hands them to a SuggestionWalker on the executor, then gathers results ordered by distance.
 * Optional adjacent-swap costs and an adaptive mode that tightens the limit as closer matches
 * appear are supported. ResetState returns an instance to the pool, so it must not be used
 * afterwards.
 */
using System;

internal sealed partial class SpellSuggester : IDisposable
{
    private sealed partial class SuggestionWalker : ISizeSetter
    {
        private int rootCount;

        private SpellSuggester[] suggesters;

        private byte[] data;

        private int offset;

        private int nextIndex = -1;

        /// <summary>
        /// Holds what the parallel path shares: the root count, one prepared suggester per worker,
        /// and the trie bytes with the offset of the first root entry.
        /// </summary>
        public SuggestionWalker(int rootCount, SpellSuggester[] suggesters, byte[] data, int offset)
        {
            this.rootCount = rootCount;
            this.suggesters = suggesters;
            this.data = data;
            this.offset = offset;
        }
    }

    private ObjectPool<SpellSuggester> pool;

    private byte[] data;

    private string word;

    private byte maxDistance;

    private bool adaptive;

    private byte tolerance;

    private int bestDistance;

    private bool allowTransposition;

    /// <summary>
    /// Row d holds distances between the first d prefix letters and each prefix of the word, so
    /// both the word and the prefix are limited to 80 characters.
    /// </summary>
    private int[][] distances = new int[81][];

    private char[] prefix = new char[80];

    private StringListBuckets results = new StringListBuckets();

    public SpellSuggester(ObjectPool<SpellSuggester> pool)
    {
        this.pool = pool;
        for (int i = 0; i < distances.Length; i++)
        {
            distances[i] = new int[81];
        }

        // Row 0 and column 0 hold j, the cost of building or deleting j characters from nothing;
        // only rows 1 and up, from column 1, are recomputed during walks.
        int[] firstRow = distances[0];
        for (int j = 1; j < firstRow.Length; j++)
        {
            firstRow[j] = j;
            distances[j][0] = j;
        }
    }

    public void Dispose()
    {
        pool = null;
        distances = null;
        prefix = null;
        results = null;
    }

    public void ResetState()
    {
        data = null;
        word = null;
        results.Clear2();
        pool.Return(this);
    }

    public static string[] SuggestWords(int offset, byte[] data, string word, byte maxDistance, bool adaptive, byte tolerance, bool allowTransposition, ParallelExecutor executor, ObjectPool<SpellSuggester> pool)
    {
        int position = offset;
        // Root entries follow a two-byte little-endian count, and each entry takes six bytes: a
        // two-byte character and a four-byte child offset.
        int rootCount = data[position] | (data[position + 1] << 8);
        position += 2;
        if (executor == null || executor.GetWorkerCount() == 1)
        {
            SpellSuggester suggester = pool.Rent();
            suggester.Prepare(data, word, maxDistance, adaptive, tolerance, allowTransposition);
            for (int j = 0; j < rootCount; j++)
            {
                char letter = (char)(data[position] | (data[position + 1] << 8));
                position += 2;
                int childOffset = data[position] | (data[position + 1] << 8) | (data[position + 2] << 16) | (data[position + 3] << 24);
                if (suggester.AcceptsFirstLetter(letter))
                {
                    suggester.prefix[0] = letter;
                    suggester.Walk(childOffset, 1);
                }

                position += 4;
            }

            string[] result = suggester.results.ToArray();
            suggester.ResetState();
            return result;
        }

        SpellSuggester[] suggesters = new SpellSuggester[executor.GetWorkerCount()];
        for (int k = 0; k < suggesters.Length; k++)
        {
            SpellSuggester worker = pool.Rent();
            worker.Prepare(data, word, maxDistance, adaptive, tolerance, allowTransposition);
            suggesters[k] = worker;
        }

        SpellSuggester.SuggestionWalker walker = new SpellSuggester.SuggestionWalker(rootCount, suggesters, data, position);
        executor.Execute(walker);
        // In adaptive mode each worker may have tightened its own limit, so the smallest one
        // bounds the merge.
        int limit = maxDistance;
        if (adaptive)
        {
            for (int l = 0; l < suggesters.Length; l++)
            {
                int workerLimit = suggesters[l].maxDistance;
                if (limit > workerLimit)
                {
                    limit = workerLimit;
                }
            }
        }

        int total = 0;
        for (int m = 0; m < suggesters.Length; m++)
        {
            total += suggesters[m].results.CountUpTo(limit);
        }

        string[] merged = new string[total];
        int filled = 0;
        // Copying bucket by bucket puts every worker's distance-0 words before any distance-1
        // word, so the result comes out sorted by distance.
        for (int distance = 0; distance <= limit; distance++)
        {
            for (int w = 0; w < suggesters.Length; w++)
            {
                filled = suggesters[w].results.CopyBucket(merged, distance, filled);
            }
        }

        for (int r = 0; r < suggesters.Length; r++)
        {
            suggesters[r].ResetState();
        }

        return merged;
    }

    private void Walk(int nodeOffset, int depth)
    {
        int position = nodeOffset;
        int childCount = data[position] | (data[position + 1] << 8);
        position += 2;
        int nextDepth = depth + 1;
        char previous = prefix[depth - 1];
        for (int i = 0; i < childCount; i++)
        {
            char letter = (char)(data[position] | (data[position + 1] << 8));
            position += 2;
            // A zero letter marks the end of a word at this depth, and the last cell of the
            // current prefix's row gives its distance to the whole word.
            if (letter == 0)
            {
                int distance = distances[depth][word.Length];
                if (distance <= maxDistance)
                {
                    string candidate = new string(prefix, 0, depth);
                    // Example: with maxDistance 3 and tolerance 1, bestDistance starts at 2; a
                    // match at distance 1 lowers the limit to 2, sets bestDistance to 1 and calls
                    // TruncateTo(2).
                    if (adaptive && distance < bestDistance)
                    {
                        maxDistance = (byte)(distance + tolerance);
                        bestDistance = distance;
                        results.TruncateTo(maxDistance);
                    }

                    results.Add(candidate, distance);
                }
            }
            else
            {
                int[] row = distances[depth + 1];
                int[] previousRow = distances[depth];
                int rowMinimum = int.MaxValue;
                for (int j = 0; j < word.Length; j++)
                {
                    int column = j + 1;
                    int insertion = row[j] + 1;
                    int deletion = previousRow[column] + 1;
                    char target = word[j];
                    int substitution = previousRow[j] + ((letter == target) ? 0 : 1);
                    int smaller = (insertion < deletion) ? insertion : deletion;
                    int cost = (smaller < substitution) ? smaller : substitution;
                    // A swap of two adjacent letters costs 1, measured from the row two levels up.
                    if (allowTransposition && j > 0 && letter == word[j - 1] && target == previous)
                    {
                        int transposition = distances[depth - 1][j - 1] + 1;
                        if (cost > transposition)
                        {
                            cost = transposition;
                        }
                    }

                    row[column] = cost;
                    if (cost < rowMinimum)
                    {
                        rowMinimum = cost;
                    }
                }

                // When every cell of the new row exceeds the limit, the subtree below this letter
                // is skipped; its offset bytes are still stepped over below.
                if (rowMinimum <= maxDistance)
                {
                    prefix[depth] = letter;
                    int childOffset = data[position] | (data[position + 1] << 8) | (data[position + 2] << 16) | (data[position + 3] << 24);
                    Walk(childOffset, nextDepth);
                }
            }

            position += 4;
        }
    }

    private bool AcceptsFirstLetter(char letter)
    {
        // This is the same row step as in Walk for depth 1, without the swap case since no earlier
        // letter exists.
        int[] row = distances[1];
        int[] previousRow = distances[0];
        int rowMinimum = int.MaxValue;
        for (int i = 0; i < word.Length; i++)
        {
            int column = i + 1;
            int insertion = row[i] + 1;
            int deletion = previousRow[column] + 1;
            int substitution = previousRow[i] + ((letter == word[i]) ? 0 : 1);
            int smaller = (insertion < deletion) ? insertion : deletion;
            int cost = (smaller < substitution) ? smaller : substitution;
            row[column] = cost;
            if (cost < rowMinimum)
            {
                rowMinimum = cost;
            }
        }

        return rowMinimum <= maxDistance;
    }

    private void Prepare(byte[] data, string word, byte maxDistance, bool adaptive, byte tolerance, bool allowTransposition)
    {
        this.data = data;
        this.word = word;
        this.maxDistance = maxDistance;
        this.adaptive = adaptive;
        this.tolerance = tolerance;
        // The adaptive limit only tightens for a match closer than maxDistance minus tolerance.
        bestDistance = maxDistance - tolerance;
        this.allowTransposition = allowTransposition;
        results.Reserve(maxDistance);
    }
}
