/*
 * Turns a segment's label into an index in the render state. ReadEntity copies into the label the
 * header value returned for a single newline byte. ProcessEntity then parses that label, but only
 * while the state's index is still -1. It stores the result only if it lies between 0 and the
 * state's length.
 */
using System;
using System.Globalization;

internal sealed class PercentageParser : CodecBase4
{
    private readonly string choosePrefix = ResourceStrings2.GetString(-923393511);

    public PercentageParser()
    {
    }

    internal override StyledElement CreateEntity()
    {
        return new LabeledSegment();
    }

    internal override bool ReadEntity(IRenderState2 style, StyledElement preamble)
    {
        LabeledSegment styleObject;
        if (style == null)
        {
            return false;
        }
        if ((styleObject = preamble as LabeledSegment) != null)
        {
            if (style.GetHeader() == null)
            {
                return false;
            }
            try
            {
                // Any exception while reading the header value is reported as a failed read rather
                // than rethrown.
                styleObject.SetLabel(style.GetHeader().getValue(new byte[]{Convert.ToByte('\n')}));
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        return false;
    }
    
    internal override bool ProcessEntity(IRenderState2 style, StyledElement preamble)
    {
        LabeledSegment styleObject;
        if (style == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }
        if ((styleObject = preamble as LabeledSegment) != null)
        {
            // An index that is already set is kept and counted as success.
            if (!style.GetIndex().Equals(-1))
            {
                return true;
            }
            var id = 0;
            if (TryParseIndex(styleObject, out id))
            {
                // The upper bound is inclusive, so an index equal to GetLength() is accepted.
                if (id >= 0 && id <= style.GetLength())
                {
                    style.SetIndex(id);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts only a label that starts with choosePrefix, ignoring case. It parses the five
    /// characters at offset 7 and scales them by 100. A label too short for that substring throws
    /// inside the try and yields false, with id left at -1.
    /// </summary>
    internal bool TryParseIndex(LabeledSegment styleObject, out int id)
    {
        bool result = false;
        id = -1;
        if (styleObject == null || string.IsNullOrEmpty(styleObject.Label()))
        {
            return result;
        }
        try
        {
            if (!styleObject.Label().StartsWith(choosePrefix, StringComparison.InvariantCultureIgnoreCase))
            {
                return result;
            }
            double number;
            // A new NumberFormatInfo uses invariant symbols, so '.' is the decimal separator
            // whatever the current culture.
            if (!double.TryParse(styleObject.Label()
                .Substring(7, 5), NumberStyles.Float, new NumberFormatInfo(), out number))
            {
                return result;
            }
            // The cast truncates toward zero, so 0.125 becomes 12.5 and is stored as 12.
            id = (int)(number * 100);
        }
        catch (Exception ex)
        {
            return result;
        }
        return true;
    }
}
