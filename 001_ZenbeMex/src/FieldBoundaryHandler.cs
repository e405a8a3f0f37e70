/*
 * Tracks field boundaries while parsing. When a node starts, a Field node opens a field in the
 * builder, an instruction node closes the pending start, and a result node sets the separated
 * flag. When a node ends, a result node appends a field-end node and remembers it, and the Field
 * node's end closes the field with that remembered end. So each result end has to run before the
 * end of its Field. Other node kinds and commands fall through to the base handler.
 */
using ZenbeMex.Fields;

internal sealed class FieldBoundaryHandler : FieldHandlerBase2
{
	private FieldEnd fieldEnd;

	private bool isSeparated;

	internal FieldBoundaryHandler(ParserContext textLogicalRuns)
		: base(textLogicalRuns)
	{
	}

	internal bool IsSeparated()
	{
		return isSeparated;
	}

	internal override void HandleStart(ByteBuffer3 token)
	{
		switch (CurrentWord().Kind())
		{
		default:
			base.HandleStart(token);
			break;
		case NodeKind4.Field:
			Builder().BeginField();
			break;
		case NodeKind4.FieldInstruction:
			// The null is cast so that the call resolves to the CloseField overload that takes
			// separator options, not the one that takes a field end.
			Builder().CloseField((FieldSeparatorOptions)null);
			break;
		case NodeKind4.FieldResult:
			isSeparated = true;
			break;
		}
	}

	internal override void HandleEnd()
	{
		switch (CurrentWord().Kind())
		{
		default:
			base.HandleEnd();
			break;
		case NodeKind4.Field:
			Builder().CloseField(fieldEnd);
			break;
		case NodeKind4.FieldResult:
			AppendFieldEnd();
			break;
		}
	}

	internal override void ApplyCommand(ByteBuffer3 token)
	{
		string text = token.GetText();
		// The flag commands only act when a field is open; with no current field they are ignored.
		if (text == StringTable2.Lookup(-2076610611))
		{
			if (Builder().CurrentField() != null)
			{
				Builder().CurrentField().IsDirty = true;
			}
		}
		else if (text == StringTable2.Lookup(-2076610563))
		{
			if (Builder().CurrentField() != null)
			{
				Builder().CurrentField().IsLocked = true;
			}
		}
		else if (text == StringTable2.Lookup(-2076610578))
		{
			if (Builder().CurrentFieldStart() != null)
			{
				Builder().CurrentFieldStart().SetHasResult(true);
			}
			base.ApplyCommand(token);
		}
		else if (text == StringTable2.Lookup(-2076611043) || text == StringTable2.Lookup(-2076611058))
		{
			Context.Warn(token.GetText());
		}
		else
		{
			base.ApplyCommand(token);
		}
	}

	/// <summary>
	/// Form-field property nodes each get a fresh default handler. Result and instruction nodes
	/// stay with this handler, so their start and end reach the switches above.
	/// </summary>
	internal override ControlWordHandler ClassifyNode(ControlWord fltr)
	{
		switch (fltr.Kind())
		{
		case NodeKind4.FormFieldName:
		case NodeKind4.FormFieldDefaultText:
		case NodeKind4.FormFieldFormat:
		case NodeKind4.FormFieldHelpText:
		case NodeKind4.FormFieldStatusText:
		case NodeKind4.FormFieldEntryMacro:
		case NodeKind4.FormFieldExitMacro:
		case NodeKind4.FormFieldListEntry:
			return new DefaultNodeHandler(Context);
		default:
			if (fltr.Kind() == NodeKind4.FieldResult || fltr.Kind() == NodeKind4.FieldInstruction)
			{
				return this;
			}
			return base.ClassifyNode(fltr);
		}
	}

	private void AppendFieldEnd()
	{
		fieldEnd = Builder().CreateFieldEnd();
		Builder().AppendNode(fieldEnd);
	}
}
