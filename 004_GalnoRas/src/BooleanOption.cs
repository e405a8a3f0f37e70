/*
 * Lets a bool pick one of two shared, immutable locators. Their IndexOf ignores the lines and page
 * path it is given and returns the count fixed at construction: 1 for true, 0 for false.
 */
using System.Collections.Generic;

internal sealed class BooleanOption : IIndexLocator
{
    private BooleanOption(int pageCount)
    {
        _pageCount = pageCount;
    }

    private static readonly IIndexLocator InstanceZero = new BooleanOption(0);

    private static readonly IIndexLocator InstanceOne = new BooleanOption(1);

    private readonly int _pageCount;

    public static IIndexLocator FromBool(bool instanceIsOne)
    {
        if (instanceIsOne)
        {
            return InstanceOne;
        }

        return InstanceZero;
    }

    int IIndexLocator.IndexOf(IList<BidiLine> lines, string pagePath)
    {
        return _pageCount;
    }
}
