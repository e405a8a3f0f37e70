/// <summary>
/// Both constructors hand an operand string to bslx. ApplyOperation acts only if asvk() or asvm()
/// is positive; it then passes to bsma().bmbd the value asvs(), plus half of asvk() when asvh()
/// contains either resource string, along with asvu().
/// </summary>
internal class FilterOperation : FilterOperationBase
{
    public FilterOperation(OperationContext record) 
        : base(record) 
        => this.bslx(record.Operands.avhw());

    public FilterOperation(string operands, OperationContext record) 
        : base(record) 
        => this.bslx(operands);

    protected override void ApplyOperation(Glyph glyph)
    {
        float extent = glyph.asvk();
        bool hasExtent = extent > 0 || glyph.asvm() > 0;
        if (hasExtent)
        {
            float shift = glyph.asvh().Contains(ResourceStrings.abpd(-1713683584)) || glyph.asvh().Contains(ResourceStrings.abpd(-1713683847)) ? extent / 2 : 0;
            this.bsma().bmbd(glyph.asvs() + shift, glyph.asvu());
        }
    }
}
