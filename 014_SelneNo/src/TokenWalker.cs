/*
 * Fills a record's class, object and subclass names, version, owner handle, and locked and hidden
 * flags from a stream of tagged entries. VisitRecord121 pulls entries from the reader one at a
 * time and dispatches each by its group code until it meets Cad000, skipping codes it does not
 * handle. The entry that ends the loop is kept and returned by GetLastToken, so it stays available
 * after the visit.
 */
using SelneNo;

[Tag]
internal sealed class TokenWalker : RecordVisitor
{

    private CadAttribute entry;

    private IPaintSource reader;

    private CadAttribute lastToken;

    public TokenWalker(IPaintSource reader, CadAttribute config)
    {
        this.reader = reader;
        this.entry = config;
    }

    public CadAttribute GetLastToken()
    {
        return lastToken;
    }

    public override void VisitRecord121(ObjectRecord4 visitor)
    {
        // The entry passed to the constructor is replaced here before it is ever inspected.
        entry = reader.GetFirstColor();
        bool parsing = true;
        while (parsing)
        {
            switch (entry.Attribute)
            {
                case CadGroupCode.Cad000:
                    parsing = false;
                    break;
                case CadGroupCode.Cad001:
                    visitor.SetClassName(entry.GetStringValue());
                    break;
                case CadGroupCode.Cad002:
                    visitor.SetObjectName(entry.GetStringValue());
                    break;
                case CadGroupCode.Cad003:
                    visitor.SetSubclassName(entry.GetStringValue());
                    break;
                case CadGroupCode.Cad090:
                    visitor.SetVersion(entry.GetIntValue());
                    break;
                case CadGroupCode.Cad091:
                    // The owner handle receives the whole entry rather than a converted value.
                    visitor.GetOwnerHandle().cdsf(entry);
                    break;
                case CadGroupCode.Cad280:
                    visitor.SetIsLocked(entry.GetBoolValue());
                    break;
                case CadGroupCode.Cad281:
                    visitor.SetIsHidden(entry.GetBoolValue());
                    break;
                default:
                    break;
            }

            // A new entry is read only while parsing continues, so the Cad000 entry is the last
            // one consumed.
            if (parsing)
            {
                entry = reader.GetFirstColor();
            }
            else
            {
                lastToken = this.entry;
            }
        }
    }
}
