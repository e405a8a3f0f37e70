/// <summary>
/// Divides, adding one when a exceeds b times the truncated quotient, so 7 and 2 give 4.
/// </summary>
internal static class IntMath2
{
    public static int CeilDivide(int a, int b)
    {
		var result = a / b;
        if (a > b * result)
        {
            ++result;
        }
        
        return result;
    }
}
