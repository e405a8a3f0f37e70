/// <summary>
/// Writes one dictionary block whose layout depends on which Create overload built the writer. The
/// four-argument overload gives basic mode with permissions and two keys. The seven-argument
/// overload sets extended mode and also stores two encrypted keys and encrypted permission bytes.
/// EmitContent opens with cnqf(null) and an outer dictionary, then writes a fixed string entry and
/// three integers: 4, 4, 128 in basic mode or 5, 6, 256 in extended mode. Next come two nested
/// dictionaries holding a mode-dependent string and 16 or 32. Two string entries reusing the inner
/// dictionary's key string follow. Last come the owner key, user key and permissions, each
/// extended-only entry placed right after its counterpart.
/// </summary>
internal sealed class ImageHeaderWriter : BlockWriter
{
    private int permissions;

    private byte[] ownerKey;

    private byte[] userKey;

    private bool isExtended;

    private byte[] ownerEncryptedKey;

    private byte[] userEncryptedKey;

    private byte[] encryptedPermissions;

    private ImageHeaderWriter(ElementContext context)
        : base(context)
    {
    }

    public static ImageHeaderWriter Create(ElementContext a, int intValue, byte[] byte1, byte[] byte2)
    {
        return new ImageHeaderWriter(a)
        {
            isExtended = false,
            permissions = intValue,
            ownerKey = byte1,
            userKey = byte2
        };
    }

    public static ImageHeaderWriter Create(ElementContext a, int intValue, byte[] byte1, byte[] byte2, byte[] byte3, byte[] byte4, byte[] byte5)
    {
        return new ImageHeaderWriter(a)
        {
            isExtended = true,
            permissions = intValue,
            encryptedPermissions = byte1,
            ownerKey = byte2,
            ownerEncryptedKey = byte3,
            userKey = byte4,
            userEncryptedKey = byte5
        };
    }

    protected override void EmitContent(IBinaryWriter d)
    {
        d.cnqf((IDataSource)null);
        d.BeginDictionary();

        d.WriteStringEntry(StringTable2.Lookup(-2076965417), StringTable2.Lookup(-2076965439));
        d.WriteIntEntry(StringTable2.Lookup(-2076965391), isExtended ? 5 : 4);
        d.WriteIntEntry(StringTable2.Lookup(-2076965400), isExtended ? 6 : 4);
        d.WriteIntEntry(StringTable2.Lookup(-2076965401), isExtended ? 256 : 128);

        d.cnqf(StringTable2.Lookup(-2076965871));
        d.BeginDictionary();
        d.cnqf(StringTable2.Lookup(-2076965873));
        d.BeginDictionary();

        d.WriteStringEntry(StringTable2.Lookup(-2076965830), isExtended ? StringTable2.Lookup(-2076965854) : StringTable2.Lookup(-2076965833));
        d.WriteIntEntry(StringTable2.Lookup(-2076965401), isExtended ? 32 : 16);
        d.EndDictionary();
        d.EndDictionary();

        d.WriteStringEntry(StringTable2.Lookup(-2076965795), StringTable2.Lookup(-2076965873));
        d.WriteStringEntry(StringTable2.Lookup(-2076965815), StringTable2.Lookup(-2076965873));
        d.cnqf(StringTable2.Lookup(-2076965819), ownerKey);
        if (isExtended)
            d.cnqf(StringTable2.Lookup(-2076965764), ownerEncryptedKey);
        d.cnqf(StringTable2.Lookup(-2076965782), userKey);
        if (isExtended)
            d.cnqf(StringTable2.Lookup(-2076965791), userEncryptedKey);
        d.WriteIntEntry(StringTable2.Lookup(-2076965729), permissions);
        if (isExtended)
            d.cnqf(StringTable2.Lookup(-2076965738), encryptedPermissions);
        d.EndDictionary();
    }
}
