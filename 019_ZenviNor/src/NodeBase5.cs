/*
 * Base for tree nodes that carry an enabled flag, a label, a parent link and a key-value list, and
 * that combine local transforms up the parent chain. Subclasses supply Visit. They can override
 * the local transform, recalculation and hit testing, which by default return identity, change
 * nothing and return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.System.Drawing.Drawing2D;
using ZenviNor.System.Collections;
using System.ComponentModel;
using ZenviNor.FileFormats.Cdr.Types;
using ZenviNor.FileFormats.Tsit;
using ZenviNor.FileFormats.Svg.Paths;
using Pen = ZenviNor.Pen;


[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
[Serializable]
public abstract class NodeBase5
{
	private NodeBase5 parent = null;
	private KeyValueList extendedData;
	private bool enabled = true;
	private String label = String.Empty;
    [PortableAttribute(true)]
    internal abstract void Visit(VisualNode p0);
    internal System.Collections.Generic.List<Object> objects = new System.Collections.Generic.List<Object>();
	protected NodeBase5()
	{
		extendedData = new KeyValueList();
		enabled = true;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool a)
	{
		enabled = a;
	}

	public String GetLabel()
	{
		return label;
	}

	public void SetLabel(String a)
	{
		label = a;
	}

	public NodeBase5 GetParent()
	{
		return parent;
	}

	public void SetParent(NodeBase5 a)
	{
		parent = a;
	}

	public virtual KeyValueList GetExtendedData()
    {
		return extendedData;
    }

    internal virtual void Recalculate(ref Vector3D2 a, ref Vector3D2 b, Transform2 c, bool g)
    {
    }

    internal virtual bool HitTest(Vector3D2 a, Vector3D2 b, Transform2 c, double g, PenSettings i, bool j, RenderMode5 k, double m, bool n)
    {
        return false;
    }

    /// <summary>
    /// Collects CreateItem from this node, then from its parent, and so on up to the root. It
    /// appends them in that order onto an identity matrix, so the node's own transform comes first
    /// and each ancestor's follows. A node without a parent returns just its own transform.
    /// </summary>
    public Transform2 Flatten()
	{
        NodeBase5 a;
        var matS = new System.Collections.Generic.List<Transform2>();
        for (a = this; a != null; a = a.GetParent())
        {
            matS.Add(a.CreateItem());
        }

        var matF = new Transform2();
        foreach (var mat in matS)
        {
            matF.Multiply(mat, MatrixOrder.Append);
        }
        return matF;
    }

	protected virtual Transform2 CreateItem()
	{
        return new Transform2();
	}
}
