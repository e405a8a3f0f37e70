/*
 * Builds a fixed set of mF3 values once, in the static constructor, before any field of YC6 is
 * first read. Some fields are copied from IC1 fields. The rest are made by calling mF3iFu on a
 * parent value (HFK.V, TFg.M, RootName or AlternateRootName) with a string from YFP.O. Because a
 * child is derived from its parent, each parent field has to be assigned before the lines that use
 * it.
 */
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Tables;
using ZenbeMex.Notes;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Drawing;

internal static class YC6
{
	public static readonly mF3 DefaultName;

	public static readonly mF3 PrimaryName;

	public static readonly mF3 SecondaryName;

	public static readonly mF3 RootName;

	public static readonly mF3 RootChild01;

	public static readonly mF3 RootChild02;

	public static readonly mF3 RootChild03;

	public static readonly mF3 RootChild04;

	public static readonly mF3 RootChild05;

	public static readonly mF3 RootChild06;

	public static readonly mF3 RootChild07;

	public static readonly mF3 RootChild08;

	public static readonly mF3 RootChild09;

	public static readonly mF3 RootChild10;

	public static readonly mF3 RootChild11;

	public static readonly mF3 RootChild12;

	public static readonly mF3 RootChild13;

	public static readonly mF3 RootChild14;

	public static readonly mF3 RootChild15;

	public static readonly mF3 RootChild16;

	public static readonly mF3 RootChild17;

	public static readonly mF3 RootChild18;

	public static readonly mF3 RootChild19;

	public static readonly mF3 RootChild20;

	public static readonly mF3 RootChild21;

	public static readonly mF3 SharedName01;

	public static readonly mF3 AlternateRootName;

	public static readonly mF3 SharedName02;

	public static readonly mF3 SharedName03;

	public static readonly mF3 SharedName04;

	public static readonly mF3 SharedName05;

	public static readonly mF3 SharedName06;

	public static readonly mF3 SharedName07;

	public static readonly mF3 SharedName08;

	public static readonly mF3 AlternateChild01;

	public static readonly mF3 AlternateChild02;

	public static readonly mF3 AlternateChild03;

	public static readonly mF3 SharedName09;

	public static readonly mF3 SharedName10;

	public static readonly mF3 SharedName11;

	/// <summary>
	/// Assignment order matters: RootName (97) and AlternateRootName (120) must be set before their
	/// children are built from them. Otherwise the children would call mF3iFu on a null field.
	/// </summary>
	static YC6()
	{
		DefaultName = IC1.d;
		PrimaryName = HFK.V.mF3iFu(YFP.O(-746319984));
		SecondaryName = HFK.V.mF3iFu(YFP.O(-746319996));
		// RootName is built under TFg.M with the same YFP.O argument that RootChild04 later passes
		// to RootName itself. So that key appears at two levels.
		RootName = TFg.M.mF3iFu(YFP.O(-745962830));
		RootChild01 = RootName.mF3iFu(YFP.O(-745844349));
		RootChild02 = RootName.mF3iFu(YFP.O(-745918094));
		RootChild03 = RootName.mF3iFu(YFP.O(-745962806));
		RootChild04 = RootName.mF3iFu(YFP.O(-745962830));
		RootChild05 = RootName.mF3iFu(YFP.O(-745670448));
		RootChild06 = RootName.mF3iFu(YFP.O(-746025973));
		RootChild07 = RootName.mF3iFu(YFP.O(-746024378));
		RootChild08 = RootName.mF3iFu(YFP.O(-745669826));
		RootChild09 = RootName.mF3iFu(YFP.O(-745669848));
		RootChild10 = RootName.mF3iFu(YFP.O(-745669871));
		RootChild11 = RootName.mF3iFu(YFP.O(-745669862));
		RootChild12 = RootName.mF3iFu(YFP.O(-745669885));
		RootChild13 = RootName.mF3iFu(YFP.O(-745670412));
		RootChild14 = RootName.mF3iFu(YFP.O(-746025517));
		RootChild15 = RootName.mF3iFu(YFP.O(-745670403));
		RootChild16 = RootName.mF3iFu(YFP.O(-745670426));
		RootChild17 = RootName.mF3iFu(YFP.O(-745670417));
		RootChild18 = RootName.mF3iFu(YFP.O(-745669849));
		RootChild19 = RootName.mF3iFu(YFP.O(-746321235));
		RootChild20 = RootName.mF3iFu(YFP.O(-746190424));
		RootChild21 = RootName.mF3iFu(YFP.O(-746321258));
		// These values are taken as they are from IC1 and are not derived here. They are
		// interleaved with the derived fields only because of where they sit in the declaration
		// order.
		SharedName01 = IC1.c;
		AlternateRootName = IC1.t;
		SharedName02 = IC1.g;
		SharedName03 = IC1.n;
		SharedName04 = IC1.B;
		SharedName05 = IC1.b;
		SharedName06 = IC1.m;
		SharedName07 = IC1.O;
		SharedName08 = IC1.u;
		// The three alternate children reuse the YFP.O arguments of RootChild07, RootChild09 and
		// RootChild10, but under AlternateRootName instead of RootName.
		AlternateChild01 = AlternateRootName.mF3iFu(YFP.O(-746024378));
		AlternateChild02 = AlternateRootName.mF3iFu(YFP.O(-745669848));
		AlternateChild03 = AlternateRootName.mF3iFu(YFP.O(-745669871));
		SharedName09 = IC1.e;
		SharedName10 = IC1.N;
		SharedName11 = IC1.Y;
	}
}
