using System;
using System.Collections.Generic;
using ZenbeMex.Saving;

/// <summary>
/// Enumerates the page numbers of a set of page ranges: all of them, only the odd ones or only the even ones.
/// </summary>
internal sealed class PageNumberEnumerator : IntEnumeratorBase, IEnumerator<int>
{
    /// <summary>
    /// Creates a new instance.
    /// <para>The pages are enumerated during <c>MoveNext</c> calls.</para>
    /// </summary>
    /// <param name="pageSet">Which pages to enumerate.</param>
    /// <param name="docPages"> The page ranges.</param>
    /// <param name="startOffset"> The number to add to the ranges to get page numbers.</param>
    internal PageNumberEnumerator(SourceDocument2 pageSet, PageRange[] docPages, int startOffset)
    {
        // Ranges are shifted once, here, so Current and the odd or even filter both work on the
        // shifted page numbers, not on the raw ranges.
        mPageSet = pageSet;
        mDocPages = new PageRange[docPages.Length];
        for (int i = 0; i < docPages.Length; i++)
        {
            mDocPages[i] = docPages[i].Offset(startOffset);
        }
    }

    /// <summary>
    /// Moves to the next page that belongs to the enumerated set.
    /// </summary>
    /// <returns><c>true</c> if the enumerator has a next page. <c>false</c> if the enumerator is at the ending position.</returns>
    public override bool MoveNext()
    {
        // The pageSet check runs after the first advance, so an unknown value throws on the first
        // MoveNext even when there are no ranges.
        bool result = MoveNextPageRange();
        switch (mPageSet)
        {
            case SourceDocument2.All:
                break;
            case SourceDocument2.Odd:
                while (result && IsCurrentOdd() == false)
                    result = MoveNextPageRange();
                break;
            case SourceDocument2.Even:
                while (result && IsCurrentOdd() == true)
                    result = MoveNextPageRange();
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1247366892));
        }
        return result;
    }

    /// <summary>
    /// Sets the enumerator to its initial position which is before the first element in the collection.
    /// </summary>
    public override void Reset()
    {
        // Index -1 makes the next MoveNextPageRange take its first-call branch and start again at
        // the first range.
        mCurrentDocPageIndex = -1;
        mCurrentPageNumberInRange = -1;
    }

    /// <summary>
    /// The page number of the current element in the collection.
    /// </summary>
    public override int Current
    {
        // Valid only after MoveNext has returned true. Before that the index is -1 and the array
        // access throws IndexOutOfRangeException.
        get { return mDocPages[mCurrentDocPageIndex].GetStart() + mCurrentPageNumberInRange; }
    }

    /// <summary>
    /// Advances the enumerator to the next page, moving to the next page range when the current one is exhausted.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if there was another page. <c>false</c> if there are no more pages.
    /// </returns>				
    private bool MoveNextPageRange()
    {
        if (mCurrentDocPageIndex < 0)  // It's the first call of MoveNextPageRange
        {
            if (mDocPages.Length == 0)
                return false; // There are no ranges.
            mCurrentDocPageIndex = 0;
            mCurrentPageNumberInRange = 0;
            return true;
        }
        // The end is inclusive. A range with start 3 and end 5 yields 3, 4 and 5. A range whose
        // end is below its start still yields its start once.
        if (mDocPages[mCurrentDocPageIndex].GetStart() + mCurrentPageNumberInRange < mDocPages[mCurrentDocPageIndex].GetEnd())
        {
            mCurrentPageNumberInRange++;  // advance current page in current range
            return true;
        }
        // After the last range this keeps returning false on every later call, because the indexes
        // are left on the last page.
        if (mCurrentDocPageIndex < mDocPages.Length - 1)
        {
            mCurrentDocPageIndex++;         // advance page range
            mCurrentPageNumberInRange = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the parity of the current page number.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> page number is odd. <c>false</c> page number is even.
    /// </returns>						
    private bool IsCurrentOdd()
    {
        // A plain comparison with zero also handles negative numbers, since -3 % 2 is -1.
        return Current % 2 != 0;
    }

    /// <summary>
    /// Stores the page ranges.
    /// </summary>
    private readonly PageRange[] mDocPages;

    /// <summary>
    /// Stores which pages are enumerated.
    /// </summary>
    private readonly SourceDocument2 mPageSet;

    /// <summary>
    /// Stores the current doc page index.
    /// </summary>
    private int mCurrentDocPageIndex = -1;

    /// <summary>
    /// Stores the current page number in range.
    /// </summary>
    private int mCurrentPageNumberInRange = -1;
}
