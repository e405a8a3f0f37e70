/*
 * Holds a set of mF3 values built once, when rFa is first used, for other code to share. Some come
 * directly from YFP.O results. Two groups are built from the roots d and b by calling mF3iFu with
 * the same five arguments in the same order. The remaining fields copy yCX fields. Static field
 * initializers run in textual order, so each root must stay above the fields built from it.
 */
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime;



internal static class rFa
{
	/// <summary>
	/// First root: v, c, t, n and B call mF3iFu on it, so moving it below them would make them read
	/// d before it is set.
	/// </summary>
	public static readonly mF3 d = new mF3(YFP.O(-744864302));

	public static readonly mF3 v = d.mF3iFu(YFP.O(-745844349));

	public static readonly mF3 c = d.mF3iFu(YFP.O(-745918094));

	public static readonly mF3 t = d.mF3iFu(YFP.O(-745962806));

	public static readonly mF3 n = d.mF3iFu(YFP.O(-745962830));

	public static readonly mF3 B = d.mF3iFu(YFP.O(-745670448));

	/// <summary>
	/// Second root: m, O, u, g and e reuse the five mF3iFu arguments given to d. Each one therefore
	/// pairs with the field in the same position of the first group, for example m with v.
	/// </summary>
	public static readonly mF3 b = new mF3(YFP.O(-744864323));

	public static readonly mF3 m = b.mF3iFu(YFP.O(-745844349));

	public static readonly mF3 O = b.mF3iFu(YFP.O(-745918094));

	public static readonly mF3 u = b.mF3iFu(YFP.O(-745962806));

	public static readonly mF3 g = b.mF3iFu(YFP.O(-745962830));

	public static readonly mF3 e = b.mF3iFu(YFP.O(-745670448));

	public static readonly mF3 N = new mF3(YFP.O(-744864356));

	public static readonly mF3 Y = new mF3(YFP.O(-744864387));

	public static readonly mF3 M = new mF3(YFP.O(-744864418));

	public static readonly mF3 T = new mF3(YFP.O(-744864455));

	public static readonly mF3 K = new mF3(YFP.O(-744864508));

	/// <summary>
	/// From here to E, each field copies a yCX field as it stands when rFa initializes. I, V, U, X,
	/// F, R, P and E take differently named fields, such as F from yCX.RK.
	/// </summary>
	public static readonly mF3 I = yCX.V;

	public static readonly mF3 V = yCX.U;

	public static readonly mF3 U = yCX.X;

	public static readonly mF3 X = yCX.F;

	public static readonly mF3 F = yCX.RK;

	public static readonly mF3 j = yCX.j;

	public static readonly mF3 p = yCX.p;

	public static readonly mF3 y = yCX.y;

	public static readonly mF3 s = yCX.s;

	public static readonly mF3 A = yCX.A;

	public static readonly mF3 r = yCX.r;

	public static readonly mF3 L = yCX.L;

	public static readonly mF3 i = yCX.i;

	public static readonly mF3 f = yCX.f;

	public static readonly mF3 Q = yCX.Q;

	public static readonly mF3 a = yCX.a;

	public static readonly mF3 H = yCX.H;

	public static readonly mF3 w = yCX.w;

	public static readonly mF3 z = yCX.z;

	public static readonly mF3 l = yCX.l;

	public static readonly mF3 x = yCX.x;

	public static readonly mF3 k = yCX.k;

	public static readonly mF3 S = yCX.S;

	public static readonly mF3 R = yCX.o;

	public static readonly mF3 P = yCX.c3;

	public static readonly mF3 E = yCX.t3;

	public static readonly mF3 q = new mF3(YFP.O(-744863001));

	public static readonly mF3 D = new mF3(YFP.O(-744863040));

	public static readonly mF3 h = new mF3(YFP.O(-744863071));

	public static readonly mF3 C = new mF3(YFP.O(-744863102));

	public static readonly mF3 W = new mF3(YFP.O(-744863133));

	public static readonly mF3 o = new mF3(YFP.O(-744863156));

	public static readonly mF3 J = new mF3(YFP.O(-744863187));

	public static readonly mF3 G = new mF3(YFP.O(-744863218));

	public static readonly mF3 Z = new mF3(YFP.O(-744862737));

	public static readonly mF3 d3 = new mF3(YFP.O(-744862776));
}
