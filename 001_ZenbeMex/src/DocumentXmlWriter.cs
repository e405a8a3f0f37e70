/*
 * Serializes a Diagram through an ElementWriter4, where brdo opens and brdp closes an element of
 * the given name, and eycp, eycm, akox and akoy add named values. WriteDocument chooses between a
 * short layout and a full layout, depending on StringHelper.dwlf of the reference string. It
 * passes each part to the Write overload selected by that part's static type, and every overload
 * closes the element it opens.
 */
using System.Collections.Generic;

internal static class DocumentXmlWriter
{
	internal static void WriteDocument(Diagram diagram, AttributeWriter2 writer)
	{
		if (diagram == null)
		{
			return;
		}

		ElementWriter4 output = writer.GetSettings();
		InputSet inputs = diagram.eehg();
		string reference = diagram.eehh();

		// If dwlf accepts the reference, only the reference and the inputs are written, and the
		// outputs and remaining diagram parts are skipped.
		if (StringHelper.dwlf(reference))
		{
			// AddAllInputs runs only when nothing is pending and HasMismatch reports a difference,
			// and it must come before GetInputs below so that the added inputs get written.
			if (!inputs.HasPending() && inputs.HasMismatch(reference))
			{
				inputs.AddAllInputs();
			}

			output.brdo(StringTable.cgza(1247586447));
			output.eycp(StringTable.cgza(1247248637), reference);
			Write(inputs.GetInputs(), output, StringTable.cgza(1247586430));
			output.brdp(StringTable.cgza(1247586447));

			return;
		}

		output.brdo(StringTable.cgza(1247586408));
		Write(inputs.GetInputs(), output, StringTable.cgza(1247586430));
		Write(inputs.GetOutputs(), output, StringTable.cgza(1247586399));
		Write(diagram.eehm(), output, StringTable.cgza(1247586377));

		// A null eehl part is omitted rather than written as an empty element.
		if (diagram.eehl() != null)
		{
			Write(diagram.eehl(), output);
		}

		Write(diagram.eehi(), output);
		output.brdp(StringTable.cgza(1247586408));
	}

	private static void Write(ColorSpec2 color, ElementWriter4 output)
	{
		output.brdo(StringTable.cgza(1247586362));
		output.eycp(StringTable.cgza(1247024209), color.ewdj());
		output.eycp(StringTable.cgza(1247024145), color.ewdk());
		output.eycp(StringTable.cgza(1247024161), color.ewdl());
		output.eycp(StringTable.cgza(1247037710), color.ewdm());
		output.brdp(StringTable.cgza(1247586362));
	}

	/// <summary>
	/// This writes the wrapper element even for an empty list, whereas the session overload writes
	/// nothing at all when its list is empty.
	/// </summary>
	internal static void Write(IList<FormatState2> states, ElementWriter4 output, string elementName)
	{
		output.brdo(elementName);
		foreach (FormatState2 state in states)
		{
			Write(state, output);
		}
		output.brdp(elementName);
	}

	private static void Write(IList<SessionState> sessions, ElementWriter4 output, string elementName)
	{
		if (sessions.Count == 0)
		{
			return;
		}

		output.brdo(elementName);

		foreach (SessionState session in sessions)
		{
			output.brdo(StringTable.cgza(1247586357));
			output.eycp(StringTable.cgza(1247250466), session.GetDocument().agcy());
			Write(session.GetSnapshot(), output, StringTable.cgza(1247586337));
			output.brdp(StringTable.cgza(1247586357));
		}

		output.brdp(elementName);
	}

	private static void Write(CoordinatePair pair, ElementWriter4 output, string elementName)
	{
		output.brdo(elementName);
		output.eycp(StringTable.cgza(1247031777), pair.aehi().dfvl());
		output.eycp(StringTable.cgza(1247022065), pair.aehj().dfvl());
		output.brdp(elementName);
	}

	private static void Write(FormatState2 state, ElementWriter4 output)
	{
		// Locked states are skipped, and the object array alternates attribute names and values.
		if (!state.IsLocked())
		{
			output.eycm(StringTable.cgza(1247586333), new object[] {StringTable.cgza(1247144043), state.GetName(),
				StringTable.cgza(1247248443), state.GetFont().bidq()});
		}
	}

	private static void Write(IList<FilterSettings> filters, ElementWriter4 output)
	{
		output.brdo(StringTable.cgza(1247586314));
		foreach (FilterSettings filter in filters)
		{
			Write(filter, output);
		}
		output.brdp(StringTable.cgza(1247586314));
	}

	private static void Write(FilterSettings filter, ElementWriter4 output)
	{
		output.brdo(StringTable.cgza(1247252416));
		output.eycp(StringTable.cgza(1247210091), DrawingEnumConverter.FormatRelativeHorizontalPosition(filter.GetSortMode()));

		// Maximum and minimum each appear only when the filter reports having one.
		if (filter.HasMaximum())
		{
			output.eycm(StringTable.cgza(1247024233), filter.GetMaximum());
		}
		if (filter.HasMinimum())
		{
			output.eycm(StringTable.cgza(1247022073), filter.GetMinimum());
		}

		output.akox(StringTable.cgza(1247209888), filter.IsActive());
		output.akoy(StringTable.cgza(1247250401), filter.IsNegated());

		// Each rule writes itself into the filter element while it is still open.
		foreach (IDocumentCursor rule in filter.GetRules())
		{
			rule.WriteDebugInfo(output);
		}

		output.brdp(StringTable.cgza(1247252416));
	}
}
