/*
 * Holds an array of ValueWrapper taken from an hbs. It can also be built from a KeyInfo whose kind
 * passes IsSupportedKind. The values convert to a sas array or back into a new hbs.
 */
using System;


internal sealed partial class ItemCollection4
{
    public ItemCollection4(hbs values)
    {
        this.mValues = values.bptg();
    }

    public static ItemCollection4 FromRecord(KeyInfo value)
    {
        // Kinds other than 0, 2, 7, 9 and 13 throw an ArgumentException whose message ends with
        // the rejected kind.
        if (!IsSupportedKind(value.cjdl()))
            throw new ArgumentException(StringTable.cgza(1246070654) + value.cjdl());
        return new ItemCollection4(hbs.bpte(value.cjdk()));
    }

    public static bool IsSupportedKind(int value)
    {
        switch (value)
        {
            case 0:
            case 2:
            case 7:
            case 9:
            case 13:
                return true;
            default:
                return false;
        }
    }

    public sas[] ToSasArray()
    {
        // The converter delegate is created on first use, kept in a static field and reused by
        // later calls.
        return Array.ConvertAll(mValues, ConverterCache.Converter ?? (ConverterCache.Converter = new System.Converter<ValueWrapper, sas>(ConverterCache.Instance.clfr)));
    }

    public hbs ToBlockSet()
    {
        return new hbs(mValues);
    }

    private readonly ValueWrapper[] mValues;

    [Serializable]
    private sealed partial class ConverterCache
    {
        public static System.Converter<ValueWrapper, sas> Converter;
        public static readonly ConverterCache Instance = new ConverterCache();
    }
}
