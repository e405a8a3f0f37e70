/*
 * Computes an edit distance over a flattened (m+1)×(n+1) table of doubles, where each cell
 * combines a deletion, an insertion and a diagonal step whose cost comes from substitutionCost;
 * ComputeSecondaryDistance instead truncates a separate BFp metric.
 */
namespace ArtificialIntelligence.Utils.Inference.Embedding
{
    internal static class StringDistance
    {
        private static readonly qFL substitutionCost = new UFp();

        private static readonly BFp secondaryMetric = new BFp();

        internal static int ComputeEditDistance(string first, string second)
        {
            // Null input or either length over 1000 gives 0; one empty string gives the other's
            // length, e.g. ("abc", "") gives 3; otherwise the weighted result is truncated to int.
            return (first != null && second != null) ? ((first.Length == 0 || second.Length == 0) ? ((first.Length != 0) ? first.Length : second.Length) : ((first.Length <= 1000 && second.Length <= 1000) ? ((int)ComputeWeightedEditDistance(first, second)) : 0)) : 0;
        }

        internal static int ComputeSecondaryDistance(string first, string second)
        {
            return (int)secondaryMetric.RFLiFc(first, second);
        }

        private static double ComputeWeightedEditDistance(string first, string second)
        {
            int length = first.Length;
            int length2 = second.Length;
            // Rows hold num2 cells, so cell (k, l) sits at k * num2 + l; "ab" against "xyz" needs
            // 3 × 4 = 12 cells.
            int num = length + 1;
            int num2 = length2 + 1;
            using (fUt<double> disposable = fUt<double>.n(num * num2))
            {
                double[] array = disposable.t();
                for (int i = 0; i <= length; i++)
                {
                    array[i * num2] = (double)i;
                }
                // Cell 0 is written by both border loops, as 0 each time.
                for (int j = 0; j <= length2; j++)
                {
                    array[j] = (double)j;
                }
                for (int k = 1; k <= length; k++)
                {
                    for (int l = 1; l <= length2; l++)
                    {
                        double num3 = substitutionCost.EFLiFd(first, k - 1, second, l - 1);
                        double item = array[(k - 1) * num2 + l] + 1.0;
                        double item2 = array[k * num2 + l - 1] + 1.0;
                        // The other two candidates add 1.0, but the diagonal adds the cost
                        // returned for characters k - 1 and l - 1.
                        double item3 = array[(k - 1) * num2 + l - 1] + num3;
                        array[k * num2 + l] = VFp.v(item, item2, item3);
                    }
                }
                // The last cell covers both full strings.
                return array[length * num2 + length2];
            }
        }
    }
}
