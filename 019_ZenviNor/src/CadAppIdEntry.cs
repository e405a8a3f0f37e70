/*
 * Reads and writes one application-id table record. The record's text value becomes the app
 * object's name and also the key under which the object is added to the document's app-id
 * collection. A single byte follows the name in the stream. After the base extra-data pass, owned
 * handles are resolved so the object's soft owner can be set from a matching app-id record.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadAppIdEntry : CadOwnedObjectEntry
{
    private readonly CadAppIdTableObject appIdObject;


    public CadAppIdEntry(CadAppIdTableObject appId, AcDbObjectType objectType, DimensionData document) : base(appId, objectType, document)
    {
        appIdObject = appId;
    }


    public CadAppIdTableObject GetAppIdObject()
    {
        var self = this;
        return self.appIdObject;
    }


    public override void ReadCommonData(CadDocument2 document)
    {
        var source = document;
        var appIds = source.GetAppIds();
        var name = GetTextValue();
        var self = this;
        appIds.Add(name, self.appIdObject);
    }


    public override bool ShouldReadChildren()
    {
        var self = this;
        var appId = self.appIdObject;
        appId.AppName = GetTextValue();
        // Consumes the byte that follows the name and discards it. ShouldWriteChildren writes a
        // zero byte in the same place.
        ReadByteValue();
        return true;
    }


    public override bool ShouldWriteChildren()
    {
        var self = this;
        self.reader.WriteByte(0);
        return true;
    }


    public override void ReadExtraData(EntityCollection entities)
    {
        HandleEntry entry = default;
        base.ReadExtraData(entities);
        // Each owned handle that resolves to an AppIdRecord overwrites SoftOwner, so the last
        // matching one wins. Handles that resolve to nothing or to another type are skipped.
        foreach (var item in GetOwnedItems())
        {
            entry = item;
            var handle = ComputeRelativeHandle(entry);
            if (!(entities.FindByHandle(handle) is AppIdRecord record))
            {
                continue;
            }
            GetAppIdObject().SoftOwner = record.GetAppIdTable().ObjectHandle;
        }
    }


    protected override string GetHandleString()
    {
        var self = this;
        return self.appIdObject.AppName;
    }


    protected override bool GetIsLinked() => false;


    protected override bool GetIsShared() => false;
}
