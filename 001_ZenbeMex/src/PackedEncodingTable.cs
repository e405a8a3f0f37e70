/// <summary>
/// Expression context whose constructor passes fixed sizes to ShapeBase4 and sets its base fields.
/// It creates EncodedEntry values for numbers and ExpressionTerm values for pairs. Its batch aafm
/// packs each term's two entries into one ulong array for a PackedTableCursor.
/// </summary>
internal sealed class PackedEncodingTable : ShapeBase4
{
    protected readonly ExpressionTerm Mapping;

    public PackedEncodingTable() : base(409, 87, 0, 0)
    {
        this.Mapping = new ExpressionTerm(this, null, null);
        // egdg and egdh are built through aafm(BigNumber), so they are EncodedEntry values, while
        // egdi and egdj are BigNumber values. egdk is 6, the only value aafm(int) accepts.
        this.egdg = this.aafm(BigNumber.axid);
        this.egdh = this.aafm(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077941657))));
        this.egdi = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077941520)));
        this.egdj = BigNumber.axie;
        this.egdk = 6;
    }

    private static readonly FieldElement[] DefaultEntries = new FieldElement[]
    {
        new EncodedEntry(BigNumber.axid)
    };

    protected override ExpressionContext aafl()
    {
        return new PackedEncodingTable();
    }

    public override bool aafm(int value)
    {
        if (value == 6)
        {
            return true;
        }
        return false;
    }

    public override Expression3 aafn()
    {
        return this.Mapping;
    }

    public override int aafo()
    {
        return 409;
    }

    public override FieldElement aafm(BigNumber number)
    {
        return new EncodedEntry(number);
    }

    protected internal override Expression3 aafm(FieldElement first, FieldElement second)
    {
        return new ExpressionTerm(this, first, second);
    }

    protected internal override Expression3 aafm(FieldElement first, FieldElement second, FieldElement[] rest)
    {
        return new ExpressionTerm(this, first, second, rest);
    }

    public override bool aafp()
    {
        return false;
    }

    /// <summary>
    /// Width and Height return the same constants passed to the base constructor, and the two
    /// offsets return the same zeros.
    /// </summary>
    public int Width()
    {
        return 409;
    }

    public bool IsEnabled()
    {
        return true;
    }

    public int Height()
    {
        return 87;
    }

    public int HorizontalOffset()
    {
        return 0;
    }

    public int VerticalOffset()
    {
        return 0;
    }

    /// <summary>
    /// Packs two 7-word EncodedEntry arrays (ckxa) per term, from bwou and then bwov, so term i
    /// fills words 14i to 14i+13. Example: count 2 needs 28 words, and the second term starts at
    /// word 14. Each entry must be an EncodedEntry or the cast throws.
    /// </summary>
    public override BatchResult aafm(Expression3[] items, int start, int count)
    {
        ulong[] values = new ulong[count * 7 * 2];
        int offset = 0;
        for (int i = 0; i < count; i++)
        {
            Expression3 item = items[start + i];
            ArrayUtil3.djpv(((EncodedEntry)item.bwou()).ckxa, 0, values, offset);
            offset += 7;
            ArrayUtil3.djpv(((EncodedEntry)item.bwov()).ckxa, 0, values, offset);
            offset += 7;
        }
        return new PackedEncodingTable.PackedTableCursor(this, values, count);
    }

    /// <summary>
    /// Holds the owner, the packed words and the term count produced by the batch method.
    /// </summary>
    private sealed class PackedTableCursor : ItemListBase
    {
        private readonly PackedEncodingTable owner;
        private readonly ulong[] values;
        private readonly int count;

        internal PackedTableCursor(PackedEncodingTable owner, ulong[] values, int count)
        {
            this.owner = owner;
            this.values = values;
            this.count = count;
        }
    }
}
