/// <summary>
/// Holds a key identifier and an optional parameters value, built from a one- or two-element
/// ValueList2 or given directly, and writes them back as an ItemList2 of the same shape. The
/// FromObject, FromSource and FromSourceStrict factories all go through the sequence constructor,
/// so they share its count check.
/// </summary>
internal sealed class FontDescriptor2 : DocumentHandleBase {
    private readonly ItemKey2 keyId;
    private readonly DocumentHandleBase parameters;
    [System.Obsolete("Use 'GetInstance' instead")]
    public FontDescriptor2(ValueList2 sequence) {
        int count = sequence.Count;
        // Counts other than 1 and 2 throw an ArgumentException whose message ends with the count;
        // e.g. a three-element sequence reports 3.
        if (count < 1 || count > 2) {
            throw new System.ArgumentException(StringTable.GetString(1246002690 ) + count.ToString(), StringTable.GetString(1246097600 ));
        }

        keyId =
           ItemKey2.FromObject(sequence[0]);
        // With exactly one element parameters stays null, which GetSecondary and GetDataHandle
        // treat as absent.
        if (sequence.Count > 1) {
            parameters =
               sequence[1];
        }
    }

    public FontDescriptor2(ItemKey2 keyId, DocumentHandleBase parameters) {
        // A null key throws; parameters may be null and then count as absent.
        this.keyId =
           keyId ?? throw new System.ArgumentNullException(StringTable.GetString(1246097597 ));
        this.parameters =
           parameters;
    }

    public static readonly ItemKey2 FirstTemplate =
       StyleKeys.StyleKey089;
    public static readonly ItemKey2 SecondTemplate =
       StyleKeys.StyleKey090;
    public static readonly ItemKey2 ThirdTemplate =
       StyleKeys.StyleKey091;
    public static readonly ItemKey2 FourthTemplate =
       AliasTags.DefaultAlias;
    public static readonly ItemKey2 FifthTemplate =
       StyleKeys.StyleKey031;
    public static readonly ItemKey2 SixthTemplate =
       StyleKeys.StyleKey032;
    public static FontDescriptor2 FromObject(object obj) {
        if (obj == null) {
            return null;
        }

        // An existing descriptor is returned itself rather than rebuilt.
        FontDescriptor2 descriptor = obj as FontDescriptor2;
        if (descriptor != null) {
            return descriptor;
        }

        return new FontDescriptor2(ValueList2.GetInstance(obj));
    }

    public static FontDescriptor2 FromSource(ValueSource2 source, bool explicitly) {
        return new FontDescriptor2(ValueList2.GetInstance(source, explicitly));
    }

    public static FontDescriptor2 FromSourceStrict(ValueSource2 source, bool explicitly) {
        return new FontDescriptor2(ValueList2.GetTagged(source, explicitly));
    }

    public ItemKey2 GetPrimary() {
        return keyId;
    }

    public Asn1Object GetSecondary() {
        return parameters?.GetDataHandle();
    }

    public override Asn1Object GetDataHandle() {
        if (parameters != null) {
            // Writes key and parameters as a two-item list, or just the key when there are none,
            // matching the layouts the sequence constructor accepts.
            return new ItemList2(keyId, parameters);
        }

        return new ItemList2(keyId);
    }
}
