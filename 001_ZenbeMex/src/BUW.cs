using ZenbeMex;
using ZenbeMex.Drawing;
using System.Runtime.CompilerServices;

internal sealed class BUW : cUW
{
	internal BUW(ShapeBase shapeBase)
	{
		apk = shapeBase;
		// The size is captured once, when the object is built. Later changes to the shape's size
		// are not seen until Width or Height is read.
		box = apk.SizeInPoints;
	}

	internal override void cUWiFn(fUY source)
	{
		// The source is kept only when both lookups return null. Any other source is ignored and
		// the earlier one stays.
		bool flag = source.F() != null || source.X() != null;
		if (!flag)
		{
			bow = source;
		}
	}

	internal override double d
	{
		get
		{
			// Width and Height refresh box from the shape before reading it, so the size is brought up to date on
			// each read.
			box = apk.SizeInPoints;
			return box.Width;
		}
	}

	internal override double v
	{
		get
		{
			box = apk.SizeInPoints;
			return box.Height;
		}
	}

	protected override System.Drawing.SizeF cUWiFL()
	{
		float num = apk.C4().B(4160);
		float num2 = apk.C4().B(4161);
		// Both properties must be positive. A zero or negative value in either one falls back to
		// the base size.
		bool flag = num > 0.0 && num2 > 0.0;
		if (!flag)
		{
			return base.cUWiFL();
		}
		return new System.Drawing.SizeF(num, num2);
	}

	[SpecialName]
	internal override bool cUWiFF()
	{
		float num = apk.C4().B(4160);
		float num2 = apk.C4().B(4161);
		return num > 0.0 && num2 > 0.0;
	}

	[SpecialName]
	internal override Node cUWiFm()
	{
		return apk;
	}

	internal override bool c
	{
		get
		{
			return apk.IsInline;
		}
	}

	[SpecialName]
	internal override bool cUWiFu()
	{
		return apk.IsImage;
	}

	internal override bool t
	{
		get
		{
			return cUW.p(apk);
		}
	}

	[SpecialName]
	internal override bool cUWiFK()
	{
		bool flag = false;
		if (cUWiFm().NodeType == NodeType.Shape)
		{
			ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)cUWiFm();
			// This is true only for a Shape whose H3() is present, whose c() is true and whose g()
			// is above zero. Other node types always give false.
			flag = (shape.H3() != null && shape.H3().c() && shape.H3().g() > 0.0);
		}
		return flag;
	}

	[SpecialName]
	internal override bool cUWiFN()
	{
		return apk.zK();
	}

	[SpecialName]
	internal override string cUWiFy()
	{
		return apk.HRef;
	}

	[SpecialName]
	internal override string cUWiFs()
	{
		return apk.Target;
	}

	[SpecialName]
	internal override string cUWiFA()
	{
		return apk.Target;
	}

	[SpecialName]
	internal override bool cUWiFY()
	{
		return apk.t();
	}

	[SpecialName]
	internal override bool cUWiFM()
	{
		return apk.IsWordArt;
	}

	[SpecialName]
	internal override bool cUWiFT()
	{
		return false;
	}

	[SpecialName]
	internal override bool cUWiFV()
	{
		return false;
	}

	[SpecialName]
	internal override bool cUWiFU()
	{
		return false;
	}

	[SpecialName]
	internal override WrapType cUWiFr()
	{
		return apk.WrapType;
	}

	[SpecialName]
	internal override bool cUWiFX()
	{
		return apk.LK();
	}
}
