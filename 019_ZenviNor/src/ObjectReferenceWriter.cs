/*
 * Writes a sort-entities table object. The base subclass data comes first, then the table name,
 * then each reactor handle followed by the owner handle at the same index.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

#pragma warning disable CS0659, CS0661, CS0660, CS0649, CS1591, CS0169

internal sealed class ObjectReferenceWriter : CadObjectWriter2
{
    protected override string GetObjectNameForLogging()
    {
        return ResourceStrings2.GetString(-923316142);
    }

    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter domWriter)
    {
        base.WriteSubclassData(cadObject, domWriter);
        
        // The cast throws InvalidCastException for any other object type.
        var sortEntsTable = (SortEntsTableObject2)cadObject;

        domWriter.WriteAttribute(CadEntityAttribute.Cad330, sortEntsTable.SortEntsTableName);
        for (int i = 0; i < sortEntsTable.GetReactorHandles().Count; i++)
        {
            domWriter.WriteAttribute(CadEntityAttribute.Cad331, sortEntsTable.GetReactorHandles()[i]);
            // Owner handles pair with reactor handles by index, so owner handles past the reactor
            // count are never written. With 3 reactors and 2 owners, the third reactor is written
            // alone.
            if (i < sortEntsTable.GetOwnerHandles().Count)
                domWriter.WriteAttribute(CadEntityAttribute.Cad005, sortEntsTable.GetOwnerHandles()[i]);
        }

    }
}
