/// <summary>
/// Reads an embedded control document whose root must be a Data element and fills one
/// HeaderSource2, named with sourceName and appended to the document's embedded items. ParseRoot
/// checks the root and reads its Ref and Index attributes. It then sends each child to a parser for
/// reference sets, object lists or script tags, and skips unknown elements. Every parser writes
/// into the shared current item and follows one pattern: read the attributes, return the reader to
/// the element, then skip an empty element or read its children.
/// </summary>
internal sealed class NameBinder
{
	private string path;

	private ParserContext2 context;

	private ItemCollection13 items;

	private HeaderSource2 current;

	private string sourceName;

	/// <summary>
	/// The embedded item collection is fetched once, so every ParseRoot call on this binder appends
	/// to the same collection.
	/// </summary>
	internal NameBinder(ParserContext2 context, string path, string sourceName)
	{
		this.sourceName = sourceName;
		this.context = context;
		this.path = path;
		items = context.Context.GetDocument().GetEmbeddedItems();
	}

	internal void ParseRoot(TokenReader reader)
	{
		current = new HeaderSource2(items);
		current.Name = sourceName;
		// The item is appended before CheckRoot, so it has already been added when an invalid root
		// throws.
		items.AppendItem(current);
		CheckRoot(reader);
		if (reader.IsEmptyElement())
		{
			return;
		}
		// After CheckRoot this test always holds. ParseData leaves the reader on the element so
		// ReadStartElement can descend into it.
		if (reader.GetLocalName() == "Data" && reader.GetNodeType() == NodeKind2.Element)
		{
			ParseData(reader);
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == "DataPamentSet")
			{
				ParseReferenceSet(reader);
			}
			else if (reader.GetLocalName() == "OLEObjects")
			{
				ParseObjects(reader);
			}
			else if (reader.GetLocalName() == "ScriptTag")
			{
				ParseScriptTags(reader);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ParseScriptTags(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == "ScriptTagPr")
			{
				ParseScriptTagProperties(reader);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ParseScriptTagProperties(TokenReader reader)
	{
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				// Only attributes named Attribute count. Their value is compared with the item's
				// two keys, and a value matching neither is ignored.
				if (reader.GetLocalName() != "Attribute")
				{
					continue;
				}
				string text = reader.GetValue();
				if (text.Equals(current.FirstKey))
				{
					current.HasFirstKey = true;
				}
				else if (text.Equals(current.SecondKey))
				{
					current.HasSecondKey = true;
				}
			}
			reader.MoveToElement();
		}
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			reader.MoveToContent();
			if (reader.GetLocalName() == "OLERun")
			{
				// Each OLERun sets object storage, and ApplyRun is called once per run after that
				// run's attributes are read.
				current.StorageFlag = ValueFlag.Object;
				ParseRun(reader);
				current.ApplyRun();
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ParseRun(TokenReader reader)
	{
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				switch (reader.GetLocalName())
				{
				case "Data":
					current.DataId = reader.ReadInt(0);
					break;
				case "Type":
					current.TypeId = reader.ReadInt(0);
					break;
				case "SupportByVml":
					// Only the exact value 1 selects Vml; any other value, including true, gives
					// None.
					current.VmlKind = reader.ValueEquals("1") ? Kind.Vml : Kind.None;
					break;
				case "TwoDimension":
					current.IsTwoDimension = reader.ReadBool(true);
					break;
				case "WasLocked":
					// ReadOnly and Editable map to their ChecksumKind, and any other value falls
					// back to Default instead of failing.
					if (reader.ValueEquals("ReadOnly"))
					{
						current.LockState = ChecksumKind.ReadOnly;
					}
					else if (reader.ValueEquals("Editable"))
					{
						current.LockState = ChecksumKind.Editable;
					}
					else
					{
						current.LockState = ChecksumKind.Default;
					}
					break;
				case "LockedState":
					current.IsLocked = reader.ReadBool(true);
					break;
				}
			}
			reader.MoveToElement();
		}
		if (reader.IsEmptyElement())
		{
			reader.Skip();
		}
		else
		{
			// Children of a run are not read; the content is skipped after the attributes.
			reader.SkipContent();
		}
	}

	private void ParseObjects(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			reader.MoveToContent();
			if (reader.GetLocalName() == "OLEObject")
			{
				current.StorageFlag = ValueFlag.Object;
				ParseObject(reader, current);
			}
			else if (reader.GetLocalName() == "OLEObjectData")
			{
				if (!reader.IsEmptyElement())
				{
					// Binary data switches the storage flag to Data, overriding the Object flag
					// set by any earlier OLEObject sibling.
					current.StorageFlag = ValueFlag.Data;
					current.ObjectData = reader.ReadBinary();
				}
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ParseObject(TokenReader reader, HeaderSource2 item)
	{
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				switch (reader.GetLocalName())
				{
				case "Type":
					item.ObjectType = (uint)reader.ReadInt(0);
					break;
				case "SupportByVml":
					item.VmlKind = reader.ValueEquals("1") ? Kind.Vml : Kind.None;
					break;
				case "TwoDimension":
					item.IsTwoDimension = reader.ReadBool(true);
					break;
				case "WasLocked":
					if (reader.ValueEquals("ReadOnly"))
					{
						item.LockState = ChecksumKind.ReadOnly;
					}
					else if (reader.ValueEquals("Editable"))
					{
						item.LockState = ChecksumKind.Editable;
					}
					else
					{
						item.LockState = ChecksumKind.Default;
					}
					break;
				case "LockedState":
					item.IsLocked = reader.ReadBool(true);
					break;
				}
			}
			reader.MoveToElement();
		}
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			reader.MoveToContent();
			if (reader.GetLocalName() == "Schema")
			{
				ParseSchema(reader, item);
			}
			else if (reader.GetLocalName() == "ScriptTag")
			{
				if (!reader.IsEmptyElement())
				{
					// A later non-empty ScriptTag replaces the payload read from an earlier one.
					item.Payload = reader.ReadBinary();
				}
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ParseSchema(TokenReader reader, HeaderSource2 item)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			reader.MoveToContent();
			if (reader.GetLocalName() == "OLESchemaCompoundFile")
			{
				ParseCompoundFile(reader, item);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ParseCompoundFile(TokenReader reader, HeaderSource2 item)
	{
		// The state is added to the argument list before its attributes are read, so a missing
		// attribute leaves its field at the default.
		ArgumentState state = new ArgumentState(item.GetArguments());
		item.GetArguments().Add(state);
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				switch (reader.GetLocalName())
				{
				case "Id":
					state.index = reader.ReadInt(0);
					break;
				case "Size":
					// Size is stored as a boolean flag, not a number, with false passed as
					// ReadBool's default.
					state.marked = reader.ReadBool(false);
					break;
				case "Record":
					state.recorded = reader.ReadBool(false);
					break;
				}
			}
			reader.MoveToElement();
		}
		// The whole element, including any children, is skipped after its attributes are read.
		reader.Skip();
	}

	private void ParseReferenceSet(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			reader.MoveToContent();
			if (reader.GetLocalName() == "DataPamentRef")
			{
				ParseReference(reader);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ParseReference(TokenReader reader)
	{
		// Each DataPamentRef adds one slot to the item's reference list, in document order, before
		// its attributes are read.
		ReferenceSlot slot = new ReferenceSlot(current.GetReferences());
		current.GetReferences().Add(slot);
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				switch (reader.GetLocalName())
				{
				case "Id":
					slot.SetIndex(reader.ReadInt(0));
					break;
				case "Ref":
					// Resolve searches every sheet's shapes for this name without touching the
					// index set by Id, so the order of the two attributes does not matter.
					slot.Resolve(reader.GetValue());
					break;
				}
			}
			reader.MoveToElement();
		}
		reader.Skip();
	}

	private void ParseData(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		// Ref and Index are kept as raw text, and other root attributes are ignored.
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				switch (reader.GetLocalName())
				{
				case "Ref":
					current.RefText = reader.GetValue();
					break;
				case "Index":
					current.IndexText = reader.GetValue();
					break;
				}
			}
			reader.MoveToElement();
		}
	}

	private void CheckRoot(TokenReader reader)
	{
		NodeKind2 kind = reader.MoveToContent();
		// After MoveToContent, anything other than a Data element fails with InvalidData.
		if (reader.GetNodeType() != NodeKind2.Element)
		{
			throw new FormulaException(ErrorKind.InvalidData, "Not vaild embedded control document");
		}
		if (reader.GetLocalName() != "Data")
		{
			throw new FormulaException(ErrorKind.InvalidData, "Not vaild embedded control document");
		}
	}
}
