using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfChordSerializer : WmfRecordHandler
{
    public WmfChordSerializer()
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
        WmfChord wmfChord = wmfObject as WmfChord;
        if (wmfChord == null)
        {
            // Objects of the wrong type throw rather than being skipped, so one handler serves
            // only its own record.
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        // The fields are read in reverse of their logical order, Radial2 and then Radial1, with
        // each point stored y before x. The writer below must keep this same order.
        wmfChord.Radial2 = wmfRawReader.ReadPointYX();
        wmfChord.Radial1 = wmfRawReader.ReadPointYX();
        wmfChord.Rectangle = wmfRawReader.ReadRectangleReversed();
    }

    /// <summary>
    /// Serialize object only record body without record metadata
    /// </summary>
    /// <param name="wmfObject">The instance of WmfObject</param>
    /// <param name="writer">Output stream</param>
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        WmfChord wmfChord = wmfObject as WmfChord;
        if(wmfChord == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        // The output order matches ProcessRecord: Radial2, Radial1, then the rectangle.
        writer.WritePoint(wmfChord.Radial2);
        writer.WritePoint(wmfChord.Radial1);
        writer.WriteRectangle(wmfChord.Rectangle);
    }
}
