/*
 * Writes the workbook's web-extension task panes through an rYa writer, and writes nothing when
 * the collection is empty. The writer is created and handed to context.za before any element is
 * written. context.E runs only after the root is closed. Each pane gets its relationship id from
 * gGa.b before its element is written.
 */
using ZenbeMex.WebExtensions;


internal static class WebExtensionTaskPanesWriter
{
	internal static void Write(JFa context)
	{
		TaskPaneCollection webExtensionTaskPanes = context.a.WebExtensionTaskPanes;
		// An empty collection produces no writer and no part.
		if (webExtensionTaskPanes.Count != 0)
		{
			WriteTaskPanes(context, webExtensionTaskPanes);
		}
	}

	private static void WriteTaskPanes(JFa context, TaskPaneCollection taskPanes)
	{
		string text = null;
		// The text out-value is not used here; text is reused below for each pane's relationship
		// id.
		rYa writer = context.ya(null, iEb.i(-612468335), iEb.i(-612468247), context.La().ia(), out text);
		context.za(writer);
		writer.vJ1RIa(iEb.i(-612468429));
		writer.vJ1RIn(iEb.i(-612468442), iEb.i(-612468471));
		foreach (TaskPane item in taskPanes)
		{
			// Each web extension gets its own relationship id, which WriteTaskPane writes into its
			// reference element.
			text = gGa.b(context, writer.F(), item.WebExtension);
			WriteTaskPane(writer, item, text);
		}
		writer.vJ1RIh();
		context.E();
	}

	private static void WriteTaskPane(rYa writer, TaskPane taskPane, string relationshipId)
	{
		writer.vJ1RIb(iEb.i(-612468413));
		writer.i(iEb.i(-613306043), Gva.Ma(taskPane.DockState));
		writer.rGa1RIv(iEb.i(-613353780), taskPane.IsLocked);
		writer.rGa1RIu(iEb.i(-613410467), taskPane.IsVisible);
		writer.G(iEb.i(-612939506), taskPane.Width);
		writer.n(iEb.i(-613091607), taskPane.Row);
		// The flag depends on the writer's I() value, and Iva.m uses it to choose how the
		// relationship attribute is written.
		bool flag = writer.I() == pbb.WdTabRelationshipAttributeValues;
		writer.x(iEb.i(-612468553), new object[] { iEb.i(-613358899), Iva.m(Hva.Relationships, flag), iEb.i(-613359455), relationshipId });
		writer.vJ1RIc(iEb.i(-612468413));
	}
}
