/*
 * Wraps a single sny value and hands every encoding task to overloads of its dzvu method. This
 * covers char and byte EncodeCore, the searches for invalid indexes, byte counting and rune
 * encoding, and each passes its arguments and out parameters straight through. CanEncode instead
 * wraps the value as a Rune and negates the result. The shared Instance is built from a CipherKey
 * holding one KeyComponent taken from lml.cpmz().
 */
using ZenbeMex;
using ZenbeMex.Xb;
using ZenbeMex.Yk;

internal sealed partial class CharClassMatcher : PatternFactory2
{
    internal static readonly CharClassMatcher Instance = new CharClassMatcher(new CipherKey(new KeyComponent[] { lml.cpmz() }));
    private readonly sny key;

    public override int GetMaxCharCount()
    {
        return 8;
    }

    private protected override OperationStatus EncodeCore(ReadOnlyBuffer<char> source, ArraySlice<char> destination, out int consumed, out int written, bool isFinal)
    {
        return key.dzvu(source, destination, out consumed, out written, isFinal);
    }

    private protected override OperationStatus EncodeCore(ReadOnlyBuffer<byte> source, ArraySlice<byte> destination, out int consumed, out int written, bool isFinal)
    {
        return key.dzvu(source, destination, out consumed, out written, isFinal);
    }

    private protected override int FindInvalidIndex(ReadOnlyBuffer<char> source)
    {
        return key.dzvu(source);
    }

    public override unsafe int GetByteCount(char* chars, int count)
    {
        return key.dzvu(chars, count);
    }

    public override int FindInvalidIndex(ReadOnlyBuffer<byte> source)
    {
        return key.dzvu(source);
    }

    public override unsafe bool TryEncodeRune(int value, char* buffer, int length, out int written)
    {
        return key.dzvu(value, buffer, length, out written);
    }

    public override bool CanEncode(int value)
    {
        // A true result from this dzvu overload means the value cannot be encoded, which is why it
        // is negated.
        return !key.dzvu(new Rune(value));
    }

    private sealed class EmptyMatcher : avw
    {
        /// <summary>
        /// The private constructor and the static Instance limit this type to a single object.
        /// </summary>
        private EmptyMatcher() { }

        internal static readonly EmptyMatcher Instance = new EmptyMatcher();
    }
}
