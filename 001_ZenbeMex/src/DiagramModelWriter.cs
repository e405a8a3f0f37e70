/// <summary>
/// Serializes a diagram model through the writer from the context. Write starts with jpiFd and ends
/// with jpiFm, which encloses everything else, and passes one strict flag to both bUb.N lookups.
/// Groups and their entries are each wrapped by a jpiFv and jpiFc pair called with the same name,
/// so their content nests in call order.
/// </summary>
internal static class DiagramModelWriter
{
	internal static void Write(aUr model, tUR context)
	{
		VCk writer = context.a3();
		// The strict form is chosen only when the context returns 2; any other value gives the
		// non-strict form.
		bool isStrict = context.cURiFB() == (cCb)2;
		writer.jpiFd(YFP.O(-746337203));
		writer.O(YFP.O(-746337223), bUb.N(BUb.DrawingMLDiagram, isStrict));
		writer.O(YFP.O(-746339216), bUb.N(BUb.DrawingMLMain, isStrict));
		writer.L(YFP.O(-746347921), model.b(), string.Empty);
		writer.L(YFP.O(-746345334), model.m(), string.Empty);
		fUN.c(YFP.O(-746337239), model.M(), context);
		fUN.c(YFP.O(-746337255), model.T(), context);
		fUN.t(model.N(), context);
		DiagramModelWriter.WriteGroups(model.g(), context);
		kUN.v(YFP.O(-746338705), model.DXiFd(), context);
		writer.jpiFm();
	}

	private static void WriteGroups(vUr[] groups, tUR context)
	{
		VCk writer = context.a3();
		// An empty array writes no group elements.
		foreach (vUr group in groups)
		{
			writer.jpiFv(YFP.O(-746337272));
			writer.O(YFP.O(-745893540), group.m());
			WriteEntry(YFP.O(-746336773), group.u(), context);
			WriteEntry(YFP.O(-746336816), group.g(), context);
			WriteEntry(YFP.O(-746336820), group.e(), context);
			WriteEntry(YFP.O(-746336837), group.N(), context);
			WriteEntry(YFP.O(-746336879), group.Y(), context);
			WriteEntry(YFP.O(-746336888), group.M(), context);
			kUN.v(YFP.O(-746338705), group.DXiFd(), context);
			writer.jpiFc(YFP.O(-746337272));
		}
	}

	private static void WriteEntry(string elementName, bUr entry, tUR context)
	{
		VCk writer = context.a3();
		writer.jpiFv(elementName);
		writer.L(YFP.O(-746348889), ET.a3(entry.B()), YFP.O(-745914563));
		writer.L(YFP.O(-746345004), ET.w3(entry.t()), YFP.O(-745969835));
		gH[] items = entry.m();
		// Items are written in array order inside the entry's element.
		foreach (gH item in items)
		{
			rUN.d(item, context);
		}
		writer.jpiFc(elementName);
	}
}
