/*
 * Serializes a line type table record into a DWG bit stream. CollectReferences builds the handle
 * list and clears hasFlag when a hard owner exists. PrepareShapeText packs element text into a
 * 256-byte buffer and assigns ShapeNumber offsets. Close then writes the common header fields,
 * followed by the line type body from HasExtraData. Both preparation steps have to run before
 * Close, because Close writes hasFlag, the ShapeNumber values and the buffer that they fill.
 */
using System;

using ZenviNor;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class LineTypeTableWriter2 : OwnedObjectRecord
{
    private readonly CadLineTypeTableObject lineTypeTable;
    private bool hardOwnerPresent;
    /// <summary>
    /// Filled by PrepareShapeText; elements not marked as text add no bytes to it.
    /// </summary>
    protected byte[] shapeTextBytes;

    public LineTypeTableWriter2(BitWriter5 writer, CadLineTypeTableObject cadObject, DimensionData acDbFile)
        : base(writer, cadObject, AcDbObjectType.LTYPE, acDbFile)
    {
        this.lineTypeTable = cadObject;
        // Starts true and is cleared by CollectReferences when a hard owner handle is present;
        // Close writes it as the XDictionary-missing flag.
        this.hasFlag = true;
    }

    protected bool GetHardOwnerPresent()
    {
        return this.hardOwnerPresent;
    }

    protected void SetHardOwnerPresent(bool value)
    {
        this.hardOwnerPresent = value;
    }

    public CadLineTypeTableObject GetLineTypeTable()
    {
        return this.lineTypeTable;
    }

    public override void Close()
    {
        this.WriteXData(this.Owner().XdataContainer);
        this.GetObjectReader().WriteReserved(0);
        this.WriteReactorCount(Owner().Numreactors);
        this.GetObjectReader().WriteXDictionaryMissing(this.hasFlag);
        this.WriteString(this.GetEntityName());
        // In this class the locked and enabled flags are false and the shape count is 0.
        this.WriteFlag(this.GetLockedFlag());
        this.WriteShapeCount(0);
        this.WriteEnabledFlag(this.GetEnabledFlag());

        // HasExtraData writes the line type body as a side effect and here always returns true, so
        // OnInitialize runs after it.
        if (this.HasExtraData())
        {
            this.OnInitialize();
        }
    }

    public override bool HasExtraData()
    {
        this.WriteString(this.GetLineTypeTable().Description);
        this.WriteDouble(this.GetLineTypeTable().PatternLength);
        this.WriteByte((byte)this.GetLineTypeTable().AlignmentCode);
        // The element count is cast to a byte, so only its low eight bits are kept.
        this.WriteByte((byte)this.GetLineTypeTable().LineTypeElements.Count);

        foreach (CadLineTypeTableElement lineTypeElement in this.GetLineTypeTable().LineTypeElements)
        {
            this.WriteDouble(lineTypeElement.DashDotLength);
            this.WriteSmallInt(lineTypeElement.ShapeNumber);
            this.WriteReal(lineTypeElement.Offset.X);
            this.WriteReal(lineTypeElement.Offset.Y);
            this.WriteDouble(lineTypeElement.Scale);
            this.WriteDouble(lineTypeElement.RotationAngle);
            this.WriteSmallInt((short)lineTypeElement.ShapeFlag);
        }

        // The shape text buffer follows the elements, and each text element's ShapeNumber written
        // above is its offset in this buffer.
        this.WriteShapeText();
        return true;
    }

    public override void CollectReferences(ItemCollection12 dwgCommon)
    {
        HandleEntry scanner;

        // Soft owner and reactor handles are parsed with Convert.ToInt64 in base 16, so "1F" gives
        // 31. A string that is not hex throws FormatException, unlike the TryParse paths below.
        if (!string.IsNullOrWhiteSpace(this.GetLineTypeTable().SoftOwner))
        {
            var handleValue = Convert.ToInt64(this.GetLineTypeTable().SoftOwner, 16);
            var scannerData = new HandleEntry();
            scannerData.SetCode(4);
            scannerData.SetIndex(this.CountSignificantBytes(handleValue));
            scannerData.SetHandle(handleValue);
            scanner = scannerData;
            this.GetReactors().Add(scanner);
        }

        foreach (var handle in this.GetLineTypeTable().Reactors)
        {
            var handleValue = Convert.ToInt64(handle, 16);
            var scannerData = new HandleEntry();
            scannerData.SetCode(4);
            scannerData.SetIndex(this.CountSignificantBytes(handleValue));
            scannerData.SetHandle(handleValue);
            scanner = scannerData;
            this.GetReactors().Add(scanner);
        }

        HandleEntry hardOwnerscanner;

        if (!string.IsNullOrWhiteSpace(this.GetLineTypeTable().HardOwner))
        {
            var handleValue = Convert.ToInt64(this.GetLineTypeTable().HardOwner, 16);
            var hardOwnerscannerdata = new HandleEntry();
            // The hard owner entry uses code 3, while the soft owner and reactors use code 4.
            hardOwnerscannerdata.SetCode(3);
            hardOwnerscannerdata.SetIndex(this.CountSignificantBytes(handleValue));
            hardOwnerscannerdata.SetHandle(handleValue);
            hardOwnerscanner = hardOwnerscannerdata;
            this.GetReactors().Add(hardOwnerscanner);
            this.hasFlag = false;
        }

        // This code-5 entry is added even when XRefBlockHandle is blank or not valid hex; in that
        // case it carries no handle.
        HandleEntry blockControlscanner;
        var blockControlscannerdata = new HandleEntry();
        blockControlscannerdata.SetCode(5);
        blockControlscanner = blockControlscannerdata;
        this.GetReactors().Add(blockControlscanner);

        if (!string.IsNullOrWhiteSpace(this.GetLineTypeTable().XRefBlockHandle))
        {
            long handle;
            if (long.TryParse(this.GetLineTypeTable().XRefBlockHandle, System.Globalization.NumberStyles.HexNumber, null, out handle))
            {
                blockControlscanner.SetIndex(this.CountSignificantBytes(handle));
                blockControlscanner.SetHandle(handle);
            }
        }

        // One code-5 entry is added per line type element whatever its StyleHandle, so the entries
        // line up with the elements in order.
        foreach (var lineTypeElement in this.GetLineTypeTable().LineTypeElements)
        {
            HandleEntry styleHandle;
            var styleHandlescannerdata = new HandleEntry();
            styleHandlescannerdata.SetCode(5);
            styleHandle = styleHandlescannerdata;
            this.GetReactors().Add(styleHandle);

            if (!string.IsNullOrWhiteSpace(lineTypeElement.StyleHandle))
            {
                long handle;
                if (long.TryParse(lineTypeElement.StyleHandle, System.Globalization.NumberStyles.HexNumber, null, out handle))
                {
                    styleHandle.SetIndex(this.CountSignificantBytes(handle));
                    styleHandle.SetHandle(handle);
                }
            }
        }
    }

    public override void PrepareShapeText(ItemCollection12 dwgCommon)
    {
        // A new zeroed buffer is created on each call, so any byte that is skipped acts as a
        // terminator.
        this.shapeTextBytes = new byte[256];

        var index = 0;

        foreach (var lineTypeElement in this.GetLineTypeTable().LineTypeElements)
        {
            if ((lineTypeElement.ShapeFlag & CadLineTypeShapeFlag.IsText) == CadLineTypeShapeFlag.IsText && lineTypeElement.Text != null)
            {
                // The element's number becomes its starting offset. If each character encodes to
                // one byte, texts "AB" then "C" start at 0 and 3, with zeros at 2 and 4. More than
                // 256 bytes in total throws IndexOutOfRangeException.
                lineTypeElement.ShapeNumber = (short)index;

                foreach (var b in ByteConverter.EncodeString(lineTypeElement.Text, this.GetDocument().GetStyle(), CodePages.Default))
                {
                    this.shapeTextBytes[index++] = b;
                }

                // Skipping one byte leaves a zero terminator after each text.
                index++;
            }
        }
    }

    protected override string GetEntityName()
    {
        return this.GetLineTypeTable().Name;
    }

    protected override bool GetLockedFlag()
    {
        return false;
    }

    protected override bool GetEnabledFlag()
    {
        return false;
    }

    protected virtual void WriteShapeText()
    {
        this.GetBuffer().AppendBits(new BitBuffer(this.shapeTextBytes, true));
    }

    protected virtual void WriteShapeCount(short value)
    {
        this.WriteSmallInt(value);
    }

    protected virtual void WriteEnabledFlag(bool value)
    {
        this.WriteFlag(value);
    }
}
