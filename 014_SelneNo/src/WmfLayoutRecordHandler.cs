using System;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Reads and writes the record that sets the layout mode of the metafile.
/// </summary>
internal sealed class WmfLayoutRecordHandler : WmfRecordHandler
{
    #region Public methods
    public WmfLayoutRecordHandler()
    {
    }

    /// <summary>
    /// Deserializes a given object
    /// </summary>
    /// <param name="wmfObject">An object to deserialize</param>
    /// <param name="reader">A binary reader</param>
    /// <param name="owner">Parent WMF record</param>
    public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord owner)
    {
        var res = wmfObject as WmfSetLayout;
        // The type check is on wmfObject itself, so res is never null past this line.
        if (!(wmfObject is WmfSetLayout))
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);

        // The layout mode is stored as a 16-bit value.
        res.LayoutMode = (EmfSetLayout.LayoutModeEnum)reader.ReadInt16();
    }

    /// <summary>
    /// Serializes a given object
    /// </summary>
    /// <param name="wmfObject">An object to save</param>
    /// <param name="writer">Binary stream</param>
    public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer)
    {
        var wmfSetLayout = wmfObject as WmfSetLayout;
        if (wmfSetLayout == null)
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);

        // The layout mode is narrowed to 16 bits to match the read side.
        writer.cjgo((Int16)wmfSetLayout.LayoutMode);
    }
    #endregion
}
