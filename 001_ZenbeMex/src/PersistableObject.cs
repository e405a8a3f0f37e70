/*
 * Base for objects that read and write themselves with binary readers and writers and report a
 * type GUID. Create maps each of three known GUIDs to a new concrete entry type and returns null
 * for any other GUID, so callers must check the result before calling ReadFrom.
 */
using System;
using System.IO;

internal abstract class PersistableObject
{
  protected PersistableObject()
  {
  }

  protected static readonly Guid WtoGuid = new Guid("3F3C230C-5480-4f3c-88DE-ED495AA29FF9");
  protected static readonly Guid TgbGuid = new Guid("DC9DE3B9-BE3B-4ff5-AC64-8D8AEEAEBBCA");
  protected static readonly Guid ExtraGuid = new Guid("2DD2E88C-ADCF-4CC4-BCDF-F973DE3E5EF2");

  internal static PersistableObject Create(Guid guid)
  {
    PersistableObject context = null;
    if (guid.Equals(TgbGuid))
      context = new PersistableEntryA();
    else if (guid.Equals(WtoGuid))
      context = new PersistableEntryB();
    else if (guid.Equals(ExtraGuid))
      context = new PersistableEntryC();
    return context;
  }

  internal abstract void ReadFrom(System.IO.BinaryReader reader);

  internal abstract void WriteTo(System.IO.BinaryWriter writer);

  internal abstract System.Guid GetTypeId();
}
