using System.Collections.Generic;
using SelneNo.ImageFilters.ComplexUtils;

/// <summary>
/// Wraps lists of complex numbers into buffers.
/// </summary>
internal static class ComplexListConverter
{
    /// <summary>
    /// Wraps the values into a complex series.
    /// </summary>
    public static ComplexSource ToComplexSeries(IList<Complex> values)
    {
        // Arrays get an array-based wrapper. Any other list type goes through the general list
        // wrapper.
        if (values is Complex[] array)
        {
            return new ComplexBufferFiller(array);
        }
        return new ComplexList(values);
    }

    /// <summary>
    /// Wraps the values into a complex buffer.
    /// </summary>
    public static IHandleWriter ToComplexBuffer(IList<Complex> values)
    {
        // Same split as ToComplexSeries: arrays take one wrapper, other lists the other.
        if (values is Complex[] array)
        {
            return new ComplexSampleBuffer(array);
        }
        return new ComplexBuffer(values);
    }
}
