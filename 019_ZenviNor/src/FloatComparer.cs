/// <summary>
/// Two doubles count as equal when identical or when they differ by strictly less than epsilon; for
/// example, 1.0 and 1.05 match with epsilon 0.1.
/// </summary>
internal sealed class FloatComparer
{
    public static bool AlmostEquals(double x, double y, double epsilon)
    {
        if (x == y)
        {
            return true;
        }
        else if ((x < y) && (x > y - epsilon))
        {
            return true;
        }
        else if ((x > y) && (x < y + epsilon))
        {
            return true;
        }

        return false;
    }
}
