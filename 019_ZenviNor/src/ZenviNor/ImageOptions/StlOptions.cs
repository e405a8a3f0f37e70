/*
 * Settings for STL output: they fix the target format to STL, report compact output, and carry a
 * CAD file format and a pen width.
 */
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;

namespace ZenviNor.ImageOptions;

[ComVisible(false)]
public class StlOptions : ImageOptionsBase
{
    /// <summary>
    /// Public field rather than a property; it stays binary unless a caller sets it.
    /// </summary>
    public CadFileFormat CadFileFormat = CadFileFormat.Binary;

    public StlOptions()
    {
    }

    public override FileFormat TargetFormat => FileFormat.STL;

    internal override bool IsCompactOutput()
    {
        return true;
    }

    /// <summary>
    /// Starts at 0.05, and the setter stores any value without checks.
    /// </summary>
    float m_penWidth = 0.05f;
    /// <summary>
    /// Set pen width
    /// </summary>
    public float PenWidth
    {
        get
        {
            return m_penWidth;
        }
        set
        {
            m_penWidth = value;
        }
    }
}
