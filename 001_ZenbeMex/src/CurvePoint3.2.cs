/*
 * Point type over a CurveContext with one z coordinate. It uses uint arrays from fra as scratch
 * space and exo helpers on the edrd arrays. zxy combines two points and zxz works on a single
 * point; zya, akrt and zyb are built from those two or from the coordinates. Shortcuts for bknk
 * points, for a point met with itself, and for a z passing aecv skip work and allocation.
 */
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class CurvePoint3 : jfa
{
	internal CurvePoint3(CurveContext curve, IFieldElement x, IFieldElement y)
	: 
	base(curve, x, y)
	{
	}

	internal CurvePoint3(CurveContext curve, IFieldElement x, IFieldElement y, IFieldElement[] zs)
	: 
	base(curve, x, y, zs)
	{
	}

	/// <summary>
	/// Copies bkna() and bknb() into a new point with a null curve.
	/// </summary>
	protected override TreeNode4 zxv()
	{
		return new CurvePoint3((CurveContext)null, bkna(), bknb()); 
	}

	/// <summary>
	/// A bknk operand returns the other point, and the same object on both sides goes to zxz rather
	/// than the general path.
	/// </summary>
	public override TreeNode4 zxy(TreeNode4 other)
	{
		if (bknk())
			return other; 
		if (other.bknk())
			return this; 
		if (this == other)
			return zxz(); 
		uint[] s1, s2, g, h;
		tdm x3, z3, z1, z2;
		uint[] buffer1, u1, r, v;
		tdm y3;
		uint[] buffer3, u2, hSquared;
		CurveContext curve;
		curve = bkmy(); 
		tdm x1;
		x1 = (tdm)bkne(); 
		tdm y1;
		y1 = (tdm)bknf(); 
		tdm x2;
		x2 = (tdm)other.bkne(); 
		tdm y2;
		y2 = (tdm)other.bknf(); 
		z1 = (tdm)bkng()[0]; 
		z2 = (tdm)other.bkng()[0]; 
		buffer1 = fra.bkty(); 
		uint[] buffer2;
		buffer2 = fra.bktx(); 
		buffer3 = fra.bktx(); 
		uint[] buffer4;
		buffer4 = fra.bktx(); 
		bool z1IsOne;
		z1IsOne = z1.aecv(); 
		// When z1 passes aecv, the other point's x and y arrays are used directly; otherwise they
		// are combined with z1 into buffer2 and buffer3.
		if (z1IsOne)
		{
			u2 = x2.edrd; 
			s2 = y2.edrd; 
		}
		else
		{
			s2 = buffer3; 
			exo.bcmw(z1.edrd, s2); 
			u2 = buffer2; 
			exo.bcmt(s2, x2.edrd, u2); 
			exo.bcmt(s2, z1.edrd, s2); 
			exo.bcmt(s2, y2.edrd, s2); 
		}

		bool z2IsOne;
		z2IsOne = z2.aecv(); 
		if (z2IsOne)
		{
			u1 = x1.edrd; 
			s1 = y1.edrd; 
		}
		else
		{
			s1 = buffer4; 
			exo.bcmw(z2.edrd, s1); 
			u1 = buffer1; 
			exo.bcmt(s1, x1.edrd, u1); 
			exo.bcmt(s1, z2.edrd, s1); 
			exo.bcmt(s1, y1.edrd, s1); 
		}

		// Scratch buffers are reused once their earlier values are no longer read. buffer2 goes
		// from u2 to r, buffer3 from s2 to hSquared and then v, buffer1 from u1 to the bktz
		// output, and buffer4 from s1 to x3. Reordering these steps would overwrite a value that
		// is still needed.
		h = fra.bktx(); 
		exo.bcmv(u1, u2, h); 
		r = buffer2; 
		exo.bcmv(s1, s2, r); 
		// When fra.bkty holds for h, the same check on r picks zxz(); otherwise the result is
		// curve.abhl().
		if (fra.bkty(h))
		{
			if (fra.bkty(r))
				return zxz(); 
			return curve.abhl();
		}

		hSquared = buffer3; 
		exo.bcmw(h, hSquared); 
		g = fra.bktx(); 
		exo.bcmt(hSquared, h, g); 
		v = buffer3; 
		exo.bcmt(hSquared, u1, v); 
		exo.bcmu(g, g); 
		fra.bktz(s1, g, buffer1
		); 
		exo.bcmr(fra.bkty(v, v, g), g); 
		x3 = new tdm(buffer4); 
		exo.bcmw(r, x3.edrd); 
		exo.bcmv(x3.edrd, g, x3.edrd); 
		y3 = new tdm(g); 
		exo.bcmv(v, x3.edrd, y3.edrd); 
		exo.bcmu(y3.edrd, r, buffer1); 
		exo.bcmv(buffer1, y3.edrd); 
		z3 = new tdm(h); 
		// The result's z starts from h and is combined with each input z that did not pass aecv.
		if (!z1IsOne)
			exo.bcmt(z3.edrd, z1.edrd, z3
			.edrd); 
		if (!z2IsOne)
			exo.bcmt(z3.edrd, z2.edrd, z3
			.edrd); 
		return new CurvePoint3(curve, x3, y3, new IFieldElement[] { z3
		}); 
	}

	public override TreeNode4 zxz()
	{
		if (bknk())
			return this; 
		uint[] m, s;
		tdm x3, y3;
		uint[] t;
		tdm z1;
		uint[] ySquared, zSquared;
		tdm z3, y1, x1;
		uint[] yFourth;
		CurveContext curve;
		curve = bkmy(); 
		y1 = (tdm)bknf(); 
		// A y passing aecw yields curve.abhl() instead of a computed point.
		if (y1.aecw())
			return curve.abhl(); 
		x1 = (tdm)bkne(); 
		z1 = (tdm)bkng()[0]; 
		t = fra.bktx(); 
		uint[] buffer;
		buffer = fra.bktx(); 
		ySquared = fra.bktx(); 
		exo.bcmw(y1.edrd, ySquared); 
		yFourth = fra.bktx(); 
		exo.bcmw(ySquared, yFourth); 
		bool z1IsOne;
		z1IsOne = z1.aecv(); 
		zSquared = z1.edrd; 
		// When z1 passes aecv, z1's own array stands in for zSquared and one exo call is skipped.
		if (!z1IsOne)
		{
			zSquared = buffer; 
			exo.bcmw(z1.edrd, zSquared); 
		}

		exo.bcmv(x1.edrd, zSquared, t); 
		m = buffer; 
		exo.bcmr(x1.edrd, zSquared, m); 
		exo.bcmt(m, t, m); 
		exo.bcmr(fra.bkty(m, m
		, m), m); 
		s = ySquared; 
		exo.bcmt(ySquared, x1.edrd, s); 
		exo.bcmr(ArrayOps.cefp(5, s, 2, 0u)
		, s); 
		exo.bcmr(ArrayOps.cefk(5, yFourth, 3, 0u, t)
		, t); 
		x3 = new tdm(yFourth); 
		exo.bcmw(m, x3.edrd); 
		exo.bcmv(x3.edrd, s, x3
		.edrd); 
		exo.bcmv(x3.edrd, s, x3
		.edrd); 
		y3 = new tdm(s); 
		exo.bcmv(s, x3.edrd, y3
		.edrd); 
		exo.bcmt(y3.edrd, m, y3
		.edrd); 
		exo.bcmv(y3.edrd, t, y3
		.edrd); 
		z3 = new tdm(m); 
		exo.bcmx(y1.edrd, z3
		.edrd); 
		if (!z1IsOne)
			exo.bcmt(z3.edrd, z1.edrd, z3.edrd); 
		return new CurvePoint3(curve, x3, y3, new IFieldElement[] { z3
		}); 
	}

	public override TreeNode4 zya(TreeNode4 other)
	{
		// The same point on both sides goes to akrt. Otherwise a y passing aecw returns other, and
		// the rest is zxz() followed by zxy(other).
		if (this == other)
			return akrt
			(); 
		if (bknk())
			return other; 
		if (other.bknk())
			return zxz(); 
		if (bknf().aecw())
			return other; 
		return zxz().zxy(other);
	}

	public override TreeNode4 akrt()
	{
		// bknk points and points whose y passes aecw come back unchanged; any other point gives
		// zxz().zxy(this).
		if (bknk() || bknf().aecw())
			return this; 
		return zxz().zxy((TreeNode4)this
		);
	}

	public override TreeNode4 zyb()
	{
		if (bknk())
			return this; 
		// Keeps x and the z array on the same curve and replaces y with bknf().aedd().
		return new CurvePoint3(bkmy(), bkne(), bknf().aedd(), bkng()
		);
	}
}
