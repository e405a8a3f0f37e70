/*
 * Holds the data of an feColorMatrix element: an origin and two axis vectors read from the float
 * attributes, an optional name, and context, layer and mode values set through accessors. Equality
 * covers the base state, both axes and the mode, but not the name, context or layer.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed class ColorMatrixOptions : ShapeBase
{
    private Vector4D axisX;
    private Vector4D axisY;
    private string name;
    private PlaneSurfaceEntity context;
    private RegionResourceBlock layer;
    private PointD3 mode = PointD3.Zero;

    public ColorMatrixOptions()
    {
    }

    public PlaneSurfaceEntity GetContext()
    {
        PlaneSurfaceEntity b = this.context;
        return b;
    }

    public void SetContext(PlaneSurfaceEntity feComponentTransferNode)
    {
        this.context = feComponentTransferNode;
    }

    public RegionResourceBlock GetLayer()
    {
        RegionResourceBlock ciz = this.layer;
        return ciz;
    }

    public void SetLayer(RegionResourceBlock colorMatrixValues)
    {
        this.layer = colorMatrixValues;
    }

    public string GetName()
    {
        string b = this.name;
        return b;
    }

    public void SetName(string linkDirectUrlToValueMap)
    {
        this.name = linkDirectUrlToValueMap;
    }

    internal PointD3 GetMode()
    {
        PointD3 ciz = this.mode;
        return ciz;
    }

    internal void SetMode(PointD3 newValue)
    {
        this.mode = newValue;
    }

    public override string GetTagName()
    {
        return "feColorMatrix";
    }

    /// <summary>
    /// Expects at least nine floats, read as three x, y, z triples for the origin, X axis and Y
    /// axis, each given w = 1. Fewer entries make the list indexer throw
    /// ArgumentOutOfRangeException. The name is replaced only by a non-empty third string, so an
    /// earlier name survives when that string is missing or empty.
    /// </summary>
    public override void ParseAttributes(string rawdata, List<int> intAttrList, List<float> floatAttrList, List<string> strAttrList)
    {
        base.ParseAttributes(rawdata, intAttrList, floatAttrList, strAttrList);

        SetOrigin(new Vector4D(floatAttrList[0], floatAttrList[1], floatAttrList[2], 1d));
        this.axisX = new Vector4D(floatAttrList[3], floatAttrList[4], floatAttrList[5], 1d);
        this.axisY = new Vector4D(floatAttrList[6], floatAttrList[7], floatAttrList[8], 1d);
        if (strAttrList.Count > 2)
        {
            if (!string.IsNullOrEmpty(strAttrList[2]))
            {
                this.name = strAttrList[2];
            }
        }
    }

    public override bool Equals(object o)
    {
        if (!base.Equals(o))
        {
            return false;
        }

        ColorMatrixOptions node = o as ColorMatrixOptions;
        if (node == null)
        {
            return false;
        }

        return this.axisX == node.axisX &&
               this.axisY == node.axisY &&
               this.mode.Equals(node.mode);
    }

    /// <summary>
    /// Only the base hash is used, so the axes and mode compared in Equals add nothing to it.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = base.GetHashCode();
        return hashCode;
    }
}
