/*
 * Wraps a ValueHolder and exposes it as an EntryValue whose kind is always the shared
 * WellKnownIds.Extended identifier. Count and HasNoValue read the holder directly. CreateResult
 * decodes the holder's inner value into an AlgorithmInfo keyed by StyleKeys.Heading3. Any failure
 * during decoding is rethrown as a DecryptionException that carries a pooled prefix plus the
 * original message.
 */
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class ValueMapper : EntryValue {
    public static readonly int KindZero = 0;
    public static readonly int KindOne = 1;
    public static readonly int KindTwo = 2;
    private static readonly ObjectIdentifier kindId = WellKnownIds.Extended;
    private readonly ValueHolder source;

    public ValueMapper(ValueHolder a) {
        source = a;
    }

    [SpecialName]
    public ObjectIdentifier Kind() {
        return kindId;
    }

    [SpecialName]
    public SerializableBase Source() {
        ValueMapper a = this;
        return a.source;
    }

    public int Count() {
        ValueMapper a = this;
        int b = a.source.GetKind();
        return b;
    }

    /// <summary>
    /// True when the wrapped inner value holds no cell reference.
    /// </summary>
    public bool HasNoValue() {
        ValueMapper a = this;
        bool b = ReferenceOperand.Wrap(a.source.GetInner()).HasCellReference() == false;
        return b;
    }

    public AlgorithmInfo CreateResult() {
        try {
            EncodedData a = EncodedData.GetInstance(ReferenceOperand.Wrap(source.GetInner()).Unwrap());
            AlgorithmInfo c = new AlgorithmInfo(new AlgorithmIdentifier4(StyleKeys.Heading3, a));
            return c;
        } catch (PackageException d) {
            PackageException e = d;
            throw new DecryptionException(StringPool.Lookup(-188294589) + e.Message, e);
        } catch (System.Exception f) {
            System.Exception g = f;
            throw new DecryptionException(StringPool.Lookup(-188294619) + g.Message, g);
        }
    }
}
