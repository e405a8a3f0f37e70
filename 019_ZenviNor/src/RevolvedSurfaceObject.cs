using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;

internal sealed class RevolvedSurfaceObject : PolygonBase
{
    #region Fields

    private string m_curveType;

    private float m_revolutionAngle;
    private float m_startAngle;
    private float m_endAngle;

    private Point3D m_sourcePointOnAxis;

    private Point3D m_axisPoint;

    private CadRevolvedSurface m_revolvedSurface;

    #endregion

    #region Properties

    /// <summary>
    /// Gets a revolved surface.
    /// </summary>
    /// <returns>
    /// The parent revolved surface.
    /// </returns>
    public CadRevolvedSurface GetSurface()
    {
        return m_revolvedSurface;
    }

    /// <summary>
    /// Sets a revolved surface.
    /// </summary>
    /// <param name="value">The parent revolved surface.</param>
    public void SetSurface(CadRevolvedSurface value)
    {
        m_revolvedSurface = value;
    }

    /// <summary>
    /// Gets the type of the curve.
    /// </summary>
    /// <returns>
    /// The type of the curve.
    /// </returns>
    public string GetLabel()
    {
        return m_curveType;
    }

    /// <summary>
    /// Gets the start angle.
    /// </summary>
    /// <returns>
    /// The start angle.
    /// </returns>
    public float GetSweepStart()
    {
        return m_startAngle;
    }

    /// <summary>
    /// Gets the end angle.
    /// </summary>
    /// <returns>
    /// The end angle.
    /// </returns>
    public float GetSweepEnd()
    {
        return m_endAngle;
    }

    /// <summary>
    /// Gets the angle of rotation.
    /// </summary>
    /// <returns>
    /// The rotation angle.
    /// </returns>
    public float GetSweepStep()
    {
        return m_revolutionAngle;
    }

    /// <summary>
    /// Gets the axis point.
    /// </summary>
    /// <returns>
    /// The axis point.
    /// </returns>
    public Point3D GetAxisStart()
    {
        return m_axisPoint;
    }

    /// <summary>
    /// Sets the axis point.
    /// </summary>
    /// <param name="value">The axis point.</param>
    public void SetAxisStart(Point3D value)
    {
        m_axisPoint = value;
    }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <returns>
    /// The type.
    /// </returns>
    public override string GetTypeName()
    {
        return "IAcDbRevSurface";
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Initializes the specified type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="codes">The codes.</param>
    /// <param name="tokens">The tokens.</param>
    /// <param name="data">The data.</param>
    public override void Initialize(string type, List<int> codes, List<float> tokens, List<string> data)
    {
        base.Initialize(type, codes, tokens, data);
        // Tokens 0..2 hold the position, 3..5 the axis point and 6..8 the source point on the
        // axis; tokens 10, 11 and 12 hold the start angle, end angle and revolution angle, so at
        // least 13 tokens are required or indexing throws.
        SetPosition(new Point3D(tokens[0], tokens[1], tokens[2], 1));
        m_axisPoint = new Point3D(tokens[3], tokens[4], tokens[5], 1);
        m_sourcePointOnAxis = new Point3D(tokens[6], tokens[7], tokens[8], 1);
        m_startAngle = tokens[10];
        m_endAngle = tokens[11];
        m_revolutionAngle = tokens[12];
        // A fifth data string, when present, supplies the curve type directly; otherwise the third
        // TraversalOrder entry in ObjectData is used, and if there are fewer than three the curve
        // type stays null.
        if (data.Count > 4)
        {
            m_curveType = data[4];
        }
        else
        {
            if (ObjectData != null)
            {
                var values = ObjectData.FindAll(temp => temp is TraversalOrder);
                if (values.Count > 2)
                {
                    m_curveType = EnumDescriptionHelper.GetDescriptionOrName((TraversalOrder)values[2]);
                }
            }
        }

    }

    /// <summary>
    /// Formats each value on its own "&gt; value" line, skipping values that format to null or
    /// empty.
    /// </summary>
    protected override string AppendFormattedValues(string content, List<object> values)
    {
        int index = 0;
        foreach (object s in values)
        {
            string curveType;
            // The index advances only on TraversalOrder values, so only the third TraversalOrder
            // is rendered through its description; all other values use FormatValue.
            if (s is TraversalOrder && index++ == 2)
            {
                curveType = EnumDescriptionHelper.GetDescriptionOrName((TraversalOrder)s);
            }
            else
            {
                curveType = FormatValue(s);
            }
            if (!string.IsNullOrEmpty(curveType))
                content += string.Format("> {0}\n", curveType);

        }
        return content;
    }
    #endregion

    /// <summary>
    /// Position, sweep start and end, and the source point do not take part in equality beyond what
    /// the base class compares.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!base.Equals(obj)) return false;
        var data = obj as RevolvedSurfaceObject;
        return data != null && ((m_curveType == data.m_curveType) 
            && (m_revolutionAngle == data.m_revolutionAngle)
            && (m_axisPoint == data.m_axisPoint));
    }

    /// <summary>
    /// Hashing only the base keeps objects that are equal here with equal hash codes, because
    /// equality always requires base equality first.
    /// </summary>
    public override int GetHashCode()
    {
				return base.GetHashCode();
    }
}
