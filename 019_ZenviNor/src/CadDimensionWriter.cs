/*
 * Writes a CadProxyObject's subclass data under the "AcDbMText" marker. The order is fixed:
 * integer and short fields first, then optional longs and the binary chunks, then the raw
 * code/string entries, and finally optional groups, each introduced by code-100 strings from the
 * resource table. The cast requires the object to be a CadProxyObject.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed class CadDimensionWriter : CadObjectWriter2
{
    #region Protected Properties

    protected override string SubclassMarker
    {
        get
        {
            return "AcDbMText";
        }
    }
    #endregion
    #region Protected Methods and Operators

    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);
        CadProxyObject stream = (CadProxyObject)cadObject;
        writer.WriteAttribute(CadEntityAttribute.Cad090, stream.ProxyIntPrimary);
        writer.WriteAttribute(CadEntityAttribute.Cad091, stream.ProxyIntSecondary);
        // int.MinValue in the tertiary field marks it as unset, so code 95 is left out.
        if (stream.proxyIntTertiary != int.MinValue)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad095, stream.ProxyIntTertiary);
        }
        writer.WriteAttribute(CadEntityAttribute.Cad071, stream.ProxyShortSecond);
        writer.WriteAttribute(CadEntityAttribute.Cad097, stream.ProxyIntQuaternary);
        writer.WriteAttribute(CadEntityAttribute.Cad070, stream.ProxyShortFirst);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad162, stream.ProxyLongFirst);
        // The code-311 data is written only when it has bytes, while the code-310 payload below is
        // written every time.
        if (stream.ProxyBinaryData.Length != 0)
        {
            writer.WriteBinary(stream.ProxyBinaryData, CadEntityAttribute.Cad311);
        }
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad093, stream.OptionalProxyInt);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad161, stream.ProxyLongSecond);
        writer.WriteBinary(stream.ProxyBinaryPayload, CadEntityAttribute.Cad310);

        // Each entry is written under its own code, in the order GetEntries yields them.
        foreach (KeyValuePair<CadEntityAttribute, string> keyValuePair in stream.GetEntries())
        {
            writer.WriteAttribute(keyValuePair.Key, keyValuePair.Value);
        }

        // This group is written when any of the three fields is set, and is framed by two code-100
        // strings.
        if (stream.CloningFlags.HasValue || stream.DictionaryName != null || stream.SecondaryName != null)
        {
            writer.WriteAttribute(100, ResourceStrings2.GetString(-923314067));
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad281, stream.CloningFlags);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad003, stream.DictionaryName);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad350, stream.SecondaryName);
            writer.WriteAttribute(100, ResourceStrings2.GetString(-923314056));
        }
        // When the flag is set, two code-100 strings are written with nothing between them.
        if (stream.GetFlag())
        {
            writer.WriteAttribute(100, ResourceStrings2.GetString(-923314096));
            writer.WriteAttribute(100, ResourceStrings2.GetString(-923314131));
        }
        // The parameter group and its opening string appear only when at least one parameter
        // exists; each parameter is written under its own Type code.
        if (stream.GetParameters().Count > 0)
        {
            writer.WriteAttribute(100, ResourceStrings2.GetString(-923314004));
            foreach (CadParameter item in stream.GetParameters())
            {
                writer.WriteAttribute(item.Type, item, false);
            }
        }
    }
    #endregion
}
