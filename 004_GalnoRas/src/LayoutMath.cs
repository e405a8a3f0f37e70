/*
 * Derives sizes from _scale, which is 2 here: width and height are 5, the total is 20, the
 * capacity is 1600 and the area is 100. The comparison helpers test a value against these numbers,
 * with inclusive or exclusive bounds according to their names. TryAdvance always succeeds once
 * IsActivated is true. Otherwise it allows a fixed number of uses held in a static counter.
 */
using System.IO;

internal static class LayoutMath
{
    private static int _count;
    private static int _scale = 2;

    public static int GetWidth()
    {
        return 2 * _scale + 1;
    }

    public static int GetHeight()
    {
        return 2 * _scale + 1;
    }

    public static int GetTotal()
    {
        return 10 * _scale;
    }

    public static int GetCapacity()
    {
        return 80 * GetTotal();
    }

    public static int GetArea()
    {
        return 25 * _scale * _scale;
    }

    public static bool IsWithinWidth(int value)
    {
        return value <= GetWidth();
    }

    public static bool IsWithinTotal(int value)
    {
        return value <= GetTotal();
    }

    public static bool IsBelowTotal(int value)
    {
        return value < GetTotal();
    }

    public static bool IsBelowCapacity(int value)
    {
        return value < GetCapacity();
    }

    public static bool IsWithinHeight(int value)
    {
        return value <= GetHeight();
    }

    public static bool IsBelowHeight(int value)
    {
        return value < GetHeight();
    }

    public static bool TryAdvance()
    {
        if (IsActivated())
        {
            return true;
        }
        // When not activated, the first 100 calls succeed and every later call returns false.
        // Reset does not clear this counter.
        if (_count < GetArea())
        {
            _count++;
            return true;
        }
        return false;
    }

    public static void Reset()
    {
    }

    public static bool IsActivated()
    {
        // A ProductDescriptor instance is created on first use, before either check reads state.
        if (ProductDescriptor.GetInstance() == null)
        {
            ProductDescriptor.SetInstance(new ProductInfo());
        }
        // The single | evaluates both checks every time. Either one being true is enough.
        return new HostBridge().IsEnabled() | RuntimeBridge.LoadGlobal() == LicenseState.Licensed;
    }

    public static void Initialize()
    {
        Invoker invoker = ResourceLoader5.GetInvoker();
        Stream stream = ResourceLoader5.GetStream();
        // The invoker and the stream both come from ResourceLoader5, and the string is passed
        // through unchanged.
        invoker.Invoke(stream, "m[g&BR@'H]", null);
    }
}
