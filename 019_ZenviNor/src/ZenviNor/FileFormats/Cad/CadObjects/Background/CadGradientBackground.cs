/*
 * Holds the settings of a gradient background: three integer colour values for top, middle and
 * bottom, plus horizon, height and rotation as doubles and an integer gradient mode, each stored
 * exactly as given with no range checks.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.Background;

[ComVisible(false)]
public class CadGradientBackground : CadBaseObject
{
    private int colorTopValue;

    private int colorMiddleValue;

    private int colorBottomValue;

    private double horizon;

    private double height;

    private double rotation;

    private int gradientMode;

    public int ColorTopValue
    {
        get
        {
            return colorTopValue;
        }
        set
        {
            colorTopValue = value;
        }
    }

    public int ColorMiddleValue
    {
        get
        {
            return colorMiddleValue;
        }
        set
        {
            colorMiddleValue = value;
        }
    }

    public int ColorBottomValue
    {
        get
        {
            return colorBottomValue;
        }
        set
        {
            colorBottomValue = value;
        }
    }

    public double Horizon
    {
        get
        {
            return horizon;
        }
        set
        {
            horizon = value;
        }
    }

    /// <summary>
    /// Height is read-only from outside the assembly; only internal code can change it, through
    /// SetHeight.
    /// </summary>
    public double Height
    {
        get
        {
            return height;
        }
    }

    internal void SetHeight(double value)
    {
        height = value;
    }

    public double Rotation
    {
        get
        {
            return rotation;
        }
        set
        {
            rotation = value;
        }
    }

    /// <summary>
    /// Gradient mode has no public property; it can be read and written only through these internal
    /// methods.
    /// </summary>
    internal int GetGradientMode()
    {
        return gradientMode;
    }

    internal void SetGradientMode(int value)
    {
        gradientMode = value;
    }

    /// <summary>
    /// Reports the GRADIENT_BACKGROUND object type, the only member this class overrides from its
    /// base.
    /// </summary>
    internal override AcDbObjectType GetObjectType()
    {
        return AcDbObjectType.GRADIENT_BACKGROUND;
    }
}
