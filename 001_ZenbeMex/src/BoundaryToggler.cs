/*
 * Switches a StrategySelector between its primary and secondary targets as JsonWriterSemaphore and
 * JsonWriterRightBracket writers arrive. A semaphore arriving while closed calls its Coll and
 * switches to secondary. A right bracket arriving while open calls its Coll and switches back to
 * primary. A repeat of the same kind only keeps the flag, and any other writer type throws
 * InvalidOperationException.
 */
using System;

internal sealed class BoundaryToggler
{
    /// <summary>
    /// True from a semaphore until the next right bracket; it starts false, so a first right
    /// bracket does nothing.
    /// </summary>
    private bool mIsNeedRightBracket;

    public BoundaryToggler()
    {
    }

    public void ToggleBoundary(OperationBase2 sourceWriter, StrategySelector destinationWriter)
    {
        JsonWriterSemaphore rightBracket = sourceWriter as JsonWriterSemaphore;
        JsonWriterRightBracket bracket;

        if (rightBracket != null)
        {
            if (!mIsNeedRightBracket)
            {
                rightBracket.Coll();

                destinationWriter.UseSecondary();
            }

            mIsNeedRightBracket = true;

            return;
        }

        bracket = sourceWriter as JsonWriterRightBracket;
        if (bracket != null)
        {
            if (mIsNeedRightBracket)
            {
                bracket.Coll();

                destinationWriter.UsePrimary();
            }

            mIsNeedRightBracket = false;

            return;
        }

        throw new InvalidOperationException("Not expected type was processed: " + sourceWriter.GetType().Name + ". JsonWriterSemaphore or JsonWriterRightBracket" +
                                            " must be processed.");
    }
}
