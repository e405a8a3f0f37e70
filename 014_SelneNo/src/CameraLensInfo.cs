/*
 * Holds camera body, lens, teleconverter, adapter and attachment metadata as private fields that
 * Json.NET serializes. Each field has a getter and setter pair that reads or replaces it with no
 * validation or conversion. Other code fills an instance through the setters and reads it back
 * through the getters or through JSON.
 */
using Newtonsoft.Json;

/// <summary>
/// OptIn makes Json.NET read and write only members marked JsonProperty. Every field here carries
/// the attribute, so all of them, though private, appear in JSON. A new field left without it would
/// be skipped.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class CameraLensInfo
{
    /// <summary>
    /// No property names are given, so the JSON keys are the field names as written, such as lensID
    /// or maxAp4MinFocal. Renaming a field changes its key, and JSON written under the old key
    /// would no longer fill it.
    /// </summary>
    [JsonProperty]
    private ulong lensID;
    /// <summary>
    /// The string fields stay null until set, and also when their key is absent from the JSON being
    /// read.
    /// </summary>
    [JsonProperty]
    private string lens;
    [JsonProperty]
    private ushort lensFormat;
    [JsonProperty]
    private ushort lensMount;
    [JsonProperty]
    private ulong camID;
    [JsonProperty]
    private ushort cameraFormat;
    [JsonProperty]
    private ushort cameraMount;
    [JsonProperty]
    private string body;
    [JsonProperty]
    private short focalType;
    [JsonProperty]
    private string lensFeaturesPre;
    [JsonProperty]
    private string lensFeaturesSuf;
    /// <summary>
    /// minFocal and maxFocal are stored independently, so nothing keeps minFocal at or below
    /// maxFocal.
    /// </summary>
    [JsonProperty]
    private float minFocal;
    [JsonProperty]
    private float maxFocal;
    /// <summary>
    /// Each of the four ...Ap4...Focal fields pairs an aperture bound with one end of the focal
    /// range. The accessor names spell the pairing out; for example, SetMaxApertureAtMinFocal
    /// writes maxAp4MinFocal.
    /// </summary>
    [JsonProperty]
    private float maxAp4MinFocal;
    [JsonProperty]
    private float maxAp4MaxFocal;
    [JsonProperty]
    private float minAp4MinFocal;
    [JsonProperty]
    private float minAp4MaxFocal;
    [JsonProperty]
    private float maxAp;
    [JsonProperty]
    private float minAp;
    /// <summary>
    /// The current focal length and aperture are not checked against the stored ranges, so they may
    /// lie outside them.
    /// </summary>
    [JsonProperty]
    private float curFocal;
    [JsonProperty]
    private float curAp;
    [JsonProperty]
    private float maxAp4CurFocal;
    [JsonProperty]
    private float minAp4CurFocal;
    [JsonProperty]
    private float lensFStops;
    /// <summary>
    /// The teleconverter, adapter and attachment each keep an ID and a name in separate fields.
    /// Setting one does not update the other.
    /// </summary>
    [JsonProperty]
    private ulong teleconverterID;
    [JsonProperty]
    private string teleconverter;
    [JsonProperty]
    private ulong adapterID;
    [JsonProperty]
    private string adapter;
    [JsonProperty]
    private ulong attachmentID;
    [JsonProperty]
    private string attachment;
    /// <summary>
    /// Stored exactly as given; nothing here converts it to or from the float focal lengths.
    /// </summary>
    [JsonProperty]
    private short canonFocalUnits;
    [JsonProperty]
    private float focalLengthIn35mmFormat;


    /// <summary>
    /// The accessors are methods, not properties, and carry no JsonProperty attribute, so under
    /// OptIn they play no part in serialization.
    /// </summary>
    public ulong GetLensId() => lensID;


    public void SetLensId(ulong value)
        => lensID = value;


    public string GetLensName() => lens;


    public void SetLensName(string value)
        => lens = value;


    public ushort GetLensFormat() => lensFormat;



    public void SetLensFormat(ushort value)
        => lensFormat = value;


    public ushort GetLensMount() => lensMount;



    public void SetLensMount(ushort value)
        => lensMount = value;




    public ulong GetCameraId() => camID;




    public void SetCameraId(ulong value)
        => camID = value;



    public ushort GetCameraFormat() => cameraFormat;



    public void SetCameraFormat(ushort value)
        => cameraFormat = value;


    public ushort GetCameraMount() => cameraMount;


    public void SetCameraMount(ushort value)
        => cameraMount = value;


    public string GetBodyName() => body;


    public void SetBodyName(string value)
        => body = value;


    public short GetFocalType() => focalType;


    public void SetFocalType(short value)
        => focalType = value;


    public string GetLensFeaturesPrefix() => lensFeaturesPre;


    public void SetLensFeaturesPrefix(string value)
        => lensFeaturesPre = value;


    public string GetLensFeaturesSuffix() => lensFeaturesSuf;


    public void SetLensFeaturesSuffix(string value)
        => lensFeaturesSuf = value;


    /// <summary>
    /// Float setters store the value as passed, so NaN, zero and negative values are kept as they
    /// are.
    /// </summary>
    public float GetMinFocalLength() => minFocal;


    public void SetMinFocalLength(float value)
        => minFocal = value;


    public float GetMaxFocalLength() => maxFocal;


    public void SetMaxFocalLength(float value)
        => maxFocal = value;


    public float GetMaxApertureAtMinFocal() => maxAp4MinFocal;


    public void SetMaxApertureAtMinFocal(float value)
        => maxAp4MinFocal = value;



    public float GetMaxApertureAtMaxFocal() => maxAp4MaxFocal;



    public void SetMaxApertureAtMaxFocal(float value)
        => maxAp4MaxFocal = value;


    public float GetMinApertureAtMinFocal() => minAp4MinFocal;


    public void SetMinApertureAtMinFocal(float value)
        => minAp4MinFocal = value;



    public float GetMinApertureAtMaxFocal() => minAp4MaxFocal;



    public void SetMinApertureAtMaxFocal(float value)
        => minAp4MaxFocal = value;


    public float GetMaxAperture() => maxAp;


    public void SetMaxAperture(float value)
        => maxAp = value;


    public float GetMinAperture() => minAp;


    public void SetMinAperture(float value)
        => minAp = value;


    public float GetCurrentFocalLength() => curFocal;


    public void SetCurrentFocalLength(float value)
        => curFocal = value;


    public float GetCurrentAperture() => curAp;


    public void SetCurrentAperture(float value)
        => curAp = value;


    public float GetMaxApertureAtCurrentFocal() => maxAp4CurFocal;


    public void SetMaxApertureAtCurrentFocal(float value)
        => maxAp4CurFocal = value;


    public float GetMinApertureAtCurrentFocal() => minAp4CurFocal;


    public void SetMinApertureAtCurrentFocal(float value)
        => minAp4CurFocal = value;


    public float GetLensFStops() => lensFStops;



    public void SetLensFStops(float value)
        => lensFStops = value;


    public ulong GetTeleconverterId() => teleconverterID;


    public void SetTeleconverterId(ulong value)
        => teleconverterID = value;


    public string GetTeleconverterName() => teleconverter;


    public void SetTeleconverterName(string value)
        => teleconverter = value;


    public ulong GetAdapterId() => adapterID;


    public void SetAdapterId(ulong value)
        => adapterID = value;


    public string GetAdapterName() => adapter;


    public void SetAdapterName(string value)
        => adapter = value;


    public ulong GetAttachmentId() => attachmentID;


    public void SetAttachmentId(ulong value)
        => attachmentID = value;


    public string GetAttachmentName() => attachment;


    public void SetAttachmentName(string value)
        => attachment = value;


    public short GetCanonFocalUnits() => canonFocalUnits;


    public void SetCanonFocalUnits(short value)
        => canonFocalUnits = value;


    public float GetFocalLengthIn35mmFormat() => focalLengthIn35mmFormat;


    /// <summary>
    /// Like every setter here, this overwrites the previous value with no check.
    /// </summary>
    public void SetFocalLengthIn35mmFormat(float value)
        => focalLengthIn35mmFormat = value;
}
