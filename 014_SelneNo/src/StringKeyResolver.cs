/// <summary>
/// Decides whether a string names a known key in the current context. Text of length 3, 4, 5, 6 or
/// 11 is compared with fixed keys, and the first character ('g', 'p', 'f' or 'l') picks among keys
/// that share a length. On a match the answer is context.IsTypeAt&lt;ByteSegment2, NamedCommand&gt;
/// at a position fixed per key (0, 1 or 2), and no other key is tried. Null text, other lengths,
/// other first characters and strings matching no key all return false.
/// </summary>
internal sealed class StringKeyResolver : EntryFilter2
{
    #region Operators

    public override bool MatchesEntry(string text, ObjectStack context)
    {
        var copy = text;
        if (copy != null)
        {
            char firstChar;
            switch (copy.Length)
            {
                case 3:
                    firstChar = copy[0];
                    if (firstChar == 'g')
                    {
                        if (copy == StringDecoder.DecodeString(312646920))
                            return context.IsTypeAt<ByteSegment2, NamedCommand>(1);
                    }
                    else if (firstChar == 'p')
                    {
                        if (copy == StringDecoder.DecodeString(312647026))
                            return context.IsTypeAt<ByteSegment2, NamedCommand>(2);
                    }
                    break;
                case 4:
                    if (copy == StringDecoder.DecodeString(312946074))
                        return context.IsTypeAt<ByteSegment2, NamedCommand>(0);
                    break;
                case 5:
                    if (copy == StringDecoder.DecodeString(312694503))
                        return context.IsTypeAt<ByteSegment2, NamedCommand>(0);
                    break;
                case 6:
                    firstChar = copy[0];
                    if (firstChar == 'f')
                    {
                        if (copy == StringDecoder.DecodeString(312561416))
                            return context.IsTypeAt<ByteSegment2, NamedCommand>(1);
                    }
                    else if (firstChar == 'l')
                    {
                        if (copy == StringDecoder.DecodeString(312530919))
                            return context.IsTypeAt<ByteSegment2, NamedCommand>(0);
                    }
                    break;
                case 11:
                    firstChar = copy[0];
                    if (firstChar == 'g')
                    {
                        if (copy == StringDecoder.DecodeString(312946174))
                            return context.IsTypeAt<ByteSegment2, NamedCommand>(2);
                    }
                    else if (firstChar == 'p')
                    {
                        if (copy == StringDecoder.DecodeString(312946060))
                            return context.IsTypeAt<ByteSegment2, NamedCommand>(0);
                    }
                    break;
            }
        }
        return false;
    }

    #endregion Operators
}
