/*
 * Reads a placeholder object: its handle, extended data, reactor count and a flag, followed by the
 * trailing object references gathered into _handles. The same list is written back by WriteFields
 * during Process and scanned by ReadExtraData to set the soft owner. ReadBody must therefore run
 * before either of them for the list to hold anything. The empty virtual hooks let subclasses read
 * extra fields at fixed points.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Reads and writes a placeholder object together with its trailing handle references
/// </summary>
internal class WipeoutObjectReader : DwgObjectReader
{
    private CadPlaceholderObject _wipeout;
    private List<HandleEntry> _handles;

    public WipeoutObjectReader(CadPlaceholderObject wipeout, AcDbObjectType objectType, DimensionData data) : base(wipeout, objectType, data)
    {
        SetWipeout(wipeout);
        // The list starts empty, so WriteFields and ReadExtraData do nothing until ReadTail fills
        // it.
        _handles = new List<HandleEntry>();
    }

    protected CadPlaceholderObject GetWipeout() { return _wipeout; }

    protected void SetWipeout(CadPlaceholderObject wipeout)
    {
        _wipeout = wipeout;
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add((CadBaseObject)GetWipeout());
    }

    public override void ReadBody()
    {
        CadPlaceholderObject wipeout = GetWipeout();
        wipeout.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(GetWipeout().XdataContainer);
        ReadPreamble();
        GetWipeout().Numreactors = ReadInt();
        ReadHandles();
        GetHelpReader().ReadFlag();
        // This must come last, because it consumes every remaining reference up to the trailing
        // bits.
        ReadTail();
    }

    public override void Process(BitWriter5 writer)
    {
        reader.WriteXData(GetWipeout().XdataContainer);
        ReadTrailer();
        reader.WriteInteger(0);
        ReadFooter();
        GetHelpWriter().WriteFlag(false);
        WriteFields(writer);
    }

    protected virtual void ReadPreamble()
    {
    }

    protected virtual void ReadHandles()
    {
    }

    protected virtual void ReadTrailer()
    {
    }

    protected virtual void ReadFooter()
    {
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }

    internal override void WriteText(string text)
    {
        WriteLabel(text);
    }

    protected override void ReadTail()
    {
        int tailBits = 24;
        // References are read until fewer than 24 bits remain. With a length of 500, the loop
        // stops once the position reaches 476.
        while (GetPosition() < GetStream().GetBitLength() - tailBits)
        {
            _handles.Add(ReadObjectRef());
        }
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        foreach (HandleEntry handle in _handles)
        {
            reader.WriteHandle(handle);
        }
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        foreach (HandleEntry handle in _handles)
        {
            // Only code-4 entries set the soft owner; if there are several, the last one wins.
            if (handle.GetCode() != 4)
                continue;
            CadPlaceholderObject wipeout = GetWipeout();
            wipeout.SoftOwner = handle.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
        }
    }
}
