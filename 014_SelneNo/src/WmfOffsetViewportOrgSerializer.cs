using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfOffsetViewportOrgSerializer : WmfRecordHandler
{
    public WmfOffsetViewportOrgSerializer()
    {
    }

    /// <summary>
    /// Initializes WmfObject by the organized from data container, which
    /// extracted from underlying stream 
    /// </summary>
    /// <param name="wmfObject">The object to initialize.</param>
    /// <param name="wmfRawReader">Data reader.</param>
    /// <param name="wmfRecord">WMF Record reader.</param>
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader wmfRawReader, WmfRecord wmfRecord)
    {
        WmfOffsetViewPortOrg wmfOffsetViewPortOrg = wmfObject as WmfOffsetViewPortOrg;
        if (wmfOffsetViewPortOrg == null)
        {
            // Any object that is not a WmfOffsetViewPortOrg throws instead of being ignored.
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        // The point is stored y first, then x.
        wmfOffsetViewPortOrg.Point = wmfRawReader.ReadPointYX();
    }

    /// <summary>
    /// Serialize object only record body without record metadata
    /// </summary>
    /// <param name="wmfObject">The instance of WmfObject</param>
    /// <param name="writer">Output stream</param>
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        WmfOffsetViewPortOrg wmfOffsetViewPortOrg = wmfObject as WmfOffsetViewPortOrg;
        if (wmfOffsetViewPortOrg == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        // Written through WritePoint so that it mirrors ReadPointYX when read.
        writer.WritePoint(wmfOffsetViewPortOrg.Point);
    }
}
