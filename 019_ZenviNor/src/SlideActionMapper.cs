/*
 * Converts in both directions between text names and CursorMode values for EnumRegistry. Parsing
 * upper-cases the name with the invariant culture and picks a case by HashHelper4.ComputeHash of
 * that text. It then compares the text with a resource string, so a hash hit alone never selects a
 * value. Formatting switches directly on the value and returns a resource string. Each direction
 * covers eight values and throws ArgumentException with no message for anything else.
 */
using System;

/// <summary>
///     Maps jump action names to their enum values and back.
/// </summary>
internal sealed class SlideActionMapper : EnumRegistry
{
    /// <summary>
    ///     Converts a name to its corresponding enum value.
    /// </summary>
    protected override Enum __ndfe75d9d31ca262d172ccc8b(string name)
    {
        // A null name throws NullReferenceException here, before any lookup.
        string upperName;
        upperName = name.ToUpperInvariant();
        // The hash only narrows the choice. The equality check inside each case rejects other text
        // that happens to share the hash.
        switch(HashHelper4.ComputeHash(upperName))
        {
            case 899157374:
                if(upperName == ResourceStrings2.GetString(-922774154))
                {
                    return CursorMode.PageNum;
                }

                break;
            case 1034220482:
                if(upperName == ResourceStrings2.GetString(-922774134))
                {
                    return CursorMode.LastSlideViewed;
                }

                break;
            case 1071338143:
                if(upperName == ResourceStrings2.GetString(-922774172))
                {
                    return CursorMode.EndShow;
                }

                break;
            case 2319578611:
                if(upperName == ResourceStrings2.GetString(-922774069))
                {
                    return CursorMode.NextPage;
                }

                break;
            case 2580611123:
                if(upperName == ResourceStrings2.GetString(-922774052))
                {
                    return CursorMode.PreviousPage;
                }

                break;
            case 2839868026:
                if(upperName == ResourceStrings2.GetString(-922774087))
                {
                    return CursorMode.LastPage;
                }

                break;
            case 3306141730:
                if(upperName == ResourceStrings2.GetString(-922774103))
                {
                    return CursorMode.FirstPage;
                }

                break;
            case 4255745138:
                if(upperName == ResourceStrings2.GetString(-922774024))
                {
                    return CursorMode.NoJump;
                }

                break;
        }

        // Reached when no hash case matches or when the text comparison inside the matching case
        // fails.
        throw new ArgumentException();
    }

    /// <summary>
    ///     Converts an enum value to its corresponding name.
    /// </summary>
    protected override string FormatName(Enum value)
    {
        // The names returned here come from resource ids that differ from the ones used for
        // parsing.
        switch((CursorMode) value)
        {
            case CursorMode.NoJump:
                return ResourceStrings2.GetString(-922774152);
            case CursorMode.NextPage:
                return ResourceStrings2.GetString(-922785528);
            case CursorMode.PreviousPage:
                return ResourceStrings2.GetString(-922774197);
            case CursorMode.FirstPage:
                return ResourceStrings2.GetString(-922785046);
            case CursorMode.LastPage:
                return ResourceStrings2.GetString(-922785030);
            case CursorMode.LastSlideViewed:
                return ResourceStrings2.GetString(-922774184);
            case CursorMode.EndShow:
                return ResourceStrings2.GetString(-922774222);
            case CursorMode.PageNum:
                return ResourceStrings2.GetString(-922774268);
        }

        // Values outside the eight handled cases end here.
        throw new ArgumentException();
    }
}
