/*
 * Serializes a render-settings object into a bit stream. The constructor binds the writer and the
 * settings and starts an empty handle list. CollectReferences fills that list from the settings'
 * soft owner. Close writes the extended data, the reactor count and the setting values in a fixed
 * order, then calls OnInitialize to write each collected handle. CollectReferences must therefore
 * run before Close, or no handles are written.
 */
using System;

/// <summary>
/// Rapid RT render settings object
/// </summary>
internal class RapidRenderSettingsObject : CadObjectRecord3
{
    private readonly RapidRtRenderSettings _objectsRapidRTRenderSettings;
    private System.Collections.Generic.List<HandleEntry> _objectRef;
    /// <summary>
    /// The handle list starts out empty so that Close can still write when CollectReferences adds
    /// nothing.
    /// </summary>
    public RapidRenderSettingsObject(BitWriter5 writer, RapidRtRenderSettings settings, DimensionData dimensionData) : base(ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.RAPIDRTRENDERSETTINGS, dimensionData)
    {
        SetBuffer(writer);
        _objectsRapidRTRenderSettings = settings;
        SetObjectRef(new System.Collections.Generic.List<HandleEntry>());
    }

    public override void Close()
    {
        WriteXData(_objectsRapidRTRenderSettings.XdataContainer);
        // The bit size is reset to 0 before the reactor count and the flags are written.
        GetObjectReader().SetRcObjectBitSize(0);
        WriteInteger(_objectsRapidRTRenderSettings.Numreactors);
        GetObjectReader().SetValueFlag(true);
        GetObjectReader().SetEraseFlag(false);
        // The order of these writes is the stored layout: adding, removing or moving a call shifts
        // every value that comes after it.
        WriteInteger(_objectsRapidRTRenderSettings.GetSampleCount());
        WriteString(_objectsRapidRTRenderSettings.GetOutputFolder());
        WriteFlag(_objectsRapidRTRenderSettings.GetEnableShadows());
        WriteFlag(_objectsRapidRTRenderSettings.GetEnableReflections());
        WriteFlag(_objectsRapidRTRenderSettings.GetEnableRefraction());
        WriteFlag(_objectsRapidRTRenderSettings.GetUseGlobalIllumination());
        WriteString(_objectsRapidRTRenderSettings.GetBackground());
        WriteString(_objectsRapidRTRenderSettings.GetEnvironment());
        WriteInteger(_objectsRapidRTRenderSettings.GetMaxBounces());
        WriteInteger(_objectsRapidRTRenderSettings.GetQuality());
        WriteSmallInt(_objectsRapidRTRenderSettings.GetShadowMode());
        WriteInteger(_objectsRapidRTRenderSettings.GetThreadCount());
        WriteInteger(_objectsRapidRTRenderSettings.GetToneMapping());
        WriteSmallInt(_objectsRapidRTRenderSettings.GetFilterType());
        WriteSmallInt(_objectsRapidRTRenderSettings.GetDisplayMode());
        WriteDouble(_objectsRapidRTRenderSettings.GetGamma());
        WriteDouble(_objectsRapidRTRenderSettings.GetBrightness());
        WriteFlag(_objectsRapidRTRenderSettings.GetEnableDenoise());
        // Handles are written last, after all the setting values.
        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 items)
    {
        if (!string.IsNullOrEmpty(_objectsRapidRTRenderSettings.SoftOwner))
        {
            // SoftOwner is read as hexadecimal, so "1F" becomes 31; text that is not hex makes
            // Convert.ToInt64 throw a FormatException.
            long handle = Convert.ToInt64(_objectsRapidRTRenderSettings.SoftOwner, 16);
            var entry = new HandleEntry();
            entry.SetCode(4);
            // The index records how many significant bytes the handle needs, which is worked out
            // from the parsed value.
            entry.SetIndex(CountSignificantBytes(handle));
            entry.SetHandle(handle);
            GetObjectRef().Add(entry);
            if (_objectsRapidRTRenderSettings.Numreactors > 0)
            {
                // When there are reactors, the same entry object is added a second time, so
                // OnInitialize writes the owner handle twice.
                GetObjectRef().Add(entry);
            }
        }
    }

    private System.Collections.Generic.List<HandleEntry> GetObjectRef()
    {
        return _objectRef;
    }

    private void SetObjectRef(System.Collections.Generic.List<HandleEntry> value)
    {
        _objectRef = value;
    }

    /// <summary>
    /// Writes the handles in the order they were collected.
    /// </summary>
    protected override void OnInitialize()
    {
        foreach (var info in GetObjectRef())
        {
            WriteHandle(info);
        }
    }
}
