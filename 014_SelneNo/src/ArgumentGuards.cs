/*
 * Guards method arguments against null. Each ThrowIfNull overload compares its value with null
 * and, if it is null, throws ArgumentNullException carrying the given name; otherwise it returns
 * with no effect. The typed overloads let a string, array, stream, option object or image bind to
 * its own signature. A bare null literal matches several overloads at once, so a call written that
 * way does not compile.
 */
using System;
using SelneNo;

internal static class ArgumentGuards
{
    public static void ThrowIfNull(object objValue, string objName)
    {
        if (objValue == null)
        {
            throw new ArgumentNullException(objName);
        }
    }

    public static void ThrowIfNull(Array arrValue, string arrName)
    {
        if (arrValue == null)
        {
            throw new ArgumentNullException(arrName);
        }
    }

    public static void ThrowIfNull(System.IO.Stream strValue, string strName)
    {
        if (strValue == null)
        {
            throw new ArgumentNullException(strName);
        }
    }

    /// <summary>
    /// Only null throws; an empty string passes this check.
    /// </summary>
    public static void ThrowIfNull(string? stValue, string stName)
    {
        if (stValue == null)
        {
            throw new ArgumentNullException(stName);
        }
    }

    public static void ThrowIfNull(LoadOptions ldOperand, string ldName)
    {
        if (ldOperand == null)
        {
            throw new ArgumentNullException(ldName);
        }
    }

    public static void ThrowIfNull(ImageOptionsBase iocOperand, string iocName)
    {
        if (iocOperand == null)
        {
            throw new ArgumentNullException(iocName);
        }
    }

    public static void ThrowIfNull(Image imgValue, string imgName)
    {
        if (imgValue == null)
        {
            throw new ArgumentNullException(imgName);
        }
    }
}
