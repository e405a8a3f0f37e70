/// <summary>
/// Chooses a vector or matrix wrapper for a list of complex values: a plain Complex array gets the
/// array-backed type, and any other IList gets the general list-backed one.
/// </summary>
internal static class ComplexListFactory
{
    public static ComplexVector CreateVector(System.Collections.Generic.IList<SelneNo.ImageFilters.ComplexUtils.Complex> values)
    {
        if (values is SelneNo.ImageFilters.ComplexUtils.Complex[])
            return new ComplexArrayVector((SelneNo.ImageFilters.ComplexUtils.Complex[])values);

        return new ComplexSignalBuffer(values);
    }

    public static ComplexMatrix CreateMatrix(System.Collections.Generic.IList<SelneNo.ImageFilters.ComplexUtils.Complex> values)
    {
        if (values is SelneNo.ImageFilters.ComplexUtils.Complex[])
            return new ComplexBuffer3((SelneNo.ImageFilters.ComplexUtils.Complex[])values);

        return new ComplexBuffer(values);
    }
}
