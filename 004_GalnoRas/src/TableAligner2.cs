/*
 * Aligns two lists of tables by handing them to SequenceDiffer2, with CompareItems as the
 * alignment comparison and AreEqual as the equality test. RunAlignment stores the CompareOptions
 * in the options field before building the differ, and CompareItems reads that field on every
 * comparison, so no comparison may run before RunAlignment. AlignTables is the guarded entry
 * point: any exception is logged and replaced by an AlignmentException2.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using System.Text.RegularExpressions;
internal sealed class TableAligner2
{
    private CompareOptions options;
    /// <summary>
    /// Returns the CompareObjects result when it is nonzero. Otherwise two IMatrixHolder keys are
    /// compared with all whitespace removed, so 'A 1' is compared as 'A1', or two IRecordSet texts
    /// are compared after trimming. Mixed or other pairs give 0, and a new TextComparer is built on
    /// each call.
    /// </summary>
    private int CompareItems<T>(T element1, T element2)
    {
        TextComparer criteriaComparer = new TextComparer(this.options);
        int num = criteriaComparer.CompareObjects<T>(element1, element2);
        if (num != 0)
        {
            return num;
        }
        IMatrixHolder left = element1 as IMatrixHolder;
        if (left != null)
        {
            IMatrixHolder right = element2 as IMatrixHolder;
            if (right != null)
            {
                string content = left.Key();
                string content2 = right.Key();
                return criteriaComparer.CompareTexts(Regex.Replace(content, "\\s+", ""), Regex.Replace(content2, "\\s+", ""), this.options.WordSplitRegex, this.options.CompareRules, false, 10, false);
            }
        }
        else
        {
            IRecordSet rightRecord = element2 as IRecordSet;
            if (rightRecord != null)
            {
                IRecordSet leftRecord = element1 as IRecordSet;
                if (leftRecord != null)
                {
                    return criteriaComparer.CompareTexts(leftRecord.GetText().Trim(), rightRecord.GetText().Trim(), this.options.WordSplitRegex, this.options.CompareRules, false, 12, true);
                }
            }
        }
        return 0;
    }

    internal List<IMatrixHolder>[] AlignTables(IList<IMatrixHolder> items1, IList<IMatrixHolder> items2, CompareOptions options)
    {
        try
        {
            var result = RunAlignment(items1, items2, options);
            return result;
        }
        catch (Exception ex)
        {
            // The original exception is only logged; the thrown AlignmentException2 carries a
            // fixed message and not the cause.
            string msg = "Fatal error in Aligner" + ex.Message;
            LoggerHub.LogError(msg, ex);
            throw new AlignmentException2("Error occurred in align document's tables");
        }
    }

    internal static bool AreEqual<T>(T tx, T ty)
    {
        // Relies on the first item's Equals override, so equality follows that type's definition.
        return tx.Equals(ty);
    }

    internal List<IMatrixHolder>[] RunAlignment(IList<IMatrixHolder> component, IList<IMatrixHolder> component1, CompareOptions compareOptions)
    {
        this.options = compareOptions;

        SequenceDiffer2<IMatrixHolder> comparer = new SequenceDiffer2<IMatrixHolder>(new SequenceDiffer2<IMatrixHolder>.AlignDelegate(this.CompareItems<IMatrixHolder>), new SequenceDiffer2<IMatrixHolder>.EqualityDelegate(AreEqual<IMatrixHolder>));
        return comparer.CompareLists(component, component1);
    }
}
