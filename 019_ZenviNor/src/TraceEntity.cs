/*
 * Holds a TRACE entity read from code/value groups: it takes its thickness from the float values,
 * and after all objects are loaded it walks its referenced indices to fix the start and end
 * parameters of a referenced ellipse. Line references whose last index points at an insert supply
 * two endpoints, and the ellipse gets either angles parsed from this entity's name or angles
 * derived from those endpoints. The start block, end block and layer setters also write this trace
 * back into the linked object.
 */
using System.Collections.Generic;

/// <summary>
/// Trace实体
/// </summary>
internal class TraceEntity : ValueNode
{
    #region Instance Field

    //厚度
    private float _thickness;
    /// <summary>
    /// 起始块
    /// </summary>
    private LinkedItem2 _startBlock;
    /// <summary>
    /// 结束块
    /// </summary>
    private LinkedItem2 _endBlock;
    /// <summary>
    /// 图层
    /// </summary>
    private ResultHolderBase _layer;
    /// <summary>
    /// 线型
    /// </summary>
    private OwnerLink2 _lineType;

    private List<float> _elevation = new List<float>();

    #endregion

    public TraceEntity()
        : base()
    {

    }

    /// <summary>
    /// 厚度
    /// </summary>
    public float GetThickness() { return _thickness; }

    public override string GetTypeName()
    {
        return "TRACE";
    }

    /// <summary>
    /// Runs the base initialization first, then reads thickness from the first float value when
    /// there is one; an empty list leaves thickness at zero.
    /// </summary>
    public override void Initialize(string lastCode, List<int> XValues, List<float> YValues, List<string> ZValues)
    {
        base.Initialize(lastCode, XValues, YValues, ZValues);

        if (YValues.Count > 0)
        {
            this._thickness = (float)YValues[0];
        }

        // Keeps the caller's list instance itself, not a copy, so later changes to YValues show up
        // here.
        this._elevation = YValues;
    }

    /// <summary>
    /// 简单实体实体的索引重解释
    /// </summary>
    /// <param name="objectMap">对象Map</param>
    public override void ResolveReferences(Dictionary<int, ValueNode> objectMap)
    {
        CadInsertEntity first = null, second = null;
        LinkedItem2 line = null;
        System.Globalization.NumberFormatInfo numberFormat;
        double cadScale;
        ZenviNor.Primitives.Point3D firstPoint, secondPoint, location, p2;
        double startAngle, endAngle;

        // References are scanned in index order, so the ellipse correction below only sees
        // endpoints from line references that come before it; an ellipse listed before both lines
        // gets no endpoint-based correction.
        foreach (int code in this.GetIndices())
        {
            // 如果此引用不在对象列表中
            if (!objectMap.ContainsKey(code)) { continue; }
            // 如果被引用项是线
            if (objectMap[code] is LinkedItem2)
            {
                LinkedItem2 tmpline = (LinkedItem2)objectMap[code];
                line = tmpline;

                // The last index of each line is taken as the block it ends at; the first such
                // insert becomes the start, and each later one overwrites the end.
                int count = line.GetIndices().Count;

                if (objectMap.ContainsKey(line.GetIndices()[count - 1]))
                {
                    if (objectMap[line.GetIndices()[count - 1]] is CadInsertEntity)
                    {
                        if (first == null)
                        {
                            first = (CadInsertEntity)objectMap[line.GetIndices()[count - 1]];

                            continue;
                        }
                        else
                        {
                            second = (CadInsertEntity)objectMap[line.GetIndices()[count - 1]];
                        }
                    }
                }
            }

            // 如果被引用项是曲线
            if (objectMap[code] is CadEllipse2)
            {
                CadEllipse2 curve = (CadEllipse2)objectMap[code];

                // The name is split on '~' with empty pieces dropped; when it yields more than 12
                // parts, parts 5 and 7 are read as start and end parameters and take priority over
                // the endpoint-based angles.
                string[] kw = this.GetName().Split(new string[] { "~" }, global::System.StringSplitOptions.RemoveEmptyEntries);


                // A fresh NumberFormatInfo with '.' as the decimal separator keeps parsing
                // independent of the current culture; if either number fails to parse, the ellipse
                // is left unchanged.
                numberFormat = new System.Globalization.NumberFormatInfo();

                numberFormat.NumberDecimalSeparator = ".";

                if (kw.Length > 12)
                {
                    float sang, eang;

                    if (!float.TryParse(kw[5], global::System.Globalization.NumberStyles.Float, numberFormat, out sang) || !float.TryParse(kw[7], global::System.Globalization.NumberStyles.Float, numberFormat, out eang)) { continue; }

                    curve.SetStartParameter(sang);
                    curve.SetEndParameter(eang);

                    continue;
                }

                // 修正
                if (first != null && second != null)
                {
                    // Small ellipses are scaled up before the angle checks: a major axis of 0.001
                    // gives 1/0.001 = 1000, and 0.3 gives 3.33, rounded to 3; axes of 1 or more
                    // keep scale 1.
                    cadScale = 1;
                    if (curve.GetMajorAxisLength() < 1)
                    {
                        cadScale = System.Math.Abs(System.Math.Round(1 / curve.GetMajorAxisLength(), 0, global::System.MidpointRounding.AwayFromZero));
                    }

                    firstPoint = new ZenviNor.Primitives.Point3D(first.GetInsertionX() * cadScale, first.GetInsertionY() * cadScale, first.GetInsertionZ() * cadScale);
                    secondPoint = new ZenviNor.Primitives.Point3D(second.GetInsertionX() * cadScale, second.GetInsertionY() * cadScale, second.GetInsertionZ() * cadScale);
                    location = new ZenviNor.Primitives.Point3D(curve.GetCenter().X * cadScale, curve.GetCenter().Y * cadScale, curve.GetCenter().Z * cadScale);
                    // p2 lies one unit along the major axis from the center before scaling, and
                    // gives the reference direction for both angles.
                    p2 = new ZenviNor.Primitives.Point3D((curve.GetCenter().X + curve.GetNormalizedMajorAxis().X) * cadScale, (curve.GetCenter().Y + curve.GetNormalizedMajorAxis().Y) * cadScale, (curve.GetCenter().Z + curve.GetNormalizedMajorAxis().Z) * cadScale);

                    // The angle is checked by sampling the ellipse at it and comparing with the
                    // start insert within 0.1; on a miss the negated angle is tried and kept only
                    // when it matches, otherwise the first angle stays.
                    startAngle = GeometryMath.AngleBetween(firstPoint, location, p2);

                    ZenviNor.Primitives.Point3D calcPoint = ArcTessellator.SamplePointAt((float)(curve.GetMajorAxisLength() * cadScale), curve.GetAxisRatio(), location, curve.GetNormalizedMajorAxis(), curve.GetNormal(), (float)startAngle);

                    if (!firstPoint.EqualsSoft(calcPoint, 0.1))
                    {
                        calcPoint = ArcTessellator.SamplePointAt((float)(curve.GetMajorAxisLength() * cadScale), curve.GetAxisRatio(), location, curve.GetNormalizedMajorAxis(), curve.GetNormal(), (float)(-startAngle));

                        // 如果顺时针后重叠则使用顺时针值
                        if (firstPoint.EqualsSoft(calcPoint, 0.1))
                            startAngle = -startAngle;
                    }

                    // Same test for the end angle against the second insert.
                    endAngle = GeometryMath.AngleBetween(secondPoint, location, p2);

                    calcPoint = ArcTessellator.SamplePointAt((float)(curve.GetMajorAxisLength() * cadScale), curve.GetAxisRatio(), location, curve.GetNormalizedMajorAxis(), curve.GetNormal(), (float)endAngle);

                    if (!secondPoint.EqualsSoft(calcPoint, 0.1))
                    {
                        calcPoint = ArcTessellator.SamplePointAt((float)(curve.GetMajorAxisLength() * cadScale), curve.GetAxisRatio(), location, curve.GetNormalizedMajorAxis(), curve.GetNormal(), (float)(-endAngle));

                        // 如果顺时针后重叠则使用顺时针值
                        if (secondPoint.EqualsSoft(calcPoint, 0.1))
                            endAngle = -endAngle;
                    }

                    curve.SetStartParameter((float)startAngle);
                    curve.SetEndParameter((float)endAngle);
                }
            }
        }
    }

    /// <summary>
    /// Equal only when the base comparison passes, the other object is a TraceEntity and the
    /// thicknesses match exactly.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!base.Equals(obj)) { return false; }
        TraceEntity entity = obj as TraceEntity;
        if (entity == null) { return false; }
        return _thickness == entity._thickness;
    }
    /// <summary>
    /// The hash ignores thickness, which still gives equal traces equal hashes as long as the base
    /// hash agrees with base equality.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// 起始块
    /// </summary>
    public LinkedItem2 GetStartBlock()
    {
        return _startBlock;
    }
    /// <summary>
    /// Also points the block's item back at this trace so the link runs both ways; the check skips
    /// the call when it already does.
    /// </summary>
    public void SetStartBlock(LinkedItem2 value)
    {
        this._startBlock = value;

        if (this._startBlock.GetItem() != this)
        {
            this._startBlock.SetItem(this);
        }
    }

    /// <summary>
    /// 结束块
    /// </summary>
    public LinkedItem2 GetEndBlock()
    {
        return _endBlock;
    }
    /// <summary>
    /// Same two-way link as the start block.
    /// </summary>
    public void SetEndBlock(LinkedItem2 value)
    {
        this._endBlock = value;

        if (this._endBlock.GetItem() != this)
        {
            this._endBlock.SetItem(this);
        }
    }

    /// <summary>
    /// 图层
    /// </summary>
    public ResultHolderBase GetLayer()
    {
        return _layer;
    }
    /// <summary>
    /// Also stores this trace as the layer holder's result value when it is not already.
    /// </summary>
    public void SetLayer(ResultHolderBase value)
    {
        this._layer = value;

        if (this._layer.GetResultValue() != this)
        {
            this._layer.SetResultValue(this);
        }
    }

    /// <summary>
    /// 线型
    /// </summary>
    public OwnerLink2 GetLineType()
    {
        return _lineType;
    }
    /// <summary>
    /// Unlike the other setters, this does not write back into the line type.
    /// </summary>
    public void SetLineType(OwnerLink2 value)
    {
        this._lineType = value;
    }
}
