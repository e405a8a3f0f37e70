/*
 * Holds six settings in private fields. Each field is read and written through a paired Get and
 * Set method with no checks, so any value, null arrays included, is stored exactly as given.
 */
using ZenviNor.FileFormats.Dgn;
using ZenviNor.ImageOptions;

internal sealed class DgnSettings
{
    private DgnFileVersion fileVersion;

    private bool enabled;

    private DgnPoint origin;

    private double scaleFactor;

    private int[] extraData;

    private UnitType unitType;

    public DgnFileVersion GetFileVersion()
    {
        return this.fileVersion;
    }

    public void SetFileVersion(DgnFileVersion a)
    {
        this.fileVersion = a;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool a)
    {
        this.enabled = a;
    }

    public DgnPoint GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(DgnPoint a)
    {
        this.origin = a;
    }

    public double GetScaleFactor()
    {
        return this.scaleFactor;
    }

    public void SetScaleFactor(double a)
    {
        this.scaleFactor = a;
    }

    /// <summary>
    /// The stored array itself is returned, not a copy, so changes a caller makes to it change
    /// these settings; SetExtraData likewise keeps the caller's array rather than copying it.
    /// </summary>
    public int[] GetExtraData()
    {
        return this.extraData;
    }

    public void SetExtraData(int[] a)
    {
        this.extraData = a;
    }

    public UnitType GetUnitType()
    {
        return this.unitType;
    }

    public void SetUnitType(UnitType a)
    {
        this.unitType = a;
    }
}
