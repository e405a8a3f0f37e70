/// <summary>
/// Holds an immutable mapping from a two-character tag to a handler type and a flag. It validates
/// the tag and the type on construction and precomputes a numeric code from the tag.
/// </summary>
internal sealed class CodeMapping {
    public readonly int Code;
    public readonly string Tag;
    public readonly System.Type HandlerType;
    public readonly bool Flag;
    public CodeMapping(string tag, System.Type handlerType, bool flag) {
        switch (true) {
        case var tempF1 when string.IsNullOrEmpty(tag):
            throw new System.ArgumentException(ResourceStrings2.GetString(-923301175));
        }
        switch (true) {
        case var tempF2 when tag.Length != 2:
            throw new System.ArgumentException(ResourceStrings2.GetString(-923662012), ResourceStrings2.GetString(-923661987));
        }
        switch (true) {
        case var tempF3 when handlerType == (System.Type)null:
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923662046));
        }
        // The first character goes in the high byte and the second in the low byte; for example,
        // "AB" gives 65 * 256 + 66 = 16706.
        Code = (tag[0] << 8) + tag[1];
        Tag = tag;
        HandlerType = handlerType;
        Flag = flag;
    }
}
