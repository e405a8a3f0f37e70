/*
 * Groups several unrelated internal types. A loader reads package parts in a fixed order, then an
 * optional second folder into a new GlossaryDocument, and then caps each section's page width and
 * height. A finder traces crossing line segments into bounding rectangles and keeps the ones that
 * fit the given size limits. A converter turns a shape's packed guide records into templates keyed
 * by numbered ids, first rewriting SumAngle and Ellipse records into several simpler records. The
 * smaller types are a level-and-flag value, a footnote reference node matched to a definition by
 * its mark text, a page and name filter, a curve context over a fixed modulus, a layer builder and
 * a placeholder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;
using ZenbeMex.XAttr;

internal class WordDocumentLoader : FieldNode3
{
	/// <summary>
	/// Keeps its own references to the document and the part reader for its loading steps, and
	/// passes every argument to the base unchanged.
	/// </summary>
	internal WordDocumentLoader(PackagePartRegistry registry, PackageFolder folder, Document document, LoadOptions loadOptions, CompatibilityFixer compatibilityFixer, bhs context, wke partReader, all state, ibf environment) : base(registry, folder, document, loadOptions, compatibilityFixer, context, partReader, state, environment)
	{
		this.document = document;
		this.partReader = partReader;
	}

	[SpecialName]
	internal override bool atwi()
	{
		return false;
	}

	/// <summary>
	/// Runs the loading steps in a fixed order: the warning callback is handed over first, the
	/// parts are read, then the glossary, and ClampPageSize runs last, so it sees the sections as
	/// every earlier step left them.
	/// </summary>
	protected override void atwj()
	{
		pjf.djim(this, this.dawu().WarningCallback);
		ewb.bbwi(this);
		this.ReadParts();
		this.dawp();
		tcc.edkz(this);
		lva.crmz(this);
		this.ReadGlossary();
		this.ClampPageSize();
	}

	/// <summary>
	/// Sets a flag from one attribute's value, with an empty default when it is absent, then
	/// dispatches on each child name. Two names have their own handlers, and any other name goes to
	/// ReadMainDocument, so that method runs once for each unmatched child. cjiv is called once,
	/// after the loop ends.
	/// </summary>
	private void ReadParts()
	{
		this.dawb(this.abfq().aaux(StringTable.cgza(1247024978), string.Empty) == StringTable.cgza(1247190604));
		while (this.abfq().aaux(StringTable.cgza(1247655264)))
		{
			string text = this.abfq().aavj();
			string text2 = text;
			if (text2 == StringTable.cgza(1247568700))
			{
				cho.apqu(this);
			}
			else if (text2 == StringTable.cgza(1247037775))
			{
				this.cjiq(this.document);
			}
			else
			{
				this.ReadMainDocument();
			}
		}
		this.cjiv();
	}

	private void ReadMainDocument()
	{
		// The document is passed to cjis before the part reader gets this loader, and the part
		// reader works through the loader.
		this.cjis(this.document);
		this.partReader.cmyr(this);
	}

	private void ReadGlossary()
	{
		// A null folder means there is nothing to read, so GlossaryDocument is left untouched.
		PackageFolder glossaryFolder = this.cjis(this.cjjh(), this.cjir().crdf());
		if (glossaryFolder == null)
		{
			return;
		}
		// The new GlossaryDocument is assigned before the loader is built, so the loader is given
		// the same instance that the document holds.
		this.document.GlossaryDocument = new GlossaryDocument();
		fcz glossaryLoader = DocumentBuilder2.anvh(this.cjjg(), glossaryFolder, this.document.GlossaryDocument, this.dawu(), this.document.fdcp());
		// The glossary loader is driven with cjiq first and then dawp.
		glossaryLoader.cjiq();
		glossaryLoader.dawp();
	}

	/// <summary>
	/// Caps width and height separately at 3052.8 in every section, with one warning for each
	/// capped value. For example, a width of 4000 becomes 3052.8 with one warning, and a section
	/// over the cap in both dimensions raises two warnings.
	/// </summary>
	private void ClampPageSize()
	{
		foreach (Section section in this.LoadedDocument.Sections)
		{
			if (section.PageSetup.PageWidth > 3052.8)
			{
				section.PageSetup.PageWidth = 3052.8;
				this.davz(WarningType.MinorFormattingLoss, WarningSource.Docx, StringTable.cgza(1247655249));
			}
			if (section.PageSetup.PageHeight > 3052.8)
			{
				section.PageSetup.PageHeight = 3052.8;
				this.davz(WarningType.MinorFormattingLoss, WarningSource.Docx, StringTable.cgza(1247655221));
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public Document LoadedDocument
	{
		get
		{
			return this.document;
		}
	}

	private readonly Document document;

	private readonly wke partReader;
}

/// <summary>
/// Holds a level and a marked flag. Both fields are readonly, so an instance never changes after it
/// is built.
/// </summary>
internal sealed class FlaggedValue
{
	internal FlaggedValue() : this(0, false)
	{
	}

	internal FlaggedValue(int level) : this(level, false)
	{
	}

	internal FlaggedValue(int level, bool marked)
	{
		this.level = level;
		this.marked = marked;
	}

	/// <summary>
	/// Returns false for null and true for the same reference; otherwise both fields must match.
	/// For example, (2, marked) against (2, unmarked) gives false.
	/// </summary>
	public bool IsSameAs(FlaggedValue other)
	{
		return other != null && ((this != other) ? (this.level == other.level && this.marked == other.marked) : true);
	}

	/// <summary>
	/// Both fields are value types, so the MemberwiseClone copy is fully independent of the
	/// original.
	/// </summary>
	internal FlaggedValue Copy()
	{
		return (FlaggedValue)this.MemberwiseClone();
	}

	[xyy]
	internal bool IsMarked()
	{
		return this.marked;
	}

	[xyy]
	internal int Level()
	{
		return this.level;
	}

	public override string ToString()
	{
		// Formats an extra marker string only when the value is marked, and an empty string when
		// it is not, followed by the level.
		return string.Format(StringTable.cgza(1247028110), this.IsMarked() ? StringTable.cgza(1247095507) : string.Empty, this.Level());
	}

	private readonly bool marked;

	private readonly int level;
}

/// <summary>
/// Joins horizontal and vertical line segments into regions. bpqo lines are read with emhb as their
/// fixed coordinate and emhc to emhd as their span, and bpqp lines are read across the other axis.
/// </summary>
internal sealed class BoundaryFinder : hay
{
	internal BoundaryFinder(fde horizontalLines, fde verticalLines, fcr context) : base(horizontalLines, verticalLines, context)
	{
	}

	/// <summary>
	/// Returns an empty result when either line list is empty. Each bpqo line not already reached
	/// starts a trace, and lines reached by one trace are marked, so later iterations skip them. A
	/// traced rectangle is kept only when its width lies within minWidth..maxWidth inclusive and
	/// its height exceeds margin.
	/// </summary>
	internal ooi FindRegions(float tolerance, float minWidth, float maxWidth, float margin)
	{
		ooi text = new ooi();
		if (this.bpqo().Count == 0 || this.bpqp().Count == 0)
		{
			return text;
		}
		bool[] array = new bool[this.bpqo().Count];
		bool[] array2 = new bool[this.bpqp().Count];
		for (int i = 0; i < this.bpqo().Count; i++)
		{
			if (!array[i])
			{
				RectangleF a = this.TraceConnectedLines(i, tolerance, array, array2);
				SizeF size = a.Size;
				if (size.Width >= minWidth)
				{
					size = a.Size;
					if (size.Width <= maxWidth)
					{
						size = a.Size;
						if (size.Height > margin)
						{
							// The query range across the lines is the rectangle inset by twice the
							// margin, and the bands for the two ends are plus or minus margin
							// around the left and right edges.
							fde text2 = this.bpqo().befp(a.Top + margin * 2f, a.Bottom - margin * 2f, a.Left - margin, a.Left + margin, a.Right - margin, a.Right + margin, -1E-10f);
							BoundaryFinder.RemoveWhiteZeroLines(text2);
							fde text3 = this.bpqp().befp(a.Left + margin * 2f, a.Right - margin * 2f, a.Top - margin, a.Top + margin, a.Bottom - margin, a.Bottom + margin, -1E-10f);
							BoundaryFinder.RemoveWhiteZeroLines(text3);
							// A region needs at least two remaining lines in each direction,
							// counted after white lines are dropped.
							if (text2.Count >= 2 && text3.Count >= 2)
							{
								text.Add(this.CreateRegion(a, text2, text3, margin));
							}
						}
					}
				}
			}
		}
		return text;
	}

	/// <summary>
	/// Walks backwards so that RemoveAt does not shift lines that are still to be checked. A line
	/// is removed only if it is White and its emhb or its emhc is within 1E-10 of zero.
	/// </summary>
	private static void RemoveWhiteZeroLines(fde lines)
	{
		int num = lines.Count;
		while (--num >= 0)
		{
			RenderOptions3 line = lines[num];
			if (line.emhi() == Color.White)
			{
				if (Math.Abs(line.emhb()) <= 1E-10f || Math.Abs(line.emhc()) <= 1E-10f)
				{
					lines.RemoveAt(num);
				}
			}
		}
	}

	/// <summary>
	/// Each unmarked index is marked, pushed for later tracing and unioned into the bounds as a
	/// zero-thickness rectangle. While the bounds are still empty in both dimensions they are
	/// replaced rather than unioned, so the empty rectangle's location does not stretch the result.
	/// </summary>
	private static RectangleF ExpandBounds(fde lines, List<int> indices, bool[] used, Stack<Tuple<bool, int>> pending, RectangleF bounds, bool horizontal)
	{
		foreach (int num in indices)
		{
			if (!used[num])
			{
				used[num] = true;
				pending.Push(new Tuple<bool, int>(horizontal, num));
				RenderOptions3 line = lines[num];
				RectangleF rectangleF = horizontal ? RectangleF.FromLTRB(line.emhc(), line.emhb(), line.emhd(), line.emhb()) : RectangleF.FromLTRB(line.emhb(), line.emhc(), line.emhb(), line.emhd());
				bounds = ((bounds.Width <= 1E-10f && bounds.Height <= 1E-10f) ? rectangleF : RectangleF.Union(bounds, rectangleF));
			}
		}
		return bounds;
	}

	private wwh CreateRegion(RectangleF bounds, fde horizontals, fde verticals, float margin)
	{
		// Takes the first line near each edge, or null when none is found. Top and bottom come
		// from bpqo and left and right from bpqp, with a last query argument of 0 rather than the
		// -1E-10 used in FindRegions.
		RenderOptions3 top = this.bpqo().befp(bounds.Top - margin, bounds.Top + margin, bounds.Left - margin, bounds.Left + margin, bounds.Right - margin, bounds.Right + margin, 0f).FirstOrDefault<RenderOptions3>();
		RenderOptions3 bottom = this.bpqo().befp(bounds.Bottom - margin, bounds.Bottom + margin, bounds.Left - margin, bounds.Left + margin, bounds.Right - margin, bounds.Right + margin, 0f).FirstOrDefault<RenderOptions3>();
		RenderOptions3 left = this.bpqp().befp(bounds.Left - margin, bounds.Left + margin, bounds.Top - margin, bounds.Top + margin, bounds.Bottom - margin, bounds.Bottom + margin, 0f).FirstOrDefault<RenderOptions3>();
		RenderOptions3 right = this.bpqp().befp(bounds.Right - margin, bounds.Right + margin, bounds.Top - margin, bounds.Top + margin, bounds.Bottom - margin, bounds.Bottom + margin, 0f).FirstOrDefault<RenderOptions3>();
		fde inner = this.bpqo(bounds, margin, true);
		return new wwh(left, top, right, bottom, bounds, horizontals, verticals, inner, float.NaN);
	}

	/// <summary>
	/// Depth-first search on an explicit stack. The start is the bpqo line at index, with its
	/// height 0 and its width from emhk. Each popped line queries the other list for lines inside
	/// its span shrunk by tolerance and in a plus or minus tolerance band around its fixed
	/// coordinate. The start line is pushed without being marked in usedHorizontal.
	/// </summary>
	private RectangleF TraceConnectedLines(int index, float tolerance, bool[] usedHorizontal, bool[] usedVertical)
	{
		RectangleF rectangleF = new RectangleF(this.bpqo()[index].emhc(), this.bpqo()[index].emhb(), this.bpqo()[index].emhk(), 0f);
		Stack<Tuple<bool, int>> stack = new Stack<Tuple<bool, int>>();
		stack.Push(new Tuple<bool, int>(true, index));
		while (stack.Count > 0)
		{
			Tuple<bool, int> tuple = stack.Pop();
			int item = tuple.Item2;
			bool item2 = tuple.Item1;
			fde candidates = item2 ? this.bpqp() : this.bpqo();
			fde current = item2 ? this.bpqo() : this.bpqp();
			List<int> list = candidates.befp(current[item].emhc() + tolerance, current[item].emhd() - tolerance, float.MinValue, current[item].emhb() - tolerance, current[item].emhb() + tolerance, float.MaxValue);
			// Found lines belong to the other list, so they are marked in that list's array and
			// pushed with the opposite direction flag.
			rectangleF = BoundaryFinder.ExpandBounds(candidates, list, item2 ? usedVertical : usedHorizontal, stack, rectangleF, !item2);
		}
		return rectangleF;
	}
}

/// <summary>
/// Turns a shape's packed records into templates keyed by ids. An argument value from 1024 to 1151
/// is a guide reference to record index value minus 1024, and any other value resolves to a shape
/// property. extraRecords overrides records by index, and synthetic records go at recordCount and
/// above.
/// </summary>
internal sealed class ShapeFieldConverter
{
	internal ShapeFieldConverter(Shape shape, int firstId)
	{
		this.nextId = firstId;
		this.records = shape.fenu();
		this.shape = shape;
		this.visitState = new RadicalTemplates();
		this.extraRecords = new IndexedList<PackedRecord>();
		// recordCount starts at the array length, so synthetic records are numbered after the real
		// ones, and a null array counts as 0.
		this.recordCount = ((this.records != null) ? this.records.Length : 0);
	}

	/// <summary>
	/// Returns an empty result when there are no records or index is outside 0..records.Length-1,
	/// so a synthetic index can never be the root. The root call passes a null parent and argument
	/// 0, which LinkArgument ignores.
	/// </summary>
	internal Deferred<EntryTemplate> CollectFields(int index)
	{
		Deferred<EntryTemplate> text = new Deferred<EntryTemplate>();
		if (this.records == null)
		{
			return text;
		}
		if (index < 0 || index > this.records.Length - 1)
		{
			return text;
		}
		this.Visit(null, text, index, 0);
		return text;
	}

	internal int NextId()
	{
		int num = this.nextId;
		this.nextId = num + 1;
		return num;
	}

	/// <summary>
	/// A guide reference maps to its record index, so 1027 gives 3. Otherwise the id picks a shape
	/// value, and an unknown id raises a warning and yields 0. Ids 320 and 321 use integer halving:
	/// feuk 100 and fevb 51 give 100 + 25 = 125.
	/// </summary>
	internal int GetShapeProperty(int id, bool isGuideReference)
	{
		if (isGuideReference)
		{
			return id - 1024;
		}
		switch (id)
		{
		case 320:
			return this.shape.feuk() + this.shape.fevb() / 2;
		case 321:
			return this.shape.feut() + this.shape.fevc() / 2;
		case 322:
			return this.shape.fevb();
		case 323:
			return this.shape.fevc();
		case 327:
			return this.shape.femg(1);
		case 328:
			return this.shape.femg(2);
		case 329:
			return this.shape.femg(3);
		case 330:
			return this.shape.femg(4);
		case 331:
			return this.shape.femg(5);
		case 332:
			return this.shape.femg(6);
		case 333:
			return this.shape.femg(7);
		case 334:
			return this.shape.femg(8);
		case 339:
			return this.shape.fenw();
		case 340:
			return this.shape.fenx();
		case 508:
			return this.shape.Stroked ? 1 : 0;
		case 1271:
			return (int)PointConverter.dorq((int)this.shape.StrokeWeight);
		case 1272:
			return (int)ConvertUtil.PointToPixel(this.shape.Width);
		case 1273:
			return (int)ConvertUtil.PointToPixel(this.shape.Height);
		case 1276:
			return PointConverter.dosw(this.shape.Width);
		case 1277:
			return PointConverter.dosw(this.shape.Height);
		case 1278:
			return PointConverter.dosw(this.shape.Width * 0.5);
		case 1279:
			return PointConverter.dosw(this.shape.Height * 0.5);
		default:
			WarningHelper.dcsu(this.shape.Document.WarningCallback, WarningType.MinorFormattingLoss, WarningSource.Shapes, StringTable.cgza(1247476112));
			return 0;
		}
	}

	/// <summary>
	/// Returns the largest value found, or 0 when no entry qualifies. Substring(1, length - 1)
	/// takes everything after the first character, whatever the prefix length. Text that parses to
	/// NaN is skipped.
	/// </summary>
	internal static int GetMaxNumberedValue(sid entries)
	{
		int num = 0;
		foreach (ConfigEntry entry in entries.dxwt())
		{
			if (TextUtilities.IsPrefixIgnoreCase(entry.ddyh(), StringTable.cgza(1247024417)))
			{
				int num2 = 1;
				int length = entry.ddyh().Length;
				string text = (num2 < length) ? entry.ddyh().Substring(num2, length - 1) : string.Empty;
				if (TextUtilities.HasContent(text))
				{
					double num3 = DateFormatter2.dwoj(text);
					if (!double.IsNaN(num3))
					{
						int num4 = MathUtil.adye((long)num3, 1);
						if (num < num4)
						{
							num = num4;
						}
					}
				}
			}
		}
		return num;
	}

	internal static string FormatNumber(int number)
	{
		return string.Format(StringTable.cgza(1247476046), number);
	}

	internal RadicalTemplates GetVisitState()
	{
		return this.visitState;
	}

	/// <summary>
	/// Expands the record into one or more indices, with dependencies listed first. An index that
	/// visitState already reports is only linked to the parent. A new one gets its template and is
	/// entered as -1 before its guide-reference arguments are visited, so a LinkArgument that meets
	/// it in the meantime gives it an id early, and that id is kept. Otherwise it takes nextId
	/// after its arguments are done. For example, record 0 referencing 1025 visits index 1 first,
	/// which takes id 5, and record 0 then takes 6.
	/// </summary>
	private void Visit(EntryTemplate parent, Deferred<EntryTemplate> result, int index, int argument)
	{
		PackedRecord record = this.GetRecord(index);
		int[] children = this.ExpandRecord(record, index);
		foreach (int num in children)
		{
			if (this.visitState.evhb(num))
			{
				this.LinkArgument(parent, num, argument);
			}
			else
			{
				PackedRecord child = this.GetRecord(num);
				EntryTemplate template = this.CreateTemplate(child);
				this.visitState[num] = -1;
				// Recursion follows only flagged arguments whose value lies in the guide reference
				// range. The argument position 1, 2 or 3 says which template slot receives the
				// linked id.
				if (child.dpri() && !ShapeFieldConverter.IsShapePropertyId(child.dprf))
				{
					this.Visit(template, result, this.GetShapeProperty(child.dprf, true), 1);
				}
				if (child.dprj() && !ShapeFieldConverter.IsShapePropertyId(child.dprg))
				{
					this.Visit(template, result, this.GetShapeProperty(child.dprg, true), 2);
				}
				if (child.dprk() && !ShapeFieldConverter.IsShapePropertyId(child.dprh))
				{
					this.Visit(template, result, this.GetShapeProperty(child.dprh, true), 3);
				}
				int num2 = this.visitState[num];
				int num3;
				if (num2 >= 0)
				{
					num3 = num2;
				}
				else
				{
					int num4 = this.nextId;
					this.nextId = num4 + 1;
					num3 = num4;
				}
				num2 = num3;
				result.afbf(num2, template);
				this.visitState[num] = num2;
				this.LinkArgument(parent, num, argument);
				// Runs after the linking steps, so the formatted text includes any argument ids
				// that LinkArgument has already written.
				ShapeFieldConverter.ApplyFormat(template);
			}
		}
	}

	/// <summary>
	/// Fills the template's format string with its one, two or three current argument values,
	/// depending on which template type it is.
	/// </summary>
	private static void ApplyFormat(EntryTemplate template)
	{
		vxz text = template as vxz;
		if (text != null)
		{
			template.bidr(string.Format(template.bidq(), text.eren()));
		}
		ohv text2 = template as ohv;
		if (text2 != null)
		{
			template.bidr(string.Format(template.bidq(), text2.dcqn(), text2.dcqo()));
		}
		ald text3 = template as ald;
		if (text3 != null)
		{
			template.bidr(string.Format(template.bidq(), new object[]
			{
				text3.ados(),
				text3.adot(),
				text3.adou()
			}));
		}
	}

	/// <summary>
	/// A synthetic or rewritten record in extraRecords takes precedence. Indices at or past
	/// records.Length exist only there.
	/// </summary>
	private PackedRecord GetRecord(int index)
	{
		if (this.extraRecords.abdu(index))
		{
			return this.extraRecords[index];
		}
		return this.records[index];
	}

	/// <summary>
	/// Does nothing for a null parent or an argument outside 1..3. It gives an id to an index still
	/// marked negative, then writes the formatted id into the matching slot: slot 1 only for vxz,
	/// slots 1 and 2 for ohv, slots 1 to 3 for ald.
	/// </summary>
	private void LinkArgument(EntryTemplate template, int index, int argument)
	{
		if (argument > 3 || argument < 1 || template == null)
		{
			return;
		}
		int num = this.visitState[index];
		if (num < 0)
		{
			this.visitState[index] = this.nextId;
			num = this.nextId++;
		}
		string text = ShapeFieldConverter.FormatNumber(num);
		vxz text2 = template as vxz;
		if (text2 != null && argument == 1)
		{
			text2.eren(text);
		}
		ohv text3 = template as ohv;
		if (text3 != null)
		{
			if (argument == 1)
			{
				text3.dcqn(text);
			}
			else if (argument == 2)
			{
				text3.dcqo(text);
			}
		}
		ald text4 = template as ald;
		if (text4 != null)
		{
			if (argument == 1)
			{
				text4.ados(text);
				return;
			}
			if (argument == 2)
			{
				text4.adot(text);
				return;
			}
			if (argument == 3)
			{
				text4.adou(text);
			}
		}
	}

	/// <summary>
	/// A flagged argument that is a shape property id is resolved to a number. A flagged guide
	/// reference keeps its raw value until LinkArgument replaces it. An unflagged literal is
	/// wrapped into 0..65535.
	/// </summary>
	private EntryTemplate CreateTemplate(PackedRecord record)
	{
		int text = record.dprf;
		int text2 = record.dprg;
		int text3 = record.dprh;
		if (record.dpri() && ShapeFieldConverter.IsShapePropertyId(record.dprf))
		{
			text = this.GetShapeProperty(record.dprf, false);
		}
		if (record.dprj() && ShapeFieldConverter.IsShapePropertyId(record.dprg))
		{
			text2 = this.GetShapeProperty(record.dprg, false);
		}
		if (record.dprk() && ShapeFieldConverter.IsShapePropertyId(record.dprh))
		{
			text3 = this.GetShapeProperty(record.dprh, false);
		}
		if (!record.dpri())
		{
			text = ShapeFieldConverter.Wrap16(text);
		}
		if (!record.dprj())
		{
			text2 = ShapeFieldConverter.Wrap16(text2);
		}
		if (!record.dprk())
		{
			text3 = ShapeFieldConverter.Wrap16(text3);
		}
		string first = DateFormatter2.dwny(text);
		string second = DateFormatter2.dwny(text2);
		string third = DateFormatter2.dwny(text3);
		return this.CreateFormulaTemplate(record.dprd, first, second, third);
	}

	/// <summary>
	/// Reduces the magnitude modulo 65536 and counts negative values down from 65536. For example,
	/// 70000 gives 4464, -1 gives 65535 and -3 gives 65533.
	/// </summary>
	private static int Wrap16(int value)
	{
		int text = Math.Abs(value) % 65536;
		if (value <= -1)
		{
			return 65536 - text;
		}
		return text;
	}

	/// <summary>
	/// Each formula kind picks a format string, an evaluator and an arity. Mid replaces its third
	/// argument with a fixed string. Product overrides slots 2 and 3 when its third argument
	/// evaluates to 0. Any kind not listed gets a one-argument fallback and a warning.
	/// </summary>
	private EntryTemplate CreateFormulaTemplate(GuideFormulaType type, string first, string second, string third)
	{
		string text;
		string[] text2;
		switch (type)
		{
		case GuideFormulaType.Sum:
			text = StringTable.cgza(1247476027);
			text2 = ShapeFieldConverter.BuildArguments(first, second, third);
			return new ald(text2, new vrr(), text);
		case GuideFormulaType.Product:
			text = StringTable.cgza(1247476014);
			text2 = ShapeFieldConverter.BuildArguments(first, second, third);
			if (DateFormatter2.dwot(third) == 0)
			{
				text2[2] = StringTable.cgza(1247081335);
				text2[3] = StringTable.cgza(1247029289);
			}
			return new ald(text2, new iax(), text);
		case GuideFormulaType.Mid:
			text = StringTable.cgza(1247475985);
			text2 = ShapeFieldConverter.BuildArguments(first, second, StringTable.cgza(1247106046));
			return new ald(text2, new ArithmeticHelper(), text);
		case GuideFormulaType.Abs:
			text = StringTable.cgza(1247475972);
			text2 = ShapeFieldConverter.BuildArguments(first, null, null);
			return new vxz(text2, new kxc(), text);
		case GuideFormulaType.Min:
			text = StringTable.cgza(1247475958);
			text2 = ShapeFieldConverter.BuildArguments(first, second, null);
			return new ohv(text2, new bbo(), text);
		case GuideFormulaType.Max:
			text = StringTable.cgza(1247475940);
			text2 = ShapeFieldConverter.BuildArguments(first, second, null);
			return new ohv(text2, new xgd(), text);
		case GuideFormulaType.If:
			text = StringTable.cgza(1247475914);
			text2 = ShapeFieldConverter.BuildArguments(first, second, third);
			return new ald(text2, new fnz(), text);
		case GuideFormulaType.Mod:
			text = StringTable.cgza(1247475901);
			text2 = ShapeFieldConverter.BuildArguments(first, second, third);
			return new ald(text2, new pab(), text);
		case GuideFormulaType.ATan2:
			text = StringTable.cgza(1247475879);
			text2 = ShapeFieldConverter.BuildArguments(first, second, null);
			return new ohv(text2, new pzf(), text);
		case GuideFormulaType.Sin:
			text = StringTable.cgza(1247475861);
			text2 = ShapeFieldConverter.BuildArguments(first, second, null);
			return new ohv(text2, new svr(), text);
		case GuideFormulaType.Cos:
			text = StringTable.cgza(1247475835);
			text2 = ShapeFieldConverter.BuildArguments(first, second, null);
			return new ohv(text2, new mlc(), text);
		case GuideFormulaType.CosATan2:
			text = StringTable.cgza(1247475817);
			text2 = ShapeFieldConverter.BuildArguments(first, second, third);
			return new ald(text2, new ixj(), text);
		case GuideFormulaType.SinATan2:
			text = StringTable.cgza(1247475794);
			text2 = ShapeFieldConverter.BuildArguments(first, second, third);
			return new ald(text2, new epv(), text);
		case GuideFormulaType.Sqrt:
			text = StringTable.cgza(1247475771);
			text2 = ShapeFieldConverter.BuildArguments(first, null, null);
			return new vxz(text2, new wjw(), text);
		case GuideFormulaType.Tan:
			text = StringTable.cgza(1247475764);
			text2 = ShapeFieldConverter.BuildArguments(first, second, null);
			return new ohv(text2, new bhk(), text);
		default:
			text2 = ShapeFieldConverter.BuildArguments(StringTable.cgza(1247081335), null, null);
			text = StringTable.cgza(1247156643);
			WarningHelper.dcsu(this.shape.Document.WarningCallback, WarningType.MinorFormattingLoss, WarningSource.Shapes, StringTable.cgza(1247475738));
			return new vxz(text2, new tud(), text);
		}
	}

	/// <summary>
	/// Only Ellipse and SumAngle records are split; any other record is returned as its own index.
	/// The returned order puts the new records ahead of the rewritten one that refers to them.
	/// </summary>
	private int[] ExpandRecord(PackedRecord record, int index)
	{
		if (record.dprd == GuideFormulaType.Ellipse)
		{
			return this.ExpandEllipse(record, index);
		}
		if (record.dprd == GuideFormulaType.SumAngle)
		{
			return this.ExpandSumAngle(record, index);
		}
		return new int[]
		{
			index
		};
	}

	/// <summary>
	/// With recordCount 10, it adds Product(second, 255, 1) at index 10 and Product(third, 255, 1)
	/// at index 11. It then replaces index with Sum(first, 1034, 1035), whose last two arguments
	/// always count as references, while the literal arguments 255 and 1 stay unflagged.
	/// </summary>
	private int[] ExpandSumAngle(PackedRecord record, int index)
	{
		int[] text = new int[3];
		PackedRecord text2 = ShapeFieldConverter.CreateRecord(GuideFormulaType.Product, record.dprg, 255, 1);
		ShapeFieldConverter.CopyArgumentFlag(record, 2, text2, 1);
		this.extraRecords[this.recordCount] = text2;
		text[0] = this.recordCount++;
		text2 = ShapeFieldConverter.CreateRecord(GuideFormulaType.Product, record.dprh, 255, 1);
		ShapeFieldConverter.CopyArgumentFlag(record, 3, text2, 1);
		this.extraRecords[this.recordCount] = text2;
		text[1] = this.recordCount++;
		PackedRecord text3 = ShapeFieldConverter.CreateRecord(GuideFormulaType.Sum, record.dprf, 1024 + this.recordCount - 2, 1024 + this.recordCount - 1);
		ShapeFieldConverter.CopyArgumentFlag(record, 1, text3, 1);
		ShapeFieldConverter.CopyArgumentFlag(null, 1, text3, 2);
		ShapeFieldConverter.CopyArgumentFlag(null, 1, text3, 3);
		this.extraRecords[index] = text3;
		text[2] = index;
		return text;
	}

	/// <summary>
	/// With recordCount 10, it adds Product(second, second, 1) at 10 and Product(first, first, 1)
	/// at 11, then Sum(0, 1034, 1035) at 12 and Sqrt(1036) at 13. It then replaces index with
	/// Product(third, 1037, second). Each step refers to the one before it, so the order of
	/// creation matters.
	/// </summary>
	private int[] ExpandEllipse(PackedRecord record, int index)
	{
		int[] text = new int[5];
		PackedRecord text2 = ShapeFieldConverter.CreateRecord(GuideFormulaType.Product, record.dprg, record.dprg, 1);
		ShapeFieldConverter.CopyArgumentFlag(record, 2, text2, 1);
		ShapeFieldConverter.CopyArgumentFlag(record, 2, text2, 2);
		this.extraRecords[this.recordCount] = text2;
		text[0] = this.recordCount++;
		text2 = ShapeFieldConverter.CreateRecord(GuideFormulaType.Product, record.dprf, record.dprf, 1);
		ShapeFieldConverter.CopyArgumentFlag(record, 1, text2, 1);
		ShapeFieldConverter.CopyArgumentFlag(record, 1, text2, 2);
		this.extraRecords[this.recordCount] = text2;
		text[1] = this.recordCount++;
		PackedRecord text3 = ShapeFieldConverter.CreateRecord(GuideFormulaType.Sum, 0, 1024 + this.recordCount - 2, 1024 + this.recordCount - 1);
		ShapeFieldConverter.CopyArgumentFlag(null, 1, text3, 2);
		ShapeFieldConverter.CopyArgumentFlag(null, 1, text3, 3);
		this.extraRecords[this.recordCount] = text3;
		text[2] = this.recordCount++;
		PackedRecord root = ShapeFieldConverter.CreateRecord(GuideFormulaType.Sqrt, 1024 + this.recordCount - 1, 0, 0);
		ShapeFieldConverter.CopyArgumentFlag(null, 1, root, 1);
		this.extraRecords[this.recordCount] = root;
		text[3] = this.recordCount++;
		text3 = ShapeFieldConverter.CreateRecord(GuideFormulaType.Product, record.dprh, 1024 + this.recordCount - 1, record.dprg);
		ShapeFieldConverter.CopyArgumentFlag(record, 3, text3, 1);
		ShapeFieldConverter.CopyArgumentFlag(null, 1, text3, 2);
		ShapeFieldConverter.CopyArgumentFlag(record, 2, text3, 3);
		this.extraRecords[index] = text3;
		text[4] = index;
		return text;
	}

	private static PackedRecord CreateRecord(GuideFormulaType type, int first, int second, int third)
	{
		return new PackedRecord
		{
			dprd = type,
			dprf = first,
			dprg = second,
			dprh = third
		};
	}

	/// <summary>
	/// Only ORs a bit into dpre, never clears one: 32, 64 or 128 for target argument 1, 2 or 3. Any
	/// other target position is ignored.
	/// </summary>
	private static void CopyArgumentFlag(PackedRecord source, int sourceArgument, PackedRecord target, int targetArgument)
	{
		switch (targetArgument)
		{
		case 1:
			target.dpre |= ShapeFieldConverter.IsReferenceArgument(source, sourceArgument) ? 32u : 0u;
			break;
		case 2:
			target.dpre |= ShapeFieldConverter.IsReferenceArgument(source, sourceArgument) ? 64u : 0u;
			break;
		case 3:
			target.dpre |= ShapeFieldConverter.IsReferenceArgument(source, sourceArgument) ? 128u : 0u;
			break;
		}
	}

	/// <summary>
	/// A null record counts as a reference for positions 1 to 3; any other position is false.
	/// </summary>
	private static bool IsReferenceArgument(PackedRecord record, int argument)
	{
		switch (argument)
		{
		case 1:
			return record == null || record.dpri();
		case 2:
			return record == null || record.dprj();
		case 3:
			return record == null || record.dprk();
		default:
			return false;
		}
	}

	/// <summary>
	/// Slot 0 is always left null. Only first gives 2 slots, and first with second gives 3. Any
	/// other mix gives 4, including a null first, so (a, null, c) leaves slot 2 null.
	/// </summary>
	private static string[] BuildArguments(string first, string second, string third)
	{
		string[] array;
		if (first != null && second == null && third == null)
		{
			array = new string[2];
			array[1] = first;
		}
		else if (first != null && second != null && third == null)
		{
			array = new string[3];
			array[1] = first;
			array[2] = second;
		}
		else
		{
			array = new string[4];
			array[1] = first;
			array[2] = second;
			array[3] = third;
		}
		return array;
	}

	/// <summary>
	/// True outside 1024..1151 inclusive. For example, 1023 and 1152 are shape property ids, while
	/// 1024 and 1151 are guide references.
	/// </summary>
	private static bool IsShapePropertyId(int value)
	{
		return value < 1024 || value > 1151;
	}

	/// <summary>
	/// Maps a record index to its assigned id, holding -1 while that record's arguments are still
	/// being visited.
	/// </summary>
	private readonly RadicalTemplates visitState;

	private readonly IndexedList<PackedRecord> extraRecords;

	private readonly PackedRecord[] records;

	private readonly Shape shape;

	/// <summary>
	/// Next free index for synthetic records; it only grows.
	/// </summary>
	private int recordCount;

	/// <summary>
	/// Shared by NextId, Visit and LinkArgument, so ids are handed out in the order they are first
	/// needed.
	/// </summary>
	private int nextId;
}

/// <summary>
/// Values follow declaration order from 0. SumAngle and Ellipse are rewritten by ExpandRecord
/// before any template is created, so they have no case in CreateFormulaTemplate.
/// </summary>
internal enum GuideFormulaType
{
	Sum,
	Product,
	Mid,
	Abs,
	Min,
	Max,
	If,
	Mod,
	ATan2,
	Sin,
	Cos,
	CosATan2,
	SinATan2,
	Sqrt,
	SumAngle,
	Ellipse,
	Tan
}

internal sealed class ReservedCharacterNode : ubj
{
	public ReservedCharacterNode()
	{
	}

	/// <summary>
	/// Text input is never accepted, while any block node passed in is handed to ejrf and accepted.
	/// </summary>
	internal override bool abgw(string text, int position)
	{
		return false;
	}

	internal override bool abgw(BlockNode node)
	{
		this.ejrf(node);
		return true;
	}

	/// <summary>
	/// Without a definition it writes only the formatted mark. With one, it writes the definition's
	/// nodes between the etyh and etyi calls.
	/// </summary>
	internal override void abgw(wkm writer)
	{
		if (this.GetDefinition() == null)
		{
			writer.etym().Write(this.aixs());
			return;
		}
		writer.etyh(this);
		foreach (BlockNode node in this.GetDefinition())
		{
			node.abgw(writer);
		}
		writer.etyi(this);
	}

	/// <summary>
	/// Requires cjli to be non-null, then checks only the characters strictly between the two
	/// delimiters.
	/// </summary>
	internal static bool IsValidSpan(kme start, BoundedValue end)
	{
		return start.cjli() != null && ReservedCharacterNode.IsValidRange(start.apth(), start.aptc() + 1, end.aptb() - 1);
	}

	/// <summary>
	/// Bounds are inclusive, and an empty range with end before start is rejected. Any whitespace
	/// or reserved character fails the check, so "ab c" and "a*b" are both rejected.
	/// </summary>
	internal static bool IsValidRange(string text, int start, int end)
	{
		if (end - start + 1 < 1)
		{
			return false;
		}
		for (int i = start; i <= end; i++)
		{
			if (char.IsWhiteSpace(text[i]) || EmptyBytes.crak(ReservedCharacterNode.reservedChars, text[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Stops at the first definition whose dayb equals the mark text, so later matching definitions
	/// are ignored.
	/// </summary>
	internal void TryAdoptChildren(IdSet<FootnoteDefinitionParser> definitions)
	{
		foreach (FootnoteDefinitionParser definition in definitions)
		{
			if (this.TryAdopt(definition))
			{
				break;
			}
		}
	}

	private bool TryAdopt(FootnoteDefinitionParser definition)
	{
		if (definition.dayb() != this.GetMarkText())
		{
			return false;
		}
		this.SetDefinition(definition);
		return true;
	}

	[SpecialName]
	internal override string aixs()
	{
		// The raw mark comes from base.aixs through GetMarkText, so this override does not call
		// itself.
		return string.Format(StringTable.cgza(1247179131), StringTable.cgza(1247791538), this.GetMarkText(), StringTable.cgza(1247145217));
	}

	[SpecialName]
	internal override BlockKind abgy()
	{
		return BlockKind.FootnoteReference;
	}

	[SpecialName]
	internal override grx adrf()
	{
		return grx.Superscript;
	}

	[xyy]
	private string GetMarkText()
	{
		return base.aixs();
	}

	private FootnoteDefinitionParser GetDefinition()
	{
		return this.definition;
	}

	private void SetDefinition(FootnoteDefinitionParser definition)
	{
		this.definition = definition;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FootnoteDefinitionParser definition;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly char[] reservedChars = new char[]
	{
		'~', '`', '!', ':', '&', '*', '_', '<', '\\', '[', ']', '{', '}'
	};
}

/// <summary>
/// The setters store the caller's list itself, so later changes to that list change what Matches
/// accepts.
/// </summary>
internal sealed class PageFilter
{
	public PageFilter()
	{
	}

	/// <summary>
	/// The page is checked first. An empty name list then accepts any name; otherwise the name must
	/// equal one of the entries, ignoring case. extraFilters plays no part in matching.
	/// </summary>
	public bool Matches(string name, int page)
	{
		if (!this.MatchesPage(page))
		{
			return false;
		}
		if (this.GetNameFilters().Count == 0)
		{
			return true;
		}
		using (List<string>.Enumerator enumerator = this.GetNameFilters().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (TextUtilities.EqualsIgnoreCase(enumerator.Current, name))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// An empty range list accepts every page; otherwise one range must contain the page.
	/// </summary>
	private bool MatchesPage(int page)
	{
		if (this.pageRanges.Count == 0)
		{
			return true;
		}
		using (List<rtp>.Enumerator enumerator = this.GetPageRanges().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.dujf(page))
				{
					return true;
				}
			}
		}
		return false;
	}

	public List<rtp> GetPageRanges()
	{
		return this.pageRanges;
	}

	/// <summary>
	/// Despite its name, this overload replaces the page ranges.
	/// </summary>
	public void SetExtraFilters(List<rtp> pageRanges)
	{
		this.pageRanges = pageRanges;
	}

	public List<string> GetExtraFilters()
	{
		return this.extraFilters;
	}

	public void SetExtraFilters(List<string> extraFilters)
	{
		this.extraFilters = extraFilters;
	}

	public List<string> GetNameFilters()
	{
		return this.nameFilters;
	}

	public void SetNameFilters(List<string> nameFilters)
	{
		this.nameFilters = nameFilters;
	}

	private List<rtp> pageRanges = new List<rtp>();

	private List<string> extraFilters = new List<string>();

	private List<string> nameFilters = new List<string>();
}

/// <summary>
/// Curve context over the fixed Modulus. The constructor builds the point at infinity and sets its
/// coefficient fields from fixed strings and constants.
/// </summary>
internal sealed class FormatCatalog : ColorSpaceBase
{
	public static readonly BigNumber Modulus = FieldValue.enqs;

	public FormatCatalog() : base(FormatCatalog.Modulus, true)
	{
		this.infinity = new CurvePoint(this, null, null);
		this.aoeh = this.abhj(new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245978409))));
		this.aoei = this.abhj(new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245978354))));
		this.aoej = new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245978299)));
		this.aoek = BigNumber.eufq;
		this.aoel = 2;
	}

	protected override CurveContext abhi()
	{
		return new FormatCatalog();
	}

	/// <summary>
	/// Coordinate system 2 is the only one reported as supported.
	/// </summary>
	public override bool abhj(int coordinateSystem)
	{
		return coordinateSystem == 2;
	}

	public BigNumber GetDefaultFormat()
	{
		return FormatCatalog.Modulus;
	}

	[SpecialName]
	public override Operand abhl()
	{
		return this.infinity;
	}

	[SpecialName]
	public override int abhm()
	{
		return FormatCatalog.Modulus.eugp();
	}

	public override FieldElement abhj(BigNumber value)
	{
		return new FieldValue(value);
	}

	protected internal override Operand abhj(FieldElement x, FieldElement y)
	{
		return new CurvePoint(this, x, y);
	}

	protected internal override Operand abhj(FieldElement x, FieldElement y, FieldElement[] zs)
	{
		return new CurvePoint(this, x, y, zs);
	}

	/// <summary>
	/// Packs each point's two coordinates, 6 uints each, into one flat array, so point i starts at
	/// 12*i. For example, count 3 gives 36 uints, with point 1's coordinates at 12 and 18.
	/// </summary>
	public override IFontProvider2 abhj(Operand[] points, int offset, int count)
	{
		uint[] array = new uint[count * 6 * 2];
		int num = 0;
		for (int i = 0; i < count; i++)
		{
			Operand point = points[offset + i];
			ArrayUtil2.eioq(((FieldValue)point.PeekFirst()).enqt, 0, array, num);
			num += 6;
			ArrayUtil2.eioq(((FieldValue)point.PeekSecond()).enqt, 0, array, num);
			num += 6;
		}
		return new FormatCatalog.VertexData(this, array, count);
	}

	public override FieldElement abhj(RandomSource random)
	{
		// Both random methods fill a fresh array from ArrayUtil2.eiop through different
		// FieldArithmetic3 routines and wrap the result as a field element.
		uint[] array = ArrayUtil2.eiop();
		FieldArithmetic3.dujl(random, array);
		return new FieldValue(array);
	}

	public override FieldElement abhm(RandomSource random)
	{
		uint[] array = ArrayUtil2.eiop();
		FieldArithmetic3.dujm(random, array);
		return new FieldValue(array);
	}

	private static readonly FieldElement[] affineZs = new FieldElement[]
	{
		new FieldValue(BigNumber.eufq)
	};

	protected readonly CurvePoint infinity;

	private sealed class VertexData : BatchBase
	{
		internal VertexData(FormatCatalog owner, uint[] table, int size)
		{
			this.owner = owner;
			this.table = table;
			this.size = size;
		}

		private readonly FormatCatalog owner;

		private readonly uint[] table;

		private readonly int size;
	}
}

/// <summary>
/// Supplies its base's three layer factories. The enabled flag is used only when the shadow base is
/// created.
/// </summary>
internal sealed class AdjustmentBuilder : RotatedPathLayer
{
	internal AdjustmentBuilder(ShapeSettings2 settings, ColorSpace2 colorSpace, bool enabled) : base(settings, colorSpace)
	{
		this.enabled = enabled;
	}

	protected override IGlyphPainter CreateShadowBase()
	{
		return cbj.aofj(ShapeParameters, this.enabled, dyjb);
	}

	protected override ShadowElement CreateInnerLayer(Light light, FormulaArgument argument)
	{
		// Passes true and the value of ShapeParameters.cnsc() along with the given light and
		// argument.
		return new ShadowElement(true, light, argument, ShapeParameters.cnsc());
	}

	protected override ILayoutRunner CreateOuterFrame()
	{
		// Returns a new jfb on every call; none is cached.
		return new jfb();
	}

	private readonly bool enabled;
}

internal sealed class DefaultPlaceholder : kzc
{
	/// <summary>
	/// Passes a fixed string to the base constructor.
	/// </summary>
	internal DefaultPlaceholder() : base(StringTable.cgza(1247617782))
	{
	}
}
