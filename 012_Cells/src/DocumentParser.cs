/*
 * Turns a token stream into the element list of an export context: root attributes fill its title
 * and subtitle, each group child becomes an ElementGroup, and each group's children become a
 * record list or typed label entries. ReadDocument stores the reader in a field that ReadRecords
 * and ReadEntry then use, so those helpers only work inside a ReadDocument call. Every level
 * follows one pattern: read attributes, return to the element, skip it if empty, otherwise step
 * inside and loop over child elements, skipping unrecognised names.
 */
using System;
using System.Collections;

internal sealed class DocumentParser
{
	private TokenReader reader;

	private Document2 document;
	internal DocumentParser(Document2 document)
	{
		this.document = document;
	}
	internal void ReadDocument(ExportContext2 context, TokenReader tokenReader)
	{
		string text;
		ElementGroup boxFormat;
		ElementList4 workbook = context.Elements;
		reader = tokenReader;
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				text = reader.GetLocalName();
				// The first pooled name sets Title and continues; the second falls out of the
				// nested if to the Subtitle assignment below; any other attribute hits continue
				// and is ignored. These root names are compared as given, not lowercased.
				if (!(text == StringPool.Lookup(-187927772)))
				{
					if (!(text == StringPool.Lookup(-187927758)))
					{
						continue;
					}
				}
				else
				{
					workbook.Title = reader.GetValue();
					continue;
				}
				workbook.Subtitle = reader.GetValue();
			}
			// Moves back from the last attribute to the element, so the emptiness check and Read
			// that follow start from the element itself.
			reader.MoveToElement();
		}
		// A self-closing root yields only title and subtitle; Skip steps past it and no groups are
		// added.
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName().ToLower() == StringPool.Lookup(-187846221))
			{
				boxFormat = new ElementGroup();
				boxFormat.Entries = new ArrayList();
				// The group is appended before its attributes and children are read, so a group
				// with neither still appears with null fields and an empty Entries list.
				workbook.AppendItem(boxFormat);
				if (reader.HasAttributes())
				{
					while (reader.MoveToNextAttribute())
					{
						text = reader.GetLocalName().ToLower();
						if (text == StringPool.Lookup(-187747854))
						{
							boxFormat.Name = reader.GetValue();
						}
						else if (text == StringPool.Lookup(-187927798))
						{
							boxFormat.Caption = reader.GetValue();
						}
						else if (text == StringPool.Lookup(-187927577))
						{
							boxFormat.Category = reader.GetValue();
						}
						else if (text == StringPool.Lookup(-187927568))
						{
							boxFormat.Format = reader.GetValue();
						}
					}
					reader.MoveToElement();
				}
				if (reader.IsEmptyElement())
				{
					reader.Skip();
					continue;
				}
				reader.Read();
				while (NodeLookup.ReadToElement(reader))
				{
					text = reader.GetLocalName().ToLower();
					if (text == StringPool.Lookup(-187814692))
					{
						// A later records child replaces the list from an earlier one rather than
						// merging with it.
						boxFormat.Records = ReadRecords();
					}
					else if (text == StringPool.Lookup(-187953384)
						|| text == StringPool.Lookup(-187873809)
						|| text == StringPool.Lookup(-187954247)
						|| text == StringPool.Lookup(-187845934)
						|| text == StringPool.Lookup(-187953659)
						|| text == StringPool.Lookup(-187815425)
						|| text == StringPool.Lookup(-187846437)
						|| text == StringPool.Lookup(-187953216)
						|| text == StringPool.Lookup(-187924557)
						|| text == StringPool.Lookup(-187953655)
						|| text == StringPool.Lookup(-187811467))
					{
						ReadEntry(boxFormat);
					}
					else
					{
						reader.Skip();
					}
				}
			}
			else
			{
				reader.Skip();
			}
		}
	}
	/// <summary>
	/// Returns a non-null list, empty when the records element is self-closing or has no matching
	/// children; each matching child adds one DocumentInfo and other children are skipped.
	/// </summary>
	private ArrayList ReadRecords()
	{
		ArrayList arrayList = new ArrayList();
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return arrayList;
		}
		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName().ToLower() == StringPool.Lookup(-187927648))
			{
				DocumentInfo info = new DocumentInfo();
				arrayList.Add(info);
				if (reader.HasAttributes())
				{
					while (reader.MoveToNextAttribute())
					{
						string text = reader.GetLocalName().ToLower();
						if (text == StringPool.Lookup(-187927631))
						{
							info.Title = reader.GetValue();
						}
						else if (text == StringPool.Lookup(-187950967))
						{
							info.Author = reader.ParseValue();
						}
						else if (reader.GetName() == StringPool.Lookup(-187932140) || reader.GetName().ToLower().EndsWith(StringPool.Lookup(-187927667)))
						{
							info.Subject = reader.GetValue();
						}
					}
				}
				// The record's own children are never read; Skip passes over the whole element.
				reader.Skip();
			}
			else
			{
				reader.Skip();
			}
		}
		return arrayList;
	}
	/// <summary>
	/// Adds the new entry to the group before filling it, then reads attributes and child elements;
	/// an attribute that belongs to a subtype is read past and dropped when the entry is another
	/// type.
	/// </summary>
	private void ReadEntry(ElementGroup group)
	{
		LabelBase boxEntry = CreateEntry(reader.GetLocalName().ToLower());
		group.Entries.Add(boxEntry);
		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string text = reader.GetLocalName().ToLower();
				if (text == StringPool.Lookup(-187747854))
				{
					boxEntry.Name = reader.GetValue();
				}
				else if (text == StringPool.Lookup(-187927568))
				{
					boxEntry.Index = reader.ParseValue();
				}
				else if (text == StringPool.Lookup(-187707662))
				{
					boxEntry.Id = reader.ParseValue();
				}
				else if (text == StringPool.Lookup(-187845686))
				{
					boxEntry.Label = reader.GetValue();
				}
				else if (text == StringPool.Lookup(-187927593))
				{
					boxEntry.Left = reader.ParseValue();
				}
				else if (text == StringPool.Lookup(-187927664))
				{
					boxEntry.Top = reader.ParseValue();
				}
				else if (text == StringPool.Lookup(-187927965))
				{
					boxEntry.Width = reader.ParseValue();
				}
				else if (text == StringPool.Lookup(-187927983))
				{
					boxEntry.Height = reader.ParseValue();
				}
				else if (text == StringPool.Lookup(-187927944))
				{
					if (boxEntry is DefaultPart)
					{
						(boxEntry as DefaultPart).HasChanges = reader.ReadBoolean(false);
					}
				}
				else if (text == StringPool.Lookup(-187928020))
				{
					if (boxEntry is StyledLabel)
					{
						(boxEntry as StyledLabel).StyleIndex = reader.ParseValue();
					}
				}
				else if (text == StringPool.Lookup(-187928008))
				{
					boxEntry.Value = reader.ParseValue();
				}
				else if (text == StringPool.Lookup(-187928044))
				{
					boxEntry.Digits = reader.ParseValue();
				}
				else if (text == StringPool.Lookup(-187927836))
				{
					boxEntry.Scale = reader.ParseValue();
				}
				else if (text == StringPool.Lookup(-187855183))
				{
					// Hidden is stored as the negation of the parsed boolean, with a pooled
					// default passed to ReadBoolean.
					if (boxEntry is OptionLabel)
					{
						(boxEntry as OptionLabel).Hidden = !reader.ReadBoolean(StringPool.Lookup(-187747436));
					}
				}
				else if (text == StringPool.Lookup(-187927866))
				{
					if (boxEntry is SizedLabel)
					{
						(boxEntry as SizedLabel).Extent = reader.ParseValue();
					}
				}
				else if (text == StringPool.Lookup(-187927820))
				{
					boxEntry.Length = reader.ParseValue();
				}
			}
			reader.MoveToElement();
		}
		// The empty-element check and child loop apply to every entry, with or without
		// attributes.
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			string text = reader.GetLocalName().ToLower();
			if (text == StringPool.Lookup(-187814692))
			{
				boxEntry.Records = ReadRecords();
			}
			else if (text == StringPool.Lookup(-187845802))
			{
				// Items on an entry that is not a list holder are skipped whole.
				if (!(boxEntry is ArrayListHolder))
				{
					reader.Skip();
					continue;
				}
				EntryItem item = new EntryItem();
				((ArrayListHolder)boxEntry).Items.Add(item);
				if (reader.HasAttributes())
				{
					while (reader.MoveToNextAttribute())
					{
						// Item attribute names are not lowercased, unlike the entry's own
						// attributes, so these two matches are case-sensitive.
						string text2 = reader.GetLocalName();
						if (!(text2 == StringPool.Lookup(-187845686)))
						{
							if (text2 == StringPool.Lookup(-187927944))
							{
								item.IsEnabled = reader.ReadBoolean(false);
							}
						}
						else
						{
							item.Label = reader.GetValue();
						}
					}
					reader.MoveToElement();
				}
				// Every item element is skipped whole, so any children it has are never read.
				reader.Skip();
			}
			else
			{
				reader.Skip();
			}
		}
	}
	/// <summary>
	/// Maps a lowercased entry tag to a label type; seven tags get a dedicated subclass, and any
	/// other tag gets a base LabelBase, the only case where TagName is recorded.
	/// </summary>
	private LabelBase CreateEntry(string tagName)
	{
		LabelBase result = null;
		if (tagName == StringPool.Lookup(-187953216))
		{
			// Items is created here because ReadEntry adds items to it without a null check.
			result = new ArrayListHolder
			{
				Items = new ArrayList()
			};
		}
		else if (tagName == StringPool.Lookup(-187953384))
		{
			result = new SizedLabel();
		}
		else if (tagName == StringPool.Lookup(-187953659))
		{
			result = new DefaultPart();
		}
		else if (tagName == StringPool.Lookup(-187873809))
		{
			result = new StyledLabel();
		}
		else if (tagName == StringPool.Lookup(-187954247))
		{
			result = new DefaultLabel2();
		}
		else if (tagName == StringPool.Lookup(-187953655))
		{
			result = new OptionLabel();
		}
		else if (tagName == StringPool.Lookup(-187811467))
		{
			result = new TextLabel();
		}
		else
		{
			result = new LabelBase();
			result.TagName = tagName;
		}
		return result;
	}
}
