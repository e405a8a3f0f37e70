/*
 * Reads and writes the select-palette record's single field, the object index, as one 16-bit word.
 * Both directions reject any object that is not a WmfSelectPalette with an ArgumentException
 * naming the handler and the actual type.
 */
using SelneNo.FileFormats.Wmf.Objects;

using System;

internal sealed class WmfSelectPaletteHandler : WmfRecordHandler2
{
    public override void Execute(WmfObject currentObject, WmfReader reader, WmfRecord record)
    {
        var objectToSet = currentObject as WmfSelectPalette;
        if (objectToSet == null)
            throw new ArgumentException(GetType().Name + "->" + "Inproper object : " + currentObject.GetType().Name);

        // Reads exactly two bytes; Serialize writes the same value back with WriteWord.
        objectToSet.ObjectIndex = reader.ReadUInt16();
    }
    public override void Serialize(WmfObject currentObject, BinaryStreamWriter writer)
    {
        var objectToWrite = currentObject as WmfSelectPalette;
        if (objectToWrite == null)
            throw new ArgumentException(GetType().Name + "->" + "Inproper object : " + currentObject.GetType().Name);

        writer.WriteWord(objectToWrite.ObjectIndex);
    }

}
