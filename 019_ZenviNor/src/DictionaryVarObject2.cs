/*
 * Writes a dictionary variable record. CollectReferences first turns the variable's hexadecimal
 * soft-owner string into handle entries. Close then writes the xdata, the reactor count, a false
 * bit, the schema byte and the value string. Its final call to OnInitialize writes the collected
 * handle entries. Because the handles are only written at that last step, CollectReferences has to
 * run before Close for them to appear.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.Sections;

internal class DictionaryVarObject2 : CadObjectRecord3
{
    private CadDictionaryVar dictionaryVar;
    /// <summary>
    /// Filled only by CollectReferences and emptied nowhere in this class, so each extra call
    /// appends the entries again.
    /// </summary>
    private readonly List<HandleEntry> handles;
    public DictionaryVarObject2(BitWriter5 buffer, CadDictionaryVar variable, DimensionData data)
        : base(AcDbObjectType.DICTIONARYVAR, data)
    {
        SetBuffer(buffer);
        SetDictionaryVar(variable);
        handles = new List<HandleEntry>();
    }
    internal CadDictionaryVar GetDictionaryVar()
    {
        return dictionaryVar;
    }
    internal void SetDictionaryVar(CadDictionaryVar variable)
    {
        dictionaryVar = variable;
    }
    public override void Close()
    {
        // The subclass hooks run around the reactor count, so derived types can insert fields
        // exactly there.
        WriteXData(GetDictionaryVar().XdataContainer);
        WriteBeforeReactors();
        WriteInteger(GetDictionaryVar().Numreactors);
        WriteAfterReactors();
        GetObjectReader().WriteBit(false);
        WriteByte((byte)GetDictionaryVar().ObjectSchemaNumber);
        WriteString(GetDictionaryVar().Value);
        OnInitialize();
    }
    /// <summary>
    /// Nothing is added when SoftOwner is null or empty. Convert.ToInt64 with base 16 throws
    /// FormatException for a non-hex string.
    /// </summary>
    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(GetDictionaryVar().SoftOwner))
        {
            long ownerHandle = System.Convert.ToInt64(GetDictionaryVar().SoftOwner, 16);
            HandleEntry ownerEntry = new HandleEntry();
            ownerEntry.SetCode(4);
            ownerEntry.SetIndex(CountSignificantBytes(ownerHandle));
            ownerEntry.SetHandle(ownerHandle);
            // The owner is encoded by its distance below the start position. With a start of 0x20
            // and an owner of 0x1F, the offset is 1 and a code 8 entry with a zero handle is
            // added. With an owner of 0x10, the offset is 16 and a code 12 entry carrying 16 is
            // added. Offsets of 40 or more, or of zero or less, fall through to the absolute code
            // 4 entry.
            long offset = GetStartPosition() - ownerHandle;
            if (offset == 1L)
            {
                HandleEntry previousEntry = new HandleEntry();
                previousEntry.SetCode(8);
                previousEntry.SetIndex(0);
                previousEntry.SetHandle(0L);
                handles.Add(previousEntry);
            }
            else if (offset > 1L && offset < 40L)
            {
                HandleEntry offsetEntry = new HandleEntry();
                offsetEntry.SetCode(12);
                offsetEntry.SetIndex(CountSignificantBytes(offset));
                offsetEntry.SetHandle(offset);
                handles.Add(offsetEntry);
            }
            else
            {
                handles.Add(ownerEntry);
            }
            // With reactors present, the absolute owner entry is appended as well, after whichever
            // entry was chosen above.
            if (GetDictionaryVar().Numreactors > 0)
            {
                handles.Add(ownerEntry);
            }
        }
    }
    public override void WriteString(string text)
    {
        WriteStringField(text);
    }
    protected virtual void WriteBeforeReactors()
    {
    }
    protected virtual void WriteAfterReactors()
    {
    }
    protected override void OnInitialize()
    {
        foreach (HandleEntry entry in handles)
        {
            WriteHandle(entry);
        }
    }
}
