/*
 * Holds five parts, an integer flag, a Binding, an Asn1Factory and optional AlgorithmParameters
 * and CategoryFilter, and packs them into an ItemList2 with GetDataHandle. The public constructors
 * and Create set the flag to 1 when key data is given and to 0 otherwise. FromObject, FromStream,
 * Wrap and OpenStream reuse an existing EncryptionInfo or build one from the ValueList2 made by
 * ValueList2.brye or bryf. GetKeySize and GetAlgorithmId read through the stored Asn1Factory.
 */
using System;

internal sealed partial class EncryptionInfo : DocumentHandleBase
{
    /// <summary>
    /// 0 or 1 depending on whether key data was supplied; ValidateFlags accepts only these two
    /// values.
    /// </summary>
    private readonly IntegerValue flags;

    private readonly Binding document;

    /// <summary>
    /// The public constructor wraps the handle in a BinaryValue; the private one requires a
    /// non-null factory.
    /// </summary>
    private readonly Asn1Factory algorithm;

    /// <summary>
    /// Optional and may be null; written as the entry tagged 0.
    /// </summary>
    private readonly AlgorithmParameters salt;

    /// <summary>
    /// Optional; null makes HasKey false and GetKeyHeader return null. Written as the entry tagged
    /// 1.
    /// </summary>
    private readonly CategoryFilter keyData;

    public EncryptionInfo(Binding binding, DocumentHandleBase handle)
        : this(binding, handle, null, null)
    {
    }

    public EncryptionInfo(Binding binding, DocumentHandleBase handle, AlgorithmParameters parameters)
        : this(binding, handle, parameters, null)
    {
    }

    /// <summary>
    /// A null binding throws ArgumentNullException; parameters and key may be null, and the key
    /// goes through CategoryFilter.bixl.
    /// </summary>
    public EncryptionInfo(Binding binding, DocumentHandleBase handle, AlgorithmParameters parameters, byte[] key)
    {
        flags = new IntegerValue((key != null) ? 1 : 0);
        document = binding ?? throw new ArgumentNullException(StringTable.cgza(1245981720));
        algorithm = new BinaryValue(handle);
        salt = parameters;
        keyData = CategoryFilter.bixl(key);
    }

    /// <summary>
    /// Flag, binding and factory are required and throw ArgumentNullException when null; parameters
    /// and filter stay optional.
    /// </summary>
    private EncryptionInfo(IntegerValue flagsValue, Binding binding, Asn1Factory factory, AlgorithmParameters parameters, CategoryFilter filter)
    {
        flags = flagsValue ?? throw new ArgumentNullException(StringTable.cgza(1245981717));
        document = binding ?? throw new ArgumentNullException(StringTable.cgza(1245981698));
        algorithm = factory ?? throw new ArgumentNullException(StringTable.cgza(1245979647));
        salt = parameters;
        keyData = filter;
    }

    /// <summary>
    /// The flag follows filter: non-null gives 1, null gives 0.
    /// </summary>
    public static EncryptionInfo Create(Binding binding, Asn1Factory factory, AlgorithmParameters parameters, CategoryFilter filter)
    {
        return new EncryptionInfo(new IntegerValue((filter != null) ? 1 : 0), binding, factory, parameters, filter);
    }

    /// <summary>
    /// Null gives null and an existing EncryptionInfo is returned as is; anything else is parsed by
    /// ValueList2.brye.
    /// </summary>
    public static EncryptionInfo FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        if (value is EncryptionInfo result)
        {
            return result;
        }
        return new EncryptionInfo(ValueList2.brye(value));
    }

    /// <summary>
    /// Differs from OpenStream only in parsing with brye instead of bryf.
    /// </summary>
    public static EncryptionInfo FromStream(ValueSource2 source, bool strict)
    {
        return new EncryptionInfo(ValueList2.brye(source, strict));
    }

    /// <summary>
    /// A null handle throws, while a handle that ValueList2.brye cannot turn into a list yields
    /// null.
    /// </summary>
    public static EncryptionInfo Wrap(DocumentHandleBase handle)
    {
        if (handle == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1245979636));
        }
        if (handle is EncryptionInfo result)
        {
            return result;
        }
        ValueList2 list = ValueList2.brye(handle);
        if (list != null)
        {
            return new EncryptionInfo(list);
        }
        return null;
    }

    public static EncryptionInfo OpenStream(ValueSource2 source, bool strict)
    {
        return new EncryptionInfo(ValueList2.bryf(source, strict));
    }

    public IntegerValue GetFlags()
    {
        return flags;
    }

    public AlgorithmParameters GetSalt()
    {
        return salt;
    }

    public bool HasKey()
    {
        return keyData != null;
    }

    public Binding GetDocument()
    {
        return document;
    }

    public Asn1Factory GetAlgorithm()
    {
        return algorithm;
    }

    /// <summary>
    /// Returns the same object as GetAlgorithm.
    /// </summary>
    public Asn1Factory GetCipherParams()
    {
        return algorithm;
    }

    public int GetKeySize()
    {
        return algorithm.egcg();
    }

    public Asn1Object GetAlgorithmId()
    {
        return Asn1Object.bqoy(algorithm.egcf());
    }

    public Asn1Object GetKeyHeader()
    {
        if (keyData != null)
        {
            return Asn1Object.bqoy(keyData.bixs());
        }
        return null;
    }

    public CategoryFilter GetKeyData()
    {
        return keyData;
    }

    /// <summary>
    /// Returns the same object as GetKeyData.
    /// </summary>
    public CategoryFilter GetKeyInfo()
    {
        return keyData;
    }

    /// <summary>
    /// Capacity 5 covers the three required parts plus the two optional ones; the required parts go
    /// in fixed order, then salt and keyData are added through acer with tags 0 and 1.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        ItemList list = new ItemList(5);
        list.acer(new DocumentHandleBase[] { flags, document, algorithm });
        list.acer(false, 0, (DocumentHandleBase)salt);
        list.acer(false, 1, (DocumentHandleBase)keyData);
        return new ItemList2(list);
    }

    /// <summary>
    /// Returns the number only when dbxi reads it and it is 0 or 1; 2, a negative value or a failed
    /// read throws ArgumentException.
    /// </summary>
    private static int ValidateFlags(IntegerValue value)
    {
        if (value.dbxi(out var result) && result >= 0 && result <= 1)
        {
            return result;
        }
        throw new ArgumentException(StringTable.cgza(1245979617), StringTable.cgza(1245979576));
    }
}
