/*
 * Moves an MText entity's line spacing style and spacing factor, plus one flag bit, between the
 * entity and the stream.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal class TextSpacingHandler : MTextEntityHandler
{
    /// <summary>
    /// Reads the objet data.
    /// </summary>
    protected override void OnReadSpacing() {
        GetEntity2().LineSpacingStyle = (CadLineSpacing)ReadShort();
        GetEntity2().SpacingFactor = ReadDoubleField();
        // The bit is read only to advance the stream, and its value is discarded.
        ReadBit();
    }

    /// <summary>
    /// Writes the objet data.
    /// </summary>
    protected override void OnReadInitialHeight() {
        // Writes the same three fields in the same order that OnReadSpacing reads, with the flag
        // always false, so the two methods must stay in step.
        reader.WriteSmallInt((short) GetEntity2().LineSpacingStyle);
        reader.WriteDouble(GetEntity2().SpacingFactor);
        reader.WriteFlag(false);
    }
}
