/// <summary>
/// Converts between stored values and enum members in both directions: strings for platform,
/// data-type and accessor kinds, and integers for access levels, token kinds, error codes and
/// element kinds. It also builds a BaseItem subclass from a token number. Every method falls back
/// to a fixed default instead of throwing when the input is not recognised.
/// </summary>
internal sealed class CodeMapper {
    /// <summary>
    /// Matching is exact and case-sensitive, so "up" or null gives Horizontal, as does any other
    /// unlisted text.
    /// </summary>
    internal static PlatformKind ParseCca(string lb) {
        switch (lb) {
            case "Horizontal":
                return PlatformKind.Horizontal;
            case "Up":
                return PlatformKind.Up;
            case "Down":
                return PlatformKind.Down;
            case "Vertical":
                return PlatformKind.Vertical;
            default:
                return PlatformKind.Horizontal;
        }
    }

    /// <summary>
    /// The mirror of ParseCca: each listed kind writes the same text ParseCca reads back, and an
    /// unlisted kind is written as "Horizontal".
    /// </summary>
    internal static string FormatCca(PlatformKind align) {
        switch (align) {
            case PlatformKind.Horizontal:
                return "Horizontal";
            case PlatformKind.Up:
                return "Up";
            case PlatformKind.Down:
                return "Down";
            case PlatformKind.Vertical:
                return "Vertical";
            default:
                return "Horizontal";
        }
    }

    /// <summary>
    /// Codes 1 to 3 map to Read, Write and ReadWrite, and anything else falls back to Read. For
    /// example, ImvToInt(ToImv(7)) gives 1.
    /// </summary>
    internal static AccessLevel3 ToImv(int level) {
        switch (level) {
            case 1:
                return AccessLevel3.Read;
            case 2:
                return AccessLevel3.Write;
            case 3:
                return AccessLevel3.ReadWrite;
            default:
                return AccessLevel3.Read;
        }
    }

    internal static int ImvToInt(AccessLevel3 level) {
        switch (level) {
            case AccessLevel3.Read:
                return 1;
            case AccessLevel3.Write:
                return 2;
            case AccessLevel3.ReadWrite:
                return 3;
            default:
                return 1;
        }
    }

    /// <summary>
    /// The number is first narrowed by ToMessageType, so out-of-range numbers arrive here as
    /// Unknown. Node and Class are tested before the numeric ranges. After that, 100 to 103 give
    /// OperationOverride, 1 to 8 give PropertyRecord, and everything else gives GenericItem. Every
    /// branch passes the same drawings collection to the new item.
    /// </summary>
    internal static BaseItem CreateHandler(int type, DrawingCollection drawings) {
        BaseItem result = null;
        TokenKind3 kind = ToMessageType(type);
        switch(kind) {
            case TokenKind3.Node:
                result = new NodeState(drawings);
                break;
            case TokenKind3.Class:
                result = new ClassDefinition(drawings);
                break;
            default:
                int value = (int)kind;
                if (value >= 100 && value <= 103)
                    result = new OperationOverride(drawings);
                else if (value >= 1 && value <= 8)
                    result = new PropertyRecord(drawings);
                else
                    result = new GenericItem(drawings);
                break;
        }
        return result;
    }

    internal static TokenKind3 ToMessageType(int tid) {
        // Only 1 to 8 and 100 to 103 are cast through, so 9 or 99 become Unknown.
        if ((tid >= 1 && tid <= 8) || (tid >= 100 && tid <= 103))
            return (TokenKind3)tid;
        return TokenKind3.Unknown;
    }

    /// <summary>
    /// Values outside the two accepted ranges, Unknown included, are written as 255.
    /// </summary>
    internal static int MessageTypeToInt(TokenKind3 kind) {
        int value = (int)kind;
        if ((value >= 1 && value <= 8) || (value >= 100 && value <= 103))
            return value;
        return 255;
    }

    internal static ErrorValue2 ToErrorCode(int code) {
        if (IsKnownErrorCode(code))
            return (ErrorValue2)code;
        return ErrorValue2.None;
    }

    internal static int ErrorCodeToInt(ErrorValue2 error) {
        int value = (int)error;
        if (IsKnownErrorCode(value))
            return value;
        return 0;
    }

    private static bool IsKnownErrorCode(int code) {
        // The known codes are -22, -20, -11 through 12 and 101 through 113. For example, -15 and
        // 100 are unknown, so ToErrorCode gives None and ErrorCodeToInt gives 0.
        return code == -22 || code == -20 || (code >= -11 && code <= 12) || (code >= 101 && code <= 113);
    }

    /// <summary>
    /// Values 0 to 5 are cast directly, and any other value becomes Normal.
    /// </summary>
    internal static ElementKind5 ToGtm(int value) {
        if (value >= 0 && value <= 5)
            return (ElementKind5)value;
        return ElementKind5.Normal;
    }

    internal static int GtmToInt(ElementKind5 kind) {
        int value = (int)kind;
        // Only values 1 to 5 pass through, so a kind whose value is 0 is written as 2 and reads
        // back through ToGtm as kind 2.
        if (value >= 1 && value <= 5)
            return value;
        return 2;
    }

    /// <summary>
    /// Both "Down" and any unmatched text give Default, which matches FormatFgq writing "Down" for
    /// Default.
    /// </summary>
    internal static DataType2 ParseFgq(string lb) {
        if (lb == StringPool.Lookup(-187812513))
            return DataType2.None;
        if (lb == "Down")
            return DataType2.Default;
        if (lb == StringPool.Lookup(-187750068))
            return DataType2.Custom;
        return DataType2.Default;
    }

    internal static string FormatFgq(DataType2 type) {
        switch (type) {
            case DataType2.None:
                return StringPool.Lookup(-187812513);
            case DataType2.Default:
                return "Down";
            case DataType2.Custom:
                return StringPool.Lookup(-187750068);
            default:
                return "Down";
        }
    }

    internal static AccessorKind ParseAmh(string lb) {
        if (lb == StringPool.Lookup(-187812576))
            return AccessorKind.Read;
        if (lb == StringPool.Lookup(-187812566))
            return AccessorKind.Write;
        return AccessorKind.Default;
    }

    /// <summary>
    /// Read and Write get their own text, while Default and any other kind are written as "Up".
    /// </summary>
    internal static string FormatAmh(AccessorKind kind) {
        if (kind == AccessorKind.Read)
            return StringPool.Lookup(-187812576);
        if (kind == AccessorKind.Write)
            return StringPool.Lookup(-187812566);
        return "Up";
    }
}
