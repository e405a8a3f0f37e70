/*
 * Holds a section's page settings: margins, header and footer distances, columns, borders, line
 * numbering, note placement, orientation and layout grid. Each setter calls the base ThrowIfHashed
 * before writing. Equals and AppendHashFields cover the same members in the same order.
 * CloneSettings builds an independent copy by writing fields directly.
 */
using System;

internal sealed class PageSetup3 : StructuralHashBase
{
	private ZenbeMex.SectionStart sectionStart;

	private int pageStartingNumber;

	private int headerDistance;

	private int footerDistance;

	private int topMargin;

	private int bottomMargin;

	private int leftMargin;

	private int rightMargin;

	private int linesPerPage;

	/// <summary>
	/// Unlike gutterWidth, this value is stored without clamping, so negative values are kept.
	/// </summary>
	private int gutter;

	private bool suppressEndnotes;

	private bool restartLineNumbering;

	/// <summary>
	/// Stored by reference: SetColumnWidths keeps the caller's array and GetColumnWidths returns
	/// it, so later edits to that array change what Equals and the hash see.
	/// </summary>
	private int[] columnWidths;

	/// <summary>
	/// Separate from columnWidths, and either array may be null; Equals and hashing pass both
	/// straight to the base array helpers.
	/// </summary>
	private int[] columnSpacings;

	/// <summary>
	/// Kept beside columnSpacings but never checked against its length. Equals and the hash ignore
	/// it, so two setups that differ only here compare equal.
	/// </summary>
	private int columnSpacingCount;

	private ZenbeMex.PageBorderDistanceFrom pageBorderDistanceFrom;

	private ZenbeMex.PageBorderAppliesTo pageBorderAppliesTo;

	[ZenbeMex.XAttr.FieldMarker]
	private BorderCollection3 pageBorders;

	private bool differentFirstPage;

	private int sectionColumnCount;

	private bool evenAndOddHeaders;

	/// <summary>
	/// -1 marks no start value (see ClearLineNumberStart). A new instance holds 0, which
	/// HasLineNumberStart already reports as set.
	/// </summary>
	private int lineNumberStart;

	/// <summary>
	/// Kept at 0 or above by SetGutterWidth; CloneSettings copies it without the clamp.
	/// </summary>
	private int gutterWidth;

	private int lineNumberDistance;

	private int lineNumberCountBy;

	private ZenbeMex.LineNumberRestartMode lineNumberRestartMode;

	private int headerColumnWidth;

	private int footerColumnWidth;

	private int endnoteColumnWidth;

	private ZenbeMex.Notes.FootnotePosition footnotePosition;

	private ZenbeMex.Notes.FootnoteNumberingRule footnoteNumberingRule;

	private ZenbeMex.NumberStyle footnoteNumberStyle;

	private int footnoteStartNumber;

	private ZenbeMex.Notes.EndnotePosition endnotePosition;

	private ZenbeMex.Notes.FootnoteNumberingRule endnoteNumberingRule;

	private ZenbeMex.NumberStyle endnoteNumberStyle;

	private int endnoteStartNumber;

	private ZenbeMex.Orientation orientation;

	private ZenbeMex.PageVerticalAlignment verticalAlignment;

	private ZenbeMex.SectionLayoutMode layoutMode;

	private int charsPerLine;

	private int linesPerGrid;

	private bool bidiSection;

	private bool rtlGutter;

	private ShadingOptions shading;

	/// <summary>
	/// Has public accessors while the others are internal. It takes part in Equals and the hash
	/// like the other flags.
	/// </summary>
	private bool isFieldLocked;

	/// <summary>
	/// Every field starts at its default of 0, false, null or the enum's zero value, so
	/// lineNumberStart begins at 0 and not at the -1 unset marker.
	/// </summary>
	internal PageSetup3(LayoutContext4 context)
		: base(context)
	{
	}

	public override bool Equals(object obj)
	{
		// The reference check comes first. The cast below relies on the base IsEqualTo having
		// accepted obj.
		if (obj == this)
		{
			return true;
		}
		if (!this.IsEqualTo(obj))
		{
			return false;
		}
		PageSetup3 other = (PageSetup3)obj;
		// Compares through the getters, so GetPageBorders may create an empty border collection on
		// either side. Column arrays are compared by content rather than by reference, and
		// columnSpacingCount is left out. Keep this list in step with AppendHashFields: a member
		// that is hashed but not compared here would let equal setups hash differently.
		return this.GetSectionStart() == other.GetSectionStart() && this.GetPageStartingNumber() == other.GetPageStartingNumber() && this.GetHeaderDistance() == other.GetHeaderDistance() && this.GetFooterDistance() == other.GetFooterDistance() && this.GetTopMargin() == other.GetTopMargin() && this.GetBottomMargin() == other.GetBottomMargin() && this.GetLeftMargin() == other.GetLeftMargin() && this.GetRightMargin() == other.GetRightMargin() && this.GetSuppressEndnotes() == other.GetSuppressEndnotes() && this.GetRestartLineNumbering() == other.GetRestartLineNumbering() && this.GetPageBorderDistanceFrom() == other.GetPageBorderDistanceFrom() && this.GetPageBorderAppliesTo() == other.GetPageBorderAppliesTo() && this.GetDifferentFirstPage() == other.GetDifferentFirstPage() && this.GetSectionColumnCount() == other.GetSectionColumnCount() && this.GetLinesPerPage() == other.GetLinesPerPage() && this.GetGutter() == other.GetGutter() && this.GetEvenAndOddHeaders() == other.GetEvenAndOddHeaders() && this.GetLineNumberStart() == other.GetLineNumberStart() && this.GetGutterWidth() == other.GetGutterWidth() && this.GetLineNumberDistance() == other.GetLineNumberDistance() && this.GetLineNumberCountBy() == other.GetLineNumberCountBy() && this.GetOrientation() == other.GetOrientation() && this.GetLineNumberRestartMode() == other.GetLineNumberRestartMode() && this.GetHeaderColumnWidth() == other.GetHeaderColumnWidth() && this.GetFooterColumnWidth() == other.GetFooterColumnWidth() && this.GetEndnoteColumnWidth() == other.GetEndnoteColumnWidth() && this.GetFootnotePosition() == other.GetFootnotePosition() && this.GetFootnoteNumberingRule() == other.GetFootnoteNumberingRule() && this.GetFootnoteNumberStyle() == other.GetFootnoteNumberStyle() && this.GetFootnoteStartNumber() == other.GetFootnoteStartNumber() && this.GetEndnotePosition() == other.GetEndnotePosition() && this.GetEndnoteNumberingRule() == other.GetEndnoteNumberingRule() && this.GetEndnoteNumberStyle() == other.GetEndnoteNumberStyle() && this.GetEndnoteStartNumber() == other.GetEndnoteStartNumber() && this.GetVerticalAlignment() == other.GetVerticalAlignment() && this.GetLayoutMode() == other.GetLayoutMode() && this.GetCharsPerLine() == other.GetCharsPerLine() && this.GetLinesPerGrid() == other.GetLinesPerGrid() && this.GetBidiSection() == other.GetBidiSection() && this.GetRtlGutter() == other.GetRtlGutter() && this.GetShading() == other.GetShading() && this.GetIsFieldLocked() == other.GetIsFieldLocked() && object.Equals(this.GetPageBorders(), other.GetPageBorders()) && StructuralHashBase.IntArraysEqual(this.GetColumnWidths(), other.GetColumnWidths()) && StructuralHashBase.IntArraysEqual(this.GetColumnSpacings(), other.GetColumnSpacings());
	}

	protected override void AppendHashFields()
	{
		// Enums are hashed by their int values and booleans through AddBoolHash, in the same order
		// that Equals compares them. The border collection and both column arrays come last.
		this.AddIntHash((int)this.GetSectionStart());
		this.AddIntHash(this.GetPageStartingNumber());
		this.AddIntHash(this.GetHeaderDistance());
		this.AddIntHash(this.GetFooterDistance());
		this.AddIntHash(this.GetTopMargin());
		this.AddIntHash(this.GetBottomMargin());
		this.AddIntHash(this.GetLeftMargin());
		this.AddIntHash(this.GetRightMargin());
		this.AddBoolHash(this.GetSuppressEndnotes());
		this.AddBoolHash(this.GetRestartLineNumbering());
		this.AddIntHash((int)this.GetPageBorderDistanceFrom());
		this.AddIntHash((int)this.GetPageBorderAppliesTo());
		this.AddBoolHash(this.GetDifferentFirstPage());
		this.AddIntHash(this.GetSectionColumnCount());
		this.AddIntHash(this.GetLinesPerPage());
		this.AddIntHash(this.GetGutter());
		this.AddBoolHash(this.GetEvenAndOddHeaders());
		this.AddIntHash(this.GetLineNumberStart());
		this.AddIntHash(this.GetGutterWidth());
		this.AddIntHash(this.GetLineNumberDistance());
		this.AddIntHash(this.GetLineNumberCountBy());
		this.AddIntHash((int)this.GetOrientation());
		this.AddIntHash((int)this.GetLineNumberRestartMode());
		this.AddIntHash(this.GetHeaderColumnWidth());
		this.AddIntHash(this.GetFooterColumnWidth());
		this.AddIntHash(this.GetEndnoteColumnWidth());
		this.AddIntHash((int)this.GetFootnotePosition());
		this.AddIntHash((int)this.GetFootnoteNumberingRule());
		this.AddIntHash((int)this.GetFootnoteNumberStyle());
		this.AddIntHash(this.GetFootnoteStartNumber());
		this.AddIntHash((int)this.GetEndnotePosition());
		this.AddIntHash((int)this.GetEndnoteNumberingRule());
		this.AddIntHash((int)this.GetEndnoteNumberStyle());
		this.AddIntHash(this.GetEndnoteStartNumber());
		this.AddIntHash((int)this.GetVerticalAlignment());
		this.AddIntHash((int)this.GetLayoutMode());
		this.AddIntHash(this.GetCharsPerLine());
		this.AddIntHash(this.GetLinesPerGrid());
		this.AddBoolHash(this.GetBidiSection());
		this.AddBoolHash(this.GetRtlGutter());
		this.AddIntHash((int)this.GetShading());
		this.AddBoolHash(this.GetIsFieldLocked());
		// Goes through GetPageBorders, so hashing may first create an empty collection.
		this.AddHash<BorderCollection3>(this.GetPageBorders());
		// Arrays are hashed by content, which matches the content comparison by IntArraysEqual in
		// Equals.
		this.AddIntArrayHash(this.GetColumnWidths());
		this.AddIntArrayHash(this.GetColumnSpacings());
	}

	internal ZenbeMex.SectionStart GetSectionStart()
	{
		return this.sectionStart;
	}

	internal void SetSectionStart(ZenbeMex.SectionStart value)
	{
		// The base guard runs before the write, as it does in every setter and in
		// ClearLineNumberStart.
		this.ThrowIfHashed();
		this.sectionStart = value;
	}

	internal int GetPageStartingNumber()
	{
		return this.pageStartingNumber;
	}

	internal void SetPageStartingNumber(int value)
	{
		this.ThrowIfHashed();
		this.pageStartingNumber = value;
	}

	internal int GetHeaderDistance()
	{
		return this.headerDistance;
	}

	internal void SetHeaderDistance(int value)
	{
		this.ThrowIfHashed();
		this.headerDistance = value;
	}

	internal int GetFooterDistance()
	{
		return this.footerDistance;
	}

	internal void SetFooterDistance(int value)
	{
		this.ThrowIfHashed();
		this.footerDistance = value;
	}

	internal int GetTopMargin()
	{
		return this.topMargin;
	}

	internal void SetTopMargin(int value)
	{
		this.ThrowIfHashed();
		this.topMargin = value;
	}

	internal int GetBottomMargin()
	{
		return this.bottomMargin;
	}

	internal void SetBottomMargin(int value)
	{
		this.ThrowIfHashed();
		this.bottomMargin = value;
	}

	internal int GetLeftMargin()
	{
		return this.leftMargin;
	}

	internal void SetLeftMargin(int value)
	{
		this.ThrowIfHashed();
		this.leftMargin = value;
	}

	internal int GetRightMargin()
	{
		return this.rightMargin;
	}

	internal void SetRightMargin(int value)
	{
		this.ThrowIfHashed();
		this.rightMargin = value;
	}

	internal int GetLinesPerPage()
	{
		return this.linesPerPage;
	}

	internal void SetLinesPerPage(int value)
	{
		this.ThrowIfHashed();
		this.linesPerPage = value;
	}

	internal int GetGutter()
	{
		return this.gutter;
	}

	internal void SetGutter(int value)
	{
		this.ThrowIfHashed();
		this.gutter = value;
	}

	/// <summary>
	/// Counts the array, not the stored count. It returns 0 when no spacings were set.
	/// </summary>
	[ZenbeMex.XAttr.MemberMarker]
	internal int GetColumnSpacingCount()
	{
		return this.GetColumnSpacings()?.Length ?? 0;
	}

	internal bool GetSuppressEndnotes()
	{
		return this.suppressEndnotes;
	}

	internal void SetSuppressEndnotes(bool value)
	{
		this.ThrowIfHashed();
		this.suppressEndnotes = value;
	}

	internal bool GetRestartLineNumbering()
	{
		return this.restartLineNumbering;
	}

	internal void SetRestartLineNumbering(bool value)
	{
		this.ThrowIfHashed();
		this.restartLineNumbering = value;
	}

	internal int[] GetColumnWidths()
	{
		return this.columnWidths;
	}

	internal void SetColumnWidths(int[] value)
	{
		this.ThrowIfHashed();
		// The array reference is kept, not copied; CloneSettings is the only place here that
		// copies column arrays.
		this.columnWidths = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal int[] GetColumnSpacings()
	{
		// Returns the stored array itself, not a copy. A null result makes GetColumnSpacingCount
		// report 0.
		return this.columnSpacings;
	}

	/// <summary>
	/// The count is stored as given: a three-element array with count 2 keeps both values, so
	/// GetColumnSpacingCount reports 3 and GetColumnSpacingCountValue reports 2.
	/// </summary>
	internal void SetColumnSpacings(int[] value, int count)
	{
		this.ThrowIfHashed();
		this.columnSpacings = value;
		this.columnSpacingCount = count;
	}

	/// <summary>
	/// Returns the count passed to SetColumnSpacings, which may differ from the array length that
	/// GetColumnSpacingCount reports.
	/// </summary>
	internal int GetColumnSpacingCountValue()
	{
		return this.columnSpacingCount;
	}

	internal ZenbeMex.PageBorderDistanceFrom GetPageBorderDistanceFrom()
	{
		return this.pageBorderDistanceFrom;
	}

	internal void SetPageBorderDistanceFrom(ZenbeMex.PageBorderDistanceFrom value)
	{
		this.ThrowIfHashed();
		this.pageBorderDistanceFrom = value;
	}

	internal ZenbeMex.PageBorderAppliesTo GetPageBorderAppliesTo()
	{
		return this.pageBorderAppliesTo;
	}

	internal void SetPageBorderAppliesTo(ZenbeMex.PageBorderAppliesTo value)
	{
		this.ThrowIfHashed();
		this.pageBorderAppliesTo = value;
	}

	[ZenbeMex.XAttr.MemberMarker]
	internal BorderCollection3 GetPageBorders()
	{
		// Lazy creation means this getter can change state, and it also runs from Equals and
		// AppendHashFields.
		if (this.pageBorders == null)
		{
			// The new collection receives the owner held by the base, the same one CloneSettings
			// passes to the copy's constructor.
			this.pageBorders = new BorderCollection3(this.GetOwner(), false);
		}
		return this.pageBorders;
	}

	internal void SetPageBorders(BorderCollection3 value)
	{
		this.ThrowIfHashed();
		// Null is accepted; the next GetPageBorders call then creates a fresh empty collection.
		this.pageBorders = value;
	}

	internal bool GetDifferentFirstPage()
	{
		return this.differentFirstPage;
	}

	internal void SetDifferentFirstPage(bool value)
	{
		this.ThrowIfHashed();
		this.differentFirstPage = value;
	}

	internal int GetSectionColumnCount()
	{
		return this.sectionColumnCount;
	}

	internal void SetSectionColumnCount(int value)
	{
		this.ThrowIfHashed();
		this.sectionColumnCount = value;
	}

	internal bool GetEvenAndOddHeaders()
	{
		return this.evenAndOddHeaders;
	}

	internal void SetEvenAndOddHeaders(bool value)
	{
		this.ThrowIfHashed();
		this.evenAndOddHeaders = value;
	}

	internal int GetLineNumberStart()
	{
		return this.lineNumberStart;
	}

	internal void SetLineNumberStart(int value)
	{
		this.ThrowIfHashed();
		this.lineNumberStart = value;
	}

	internal void ClearLineNumberStart()
	{
		this.ThrowIfHashed();
		// Stores the -1 that HasLineNumberStart treats as unset.
		this.lineNumberStart = -1;
	}

	internal bool HasLineNumberStart()
	{
		// 0 counts as set, so a new instance, whose field defaults to 0, returns true until
		// ClearLineNumberStart is called.
		return this.lineNumberStart > -1;
	}

	internal int GetGutterWidth()
	{
		return this.gutterWidth;
	}

	internal void SetGutterWidth(int value)
	{
		this.ThrowIfHashed();
		// Negative input clamps to 0: -120 is stored as 0, while 360 is stored as 360.
		this.gutterWidth = Math.Max(0, value);
	}

	internal bool HasGutterWidth()
	{
		// Because SetGutterWidth clamps, setting any value of 0 or below leaves this false.
		return this.GetGutterWidth() > 0;
	}

	internal int GetLineNumberDistance()
	{
		return this.lineNumberDistance;
	}

	internal void SetLineNumberDistance(int value)
	{
		this.ThrowIfHashed();
		this.lineNumberDistance = value;
	}

	internal int GetLineNumberCountBy()
	{
		return this.lineNumberCountBy;
	}

	internal void SetLineNumberCountBy(int value)
	{
		this.ThrowIfHashed();
		this.lineNumberCountBy = value;
	}

	internal ZenbeMex.Orientation GetOrientation()
	{
		return this.orientation;
	}

	internal void SetOrientation(ZenbeMex.Orientation value)
	{
		this.ThrowIfHashed();
		this.orientation = value;
	}

	internal ZenbeMex.LineNumberRestartMode GetLineNumberRestartMode()
	{
		return this.lineNumberRestartMode;
	}

	internal void SetLineNumberRestartMode(ZenbeMex.LineNumberRestartMode value)
	{
		this.ThrowIfHashed();
		this.lineNumberRestartMode = value;
	}

	internal int GetHeaderColumnWidth()
	{
		return this.headerColumnWidth;
	}

	internal void SetHeaderColumnWidth(int value)
	{
		this.ThrowIfHashed();
		this.headerColumnWidth = value;
	}

	internal int GetFooterColumnWidth()
	{
		return this.footerColumnWidth;
	}

	internal void SetFooterColumnWidth(int value)
	{
		this.ThrowIfHashed();
		this.footerColumnWidth = value;
	}

	internal int GetEndnoteColumnWidth()
	{
		return this.endnoteColumnWidth;
	}

	internal void SetEndnoteColumnWidth(int value)
	{
		this.ThrowIfHashed();
		this.endnoteColumnWidth = value;
	}

	internal ZenbeMex.Notes.FootnotePosition GetFootnotePosition()
	{
		return this.footnotePosition;
	}

	internal void SetFootnotePosition(ZenbeMex.Notes.FootnotePosition value)
	{
		this.ThrowIfHashed();
		this.footnotePosition = value;
	}

	internal ZenbeMex.Notes.FootnoteNumberingRule GetFootnoteNumberingRule()
	{
		return this.footnoteNumberingRule;
	}

	internal void SetFootnoteNumberingRule(ZenbeMex.Notes.FootnoteNumberingRule value)
	{
		this.ThrowIfHashed();
		this.footnoteNumberingRule = value;
	}

	internal ZenbeMex.NumberStyle GetFootnoteNumberStyle()
	{
		return this.footnoteNumberStyle;
	}

	internal void SetFootnoteNumberStyle(ZenbeMex.NumberStyle value)
	{
		this.ThrowIfHashed();
		this.footnoteNumberStyle = value;
	}

	internal int GetFootnoteStartNumber()
	{
		return this.footnoteStartNumber;
	}

	internal void SetFootnoteStartNumber(int value)
	{
		this.ThrowIfHashed();
		this.footnoteStartNumber = value;
	}

	internal ZenbeMex.Notes.EndnotePosition GetEndnotePosition()
	{
		return this.endnotePosition;
	}

	internal void SetEndnotePosition(ZenbeMex.Notes.EndnotePosition value)
	{
		this.ThrowIfHashed();
		this.endnotePosition = value;
	}

	internal ZenbeMex.Notes.FootnoteNumberingRule GetEndnoteNumberingRule()
	{
		return this.endnoteNumberingRule;
	}

	internal void SetEndnoteNumberingRule(ZenbeMex.Notes.FootnoteNumberingRule value)
	{
		this.ThrowIfHashed();
		this.endnoteNumberingRule = value;
	}

	internal ZenbeMex.NumberStyle GetEndnoteNumberStyle()
	{
		return this.endnoteNumberStyle;
	}

	internal void SetEndnoteNumberStyle(ZenbeMex.NumberStyle value)
	{
		this.ThrowIfHashed();
		this.endnoteNumberStyle = value;
	}

	internal int GetEndnoteStartNumber()
	{
		return this.endnoteStartNumber;
	}

	internal void SetEndnoteStartNumber(int value)
	{
		this.ThrowIfHashed();
		this.endnoteStartNumber = value;
	}

	public bool GetIsFieldLocked()
	{
		return this.isFieldLocked;
	}

	public void SetIsFieldLocked(bool value)
	{
		this.ThrowIfHashed();
		this.isFieldLocked = value;
	}

	internal ZenbeMex.PageVerticalAlignment GetVerticalAlignment()
	{
		return this.verticalAlignment;
	}

	internal void SetVerticalAlignment(ZenbeMex.PageVerticalAlignment value)
	{
		this.ThrowIfHashed();
		this.verticalAlignment = value;
	}

	internal ZenbeMex.SectionLayoutMode GetLayoutMode()
	{
		return this.layoutMode;
	}

	internal void SetLayoutMode(ZenbeMex.SectionLayoutMode value)
	{
		this.ThrowIfHashed();
		this.layoutMode = value;
	}

	internal int GetCharsPerLine()
	{
		return this.charsPerLine;
	}

	internal void SetCharsPerLine(int value)
	{
		this.ThrowIfHashed();
		this.charsPerLine = value;
	}

	internal int GetLinesPerGrid()
	{
		return this.linesPerGrid;
	}

	internal void SetLinesPerGrid(int value)
	{
		this.ThrowIfHashed();
		this.linesPerGrid = value;
	}

	internal bool GetBidiSection()
	{
		return this.bidiSection;
	}

	internal void SetBidiSection(bool value)
	{
		this.ThrowIfHashed();
		this.bidiSection = value;
	}

	internal bool GetRtlGutter()
	{
		return this.rtlGutter;
	}

	internal void SetRtlGutter(bool value)
	{
		this.ThrowIfHashed();
		this.rtlGutter = value;
	}

	internal ShadingOptions GetShading()
	{
		return this.shading;
	}

	internal void SetShading(ShadingOptions value)
	{
		this.ThrowIfHashed();
		this.shading = value;
	}

	internal static PageSetup3 CloneSettings(PageSetup3 source)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246949380));
		}
		// Fields are copied directly rather than through the setters. The copy therefore skips
		// ThrowIfHashed and the gutter clamp, and its base state comes only from the constructor.
		PageSetup3 copy = new PageSetup3(source.GetOwner());
		copy.sectionStart = source.sectionStart;
		copy.pageStartingNumber = source.pageStartingNumber;
		copy.headerDistance = source.headerDistance;
		copy.footerDistance = source.footerDistance;
		copy.topMargin = source.topMargin;
		copy.bottomMargin = source.bottomMargin;
		copy.leftMargin = source.leftMargin;
		copy.rightMargin = source.rightMargin;
		copy.linesPerPage = source.linesPerPage;
		copy.gutter = source.gutter;
		copy.suppressEndnotes = source.suppressEndnotes;
		copy.restartLineNumbering = source.restartLineNumbering;
		if (source.columnWidths != null)
		{
			// Each non-null column array is copied into a new array of the same length, so later
			// edits to one object's arrays do not reach the other. A null array stays null on the
			// copy.
			source.columnWidths.CopyTo(copy.columnWidths = new int[source.columnWidths.Length], 0);
		}
		if (source.columnSpacings != null)
		{
			source.columnSpacings.CopyTo(copy.columnSpacings = new int[source.columnSpacings.Length], 0);
		}
		// The spacing count is copied separately and may still differ from the copied array's
		// length.
		copy.columnSpacingCount = source.columnSpacingCount;
		copy.pageBorderDistanceFrom = source.pageBorderDistanceFrom;
		copy.pageBorderAppliesTo = source.pageBorderAppliesTo;
		// Reads the field rather than GetPageBorders, so a source whose borders were never created
		// passes null to Clone.
		copy.pageBorders = BorderCollection3.Clone(source.pageBorders);
		copy.differentFirstPage = source.differentFirstPage;
		copy.sectionColumnCount = source.sectionColumnCount;
		copy.evenAndOddHeaders = source.evenAndOddHeaders;
		// Copied as it is, so an unset -1 stays unset on the copy.
		copy.lineNumberStart = source.lineNumberStart;
		copy.gutterWidth = source.gutterWidth;
		copy.lineNumberDistance = source.lineNumberDistance;
		copy.lineNumberCountBy = source.lineNumberCountBy;
		copy.lineNumberRestartMode = source.lineNumberRestartMode;
		copy.headerColumnWidth = source.headerColumnWidth;
		copy.footerColumnWidth = source.footerColumnWidth;
		copy.endnoteColumnWidth = source.endnoteColumnWidth;
		copy.footnotePosition = source.footnotePosition;
		copy.footnoteNumberingRule = source.footnoteNumberingRule;
		copy.footnoteNumberStyle = source.footnoteNumberStyle;
		copy.footnoteStartNumber = source.footnoteStartNumber;
		copy.endnotePosition = source.endnotePosition;
		copy.endnoteNumberingRule = source.endnoteNumberingRule;
		copy.endnoteNumberStyle = source.endnoteNumberStyle;
		copy.endnoteStartNumber = source.endnoteStartNumber;
		copy.orientation = source.orientation;
		copy.verticalAlignment = source.verticalAlignment;
		copy.layoutMode = source.layoutMode;
		copy.charsPerLine = source.charsPerLine;
		copy.linesPerGrid = source.linesPerGrid;
		copy.bidiSection = source.bidiSection;
		copy.rtlGutter = source.rtlGutter;
		copy.shading = source.shading;
		copy.isFieldLocked = source.isFieldLocked;
		return copy;
	}
}
