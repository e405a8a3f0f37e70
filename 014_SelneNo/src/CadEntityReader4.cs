/*
 * Holds and parses one group of optional CAD values: short, Int32, string and double entries, a
 * point, and two lists of string entries, each tied to a group code. The constructor builds every
 * entry empty with its code. ReadEntity then fills them from an IPageContainer by pulling values
 * one at a time with GetHeader. ReadEntity expects the codes in one fixed order and consumes each
 * only if it appears at its turn. It returns the first value it did not consume, so the caller can
 * go on from there.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadEntityReader4
{
    private CadPoint coordinates;

    private string text;

    public CadEntityReader4()
    {
        // text is the only field not bound to a group code. It starts as a string-table value, and
        // ReadEntity never changes it.
        text = StringTable.GetString(1522672759);
        bzlt = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad072);
        // Both lists start empty and ReadEntity only appends to them, so reading twice into one
        // instance keeps the items from the first read.
        bzlu = new List<CadStringEntry>();
        bzlv = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad073);
        bzlw = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad091);
        bzlx = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad301);
        bzly = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        coordinates = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030);
        bzma = new List<CadStringEntry>();
        bzmb = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad074);
        bzmc = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad092);
        bzmd = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad302);
        bzme = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad075);
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public CadShortEntry GetColor()
    {
        return bzlt;
    }

    public void SetColor(CadShortEntry value)
    {
        bzlt = value;
    }

    /// <summary>
    /// Returns the live list, so changes the caller makes and items ReadEntity appends later are
    /// seen through the same reference.
    /// </summary>
    public List<CadStringEntry> GetChildren()
    {
        return bzlu;
    }

    public void SetChildren(List<CadStringEntry> value)
    {
        bzlu = value;
    }

    public CadShortEntry GetElevation()
    {
        return bzlv;
    }

    public void SetElevation(CadShortEntry value)
    {
        bzlv = value;
    }

    public CadInt32EntityProperty GetPosition()
    {
        return bzlw;
    }

    public void SetPosition(CadInt32EntityProperty value)
    {
        bzlw = value;
    }

    public CadStringEntry GetTag()
    {
        return bzlx;
    }

    public void SetTag(CadStringEntry value)
    {
        bzlx = value;
    }

    public CadDoubleProperty GetFlag()
    {
        return bzly;
    }

    public void SetFlag(CadDoubleProperty value)
    {
        bzly = value;
    }

    public CadPoint GetCoordinates()
    {
        return coordinates;
    }

    public void SetCoordinates(CadPoint value)
    {
        coordinates = value;
    }

    public List<CadStringEntry> GetExtraItems()
    {
        return bzma;
    }

    public void SetExtraItems(List<CadStringEntry> value)
    {
        bzma = value;
    }

    public CadShortEntry GetThickness()
    {
        return bzmb;
    }

    public void SetThickness(CadShortEntry value)
    {
        bzmb = value;
    }

    public CadInt32EntityProperty GetScale()
    {
        return bzmc;
    }

    public void SetScale(CadInt32EntityProperty value)
    {
        bzmc = value;
    }

    public CadStringEntry GetHandle()
    {
        return bzmd;
    }

    public void SetHandle(CadStringEntry value)
    {
        bzmd = value;
    }

    public CadShortEntry GetOffset()
    {
        return bzme;
    }

    public void SetOffset(CadShortEntry value)
    {
        bzme = value;
    }

    /// <summary>
    /// bFilter is the value the caller has already read. When its code is not Cad001, nothing is
    /// consumed and it comes back unchanged. Otherwise the Cad001 value is not stored anywhere, and
    /// reading starts with the next value.
    /// </summary>
    internal CadEntityValue ReadEntity(CadEntityValue bFilter, IPageContainer r)
    {
        if (bFilter.GetEntityAttribute() != CadEntityAttribute.Cad001)
        {
            return bFilter;
        }
        bFilter = r.GetHeader();
        // Each single optional code is checked once, at its place in the order. If it is absent,
        // the same value falls through to the next check.
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad072)
        {
            bzlt.twa(bFilter);
            bFilter = r.GetHeader();
        }
        // Every consecutive 331 value becomes a new entry. For the input 001, 331, 331, 073, the
        // list gains two items and 073 is then taken by the next check.
        while (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad331)
        {
            CadStringEntry item = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad331);
            item.twa(bFilter);
            bzlu.Add(item);
            bFilter = r.GetHeader();
        }
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad073)
        {
            bzlv.twa(bFilter);
            bFilter = r.GetHeader();
        }
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad091)
        {
            bzlw.twa(bFilter);
            bFilter = r.GetHeader();
        }
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad301)
        {
            bzlx.twa(bFilter);
            bFilter = r.GetHeader();
        }
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad040)
        {
            bzly.twa(bFilter);
            bFilter = r.GetHeader();
        }
        // Only the first value's code is checked. The next two values are taken as Y and Z by
        // position, without looking at their codes.
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad010)
        {
            coordinates.SetX(bFilter.AsDouble());
            bFilter = r.GetHeader();
            coordinates.SetY(bFilter.AsDouble());
            bFilter = r.GetHeader();
            coordinates.SetZ(bFilter.AsDouble());
            bFilter = r.GetHeader();
        }
        while (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad332)
        {
            CadStringEntry extraItem = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad332);
            extraItem.twa(bFilter);
            bzma.Add(extraItem);
            bFilter = r.GetHeader();
        }
        // Checks never go back. So if 092 arrives and then 074, the 092 is consumed, the 074 is
        // not stored, and the read ends by returning that 074 value.
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad074)
        {
            bzmb.twa(bFilter);
            bFilter = r.GetHeader();
        }
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad092)
        {
            bzmc.twa(bFilter);
            bFilter = r.GetHeader();
        }
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad302)
        {
            bzmd.twa(bFilter);
            bFilter = r.GetHeader();
        }
        if (bFilter.GetEntityAttribute() == CadEntityAttribute.Cad075)
        {
            bzme.twa(bFilter);
            bFilter = r.GetHeader();
        }
        // The returned value was read from r but not consumed here, so the caller must treat it as
        // already read.
        return bFilter;
    }
}
