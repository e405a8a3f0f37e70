/*
 * Maps each CAD table collection type to one shared writer instance created in the constructor,
 * and looks up the writer from a table's runtime type.
 */
using System;
using System.Collections;

internal sealed class TableReaderRegistry
{
    /// <summary>
    /// Keys are exact Type objects, and Hashtable.Add throws if a type is registered twice.
    /// </summary>
    private readonly Hashtable readers = new Hashtable();

    public TableReaderRegistry()
    {
        this.readers.Add(typeof(ZenviNor.FileFormats.Cad.CadAppIdDictionary), new AppIdTableWriter2());
        this.readers.Add(typeof(ZenviNor.FileFormats.Cad.CadBlockRecordList), new BlockTableObjectWriter());
        this.readers.Add(typeof(ZenviNor.FileFormats.Cad.CadDimensionDictionary), new DimensionStyleTableWriter());
        this.readers.Add(typeof(ZenviNor.FileFormats.Cad.CadLayersList), new LayerTableWriter());
        this.readers.Add(typeof(ZenviNor.FileFormats.Cad.CadLineTypesDictionary), new LineTypeTableWriter());
        this.readers.Add(typeof(ZenviNor.FileFormats.Cad.CadStylesList), new CadTextStyleWriter());
        this.readers.Add(typeof(ZenviNor.FileFormats.Cad.CadUcsList), new UcsTableWriter2());
        this.readers.Add(typeof(ZenviNor.FileFormats.Cad.CadVportList), new VportTableWriter());
        this.readers.Add(typeof(ZenviNor.FileFormats.Cad.CadViewList), new ViewTableWriter2());
    }

    public CadObjectWriterBase GetReader(IEnumerable table)
    {
        if (table != null)
        {
            Type type = table.GetType();
            // The lookup uses the exact runtime type, so a subclass of a registered table gets no
            // writer.
            if (this.readers.ContainsKey(type))
            {
                return (CadObjectWriterBase)this.readers[type];
            }
        }

        // Null tables and unregistered types both return null.
        return null;
    }
}
