/*
 * Serializes an EldeTix image to the output stream as a sequence of written fields, one section
 * after another, in the fixed order set by Execute. The constructor picks the version and the text
 * encoding from the image's header and the requested code page. WriteTables runs first and can
 * replace that encoding while it walks the header properties, so any later step that reads the
 * encoding field sees the updated value. Each section writer returns without writing anything when
 * its part of the image is null or empty. Entities are written with an extra pass that sorts
 * selected object types by their hexadecimal handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Linq;
using SelneNo;

[Tag]
internal sealed partial class DocumentWriter : IRunnable
{
	private Stream outputStream;

	private EldeTix image;

	private CodePage codePage;

	/// <summary>
	/// Header variables listed here are never written. WriteTables skips any property whose key
	/// matches an entry.
	/// </summary>
	private List<DwgHeaderVariable> skippedVariables;

	private Encoding defaultEncoding = Encoding.ASCII;

	/// <summary>
	/// Starts as ASCII. The constructor replaces it for any nonzero code page, and WriteTables can
	/// replace it again.
	/// </summary>
	private Encoding encoding = Encoding.ASCII;

	/// <summary>
	/// Used when the image has no header variables, and also when the header reports a version
	/// whose numeric value is 2 or less.
	/// </summary>
	private AutoCadVersion version = AutoCadVersion.Version1032;

	public DocumentWriter(Stream stream, EldeTix image, CodePage codePage = CodePage.Default)
	{
		outputStream = stream;
		this.image = image;
		this.codePage = codePage;
		// The version is only read from the header when header variables exist. Otherwise it keeps
		// the Version1032 default.
		if (image.GetHeaderVariables() != null)
		{
			version = image.GetHeaderVariables().GetVersion();
			if ((int)version <= 2)
			{
				version = AutoCadVersion.Version1032;
			}
		}
		// An explicit nonzero code page fixes the encoding here. WriteTables then skips its own
		// code-page lookup, because that lookup only runs when codePage is 0.
		if (codePage != 0)
		{
			encoding = Encoding.GetEncoding(CodePageInfo.GetCodePageNumber(codePage), new SafeEncoderFallback(), new DecoderReplacementFallback());
		}
		skippedVariables = new List<DwgHeaderVariable>
		{
			DwgHeaderVariable.DIMTFILL,
			DwgHeaderVariable.PELLIPSE,
			DwgHeaderVariable.ISOLINES,
			DwgHeaderVariable.TEXTQLTY,
			DwgHeaderVariable.FACETRES,
			DwgHeaderVariable.MENUNAME,
			DwgHeaderVariable.CMATERIAL,
			DwgHeaderVariable.DIMALTMZF,
			DwgHeaderVariable.DIMALTMZS,
			DwgHeaderVariable.DIMMZF,
			DwgHeaderVariable.DIMMZS,
			DwgHeaderVariable.DIMLTYPE,
			DwgHeaderVariable.DIMLTEX1,
			DwgHeaderVariable.DIMLTEX2,
			DwgHeaderVariable.APPID_CONTROL_OBJECT,
			DwgHeaderVariable.DIMSTYLE_CONTROL_OBJECT,
			DwgHeaderVariable.ACAD_GROUP,
			DwgHeaderVariable.ACAD_MLINESTYLE,
			DwgHeaderVariable.NAMED_OBJECTS,
			DwgHeaderVariable.DICTIONARY_LAYOUTS,
			DwgHeaderVariable.DICTIONARY_PLOTSETTINGS,
			DwgHeaderVariable.DICTIONARY_PLOTSTYLES,
			DwgHeaderVariable.DICTIONARY_MATERIALS,
			DwgHeaderVariable.DICTIONARY_COLORS,
			DwgHeaderVariable.DICTIONARY_VISUALSTYLE,
			DwgHeaderVariable.LTYPE_BLOCK_RECORD_PAPER_SPACE,
			DwgHeaderVariable.LTYPE_BLOCK_RECORD_MODEL_SPACE,
			DwgHeaderVariable.LTYPE_BYLAYER,
			DwgHeaderVariable.LTYPE_BYBLOCK,
			DwgHeaderVariable.LTYPE_CONTINUOUS,
			DwgHeaderVariable._3DDWFPREC,
			DwgHeaderVariable.BLOCK_CONTROL_OBJECT,
			DwgHeaderVariable.LAYER_CONTROL_OBJECT,
			DwgHeaderVariable.STYLE_CONTROL_OBJECT,
			DwgHeaderVariable.LINETYPE_CONTROL_OBJECT,
			DwgHeaderVariable.VIEW_CONTROL_OBJECT,
			DwgHeaderVariable.UCS_CONTROL_OBJECT,
			DwgHeaderVariable.VPORT_CONTROL_OBJECT
		};
	}

	internal EldeTix GetDocument()
	{
		return this.image;
	}

	/// <summary>
	/// The section order is fixed. WriteTables must run before the others because it is the only
	/// step that can change the encoding. Both closing lines are written after every section.
	/// </summary>
	public void Execute()
	{
		using StreamContainer streamContainer = new StreamContainer(this.outputStream);
		this.WriteTables(streamContainer, this.image);
		this.WriteDimensionStyles(streamContainer, this.image);
		this.WriteTables2(streamContainer, this.image);
		this.WriteNamedObjects(streamContainer, this.image);
		this.WriteDocument(streamContainer, this.image);
		this.WriteEntities(streamContainer, this.image);
		this.WritePreview(streamContainer, this.image);
		this.WriteXData(streamContainer, this.image);
		this.WriteLine(streamContainer, StringDecoder.DecodeString(312966896), false);
		this.WriteLine(streamContainer, StringDecoder.DecodeString(312691608), false);
	}

	private void WriteTables(StreamContainer container, EldeTix eldeTix)
	{
		CadDocumentInfo documentInfo = eldeTix.GetHeaderVariables();
		if (documentInfo == null)
		{
			return;
		}
		this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960263));
		this.WriteField(container, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312966790));
		// Records whether one particular variable was seen. If it was not, two default fields are
		// written after the loop.
		bool flag = false;
		foreach (KeyValuePair<DwgHeaderVariable, List<ValueDescriptorBase>> item in documentInfo.GetProperties())
		{
			// FindAll with a count above zero works as a membership test against skippedVariables.
			if (skippedVariables.FindAll(variable => variable.Equals(item.Key)).Count > 0)
			{
				continue;
			}
			DwgHeaderVariable key = item.Key;
			string text = key.ToString();
			if (text == StringDecoder.DecodeString(312966811))
			{
				flag = true;
			}
			else if (text == StringDecoder.DecodeString(312960606))
			{
				// Removes two substrings from the first value, parses the rest as a number and
				// switches to UTF-8 when it reaches 1021. For example, 1021 becomes 1021.01, which
				// passes, while 1018 fails and keeps the current encoding. The 0.01 margin lets a
				// parsed 1020.995 pass.
				if (double.TryParse(((StringProperty)item.Value[0]).Value.Replace(StringDecoder.DecodeString(312960592), string.Empty).Replace(StringDecoder.DecodeString(312960617), string.Empty), out var result) && result + 0.01 >= 1021.0)
				{
					encoding = Encoding.UTF8;
				}
			}
			else if (text == StringDecoder.DecodeString(312960688) && encoding != Encoding.UTF8 && codePage == 0)
			{
				encoding = Encoding.GetEncoding(CodePageInfo.GetCodePageNumber(eldeTix.GetPreview().aveq()), new SafeEncoderFallback(), new DecoderReplacementFallback());
			}
			// The variable name is written with a prefix. One specific name is swapped for a
			// replacement string.
			this.WriteField(container, StringDecoder.DecodeString(312966826), StringDecoder.DecodeString(312957639) + ((text != StringDecoder.DecodeString(312966818)) ? text : StringDecoder.DecodeString(312966834)));
			foreach (ValueDescriptorBase item2 in item.Value)
			{
				// Each variable can carry several values. Each value is written as its own pair of
				// type code and formatted value.
				this.WriteField(container, this.FormatTypeCode(item2), this.FormatValue(item2));
			}
		}
		if (!flag)
		{
			this.WriteField(container, StringDecoder.DecodeString(312966826), StringDecoder.DecodeString(312966722));
			this.WriteField(container, StringDecoder.DecodeString(312966738), StringDecoder.DecodeString(312966762));
		}
		// Every custom property produces four fields: two for the key and two for the value.
		foreach (KeyValuePair<string, string> item3 in documentInfo.GetCustomProperties())
		{
			this.WriteField(container, StringDecoder.DecodeString(312966826), StringDecoder.DecodeString(312966780));
			this.WriteField(container, StringDecoder.DecodeString(312966661), item3.Key);
			this.WriteField(container, StringDecoder.DecodeString(312966826), StringDecoder.DecodeString(312966683));
			this.WriteField(container, StringDecoder.DecodeString(312966661), item3.Value);
		}
		this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960628));
	}

	private void WritePreview(StreamContainer container, EldeTix eldeTix)
	{
		if (eldeTix.GetPreferences() != null)
		{
			this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960263));
			this.WriteField(container, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312966693));
			this.WriteOptional(container, eldeTix.GetPreferences().ajns());
			// The binary block is written in chunks under group code Cad310, passing 254 as the
			// chunk argument. Empty data is skipped.
			if (eldeTix.GetPreferences().ajnu().Data.Length != 0)
			{
				this.WriteBinaryChunks(eldeTix.GetPreferences().ajnu().Data, container, CadGroupCode.Cad310, 254);
			}
			this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960628));
		}
	}

	private void WriteDimensionStyles(StreamContainer container, EldeTix eldeTix)
	{
		if (eldeTix.GetStyleTable() != null && eldeTix.GetStyleTable().Count > 0)
		{
			this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960263));
			this.WriteField(container, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312934862));
			foreach (ObjectRecord4 item in eldeTix.GetStyleTable())
			{
				this.WriteDimensionStyle(item, container);
			}
			this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960628));
		}
	}

	private void WriteDimensionStyle(ObjectRecord4 record, StreamContainer container)
	{
		this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961518));
		this.WriteField(container, 1.ToString(), record.GetClassName());
		this.WriteField(container, 2.ToString(), record.GetObjectName());
		this.WriteField(container, 3.ToString(), record.GetSubclassName());
		this.WriteField(container, 90.ToString(), record.GetVersion().ToString());
		this.WriteOptional(container, record.GetOwnerHandle());
		// The two flags are written as one of two decoded strings rather than as numbers.
		this.WriteField(container, 280.ToString(), record.GetIsLocked() ? StringDecoder.DecodeString(312694656) : StringDecoder.DecodeString(312690894));
		this.WriteField(container, 281.ToString(), record.GetIsHidden() ? StringDecoder.DecodeString(312694656) : StringDecoder.DecodeString(312690894));
	}

	private void WriteEntities(StreamContainer container, EldeTix eldeTix)
	{
		if (eldeTix.GetObjects() != null && eldeTix.GetObjects().Length != 0)
		{
			this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960263));
			this.WriteField(container, StringDecoder.DecodeString(312691820), StringDecoder.DecodeString(312934848));
			// Only nine entity types take part in the sorted, deduplicated pass.
			List<EntityWithChildren> list = new List<EntityWithChildren>((IEnumerable<EntityWithChildren>)eldeTix.GetObjects());
			EntityWithChildren[] filtered = list.FindAll((EntityWithChildren entity) => entity is ilz || entity is iqk || entity is ITextStyleNode || entity is irx || entity is qz || entity is ijq || entity is jdt || entity is iji || entity is jtw).ToArray();
			if (filtered != null && filtered.Length != 0)
			{
				// Sorts in place, ascending, by handle parsed as hexadecimal. For example, "F"
				// parses to 15 and "1A" to 26, so "F" comes first even though plain string order
				// would put "1A" first.
				this.SortByObjectHandle(filtered, 0L, filtered.Length - 1);
				List<EntityWithChildren> unique = new List<EntityWithChildren>();
				foreach (EntityWithChildren candidate in filtered)
				{
					// After sorting, only the first entity seen for each ParentHandle is kept.
					// That is the one with the lowest handle in its group. The lookup scans the
					// list built so far, so the cost grows quadratically with the number of
					// filtered entities.
					if (unique.Find((EntityWithChildren existing) => existing.ParentHandle == candidate.ParentHandle) == null)
					{
						unique.Add(candidate);
					}
				}
				for (int j = 0; j < unique.Count; j++)
				{
					this.WriteObject(unique[j], container);
				}
			}
			// A second pass writes every object in the original order, except DictionaryObject
			// instances.
			foreach (EntityWithChildren item in eldeTix.GetObjects())
			{
				if (!(item is DictionaryObject))
				{
					this.WriteObject(item, container);
				}
			}
			this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960628));
		}
	}

	/// <summary>
	/// Recursive quicksort over the inclusive range from left to right. It uses the middle
	/// element's hexadecimal handle as the pivot. For example, with left 0 and right 4, the pivot
	/// index is (4 - 0) / 2 + 0 = 2. Elements below the pivot stay left and elements above it move
	/// right, and equal elements can land on either side.
	/// </summary>
	private void SortByObjectHandle(EntityWithChildren[] items, long left, long right)
	{
		long pivot = Convert.ToInt64(items[(right - left) / 2 + left].ObjectHandle, 16);
		long i = left;
		long j = right;
		while (i <= j)
		{
			while (Convert.ToInt64(items[i].ObjectHandle, 16) < pivot && i <= right)
			{
				i++;
			}
			while (Convert.ToInt64(items[j].ObjectHandle, 16) > pivot && j >= left)
			{
				j--;
			}
			// After a swap both cursors move past the swapped pair. The loop ends once i passes j,
			// leaving left..j and i..right as the two sub-ranges.
			if (i <= j)
			{
				EntityWithChildren temp = items[i];
				items[i] = items[j];
				items[j] = temp;
				i++;
				j--;
			}
		}
		// Each side is sorted recursively only when it holds more than one element.
		if (j > left)
		{
			this.SortByObjectHandle(items, left, j);
		}
		if (i < right)
		{
			this.SortByObjectHandle(items, i, right);
		}
	}

	/// <summary>
	/// Same partitioning as the EntityWithChildren overload, applied to an ITextStyleNode array.
	/// </summary>
	private void SortByObjectHandle(ITextStyleNode[] items, long left, long right)
	{
		long pivot = Convert.ToInt64(items[(right - left) / 2 + left].ObjectHandle, 16);
		long i = left;
		long j = right;
		while (i <= j)
		{
			while (Convert.ToInt64(items[i].ObjectHandle, 16) < pivot && i <= right)
			{
				i++;
			}
			while (Convert.ToInt64(items[j].ObjectHandle, 16) > pivot && j >= left)
			{
				j--;
			}
			if (i <= j)
			{
				ITextStyleNode temp = items[i];
				items[i] = items[j];
				items[j] = temp;
				i++;
				j--;
			}
		}
		if (i < right)
		{
			this.SortByObjectHandle(items, i, right);
		}
		if (j > left)
		{
			this.SortByObjectHandle(items, left, j);
		}
		if (i < right)
		{
			this.SortByObjectHandle(items, i, right);
		}
	}
}
