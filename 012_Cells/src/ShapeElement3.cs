/*
 * Exposes a shape's display properties, stored as flags and bit fields in bhwz. The border, lock,
 * hidden and read-only setters store a flag and then call bhxb(PropertyId.Appearance); the line
 * style and alignment setters write bits without that call. Lock state is read from and written to
 * bhww instead whenever bhww is set. The tooltip is built on first access, and CopyFrom copies
 * fields, flags and tooltip from another shape.
 */
using System.ComponentModel;

internal abstract class ShapeElement3 : NodeFactory4
{
	internal string displayText;

	internal FontSpec toolTip;

	internal void Notify(object o)
	{
		if (bhww != null)
		{
			bhww.NotifyValueChanged(o);
		}
	}

	internal virtual ResourceKind GetElementKind()
	{
		return ResourceKind.iiq;
	}

	public bool IsBorderVisible()
	{
		return bhwz.bgow(FlagId.BorderVisible);
	}

	public void SetBorderVisible(bool value)
	{
		bhwz.bgow(FlagId.BorderVisible, value);
		bhxb(PropertyId.Appearance);
	}

	public bool IsLocked()
	{
		if (bhww != null)
		{
			return bhww.IsDrawn();
		}
		return bhwz.bgow(FlagId.Locked);
	}

	public void SetLocked(bool value)
	{
		if (bhww != null)
		{
			bhww.SetAttributeFlag(value);
			return;
		}
		bhwz.bgow(FlagId.Locked, value);
		bhxb(PropertyId.Appearance);
	}

	public bool IsVisible()
	{
		return !bhwz.bgow(FlagId.Hidden);
	}

	/// <summary>
	/// The Hidden flag stores value, and IsVisible reads it negated.
	/// </summary>
	public void SetHidden(bool value)
	{
		bhwz.bgow(FlagId.Hidden, value);
		bhxb(PropertyId.Appearance);
	}

	public virtual bool IsReadOnly()
	{
		return bhwz.bgow(FlagId.ReadOnly);
	}

	public virtual void SetReadOnly(bool value)
	{
		bhwz.bgow(FlagId.ReadOnly, value);
		bhxb(PropertyId.Appearance);
	}

	public gwn GetLineStyle()
	{
		return (gwn)((bhwz.bgof >> 15) & 0xF);
	}

	/// <summary>
	/// Line style occupies four bits starting at bit 15. For example, value 3 stores 3 &lt;&lt; 15
	/// = 98304 and reads back as (98304 &gt;&gt; 15) &amp; 0xF = 3, so values must fit in four
	/// bits.
	/// </summary>
	public void SetLineStyle(gwn value)
	{
		int shift = 15;
		bhwz.bgof = (bhwz.bgof & ~(15 << shift)) | ((int)value << shift);
	}

	public FontSpec GetToolTipInfo()
	{
		if (toolTip == null)
		{
			CreateToolTip();
		}
		return toolTip;
	}

	internal void CreateToolTip()
	{
		Workbook3 anchor = ((bhww == null) ? null : bhww.GetPresentation());
		toolTip = new FontSpec(anchor, bhww, false);
		toolTip.tib = StringPool.Lookup(-187707890);
		toolTip.tia = 1;
		toolTip.ths = 1;
	}

	public Alignment8 GetTextAlignment()
	{
		// Stored codes 1, 2 and 3 map to Left, Right and Center; 0 or any other code reads as
		// Left.
		switch (bhwz.bgov)
		{
		case 1:
			return Alignment8.Left;
		case 2:
			return Alignment8.Right;
		case 3:
			return Alignment8.Center;
		default:
			return Alignment8.Left;
		}
	}

	public void SetTextAlignment(Alignment8 value)
	{
		// An alignment outside the three cases stores 0, which reads back as Left.
		byte bgov = 0;
		switch (value)
		{
		case Alignment8.Left:
			bgov = 1;
			break;
		case Alignment8.Right:
			bgov = 2;
			break;
		case Alignment8.Center:
			bgov = 3;
			break;
		}
		bhwz.bgov = bgov;
	}

	[Toggle(true)]
	public override byte[] SerializedBytes
	{
		get
		{
			agf c = new agf(this);
			return c.smv();
		}
	}

	internal virtual void CopyFrom(ShapeElement3 source, CopyContext context)
	{
		bhwx = source.bhwx;
		bhwy = source.bhwy;
		bhwz.yeg(source.bhwz, context);
		// The tooltip is copied only when the source has one, and the target's tooltip is created
		// first if needed.
		if (source.toolTip != null)
		{
			GetToolTipInfo().tij(source.toolTip, null);
		}
	}
}
