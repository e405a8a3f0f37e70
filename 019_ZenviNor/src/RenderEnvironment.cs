/*
 * Holds render-environment settings as plain fields: fog switch, mode and density, near and far
 * distances, shadow and ambient modes, ambient intensity, display and lock flags, a sort index and
 * a background name. The constructor registers the object's type name. Visitors reach it through
 * AcceptVisitor, which routes it to the plot-settings visit method.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RenderEnvironment : CadBaseObject
{
    /// <summary>
    /// Stored and returned as given; nothing in this class orders objects by it.
    /// </summary>
    private int sortIndex;

    private bool isFogEnabled;

    private bool isLocked;

    /// <summary>
    /// The three short mode fields take any short value; no range is checked here.
    /// </summary>
    private short fogMode;

    private short shadowMode;

    private short ambientMode;

    private double fogDensity;

    /// <summary>
    /// The setters do not check that the near distance is below the far distance, or that either is
    /// positive.
    /// </summary>
    private double fogNearDistance;

    private double fogFarDistance;

    private double ambientIntensity;

    private bool isDisplayEnabled;

    private string backgroundName;

    public RenderEnvironment()
    {
        fokl(CadConsts.CadObjectTypeName.RENDERENVIRONMENT);
    }

    public int GetSortIndex()
    {
        return sortIndex;
    }

    /// <summary>
    /// Despite the parameter name, the value is stored.
    /// </summary>
    public void SetSortIndex(int ignore)
    {
        sortIndex = ignore;
    }

    public bool GetIsFogEnabled()
    {
        return isFogEnabled;
    }

    public void SetIsFogEnabled(bool el)
    {
        isFogEnabled = el;
    }

    public bool GetIsLocked()
    {
        return isLocked;
    }

    public void SetIsLocked(bool ename)
    {
        isLocked = ename;
    }

    public short GetFogMode()
    {
        return fogMode;
    }

    public void SetFogMode(short etype)
    {
        fogMode = etype;
    }

    public short GetShadowMode()
    {
        return shadowMode;
    }

    public void SetShadowMode(short count)
    {
        shadowMode = count;
    }

    public short GetAmbientMode()
    {
        return ambientMode;
    }

    public void SetAmbientMode(short index)
    {
        ambientMode = index;
    }

    public double GetFogDensity()
    {
        return fogDensity;
    }

    /// <summary>
    /// Stores any double, including negative values and NaN.
    /// </summary>
    public void SetFogDensity(double cur_value)
    {
        fogDensity = cur_value;
    }

    public double GetFogNearDistance()
    {
        return fogNearDistance;
    }

    public void SetFogNearDistance(double next_element)
    {
        fogNearDistance = next_element;
    }

    public double GetFogFarDistance()
    {
        return fogFarDistance;
    }

    public void SetFogFarDistance(double head)
    {
        fogFarDistance = head;
    }

    public double GetAmbientIntensity()
    {
        return ambientIntensity;
    }

    public void SetAmbientIntensity(double result)
    {
        ambientIntensity = result;
    }

    public bool GetIsDisplayEnabled()
    {
        return isDisplayEnabled;
    }

    public void SetIsDisplayEnabled(bool value)
    {
        isDisplayEnabled = value;
    }

    public string GetBackgroundName()
    {
        return backgroundName;
    }

    /// <summary>
    /// Null and empty names are stored as given.
    /// </summary>
    public void SetBackgroundName(string aString)
    {
        backgroundName = aString;
    }

    internal override void AcceptVisitor(ICadEntityVisitor aWriter)
    {
        ((CadObjectVisitor2)aWriter).VisitCadAcDbPlotSettings(this);
    }
}
