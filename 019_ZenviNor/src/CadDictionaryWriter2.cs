/*
 * Writes the dictionary subclass data: after the base data come the hard-owner and cloning flags
 * under codes 280 and 281, then each entry name under code 3, followed by its soft-owner pair.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;

internal abstract class CadDictionaryWriter2 : CadObjectWriter2
{
    #region Protected Properties

    protected override string SubclassMarker
    {
        get
        {
            return "AcDbDictionary";
        }
    }
    #endregion

    #region Methods

    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);
        CadDictionaryBase cadDictionaryObject = (CadDictionaryBase)cadObject;
        writer.WriteAttribute(CadEntityAttribute.Cad280, cadDictionaryObject.HardOwnerFlag);
        writer.WriteAttribute(CadEntityAttribute.Cad281, cadDictionaryObject.CloningFlag);

        // EntryNames and EntrySoftOwners are matched by index. An entry with no owner at that
        // index writes only its name.
        for (int index = 0; index < cadDictionaryObject.EntryNames.Count; index++)
        {
            // An entry named "*D0" is skipped together with its owner pair.
            if (cadDictionaryObject.EntryNames[index] == "*D0")
                continue;

            writer.WriteAttribute(CadEntityAttribute.Cad003, cadDictionaryObject.EntryNames[index]);
            if (cadDictionaryObject.EntrySoftOwners.Count > index)
                writer.WriteAttribute(cadDictionaryObject.EntrySoftOwners[index].Key, cadDictionaryObject.EntrySoftOwners[index].Value);
        }
    }
    #endregion
}
