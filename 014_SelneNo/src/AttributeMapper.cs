/// <summary>
/// Walks a run of CadAttribute records into a HatchDefinitionBlock. It starts from the attribute
/// passed to the constructor and fetches each next one with source.GetFirstColor() until a Cad000
/// code ends the run. Cad090 records go to the block header, non-null Cad310 values are appended to
/// the payload data through AppendHexBytes, and other codes are passed over.
/// </summary>
[Tag]
internal sealed class AttributeMapper : RecordVisitor
{
    private CadAttribute current;
    private IPaintSource source;
    private CadAttribute lastAttribute;

    public AttributeMapper(IPaintSource source, CadAttribute first)
    {
        this.source = source;
        this.current = first;
    }

    public CadAttribute GetLastAttribute()
    {
        return this.lastAttribute;
    }

    public override void VisitRecord02(HatchDefinitionBlock block)
    {
        bool reading = true;
        while (reading)
        {
            CadGroupCode code = this.current.Attribute;
            switch (code)
            {
                case CadGroupCode.Cad000:
                    reading = false;
                    break;
                case CadGroupCode.Cad090:
                    block.GetHeader().AddAttribute(this.current);
                    break;
                case CadGroupCode.Cad310:
                    if (this.current.Value != null)
                    {
                        block.GetPayload().Data = AppendHexBytes(block.GetPayload().Data, this.current);
                    }
                    break;
            }

            if (reading)
            {
                this.current = this.source.GetFirstColor();
            }
            else
            {
                // The Cad000 attribute is not consumed here; it stays in lastAttribute, which
                // GetLastAttribute returns (null before any visit).
                this.lastAttribute = this.current;
            }
        }
    }
}
