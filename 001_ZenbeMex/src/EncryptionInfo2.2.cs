/*
 * Holds an ekr value that must not be null, plus an optional DataSourceWrapper header and
 * CertificateCollection, and turns them into a three-item AsnObject. The static helpers return an
 * existing EncryptionInfo2 unchanged. Otherwise they build a new instance from the ArgumentList
 * that ArgumentList.amml, or ammm for the stream variant, produces from the input object, node or
 * SourceStream.
 */
using System;

internal sealed class EncryptionInfo2 : NodeBase2
{
    private readonly ekr key;
    private readonly DataSourceWrapper header;
    private readonly CertificateCollection parameters;

    public EncryptionInfo2(ekr keyDerivationFunc) : this(keyDerivationFunc, (DataSourceWrapper)null, null)
    {
    }

    /// <summary>
    /// Wraps the descriptor in a DataSourceWrapper; a null descriptor stays a null header.
    /// </summary>
    [Obsolete("Use constructor with EncryptedKey instead")]
    public EncryptionInfo2(ekr keyDerivationFunc, KeyDescriptor descriptor, CertificateCollection modelParameters) : this(keyDerivationFunc, descriptor == null ? null : new DataSourceWrapper(descriptor), modelParameters)
    {
    }

    public EncryptionInfo2(ekr keyDerivationFunc, DataSourceWrapper header, CertificateCollection modelParameters)
    {
        // A null key throws; header and parameters may both be null.
        key = keyDerivationFunc
               ?? throw new ArgumentNullException(StringTable2.Lookup(-2077907352));
        this.header = header;
        parameters = modelParameters;
    }

    /// <summary>
    /// Null input gives null here, while FromBase throws on null.
    /// </summary>
    public static EncryptionInfo2 FromObject(object obj)
    {
        if (obj == null)
            return null;

        EncryptionInfo2 info = obj as EncryptionInfo2;
        if (info != null)
            return info;

        return new EncryptionInfo2(ArgumentList.amml(obj));
    }

    public static EncryptionInfo2 FromStream(SourceStream source, bool isExplicit)
    {
        return new EncryptionInfo2(ArgumentList.amml(source, isExplicit));
    }

    /// <summary>
    /// Returns null, not an instance, when ArgumentList.amml gives null for the node.
    /// </summary>
    public static EncryptionInfo2 FromBase(NodeBase2 node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077907355));
        }

        EncryptionInfo2 info = node as EncryptionInfo2;
        if (info != null)
            return info;

        ArgumentList arguments = ArgumentList.amml(node);
        if (arguments != null)
        {
            return new EncryptionInfo2(arguments);
        }

        return null;
    }

    /// <summary>
    /// Same as FromStream except that the ArgumentList comes from ammm instead of amml.
    /// </summary>
    public static EncryptionInfo2 FromStreamLegacy(SourceStream source, bool isExplicit)
    {
        return new EncryptionInfo2(ArgumentList.ammm(source, isExplicit));
    }

    public ekr GetKey()
    {
        return key;
    }

    public DataSourceWrapper GetHeader()
    {
        return header;
    }

    public CertificateCollection GetParams()
    {
        return parameters;
    }

    /// <summary>
    /// Key goes first, then header and parameters, each added with true and the numbers 0 and 1, so
    /// the output order is fixed.
    /// </summary>
    public override AsnObject ToContainer()
    {
        ItemList5 v = new ItemList5(3);
        v.eivr(key);
        v.eivr(true, 0, header);
        v.eivr(true, 1, parameters);
        return new ValueCollection2(v);
    }
}
