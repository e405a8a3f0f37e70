/// <summary>
/// Provides null-coalescing helpers for nullable bool, int, long and double. Each type has one
/// overload that returns a supplied fallback when the value is null and one that returns false, 0,
/// 0L or 0.0. None takes a "this" parameter, so they are called as static methods, for example
/// NullableExtensions.ValueOrDefault(x, 5).
/// </summary>
internal static class NullableExtensions
{
    public static bool ValueOrDefault(bool? a, bool b)
    {
        return a ?? b;
    }

    public static bool ValueOrDefault(bool? a)
    {
        return a ?? false;
    }

    public static int ValueOrDefault(int? a, int b)
    {
        return a ?? b;
    }

    public static int ValueOrDefault(int? a)
    {
        return a ?? 0;
    }

    public static long ValueOrDefault(long? a, long b)
    {
        return a ?? b;
    }

    public static long ValueOrDefault(long? a)
    {
        return a ?? 0L;
    }

    public static double ValueOrDefault(double? a, double b)
    {
        return a ?? b;
    }

    public static double ValueOrDefault(double? a)
    {
        return a ?? 0;
    }
}
