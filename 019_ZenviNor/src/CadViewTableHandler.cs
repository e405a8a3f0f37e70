/*
 * Reads and writes a view table object and links it to its owner. ReadBody fills the table's
 * handle and extended data, then gathers the trailing object references into the items list.
 * ReadExtraData later resolves the code-4 references against the loaded entities to set SoftOwner,
 * and ReadCommonData copies the handle and SoftOwner into the document's view group codes. Process
 * writes the same sections back, with the items last. Subclasses supply the layout through the
 * empty On* hooks, which run at fixed points in both directions.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;

internal class CadViewTableHandler : DwgObjectReader {

    // -------------------------------------------------
    // FIELDS / PROPERTIES
    // -------------------------------------------------
    private CadViewTableObject viewTable;
    /// <summary>
    /// Object references gathered by ReadTail; WriteFields emits them again in the same order.
    /// </summary>
    private List<HandleEntry> items;



    // -------------------------------------------------
    // CONSTRUCTORS
    // -------------------------------------------------
    public CadViewTableHandler(CadViewTableObject table, AcDbObjectType objectType, DimensionData data):
        base(table, objectType, data) {
        this.viewTable = table;
        this.SetItems(new System.Collections.Generic.List<HandleEntry>());
    }

    // -------------------------------------------------
    // PUBLIC METHODS
    // -------------------------------------------------
    public override void ReadExtraData(EntityCollection entities) {
        // Every code-4 entry assigns SoftOwner, so when several are present the last one decides
        // the value. A handle with no loaded object gets a resource string instead of a hex
        // handle.
        foreach(HandleEntry entry in this.GetItems()) {
            if (entry.GetCode() != 4)
                continue;

            DwgObjectReader owner = entities.FindByHandle(entry.GetHandle());
            CadViewTableObject table = this.viewTable;
            string softOwner;
            if (owner == null) {
                softOwner = ResourceStrings2.GetString(-923332216);
            } else {
                // Formats the owner's handle as uppercase hex; for example, 418 becomes "1A2".
                softOwner = owner.GetHandle2().ToString("X");
            }

            table.SoftOwner = softOwner;
        }
    }



    public CadViewTableObject GetViewTable() {
        return this.viewTable;
    }

    protected System.Collections.Generic.List<HandleEntry> GetItems() {
        return this.items;
    }

    protected void SetItems(List<HandleEntry> value) {
        this.items = value;
    }

    public override void ReadBody() {
        long handle = this.GetHandle2();
        this.viewTable.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.viewTable.XdataContainer);
        this.OnLoadHeader();
        // Neither integer read in this method is stored; Process writes 0 at both matching
        // positions.
        this.ReadInt();
        this.OnReadNames();
        this.OnReadTail();
        this.ReadInt();
        this.ReadTail();
    }

    public override void Process(BitWriter5 writer) {
        this.reader.WriteXData(this.viewTable.XdataContainer);
        this.OnWriteHeader();
        this.reader.WriteInteger(0);
        this.OnWriteTail();
        this.reader.WriteInteger(0);
        this.WriteFields(writer);
    }

    public override void ReadCommonData(CadDocument2 document) {
        // Init runs before the handle and SoftOwner are copied, so the copied values land on the
        // initialized group codes.
        document.GetViews().CadSymbolTableGroupCodes.Init();
        CadSymbolTableGroupCodes groupCodes = document.GetViews().CadSymbolTableGroupCodes;
        groupCodes.ObjectHandle = this.viewTable.ObjectHandle;
        document.GetViews().CadSymbolTableGroupCodes.SoftOwner = this.viewTable.SoftOwner;
    }

    protected virtual void OnLoadHeader() {
    }

    protected virtual void OnWriteHeader() {
    }

    protected virtual void OnReadNames() {
    }

    protected virtual void OnReadTail() {
    }

    protected virtual void OnWriteTail() {
    }

    protected override void ReadTail() {
        int trailerSize = 24;
        // Reads references until the position comes within 24 of the value from czfd(), leaving
        // that final span unread; if the position already starts at or past that limit, no items
        // are added.
        while(this.GetPosition() < this.GetStream().czfd() - trailerSize) {
            this.GetItems().Add(this.ReadObjectRef());
        }
    }

    protected override void WriteFields(BitWriter5 writer) {
        foreach(HandleEntry entry in this.GetItems()) {
            this.reader.__n93c0563273cdad678246dfe8(entry);
        }
    }
}
