/*
 * Moves a view table record between a CAD object stream and a CadViewTableObject, and adds that
 * view to the document. ReadBody reads the handle, extended data, reactor count, label text and
 * two flags, then calls ShouldReadChildren to fill in the view's geometry, clip distances and mode
 * bits. ShouldWriteChildren emits those body fields in the same order. Empty virtual hooks let
 * subclasses add fields at fixed points in both sequences. ReadExtraData later resolves owned
 * handle entries into the view's soft owner, visual style and hard owner handles.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadViewRecord2 : CadOwnedObjectEntry
{
    /// <summary>
    /// The single view object that every read fills and every write reads from; it is assigned
    /// once, in the constructor.
    /// </summary>
    private readonly CadViewTableObject view;

    public CadViewRecord2(CadViewTableObject cadObject, AcDbObjectType databaseObjectType, DimensionData handleCreationService)
        : base(cadObject, databaseObjectType, handleCreationService)
    {
        this.view = cadObject;
    }

    public CadViewTableObject GetView()
    {
        return this.view;
    }

    /// <summary>
    /// Registers the view in the document's view list; nothing here checks whether it is already
    /// present.
    /// </summary>
    public override void ReadCommonData(CadDocument2 visibilityObject)
    {
        visibilityObject.GetViews().Add(this.GetView());
    }

    public override void ReadBody()
    {
        long handle = this.GetHandle2();
        // The numeric handle becomes the owner object's handle string, formatted with a format
        // string taken from the resource table.
        this.GetOwnerObject2().ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.GetOwnerObject2().XdataContainer);

        this.GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        // The reactor count is read between the two help-reader calls, so this order is part of
        // the stream layout.
        this.GetOwnerObject2().Numreactors = this.ReadReactorCount();
        this.GetHelpReader().__nafba8b74e603200b51aadd67();

        // The text comes through the ReadText override, which in this class reads a label rather
        // than a plain string.
        this.TextValue = this.ReadText();
        this.dafr = this.ReadBit();
        // Consumes the view flags field; subclasses can override ReadViewFlags to read a different
        // layout at this point.
        this.ReadViewFlags();
        this.dafs = this.ReadSecondaryFlag();
        // ShouldReadChildren reads the view body, and the tail is read only when it returns true,
        // which this class always does.
        if (!this.ShouldReadChildren())
            return;

        this.ReadTail();
    }

    public override bool ShouldReadChildren()
    {
        // The name is taken from GetTextValue, so ReadBody must have read the text before this
        // method runs.
        this.view.Name = this.GetTextValue();

        this.view.ViewHeight = this.ReadDoubleField();
        this.view.ViewWidth = this.ReadDoubleField();

        // The center point is two-dimensional, while the target and direction are
        // three-dimensional; all three are read into the view's existing point objects.
        this.ReadPoint2DInto(this.view.CenterPoint);

        this.Read3DPointInto(this.view.TargetPoint);
        this.Read3DPointInto(this.view.ViewDirection);

        this.view.TwistAngle = this.ReadDoubleField();

        this.view.LensLength = this.ReadDoubleField();

        this.view.FrontClipping = this.ReadDoubleField();
        this.view.BackClipping = this.ReadDoubleField();

        // Packs four bits into ViewMode, with the fourth bit inverted. Reading true, false, true,
        // false gives 1 + 0 + 4 + 16 = 21. Reading true for the fourth bit leaves bit 16 clear.
        int perspective = this.ReadBit() ? 1 << 0 : 0;
        int frontClip = this.ReadBit() ? 1 << 1 : 0;
        int backClip = this.ReadBit() ? 1 << 2 : 0;
        int frontZClip = this.ReadBit() ? 0 : 1 << 4;
        this.view.ViewMode = (short)(perspective | frontClip | backClip | frontZClip);

        // The hook calls and the Flag bit must stay in this order, because ShouldWriteChildren
        // emits the same positions in the same sequence.
        this.OnAfterReadView();

        this.OnReadCustom();

        // Flag ends up as 0 or 1, taken from a single bit.
        this.GetView().Flag = Convert.ToInt16(this.ReadBit());

        this.OnReadExtras();

        this.OnReadEnd();

        return true;
    }

    public override bool ShouldWriteChildren()
    {
        // The write order mirrors the reads in ShouldReadChildren field for field, so changing one
        // sequence means changing the other.
        this.reader.ccur(this.view.ViewHeight);
        this.reader.ccur(this.view.ViewWidth);

        this.reader.ccuu(this.view.CenterPoint);
        this.reader.ccup(this.view.TargetPoint);
        this.reader.ccup(this.view.ViewDirection);

        this.reader.ccur(this.view.TwistAngle);

        this.reader.ccur(this.view.LensLength);

        this.reader.ccur(this.view.FrontClipping);
        this.reader.ccur(this.view.BackClipping);

        short viewMode = this.view.ViewMode;
        // The first three written bits are the tests of mask values 1, 2 and 4, so a ViewMode of
        // 21 writes true, false, true.
        this.reader.ccui((viewMode & (1 << 0)) != 0);
        this.reader.ccui((viewMode & (1 << 1)) != 0);
        this.reader.ccui((viewMode & (1 << 2)) != 0);
        // Writing tests bit 16, matching the bit that reading sets for the same position.
        this.reader.ccui((viewMode & (1 << 4)) == 0);

        this.OnWriteStart();

        this.OnWriteCustom();

        // Any nonzero Flag is written as a true bit, so it reads back as 1.
        this.reader.ccui(this.GetView().Flag != 0);

        this.OnWriteExtras();

        this.OnWriteEnd();

        return true;
    }

    internal override string ReadText()
    {
        return this.ReadLabel();
    }

    #region overriden methods
    /// <summary>
    /// The view name serves as this record's handle string.
    /// </summary>
    protected override string GetHandleString()
    {
        return this.view.Name;
    }
    protected override bool GetIsLinked()
    {
        return false;
    }
    protected override bool GetIsShared()
    {
        return false;
    }
    #endregion

    #region protocol methods
    /// <summary>
    /// Default layout: the view flags are a short. Subclasses may replace it.
    /// </summary>
    protected virtual short ReadViewFlags()
    {
        return this.ReadShort();
    }

    protected virtual bool ReadSecondaryFlag()
    {
        return this.ReadBit();
    }

    protected virtual void OnAfterReadView()
    {
    }

    protected virtual void OnReadExtras()
    {
    }

    protected virtual void OnReadCustom()
    {
    }

    protected virtual void OnReadEnd()
    {
    }

    protected virtual void OnWriteStart()
    {
    }

    protected virtual void OnWriteExtras()
    {
    }

    protected virtual void OnWriteCustom()
    {
    }

    protected virtual void OnWriteEnd()
    {
    }

    protected virtual void OnHandleRead(DwgObjectReader hardOwner)
    {
    }
    #endregion

    public override void ReadExtraData(EntityCollection ownedObjects)
    {
        base.ReadExtraData(ownedObjects);
        // Only entries with code 4, 5 or 3 are handled. A lookup whose result has an unexpected
        // type leaves the matching view field unchanged.
        foreach (HandleEntry pointer in this.GetOwnedItems())
        {
            if (pointer.GetCode() == 4)
            {
                var owned = ownedObjects.FindByHandle(pointer.GetHandle());
                if (owned is CadViewTableHandler)
                    this.view.SoftOwner = ((CadViewTableHandler)owned).GetViewTable().ObjectHandle;
                // This hook runs for every code-4 entry, whatever type the lookup returned.
                this.OnHandleRead(owned);
            }
            else if (pointer.GetCode() == 5)
            {
                var owned = ownedObjects.FindByHandle(pointer.GetHandle());
                if (owned is VisualStyleObject2)
                    this.view.VisualStyleHandle = ((VisualStyleObject2)owned).GetVisualStyle().ObjectHandle;
            }
            else if (pointer.GetCode() == 3)
            {
                var owned = ownedObjects.FindByHandle(pointer.GetHandle());
                if (owned is CadDictionaryObject)
                    this.view.HardOwner = ((CadDictionaryObject)owned).GetDictionary().ObjectHandle;
            }
        }
    }
}
