/*
 * Reads a body element: reuses the first Body found deep under the context's current node or adds
 * a new Section and Body, then walks the child elements.
 */
using ZenbeMex;

internal static class BodyElementReader

{
	internal static void Read(CUC context)
	{
		Document document = (Document)context.hUCiFd();
		CompositeNode child = (CompositeNode)context.Z3().GetChild(NodeType.Body, 0, isDeep: true);
		if (child == null)
		{
			context.Y3(new Section(document));
			context.Y3(new Body(document));
		}
		else
		{
			context.T3(child);
		}
		JUa state = new JUa(context.hUCiFd(), context.XK());
		ReadChildren(context, state);
		state.v(context.hUCiFv().E(), flag_0: true);
		context.I3(NodeType.Body);
		context.I3(NodeType.Section);
	}

	private static void ReadChildren(CUC context, JUa state)
	{
		KUb reader = context.hUCiFv();
		reader.K();
		string elementName = reader.s();
		while (reader.t(elementName))
		{
			// Children with this one encoded name are handled directly against the current Body;
			// every other child goes to the shared handler.
			if (reader.s() == YFP.O(-746380784))
			{
				Body body = (Body)context.Z3();
				context.V3(body);
				context.vK(true);
				continue;
			}
			WCo.F().c(context, state);
		}
		((Body)context.Z3()).ParentSection.O((context.b.EgiFI() > 0) ? context.b : context.rK());
	}
}
