/*
 * Writes a dictionary-variable CAD object: the base class writes its shared subclass data first,
 * then the schema number goes out under Cad280 and the value under Cad001.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadDictionaryVarWriter : CadObjectWriter2
{
    [SpecialName]
    protected override string __nccee5204db7a81a8c7f43a5f()
    {
        return ResourceStrings2.GetString(-923312732);
    }

    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);
        // Any other object type fails this cast.
        CadDictionaryVar cadDictionaryVar = (CadDictionaryVar) cadObject;
        writer.WriteAttribute(CadEntityAttribute.Cad280, cadDictionaryVar.ObjectSchemaNumber);
        writer.WriteAttribute(CadEntityAttribute.Cad001, cadDictionaryVar.Value);
    }
}
