/// <summary>
/// Reports an error only when the stroke style has a non-empty compound array.
/// </summary>
internal sealed class ErrorChecker
{
    public bool TryCreateError(StrokeStyle strokeStyle, out ConversionException result)
    {
        // A null or empty compound array means no conflict, so the method returns true with a null
        // result.
        if (strokeStyle.GetCompoundArray() == null)
        {
            result = null;
            return true;
        }

        if (strokeStyle.GetCompoundArray().Length == 0)
        {
            result = null;
            return true;
        }

        result = new ConversionException("Conflicting restart intervals.");
        return false;
    }
}
