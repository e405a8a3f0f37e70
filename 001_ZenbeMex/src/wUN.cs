/*
 * Writes a diagram model through the writer held by the context. d opens the root element, writes
 * four attributes, hands the nested parts to helper writers, then writes the items through
 * WriteItems and closes the root. Each item gets its own element, and its properties go to
 * WriteItemProperties. The output follows the order of the calls.
 */
using ZenbeMex; using ZenbeMex.Drawing; using System; using System.Collections; using System.Collections.Generic; using System.ComponentModel; using System.Data; using System.Drawing; using System.Diagnostics; using System.IO; using System.Linq; using System.Reflection; using System.Runtime.InteropServices; using System.Security.Cryptography; using System.Text; using System.Xml;
internal static class wUN
{
	internal static void d(zUr model, tUR context)
	{
		VCk vCk = context.a3();
		// The flag chooses which form of the two namespace values bUb.N returns for the attributes
		// below.
		bool flag = context.cURiFB() == cCb.iUzp7O;
		vCk.jpiFd(YFP.O(-746335784));
		vCk.O(YFP.O(-746337223), bUb.N(BUb.DrawingMLDiagram, flag));
		vCk.O(YFP.O(-746339216), bUb.N(BUb.DrawingMLMain, flag));
		vCk.O(YFP.O(-746347921), model.m());
		vCk.O(YFP.O(-746345334), model.O());
		fUN.c(YFP.O(-746337239), model.I(), context);
		fUN.c(YFP.O(-746337255), model.V(), context);
		fUN.t(model.T(), context);
		TUN.v(YFP.O(-746338705), model.e(), context, false);
		wUN.WriteItems(model.Y(), context);
		kUN.v(YFP.O(-746338705), model.DXiFd(), context);
		vCk.jpiFm();
	}

	private static void WriteItems(iUr[] items, tUR context)
	{
		VCk vCk = context.a3();
		iUr[] array = items;
		foreach (iUr item in array)
		{
			vCk.jpiFv(YFP.O(-746337272));
			vCk.jpiFY(YFP.O(-745893540), item.B());
			TUN.v(YFP.O(-746338705), item.m(), context, false);
			TUN.m(YFP.O(-746338705), item.u(), context, false);
			wUN.WriteItemProperties(item.e(), context);
			ZUN.v(YFP.O(-746338705), item.Y(), context);
			kUN.v(YFP.O(-746338705), item.DXiFd(), context);
			vCk.jpiFc(YFP.O(-746337272));
		}
	}

	private static void WriteItemProperties(YUr properties, tUR context)
	{
		// Null properties write no element at all, not an empty one.
		if (properties == null)
		{
			return;
		}
		VCk vCk = context.a3();
		vCk.jpiFv(YFP.O(-746335797));
		if (properties.c() != null)
		{
			vCk.p(YFP.O(-746335814), YFP.O(-745835810), properties.c().c());
		}
		TUN.m(YFP.O(-745837186), properties.n(), context, false);
		vCk.jpiFc(YFP.O(-746335797));
	}
}
