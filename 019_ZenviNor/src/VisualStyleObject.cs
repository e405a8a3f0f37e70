/*
 * Writes a visual style object into a bit buffer and gathers its handle references.
 * CollectReferences fills the reactor list with code-4 handle entries for the soft owner and each
 * reactor. OnInitialize then passes each entry on, and Close calls it only when the second bit
 * block is null.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class VisualStyleObject : CadObjectRecord3
{
    protected CadVisualStyle VisualStyle;
    /// <summary>
    /// Holds the entries that CollectReferences gathers and OnInitialize consumes; the constructor
    /// starts it empty.
    /// </summary>
    private System.Collections.Generic.List<HandleEntry> ownerItems;

    public VisualStyleObject(BitWriter5 dwgWriter, CadVisualStyle cadVisualStyle, DimensionData codePage)
        : base(AcDbObjectType.VISUALSTYLE, codePage)
    {
        SetBuffer(dwgWriter);
        this.VisualStyle = cadVisualStyle;
        SetReactorList(new System.Collections.Generic.List<HandleEntry>());
    }

    public override void Close()
    {
        GetBuffer().AppendBits(VisualStyle.fpwd());

        if (VisualStyle.fpwf() != null)
        {
            // When a second block is present, the end position is set to one past the current
            // position before that block is appended.
            SetEndPosition(GetBuffer().GetPosition() + 1);
            GetBuffer().AppendBits(VisualStyle.fpwf());
            GetContext().bogm();
        }
        else
        {
            GetContext().bogm();
            OnInitialize();
        }
    }

    public override void CollectReferences(ItemCollection12 drawingCollection)
    {
        if (!string.IsNullOrEmpty(VisualStyle.SoftOwner))
        {
            // Handles are hexadecimal strings, so "1F" gives 31, and a non-hex string makes
            // Convert.ToInt64 throw FormatException.
            long softOwnerHandle = System.Convert.ToInt64(VisualStyle.SoftOwner, 16);
            CadObjectRecord3 objectPrinted =
                (CadObjectRecord3)drawingCollection.Find(softOwnerHandle);

            HandleEntry softOwner = ownerItems.Find(x =>
                x.GetCode() == 4 &&
                x.GetHandle() == softOwnerHandle);
            // The soft owner is added only when the drawing holds that object and no code-4 entry
            // with the same handle exists yet.
            if (objectPrinted != null && softOwner == null)
            {
                softOwner = new HandleEntry();
                softOwner.SetCode(4);
                softOwner.SetIndex(CountSignificantBytes(softOwnerHandle));
                softOwner.SetHandle(softOwnerHandle);
                ownerItems.Add(softOwner);
            }
        }

        // Reactors get no duplicate check, so each call appends every reactor again.
        foreach (string reactorHandle in VisualStyle.Reactors)
        {
            var reactorHandleValue = System.Convert.ToInt64(reactorHandle, 16);
            HandleEntry reactor = new HandleEntry();
            reactor.SetCode(4);
            reactor.SetIndex(CountSignificantBytes(reactorHandleValue));
            reactor.SetHandle(reactorHandleValue);
            ownerItems.Add(reactor);
        }
    }

    protected System.Collections.Generic.List<HandleEntry> GetReactorList()
    {
        return ownerItems;
    }

    protected void SetReactorList(System.Collections.Generic.List<HandleEntry> value)
    {
        ownerItems = value;
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry item in GetReactorList())
        {
            __n93c0563273cdad678246dfe8(item);
        }
    }
}
