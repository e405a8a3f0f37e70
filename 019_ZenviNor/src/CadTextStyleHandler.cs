/*
 * Writes a text style table record to a CAD object stream, taking every value from the
 * CadStyleTableObject given at construction. HasExtraData appends the style's flags, sizes and
 * font names in a fixed order. CollectReferences adds any missing soft owner and root entries to
 * the reactor list. PrepareForSave clears the names of attached extended data.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBEntities;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dgn.DgnEntities;
using ZenviNor.FileFormats.Cad.Dgn.DgnElements;
using ZenviNor.FileFormats.Cad.Dgn.DgnTransMatrixs;
using System;
using ZenviNor.FileFormats.Cad.KnownSystemVariables;
using ZenviNor.FileFormats.Cad.CadUtilityObjects;
using ZenviNor.Blocks;
using ZenviNor.FileFormats.Cad.Dgn;
using ZenviNor.FileFormats.Cad.Dxf;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.CadPdfOptions;
using ZenviNor.Blocks.Readers;


internal class CadTextStyleHandler : OwnedObjectRecord
{
    /// <summary>
    /// These codes tag reactor entries, and CollectReferences matches on them so that no entry is
    /// added twice.
    /// </summary>
    private const int SoftOwnerHandleCode = 4;
    private const int RootHandleCode = 5;

    private readonly CadStyleTableObject styleObject;

    public CadTextStyleHandler(BitWriter5 cadBaseEntity, CadStyleTableObject obj, DimensionData e) : base(cadBaseEntity, obj,
        AcDbObjectType.STYLE, e)
    {
        styleObject = obj;
    }

    public CadStyleTableObject GetStyleObject()
    {
        return styleObject;
    }

    public override bool HasExtraData()
    {
        var isVerticalText = (GetStyleObject().StyleFlag & 1) != 0;
        var isShapeFile = (GetStyleObject().StyleFlag & 4) != 0;
        WriteFlag(isVerticalText);
        WriteFlag(isShapeFile);
        // FixedHeight goes first, then the commented fields below; a WidthFactor of 0.0 is written
        // as 1.0, while any other value, such as 0.8, is written unchanged.
        WriteDouble(GetStyleObject().FixedHeight);

        //Width factor for this style
        WriteDouble(GetStyleObject().WidthFactor == 0.0 ? 1.0 : GetStyleObject().WidthFactor);
        //Oblique angles(radian)
        WriteDouble(GetStyleObject().ObliqueAngle);
        //Text generation flags
        WriteByte((byte)GetStyleObject().TextGenerationFlag);
        //Last height
        WriteDouble(GetStyleObject().LastHeight);
        //Primary font name
        WriteString(GetStyleObject().PrimaryFontName);
        //Big font name
        WriteString(GetStyleObject().BigFontName);

        // Always returns true, so every style record carries this data.
        return true;
    }

    public override void CollectReferences(ItemCollection12 imgStream)
    {
        HandleEntry owner;

        // SoftOwner holds the owner handle as a hex string, so "1A" becomes 26; a null or empty
        // string skips this step.
        if (!string.IsNullOrEmpty(GetStyleObject().SoftOwner))
        {
            var ownreID = Convert.ToInt64(GetStyleObject().SoftOwner, 16);
            var adbDictionary = imgStream.Find(ownreID) as StyleControlObject;

            owner = GetReactors().Find(handleRef => handleRef.GetCode() == SoftOwnerHandleCode && handleRef.GetHandle() == ownreID);

            // A soft owner entry is added only when the handle resolves to a StyleControlObject
            // and no code-4 entry with that handle exists yet.
            if (adbDictionary != null)
            {
                if (owner == null)
                {
                    owner = new HandleEntry();
                    owner.SetCode(SoftOwnerHandleCode);
                    owner.SetIndex(CountSignificantBytes(ownreID));
                    owner.SetHandle(ownreID);
                    GetReactors().Add(owner);
                }
            }
        }

        var master = GetReactors().Find(handleRef => handleRef.GetCode() == RootHandleCode &&
                                        handleRef.GetIndex() == 0 &&
                                        handleRef.GetHandle() == 0);

        // The root entry with code 5, index 0 and handle 0 is added once, so a repeat call finds
        // it and returns.
        if (master != null) return;
        master = new HandleEntry();
        master.SetCode(RootHandleCode);
        master.SetIndex(0);
        master.SetHandle(0);
        GetReactors().Add(master);
    }

    public override void PrepareForSave(ItemCollection12 imgStream)
    {
        if (GetStyleObject().XdataContainer != null && GetStyleObject().XdataContainer.Xdatas.Count > 0)
        {
            foreach (CadXdata xData in GetStyleObject().XdataContainer.Xdatas)
            {
                // Each extended data item loses its name before saving, while its values stay in
                // place.
                xData.Name = null;
            }
        }
    }

    public override void WriteString(string name)
    {
        // The font names written by HasExtraData go through this override to WriteStringField.
        WriteStringField(name);
    }

    protected override string GetEntityName()
    {
        return GetStyleObject().StyleName;
    }

    protected override bool GetLockedFlag()
    {
        // Bit 64 of StyleFlag drives the locked flag, and bit 16 drives the enabled flag below.
        return (GetStyleObject().StyleFlag & 64) != 0;
    }

    protected override bool GetEnabledFlag()
    {
        return (GetStyleObject().StyleFlag & 16) != 0;
    }
}
