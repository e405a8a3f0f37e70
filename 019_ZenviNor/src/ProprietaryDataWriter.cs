/*
 * Writes every key and value pair of the object's ProprietaryDataParameterList through WriteEntry,
 * in the list's enumeration order.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal abstract class ProprietaryDataWriter : EntityWriterBase2
{
    internal void WriteProprietaryData(CadObjectWithAcisData baseObjectWithAcisData, CadFileWriter hstm)
    {
        foreach (KeyValuePair<CadEntityAttribute, string> pair in baseObjectWithAcisData
                     .ProprietaryDataParameterList)
        {
            hstm.WriteEntry(pair);
        }
    }
}
