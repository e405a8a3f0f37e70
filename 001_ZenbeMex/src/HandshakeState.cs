/*
 * Wraps one encoded key and a settings object, and builds encryptors, key readers and stream
 * resources on top of that key. The key is parsed again by ReadKeyContext on every request and
 * cast to whatever type the caller needs; a wrong type becomes error 46 and a parse failure
 * becomes error 43. Most factory methods first pass a capability flag through Require (8, 32 or
 * 128). Some selector codes then also need a binding rule on the key's binding: stream, datagram,
 * compatibility or registry support. Unknown selector codes raise error 80, and SelectPen and
 * WithSize keep the cast key in protected fields.
 */
using System;

internal class HandshakeState : IFontInfo
{
    /// <summary>
    /// Passed unchanged into every encryptor and reader built here, and asked for a writer by
    /// numeric code in GetPalette.
    /// </summary>
    protected readonly CipherSettings transport;
    /// <summary>
    /// The only source of key material; nothing caches the parsed form, so each cast helper and
    /// each CheckState call parses it again.
    /// </summary>
    protected readonly ExpressionItem encodedKey;
    protected ElementKey sessionInfo;
    protected CurvePointSource peerInfo;
    protected SessionTicket sessionTicket;
    protected CipherBlock2 extensionData;

    /// <summary>
    /// Set only by SelectPen, just before the encryptor that receives it is created.
    /// </summary>
    protected CipherAlgorithm currentRecord;

    /// <summary>
    /// Parses the raw bytes with ExpressionItem.Parse before delegating, so a parse failure here is
    /// not wrapped in an ErrorCodeException the way ReadKeyContext failures are.
    /// </summary>
    public HandshakeState(CipherSettings d, byte[] e) : this(d, ExpressionItem.Parse(e))
    {
    }

    public HandshakeState(CipherSettings d, ExpressionItem e) 
    {
        transport = d;
        encodedKey = e;
    }

    public virtual ExpressionItem GetEncodedKey()
    {
        return encodedKey;
    }

    /// <summary>
    /// Flag 32 is checked before d is examined, so a disabled flag reports its own message even
    /// when d is unsupported; only d == 3 yields an encryptor, and every other value is error 80.
    /// </summary>
    public virtual IEncryptor SelectPen(int d)
    {
        Require(32);
        if (d == 3)
        {
            currentRecord = AsRecordHeader();
            return new CipherEncryptor(transport, currentRecord);
        }
        throw new ErrorCodeException(80);
    }

    /// <summary>
    /// Codes 7 and 8 skip the flag-128 check here but meet it inside GetPalette, which they call
    /// with the code that FormatHelper2.GetCode(8, d) maps them to. All other codes pass
    /// Require(128) before the inner switch.
    /// </summary>
    public virtual IResourceFinder SelectBrush(short d)
    {
        switch (d)
        {
            case 7:
            case 8:
                {
                    int e = FormatHelper2.GetCode(8, d);

                    IResourceStream x = GetPalette(e);
                    return new KeyReaderFactory(e, x);
                }
            default:
                {
                    Require(128);
                    switch (d)
                    {
                        case 2:
                            return new PeerKeyReader(transport, AsPeerInfo());
                        case 3:
                            return new TableLayoutEngine(transport, AsKeyBlock());
                        case 1:
                            // Code 1 needs a stream binding on the key as well as the
                            // record-header key type.
                            RequireStream();
                            return new StreamKeyReader(transport, AsRecordHeader());
                        case 9:
                        case 10:
                        case 11:
                            {
                                // The compatibility check is given the selector d itself, unlike
                                // GetPalette, which first maps its code through
                                // GetCompatibilityCode.
                                RequireCompatible(d);
                                int y = FormatHelper2.GetCode(8, d);

                                return new RecordKeyReader(transport, AsRecordHeader(), y);
                            }
                        case 4:
                        case 5:
                        case 6:
                            {
                                // Codes 4 to 6 need a datagram binding; like 9 to 11 they then
                                // hand a mapped code to RecordKeyReader.
                                RequireDatagram();
                                int x = FormatHelper2.GetCode(8, d);
                                return new RecordKeyReader(transport, AsRecordHeader(), x);
                            }
                        default:
                            throw new ErrorCodeException(80);
                    }
                }
        }
    }

    /// <summary>
    /// Every branch follows the same shape: an optional binding check, the building of a primitive,
    /// Initialize(false, key) with the key cast to the type that branch needs, and a
    /// CipherStreamResource wrapper around the result. A failed cast inside a branch surfaces as
    /// error 46 from the cast helper.
    /// </summary>
    public virtual IResourceStream GetPalette(int d)
    {
        Require(128);
        switch (d)
        {
            case 515:
            case 1027:
            case 1283:
            case 1539:
            case 2074:
            case 2075:
            case 2076:
                {
                    int code = FormatHelper2.GetCode(d);

                    ByteWriter3 writer = transport.CreateWriter(code);
                    CmsEncryptor encryptor = new CmsEncryptor(new DsaSigner(), writer);
                    ((IStreamBuffer2)encryptor).Initialize(false, AsKeyBlock());
                    return new CipherStreamResource(encryptor);
                }
            case 513:
            case 1025:
            case 1281:
            case 1537:
                {
                    // The four codes in this group share one stream-binding rule and one
                    // record-header key type; only the code passed to CreateWriter and
                    // KeyDerivationFunction differs.
                    RequireStream();

                    int code = FormatHelper2.GetCode(d);

                    CipherEngine3 engine = new CipherEngine3(transport.CreateWriter(code), KeyDerivationFunction.Create(code));
                    engine.Initialize(false, AsRecordHeader());
                    return new CipherStreamResource(engine);
                }
            case 2055:
                {
                    KeyWrapCipher cipher = new KeyWrapCipher();
                    cipher.Initialize(false, AsSessionTicket());
                    return new CipherStreamResource(cipher);
                }
            case 2056:
                {
                    CipherTransform3 transform = new CipherTransform3(BigEndianWriter.Default);
                    transform.Initialize(false, AsExtensionData());
                    return new CipherStreamResource(transform);
                }
            case 2057:
            case 2058:
            case 2059:
                {
                    // GetCompatibilityCode turns the palette code into the short form that
                    // IsCompatible compares with the key's binding.
                    RequireCompatible(FormatHelper2.GetCompatibilityCode(d));

                    int code = FormatHelper2.GetCode(d);

                    ByteWriter3 writer = transport.CreateWriter(code);
                    CryptoStreamWriter streamWriter = new CryptoStreamWriter(new StreamEncoder(), writer, writer.Offset());
                    streamWriter.Initialize(false, AsRecordHeader());
                    return new CipherStreamResource(streamWriter);
                }
            case 2052:
            case 2053:
            case 2054:
                {
                    RequireDatagram();

                    int code = FormatHelper2.GetCode(d);

                    ByteWriter3 writer = transport.CreateWriter(code);
                    CryptoStreamWriter streamWriter = new CryptoStreamWriter(new StreamEncoder(), writer, writer.Offset());
                    streamWriter.Initialize(false, AsRecordHeader());
                    return new CipherStreamResource(streamWriter);
                }
            case 2308:
            case 2309:
            case 2310:
                {
                    // For this group the code is first turned into a registry key, and
                    // RequireSupport checks that key against the encoded key's binding before the
                    // key itself is parsed.
                    ItemKey2 key = AlgorithmRegistry.GetKey(d);

                    RequireSupport(key);

                    ProtectionKeyData cipherState = AsCipherState();

                    return new CipherStreamResource(SignerFactory.Create(key, false, cipherState, null));
                }
            default:
                throw new ErrorCodeException(80);
        }
    }

    public virtual byte[] GetFontData()
    {
        // Serializes the stored key directly and never calls ReadKeyContext, so it does not depend
        // on KeyParser accepting the key.
        return encodedKey.ToByteArray(StringTable.GetString(1246006018));
    }

    /// <summary>
    /// These accessors return null in this class; they are virtual, so subclasses may supply
    /// values.
    /// </summary>
    public virtual byte[] GetFontDataFor(ItemKey2 d)
    {
        return null;
    }

    public virtual BigNumber2 GetMetrics()
    {
        return null;
    }

    public virtual string GetFaceName()
    {
        return null;
    }

    public virtual DocumentHandleBase GetCharset()
    {
        return null;
    }

    /// <summary>
    /// A private key raises error 80 before the flag is consulted. The type tests then run in a
    /// fixed order (record header 1, DSA info 2, curve source 3), so a key matching several types
    /// gets the first number. Flag 128 disabled, or no match, gives -1.
    /// </summary>
    public virtual short GetWeight()
    {
        AsymmetricKey r = ReadKeyContext();

        if (r.IsPrivate())
        {
            throw new ErrorCodeException(80);
        }

        if (!IsEnabled(128))
        {
            return -1;
        }

        if (r is CipherAlgorithm)
        {
            return 1;
        }

        if (r is DsaKeyInfo)
        {
            return 2;
        }

        if (r is CurvePointSource)
        {
            return 3;
        }

        return -1;
    }

    /// <summary>
    /// Each As* helper parses the key again and converts only InvalidCastException into error 46,
    /// keeping it as the inner exception and using a message specific to the type. A parse failure
    /// still arrives as error 43 from ReadKeyContext.
    /// </summary>
    public virtual ElementKey AsSessionInfo()
    {
        try
        {
            return (ElementKey)ReadKeyContext();
        }
        catch (InvalidCastException ex)
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246218338), ex);
        }
    }

    public virtual DsaKeyInfo AsPeerInfo()
    {
        try
        {
            return (DsaKeyInfo)ReadKeyContext();
        }
        catch (InvalidCastException ex2)
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246218314), ex2);
        }
    }

    public virtual CurvePointSource AsKeyBlock()
    {
        try
        {
            return (CurvePointSource)ReadKeyContext();
        }
        catch (InvalidCastException ex3)
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246218289), ex3);
        }
    }

    public virtual SessionTicket AsSessionTicket()
    {
        try
        {
            return (SessionTicket)ReadKeyContext();
        }
        catch (InvalidCastException ex4)
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246218265), ex4);
        }
    }

    public virtual CipherBlock2 AsExtensionData()
    {
        try
        {
            return (CipherBlock2)ReadKeyContext();
        }
        catch (InvalidCastException ex5)
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246218244), ex5);
        }
    }

    public virtual ProtectionKeyData AsCipherState()
    {
        try
        {
            return (ProtectionKeyData)ReadKeyContext();
        }
        catch (InvalidCastException ex6)
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246220257), ex6);
        }
    }

    public virtual CipherAlgorithm AsRecordHeader()
    {
        try
        {
            return (CipherAlgorithm)ReadKeyContext();
        }
        catch (InvalidCastException ex7)
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246220237), ex7);
        }
    }

    /// <summary>
    /// HasWeight and HasStyle run the same type and binding test and differ only in the flag they
    /// need (128 versus 4).
    /// </summary>
    public virtual bool HasWeight(short d)
    {
        return CheckState(d, 128);
    }

    public virtual bool HasStyle(short d)
    {
        return CheckState(d, 4);
    }

    /// <summary>
    /// Both cases need flag 8; case 1 stores the session-info cast, and case 2 stores the
    /// curve-source cast into peerInfo. The method returns this so calls can be chained.
    /// </summary>
    public virtual IFontInfo WithSize(int d)
    {
        switch (d)
        {
            case 1:
                Require(8);

                sessionInfo = AsSessionInfo();

                return this;
            case 2:
                Require(8);

                peerInfo = AsKeyBlock();

                return this;
            default:
                throw new ErrorCodeException(80);
        }
    }

    /// <summary>
    /// Any exception from KeyParser.Parse, whatever its type, is rethrown as error 43 with the
    /// original as its cause.
    /// </summary>
    protected virtual AsymmetricKey ReadKeyContext()
    {
        AsymmetricKey r;
        try
        {
            r = KeyParser.Parse(encodedKey);
        }
        catch (Exception ex)
        {
            throw new ErrorCodeException(43, ex);
        }

        return r;
    }

    /// <summary>
    /// Returns true for every flag, so in this class Require never throws and CheckState never
    /// stops at the flag test; only an override can disable a flag.
    /// </summary>
    protected virtual bool IsEnabled(int d)
    {
        return true;
    }

    protected virtual bool IsSupported(ItemKey2 d)
    {
        return AlgorithmRegistry.Supports(encodedKey.GetBinding(), d);
    }

    protected virtual bool CanUseStream()
    {
        return BindingRules.IsStreamBinding(encodedKey.GetBinding());
    }

    protected virtual bool IsCompatible(short d)
    {
        Binding r;
        r = encodedKey.GetBinding();
        return BindingRules.IsCompatible(d, r);
    }

    protected virtual bool CanUseDatagram()
    {
        return BindingRules.IsDatagramBinding(encodedKey.GetBinding());
    }

    /// <summary>
    /// Returns false, rather than throwing, when the flag is off or the code is unknown. It still
    /// parses the key, so an unparsable key throws error 43 here. Codes 1, 4-6 and 9-11 need both a
    /// binding rule and the record-header type, and codes 26 to 28 accept the same curve-source
    /// type as 3.
    /// </summary>
    protected virtual bool CheckState(short d, int e)
    {
        if (!IsEnabled(e))
        {
            return false;
        }

        AsymmetricKey x = ReadKeyContext();

        switch (d)
        {
            case 1:
                return CanUseStream() && x is CipherAlgorithm;
            case 2:
                return x is DsaKeyInfo;
            case 3:
            case 26:
            case 27:
            case 28:
                return x is CurvePointSource;
            case 7:
                return x is SessionTicket;
            case 8:
                return x is CipherBlock2;
            case 4:
            case 5:
            case 6:
                return CanUseDatagram() && x is CipherAlgorithm;
            case 9:
            case 10:
            case 11:
                return IsCompatible(d) && x is CipherAlgorithm;
        }
        return false;
    }

    /// <summary>
    /// Only flags 8, 32 and 128 carry a specific message with error 46; any other disabled flag
    /// gives error 80.
    /// </summary>
    public virtual void Require(int d)
    {
        if (!IsEnabled(d))
        {
            switch (d)
            {
                case 8:
                    throw new ErrorCodeException(46, StringTable.GetString(1246220155));
                case 32:
                    throw new ErrorCodeException(46, StringTable.GetString(1246220119));
                default:
                    {
                        if (d == 128)
                        {
                            throw new ErrorCodeException(46, StringTable.GetString(1246220212));
                        }

                        throw new ErrorCodeException(80);
                    }
            }
        }
    }

    /// <summary>
    /// Each Require* guard below turns a false binding or support test into error 46 with its own
    /// message.
    /// </summary>
    protected virtual void RequireSupport(ItemKey2 d)
    {
        if (!IsSupported(d))
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246220064));
        }
    }


    protected virtual void RequireStream()
    {
        if (!CanUseStream())
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246220019));
        }
    }

    protected virtual void RequireCompatible(short d)
    {
        if (!IsCompatible(d))
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246219970));
        }
    }

    protected virtual void RequireDatagram()
    {
        if (!CanUseDatagram())
        {
            throw new ErrorCodeException(46, StringTable.GetString(1246219927));
        }
    }
}
