/*
 * Writes a sort-entities table object record. Close emits extended data, the reactor count and the
 * owner handle list, then writes the handle references collected earlier. CollectReferences turns
 * the soft owner, table name and reactor handles, each a hexadecimal string, into HandleEntry
 * values queued in a shared list. PrepareWrite and WriteHeaderExtras are empty hooks that run
 * between the fixed steps. References must be collected before Close, because its last step writes
 * only what the list already holds.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System;
using System.Collections.Generic;

internal class SortEntsTableObject : CadObjectRecord3
{
  private SortEntsTableObject2 sortEntsTable;
  private List<HandleEntry> entries;

  public SortEntsTableObject(BitWriter5 writer, SortEntsTableObject2 sortEntsTable, DimensionData document)
    : base(AcDbObjectType.SORTENTSTABLE, document)
  {
    this.SetBuffer(writer);
    this.sortEntsTable = sortEntsTable;
    this.SetEntries(new List<HandleEntry>());
  }

  public override void Close()
  {
    this.WriteXData(this.sortEntsTable.XdataContainer);
    this.PrepareWrite();
    this.WriteInteger(this.sortEntsTable.Numreactors);
    this.WriteHeaderExtras();
    this.GetObjectReader().__ne7c4a80647f50e22ac669485(false);
    this.WriteInteger(this.sortEntsTable.GetOwnerHandles().Count);
    foreach (string s in this.sortEntsTable.GetOwnerHandles())
    {
      // Each owner handle is parsed as hexadecimal and queued with code 0 and its significant byte
      // count; a string that is not hexadecimal makes Convert.ToInt64 throw FormatException.
      long handle = Convert.ToInt64(s, 16);
      HandleEntry entry = new HandleEntry();
      entry.SetCode(0);
      entry.SetIndex(this.CountSignificantBytes(handle));
      entry.SetHandle(handle);
      this.__n93c0563273cdad678246dfe8(entry);
    }
    // Writes the collected reference entries after the owner handles.
    this.OnInitialize();
  }

  public override void CollectReferences(ItemCollection12 references)
  {
    if (!string.IsNullOrEmpty(this.sortEntsTable.SoftOwner))
    {
      long num1 = Convert.ToInt64(this.sortEntsTable.SoftOwner, 16);
      // The gap between GetStartPosition() and the owner handle picks the encoding. A gap of 1
      // uses code 8 with no value; a gap that fits in one significant byte uses code 12 with the
      // gap; anything else uses code 4 with the absolute handle.
      long num2 = this.GetStartPosition() - num1;
      HandleEntry entry1 = new HandleEntry();
      // Example: start 0x40 with owner 0x3F gives a gap of 1, so code 8. Owner 0x30 gives a gap of
      // 0x10, which gets code 12 if CountSignificantBytes reports 1.
      if (num2 == 1L)
      {
        entry1.SetCode(8);
      }
      else
      {
        int num3 = this.CountSignificantBytes(num2);
        if (num3 == 1)
        {
          entry1.SetCode(12);
          entry1.SetIndex(this.CountSignificantBytes(num2));
          entry1.SetHandle(num2);
        }
        else
        {
          entry1.SetCode(4);
          entry1.SetIndex(this.CountSignificantBytes(num1));
          entry1.SetHandle(num1);
        }
      }
      this.GetEntries().Add(entry1);
      // When there are reactors, the owner handle is added a second time as an absolute code 4
      // entry.
      if (this.sortEntsTable.Numreactors > 0)
      {
        List<HandleEntry> entryList = this.GetEntries();
        HandleEntry entry2 = new HandleEntry();
        entry2.SetCode(4);
        entry2.SetIndex(this.CountSignificantBytes(num1));
        entry2.SetHandle(num1);
        entryList.Add(entry2);
      }
    }
    if (!string.IsNullOrEmpty(this.sortEntsTable.SortEntsTableName))
    {
      long num = Convert.ToInt64(this.sortEntsTable.SortEntsTableName, 16);
      HandleEntry entry3 = new HandleEntry();
      entry3.SetCode(4);
      entry3.SetIndex(this.CountSignificantBytes(num));
      entry3.SetHandle(num);
      HandleEntry entry4 = entry3;
      this.GetEntries().Add(entry4);
    }
    // Reactor handles come after the table name, each as an absolute code 4 entry, in list order.
    foreach (string s in this.sortEntsTable.GetReactorHandles())
    {
      long num = Convert.ToInt64(s, 16);
      HandleEntry entry5 = new HandleEntry();
      entry5.SetCode(4);
      entry5.SetIndex(this.CountSignificantBytes(num));
      entry5.SetHandle(num);
      HandleEntry entry6 = entry5;
      this.GetEntries().Add(entry6);
    }
  }

  protected List<HandleEntry> GetEntries() => this.entries;

  protected void SetEntries(List<HandleEntry> entries) => this.entries = entries;

  protected virtual void PrepareWrite()
  {
  }

  protected virtual void WriteHeaderExtras()
  {
  }

  protected override void OnInitialize()
  {
    foreach (HandleEntry entry in this.GetEntries())
      this.__n93c0563273cdad678246dfe8(entry);
  }

  public override void WriteString(string value) => this.WriteStringField(value);
}
