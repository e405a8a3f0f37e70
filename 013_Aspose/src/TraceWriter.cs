/*
 * Stores named entries on a NameValueTag whose two constructor strings come from the string table.
 * WriteEntry sends two keys to integer and boolean settings and passes all other keys to the base,
 * and each typed Write helper pairs a fixed key with its value wrapped in a parameter object.
 */
using System;

internal sealed class TraceWriter : NameValueTag
{

    public TraceWriter() : base(StringTable.Get(2013405141), StringTable.Get(2013405145))
    {

    }

    public override void WriteEntry(string name, string value)
    {
        // Both a null and an empty name raise ArgumentNullException.
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(StringTable.Get(2013405097), StringTable.Get(2013405084));
        }
        // Lower-cased with the current culture before comparing, so mixed-case names reach the
        // special cases; the original name is what gets passed on.
        string f = name.ToLower();
        if (f == StringTable.Get(2013404782))
        {
            // Goes to SetIntSetting instead of the base; this key is the same table entry that
            // WriteInt uses.
            SetIntSetting(name, value);
        }
        else if (f == StringTable.Get(2013404738))
        {
            // Boolean counterpart, sharing its key with WriteFlag.
            SetBoolSetting(name, value);
        }
        else
        {
            base.WriteEntry(name, value);
        }
    }

    /// <summary>
    /// Each helper passes a parameter object rather than a plain string, together with a fixed key
    /// from the string table.
    /// </summary>
    public void WriteText(string value) { WriteEntry(StringTable.Get(2013404723), new StringParameter(value)); }
    public void WriteLabel(string value) { WriteEntry(StringTable.Get(2013404688), new StringParameter(value)); }
    public void WriteCode(string value) { WriteEntry(StringTable.Get(2013404686), new StringParameter(value)); }
    public void WriteFormat(FormatParameter value) { WriteEntry(StringTable.Get(2013404902), value); }
    public void WriteTag(string value) { WriteEntry(StringTable.Get(2013404894), new StringParameter(value)); }
    /// <summary>
    /// Enum values are stored as their ToString text, which is the member name for a defined value.
    /// </summary>
    public void WriteNumberValue(NumberValueKind value) { WriteEntry(StringTable.Get(2013404877), new StringParameter(value.ToString())); }
    public void WriteInt(int value) { WriteEntry(StringTable.Get(2013404782), new IntParameter(value)); }
    public void WriteMessage(MessageKind value) { WriteEntry(StringTable.Get(2013404846), new StringParameter(value.ToString())); }
    public void WriteSource(string value) { WriteEntry(StringTable.Get(2013404802), new StringParameter(value)); }
    public void WriteHost(string value) { WriteEntry(StringTable.Get(2013404538), new StringParameter(value)); }
    public void WriteBody(string value) { WriteEntry(StringTable.Get(2013404498), new StringParameter(value)); }
    public void WriteMethod(string value) { WriteEntry(StringTable.Get(2013404493), new StringParameter(value)); }
    public void WriteOrigin(string value) { WriteEntry(StringTable.Get(2013404472), new StringParameter(value)); }
    public void WriteUser(string value) { WriteEntry(StringTable.Get(2013404436), new StringParameter(value)); }
    public void WriteGroup(string value) { WriteEntry(StringTable.Get(2013404417), new StringParameter(value)); }
    public void WriteError(string value) { WriteEntry(StringTable.Get(2013404666), new StringParameter(value)); }
    public void WriteDetails(ContextParameter value) { WriteEntry(StringTable.Get(2013404634), value); }
    public void WriteNote(string value) { WriteEntry(StringTable.Get(2013404599), new StringParameter(value)); }
    public void WriteRecord(RecordParameter value) { WriteEntry(StringTable.Get(2013404576), value); }
    public void WriteSection(string value) { WriteEntry(StringTable.Get(2013404569), new StringParameter(value)); }
    public void WriteFlag(bool value) { WriteEntry(StringTable.Get(2013404738), new BoolParameter(value)); }
    public void WriteMarker(string value) { WriteEntry(StringTable.Get(2013404279), new StringParameter(value)); }
    public void WriteContext(ContextParameter value) { WriteEntry(StringTable.Get(2013404270), value); }
    public void WriteTitle(string value) { WriteEntry(StringTable.Get(2013404248), new StringParameter(value)); }
    public void WriteKind(string value) { WriteEntry(StringTable.Get(2013404232), new StringParameter(value)); }


}
