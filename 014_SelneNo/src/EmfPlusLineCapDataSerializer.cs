/*
 * Reads and writes the optional fill and outline paths of an EMF+ custom line cap, choosing which
 * ones to handle from the FillData and OutlineData bits of the given flags and always handling
 * fill before outline.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class EmfPlusLineCapDataSerializer
{
    public static EmfPlusCustomLineCapOptionalData ReadCustomLineCapOptionalData(EmfPlusCustomLineCapDataFlags customLineCapDataFlags, BinaryReader reader)
    {
        var customLineCapOptionalData = new EmfPlusCustomLineCapOptionalData();
        if ((customLineCapDataFlags & EmfPlusCustomLineCapDataFlags.FillData) > 0)
        {
            customLineCapOptionalData.FillData = EmfPlusFillPathSerializer.Read(reader);
        }

        if ((customLineCapDataFlags & EmfPlusCustomLineCapDataFlags.OutlineData) > 0)
        {
            customLineCapOptionalData.OutlineData = EmfPlusLinePathSerializer.ReadLinePath(reader);
        }

        return customLineCapOptionalData;
    }

    public static void WriteCustomLineCapOptionalData(
        EmfPlusCustomLineCapOptionalData dataObject, 
        EmfPlusCustomLineCapDataFlags customLineCapDataFlags, 
        BinaryWriter writer)
    {
        // The flags alone decide what is written, so the caller must pass the same flags the
        // reader will later get, or the two sides disagree on which paths follow.
        if ((customLineCapDataFlags & EmfPlusCustomLineCapDataFlags.FillData) > 0)
        {
            EmfPlusFillPathSerializer.Write(dataObject.FillData, writer);
        }

        if ((customLineCapDataFlags & EmfPlusCustomLineCapDataFlags.OutlineData) > 0)
        {
            EmfPlusLinePathSerializer.WriteLinePath(dataObject.OutlineData, writer);
        }
    }
}
