/*
 * Holds seven named properties in a dictionary keyed by name: four IntegerRecord entries used as
 * ints and three ExtensionBlock entries used as flags, plus any segments added by Register. Each
 * typed accessor looks up its entry by name and casts it, so an entry that Register replaces with
 * a different segment type makes that accessor throw InvalidCastException. WriteBody emits a fixed
 * prefix, the entry count and every entry, then pads from where the body began. GetCrc adds the
 * record counts of the non-null entries to a base of 22 and aligns the total.
 */
using System;

[StringValue] internal sealed class DocumentProperties3 : BinaryBlockRecord
{
 /// <summary>
 /// Order matters: InitializeEntries turns indexes 0 to 3 into IntegerRecord entries and 4 to 6
 /// into ExtensionBlock entries, and WriteBody writes them in this order.
 /// </summary>
 private string[] entryNames = new string[]{ResourceStrings2.GetString(-923667024),ResourceStrings2.GetString(-923667067),ResourceStrings2.GetString(-923667062),ResourceStrings2.GetString(-923667041),ResourceStrings2.GetString(-923667101),ResourceStrings2.GetString(-923667096),ResourceStrings2.GetString(-923694571)};
 private System.Collections.Generic.Dictionary<string,ContainerSegment> entries = new System.Collections.Generic.Dictionary<string,ContainerSegment>(7);
 public DocumentProperties3()
 {
  // Field initializers have already filled entryNames and the empty dictionary, so entries can be
  // built here; SetLimit and SetLevel would throw KeyNotFoundException before this call.
  InitializeEntries();
  SetLimit(127);
  SetLevel(1);
 }
 [System.Runtime.CompilerServices.SpecialName] public override int GetSize()
 {
  return 1130841444;
 }
 [System.Runtime.CompilerServices.SpecialName] public override int GetFlags()
 {
  return 6;
 }
 public int GetLevel()
 {
  return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923667024)]).GetValue();
 }
 public void SetLevel(int value)
 {
  ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923667024)]).SetValue(value);
 }
 public int GetOffset()
 {
  return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923667067)]).GetValue();
 }
 public void SetOffset(int value)
 {
  ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923667067)]).SetValue(value);
 }
 public int GetScale()
 {
  return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923667062)]).GetValue();
 }
 public void SetScale(int value)
 {
  ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923667062)]).SetValue(value);
 }
 public int GetLimit()
 {
  return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923667041)]).GetValue();
 }
 public void SetLimit(int value)
 {
  ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923667041)]).SetValue(value);
 }
 public bool GetVisible()
 {
  return ((ExtensionBlock)this.entries[ResourceStrings2.GetString(-923667101)]).GetEnabled();
 }
 public void SetVisible(bool value)
 {
  ((ExtensionBlock)this.entries[ResourceStrings2.GetString(-923667101)]).SetEnabled(value);
 }
 public bool GetEnabled()
 {
  return ((ExtensionBlock)this.entries[ResourceStrings2.GetString(-923667096)]).GetEnabled();
 }
 public void SetEnabled(bool value)
 {
  ((ExtensionBlock)this.entries[ResourceStrings2.GetString(-923667096)]).SetEnabled(value);
 }
 public bool GetLocked()
 {
  return ((ExtensionBlock)this.entries[ResourceStrings2.GetString(-923694571)]).GetEnabled();
 }
 public void SetLocked(bool value)
 {
  ((ExtensionBlock)this.entries[ResourceStrings2.GetString(-923694571)]).SetEnabled(value);
 }
 [System.Runtime.CompilerServices.SpecialName] public override int GetCrc()
 {
  ContainerSegment segment = default;
  int size = 22;
  if (this.entries != null)
  {
   foreach (ContainerSegment entry in this.entries.Values)
   {
    if ((segment = entry) == null)
    {
     continue;
    }
    // For example, seven entries reporting 3 records each give 22 + 21 = 43 before alignment.
    size += segment.GetRecordCount();
   }
  }
  size = StreamPaddingHelper.Align(size);
  return size;
 }
 public override void WriteBody(ZenviNor.StreamContainer stream, int options)
 {
  WriteOwnHeader(stream);
  // Taken after WriteOwnHeader, so the padding counts only the bytes written below.
  long start = stream.Position;
  stream.Write(BigEndianConverter.Int32ToBigEndianBytes(16));
  PsdStreamHelper.WriteLengthPrefixedUnicode(stream, ResourceStrings2.GetString(-923292694));
  CadName name = new CadName(ResourceStrings2.GetString(-923330112));
  name.WriteTo(stream);
  // The count written is the dictionary size: the names in entryNames are written first, then
  // the entries added by Register under other names.
  stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.entries.Count));
  for (int index = 0; index < this.entryNames.Length; index++)
  {
   string entryName = this.entryNames[index];
   this.entries[entryName].Load(stream);
  }
  foreach (System.Collections.Generic.KeyValuePair<string,ContainerSegment> pair in this.entries)
  {
   // Entries under a predefined name, including ones Register replaced, were already written in
   // the first loop, so each key is written once.
   if (Array.IndexOf(this.entryNames, pair.Key) < 0)
   {
    pair.Value.Load(stream);
   }
  }
  StreamPaddingHelper.PadStream(stream, start);
 }
 internal void Register(ContainerSegment segment)
 {
  // A segment whose header name matches an existing key replaces that entry instead of adding one,
  // so the count written grows only with new names.
  this.entries[segment.GetHeader().GetString2()] = segment;
 }
 private void InitializeEntries()
 {
  for (int index = 0; index < 4; index++)
  {
   string entryName = this.entryNames[index];
   this.entries.Add(entryName, (ContainerSegment)new IntegerRecord(new CadName(entryName)));
  }
  for (int index = 4; index < 7; index++)
  {
   string entryName = this.entryNames[index];
   this.entries.Add(entryName, (ContainerSegment)new ExtensionBlock(new CadName(entryName)));
  }
 }
}
