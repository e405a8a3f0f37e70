/*
 * Handles the Mc operation by reading up to two numeric terms into the plot size of the line
 * properties. Nothing changes when the scale settings report a defaulting error. With no terms, a
 * default BoundedSettings is set. A non-numeric first or second term, or more than two terms, is
 * reported through ApplyTitle and leaves the plot size unchanged.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Sets the plot size for subsequent plots.
/// </summary>
internal sealed class PltPlotObjectParser : KindBase
{
    #region Kind

    /// <inheritdoc/>
    internal override OperationCode GetKind()
    {
        return OperationCode.Mc;
    }
    #endregion
    #region Public Methods

    /// <inheritdoc/>
    internal override void ParseObject(ref PltPlotProperties parameters, out PltPlotObject plotObject)
    {
        if (parameters == null)
        {
            throw new ArgumentNullException("parameters");
        }
        // plotObject is null on every return path; this operation only updates parameters.
        plotObject = null;

        if (parameters.GetScaleSettings().GetDefaultingErrorState())
        {
            return;
        }
        // With no terms, the plot size is reset to BoundedSettings' default.
        if (GetObjectCount() == 0)
        {
            parameters.GetLineProperties().SetPlotSizeState(new BoundedSettings());
            return;
        }

        // index counts every term, so after the loop it holds the total term count, while only
        // terms 1 and 2 are read.
        int index = 0;
        int width = 0;
        int length = 0;

        foreach (CacheDescriptorBase item in GetObjects())
        {
            index++;
            if (index == 1)
            {
                NumericValue intParameter = item as NumericValue;
                if(intParameter == null)
                {
                    ApplyTitle(string.Format("Invalid semi-colon term {0}: {1}", index, item));
                    return;
                }
                width = (int)intParameter.GetValue();
            }

            if(index == 2)
            {
                NumericValue intParameter = item as NumericValue;
                if (intParameter == null)
                {
                    ApplyTitle(string.Format("Invalid semi-colon term {0}: {1}", index, item));
                    return;
                }
                length = (int)intParameter.GetValue();
            }
        }

        // One term: width, plus 252 when the width is 0 and 168 otherwise. Example: a single term
        // 0 gives (0, 252), and terms 10 and 40 give (10, 40).
        if (index == 1 || index == 2)
        {
            parameters.GetLineProperties().SetPlotSizeState(index == 1 ? new BoundedSettings(width, width == 0 ? 252 : 168) : new BoundedSettings(width, length));
            return;
        }

        // Reached with three or more terms, since invalid first or second terms return earlier.
        ApplyTitle(string.Format("Invalid number of defaults {0}", index));
    }

    #endregion
}
