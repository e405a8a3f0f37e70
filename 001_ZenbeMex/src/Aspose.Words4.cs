/// <summary>
/// Key blob written in one of two shapes, chosen by which Create overload builds it. The plain form
/// has a counter and two byte arrays. The extended form adds a leading array and an extra array
/// after each of the two. WriteFields writes a null preamble, then header settings whose numbers
/// switch between fixed pairs by form, then the arrays and counter in a set order.
/// </summary>
internal sealed class PrivateKeyBlob : BlobBase {
    private int counter;
    private byte[] primary;
    private byte[] secondary;
    private bool extended;
    private byte[] primaryExtra;
    private byte[] secondaryExtra;
    private byte[] leading;

    /// <summary>
    /// The constructor is private, so instances come only from the Create overloads, and each
    /// overload sets every field its form writes.
    /// </summary>
    private PrivateKeyBlob(Context6 context) : base(context) {
    }

    public static PrivateKeyBlob Create(Context6 context, int count, byte[] first, byte[] second) {
        return new PrivateKeyBlob(context) { extended = false, counter = count, primary = first, secondary = second };
    }

    public static PrivateKeyBlob Create(Context6 context, int count, byte[] leadingValue, byte[] first, byte[] firstExtra, byte[] second, byte[] secondExtra) {
        return new PrivateKeyBlob(context) { extended = true, counter = count, leading = leadingValue, primary = first, primaryExtra = firstExtra, secondary = second, secondaryExtra = secondExtra };
    }

    protected override void WriteFields(AttributeWriter2 writer) {
        writer.Write((WriterPreamble)null);
        writer.BeginGroup();
        writer.Write(StringTable.Get(1247094123), StringTable.Get(1247094117));
        // Each header value depends only on extended: 5 or 4 here, then 6 or 4, 256 or 128, and 32
        // or 16 inside the nested group.
        writer.Write(StringTable.Get(1247094101), extended ? 5 : 4);
        writer.Write(StringTable.Get(1247094092), extended ? 6 : 4);
        writer.Write(StringTable.Get(1247094075), extended ? 256 : 128);
        writer.Write(StringTable.Get(1247094069));
        // Groups close in reverse order of opening. The two EndGroup calls below close the inner
        // group and then this middle one, and the outer group stays open until the end.
        writer.BeginGroup();
        writer.Write(StringTable.Get(1247094051));
        writer.BeginGroup();
        writer.Write(StringTable.Get(1247094046), extended ? StringTable.Get(1247094022) : StringTable.Get(1247094027));
        writer.Write(StringTable.Get(1247094075), extended ? 32 : 16);
        writer.EndGroup();
        writer.EndGroup();
        writer.Write(StringTable.Get(1247094001), StringTable.Get(1247094051));
        writer.Write(StringTable.Get(1247093997), StringTable.Get(1247094051));
        // Fields are written in this order: primary, its extra when extended, secondary, its
        // extra, counter, then leading when extended. The plain form skips the three optional
        // arrays entirely rather than writing nulls.
        writer.Write(StringTable.Get(1247093977), primary);
        if (extended) {
            writer.Write(StringTable.Get(1247093968), primaryExtra);
        }
        writer.Write(StringTable.Get(1247093966), secondary);
        if (extended) {
            writer.Write(StringTable.Get(1247093957), secondaryExtra);
        }
        writer.Write(StringTable.Get(1247093939), counter);
        if (extended) {
            writer.Write(StringTable.Get(1247093930), leading);
        }
        writer.EndGroup();
    }
}
