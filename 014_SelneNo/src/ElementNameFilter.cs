/// <summary>
/// Checks that the stack holds an array where an operator, named by its decoded key, expects one.
/// Seven keys are tested in order: three check the top entry, two check position 1 and two check
/// position 2. Any other key returns false without inspecting the stack.
/// </summary>
internal sealed class ElementNameFilter : EntryFilter2
{
    public override bool MatchesEntry(string operatorKey, ObjectStack block)
    {
        if (operatorKey == StringDecoder.DecodeString(312530919))
        {
            return block.TopIsType<ArrayValue>();
        }

        if (operatorKey == StringDecoder.DecodeString(312561416))
        {
            return block.IsTypeAt<ArrayValue>(1);
        }

        if (operatorKey == StringDecoder.DecodeString(312646920))
        {
            return block.IsTypeAt<ArrayValue>(1);
        }

        if (operatorKey == StringDecoder.DecodeString(312647026))
        {
            return block.IsTypeAt<ArrayValue>(2);
        }

        if (operatorKey == StringDecoder.DecodeString(312946074))
        {
            return block.TopIsType<ArrayValue>();
        }

        if (operatorKey == StringDecoder.DecodeString(312946174))
        {
            return block.IsTypeAt<ArrayValue>(2);
        }

        if (operatorKey == StringDecoder.DecodeString(312946060))
        {
            return block.TopIsType<ArrayValue>();
        }

        return false;
    }
}
