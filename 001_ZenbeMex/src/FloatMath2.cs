/*
 * Single-precision front end to System.Math. Each method except Abs widens its float arguments to
 * double, calls the matching Math method and narrows the result back to float, so the result is
 * rounded twice. Every method carries an aggressive-inlining hint.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenbeMex.Drawing;
using ZenbeMex.Markup;

/**
* Single-precision wrappers for Math.
*/
internal static class FloatMath2
{
    #region Runtime library

    /// <summary>
    /// Uses the float overload of Math.Abs, so no widening or narrowing happens here.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static float Abs(float n)
    {
        return Math.Abs(n);
    }

    /// <summary>
    /// Arguments outside -1 to 1 give NaN.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static float Acos(float n)
    {
        return (float)Math.Acos(n);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static float Cos(float n)
    {
        return (float)Math.Cos(n);
    }


    /// <summary>
    /// IEEERemainder rounds the quotient to the nearest integer, so Remainder(5, 3) is -1 (5 -
    /// 2*3), whereas 5 % 3 gives 2.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static float Remainder(float n, float n1)
    {
        return (float)Math.IEEERemainder(n, n1);
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static float Pow(float n, float n1)
    {
        // Both operands are widened before the power is taken, so float inputs that are not exact
        // decimals carry their binary error into the result.
        return (float)Math.Pow(n, n1);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static float Sin(float n)
    {
        return (float)Math.Sin(n);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static float Sqrt(float n)
    {
        // A negative argument gives NaN rather than throwing.
        return (float)Math.Sqrt(n);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static float Tan(float n)
    {
        return (float)Math.Tan(n);
    }

    #endregion Runtime library
}
