/*
 * Holds twelve typed property objects for a render environment object: one int32, three boolean,
 * three short, four double and one string entry. The constructor sets the object type and gives
 * each property its attribute code. Callers read and replace whole property objects through the
 * get/set pairs, and visitors reach the object through AcceptPrimary.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class CadRenderEnvironment : CadEntity8
{
    /// <summary>
    /// Three boolean entries share Cad290, three short entries share Cad280 and all four doubles
    /// share Cad040, so the attribute code alone does not tell these properties apart; only the
    /// field each is kept in does.
    /// </summary>
    public CadRenderEnvironment()
    {
        this.SetObjectType(CadObjectTypeName.RENDERENVIRONMENT);
        formatVersion = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
        fogEnabled = new CadBoolEntry(CadEntityAttribute.Cad290);
        fogBackgroundEnabled = new CadBoolEntry(CadEntityAttribute.Cad290);
        fogMode = new CadShortEntry(CadEntityAttribute.Cad280);
        fogDepthMode = new CadShortEntry(CadEntityAttribute.Cad280);
        toneMode = new CadShortEntry(CadEntityAttribute.Cad280);
        fogDensityNear = new CadDoubleProperty(CadEntityAttribute.Cad040);
        fogDensityFar = new CadDoubleProperty(CadEntityAttribute.Cad040);
        fogNearDistance = new CadDoubleProperty(CadEntityAttribute.Cad040);
        fogFarDistance = new CadDoubleProperty(CadEntityAttribute.Cad040);
        imageEnabled = new CadBoolEntry(CadEntityAttribute.Cad290);
        environmentName = new CadStringEntry(CadEntityAttribute.Cad001);
    }

    public CadInt32EntityProperty GetFormatVersion()
    {
        return this.formatVersion;
    }

    /// <summary>
    /// Each setter replaces the property object itself rather than its value, and a null argument
    /// is stored without a check.
    /// </summary>
    public void SetFormatVersion(CadInt32EntityProperty value)
    {
        this.formatVersion = value;
    }

    public CadBoolEntry GetFogEnabled()
    {
        return this.fogEnabled;
    }

    public void SetFogEnabled(CadBoolEntry value)
    {
        this.fogEnabled = value;
    }

    public CadBoolEntry GetFogBackgroundEnabled()
    {
        return this.fogBackgroundEnabled;
    }

    public void SetFogBackgroundEnabled(CadBoolEntry value)
    {
        this.fogBackgroundEnabled = value;
    }

    public CadShortEntry GetFogMode()
    {
        return this.fogMode;
    }

    public void SetFogMode(CadShortEntry value)
    {
        this.fogMode = value;
    }

    public CadShortEntry GetFogDepthMode()
    {
        return this.fogDepthMode;
    }

    public void SetFogDepthMode(CadShortEntry value)
    {
        this.fogDepthMode = value;
    }

    public CadShortEntry GetToneMode()
    {
        return this.toneMode;
    }

    public void SetToneMode(CadShortEntry value)
    {
        this.toneMode = value;
    }

    public CadDoubleProperty GetFogDensityNear()
    {
        return this.fogDensityNear;
    }

    public void SetFogDensityNear(CadDoubleProperty value)
    {
        this.fogDensityNear = value;
    }

    public CadDoubleProperty GetFogDensityFar()
    {
        return this.fogDensityFar;
    }

    public void SetFogDensityFar(CadDoubleProperty value)
    {
        this.fogDensityFar = value;
    }

    public CadDoubleProperty GetFogNearDistance()
    {
        return this.fogNearDistance;
    }

    public void SetFogNearDistance(CadDoubleProperty value)
    {
        this.fogNearDistance = value;
    }

    public CadDoubleProperty GetFogFarDistance()
    {
        return this.fogFarDistance;
    }

    public void SetFogFarDistance(CadDoubleProperty value)
    {
        this.fogFarDistance = value;
    }

    public CadBoolEntry GetImageEnabled()
    {
        return this.imageEnabled;
    }

    public void SetImageEnabled(CadBoolEntry value)
    {
        this.imageEnabled = value;
    }

    public CadStringEntry GetEnvironmentName()
    {
        return this.environmentName;
    }

    public void SetEnvironmentName(CadStringEntry value)
    {
        this.environmentName = value;
    }

    /// <summary>
    /// Sends this object to the visitor's VisitEntity33, so this class fixes which visitor method
    /// runs rather than the caller.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity33(this);
    }
}
