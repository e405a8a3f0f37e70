/*
 * Supplies the version-specific steps of the base header variable handler. Some steps do nothing,
 * one advances the position by one, two consume three integers each, and the rest register handle,
 * word, short and text properties. The registration calls run in the order shown, and that order
 * is the order in which the properties are added. SkipRecords runs the base step first and only
 * then appends the two dictionary handle references.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;

/// <summary>
/// Handles the header variables of a specific file version.
/// </summary>
internal class CadHeaderWriter3 : HeaderVariableWriter
{
    /// <summary>
    /// Reads nothing for this version, so the stream position is left unchanged.
    /// </summary>
    protected override void ReadViewSettings()
    {
    }

    protected override void SkipRecords()
    {
        base.SkipRecords();
        this.AddHandleReferenceProperty(CadHeaderAttribute.DICTIONARY_MATERIALS, CadEntityAttribute.Cad005);
        this.AddHandleReferenceProperty(CadHeaderAttribute.DICTIONARY_COLORS, CadEntityAttribute.Cad005);
    }

    /// <summary>
    /// Skips one position.
    /// </summary>
    protected override void ReadTimerSettings()
    {
        long handle = this.GetPosition();
        // Only advances the position; nothing is read at the skipped place.
        this.SetPosition(handle + 1);
    }

    /// <summary>
    /// Reads three integers.
    /// </summary>
    protected override void ReadSurfaceSettings()
    {
        // The three values are read and discarded, which only moves the reader past them.
        for (int i = 0; i < 3; i++)
            this.ReadInt();
    }

    /// <summary>
    /// Reads three integers.
    /// </summary>
    protected override void ReadTimeSettings()
    {
        for (int i = 0; i < 3; i++)
            this.ReadInt();
    }

    /// <summary>
    /// Adds the version-specific header properties.
    /// </summary>
    protected override void ReadMlineStyleRecords()
    {
        this.AddWordProperty(CadHeaderAttribute.SORTENTS, CadEntityAttribute.Cad280);
        this.AddWordProperty(CadHeaderAttribute.INDEXCTL, CadEntityAttribute.Cad280);
        this.AddWordProperty(CadHeaderAttribute.HIDETEXT, CadEntityAttribute.Cad280);
        this.AddWordProperty(CadHeaderAttribute.XCLIPFRAME, CadEntityAttribute.Cad280);
        this.AddWordProperty(CadHeaderAttribute.DIMASSOC, CadEntityAttribute.Cad280);
        this.AddWordProperty(CadHeaderAttribute.HALOGAP, CadEntityAttribute.Cad280);
        // The two colour properties are added as shorts without an entity attribute, while their
        // neighbours are added as words with the same attribute.
        this.AddShortProperty(CadHeaderAttribute.OBSCOLOR);
        this.AddShortProperty(CadHeaderAttribute.INTERSECTIONCOLOR);
        this.AddWordProperty(CadHeaderAttribute.OBSLTYPE, CadEntityAttribute.Cad280);
        this.AddWordProperty(CadHeaderAttribute.INTERSECTIONDISPLAY, CadEntityAttribute.Cad280);
        // The project name is the last property added in this group and the only text property
        // here.
        this.AddTextProperty(CadHeaderAttribute.PROJECTNAME, CadEntityAttribute.Cad001);
    }

    /// <summary>
    /// Also left empty, so no view records are read for this version.
    /// </summary>
    protected override void ReadViewRecords()
    {
    }
}
