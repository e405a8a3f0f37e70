/// <summary>
/// Static getters that return the afaw and afax arrays of ColorCurves.
/// </summary>
internal sealed class VectorTables {
    public static double[] GetFirstVector() {
        return ColorCurves.afaw;
    }

    public static double[] GetSecondVector() {
        return ColorCurves.afax;
    }
}
