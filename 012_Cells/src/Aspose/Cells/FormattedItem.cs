/*
 * Extends FontSpec with a text item. It keeps per-kind label entries, a pair of 16-bit codes
 * packed into one int, two int number fields, lazily created fill state and an optional color.
 * Displayed text comes from GetDisplayText, which tries Entries, then the first text-frame record
 * of a CellData owner, then tib. Six pooled placeholder strings are swapped for strings from
 * policy.aekl. Flag and number setters change tid or a field and then call tip with a matching
 * BorderFlags3 value. State is created on first use by EnsureState, seeded from GetBinding, so
 * reading fill, stroke or font info also creates it.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using System;

namespace Aspose.Cells
{
	internal sealed class FormattedItem : FontSpec
	{
		internal ChartRegion Target;

		/// <summary>
		/// Packs two 16-bit codes: the low half is the format id and the high half is the type
		/// code. For example, format 5 with type 3 gives 0x00030005.
		/// </summary>
		internal int Packed;

		/// <summary>
		/// Null until EnsureEntries or CopyFrom creates it. EntriesEqual treats null and empty as
		/// different.
		/// </summary>
		internal po Entries;

		internal IFillOwner State;

		internal CellColor Binding;

		private int lowBits;

		private int highBits;

		/// <summary>
		/// tit(11.0) runs first when apos() holds. Then the workbook's bsnq() value, when it is not
		/// 0, is converted by qit and stored as the format id.
		/// </summary>
		internal FormattedItem(Workbook3 workbook, object owner)
			: base(workbook, owner, scanTextType: true)
		{
			if (workbook.bcwg().apos())
			{
				tit(11.0);
			}
			IFontProvider defaultFormat = workbook.bcwg().apni().bsnq();
			if (defaultFormat != 0)
			{
				SetFormatId((int)CultureHelper.qit(defaultFormat));
			}
		}

		/// <summary>
		/// Returns source itself when IsContainer() is true, which this class overrides to always
		/// return true. Otherwise the source's text is copied into a new item built with the same
		/// thu and thv.
		/// </summary>
		internal static FormattedItem CastOrCreate(FontSpec source)
		{
			if (source.IsContainer())
			{
				return (FormattedItem)source;
			}
			FormattedItem item = new FormattedItem(source.thu, source.thv);
			item.CopyFrom(source, null);
			return item;
		}

		internal override bool IsContainer()
		{
			return true;
		}

		internal ChartRegion GetTarget()
		{
			return Target;
		}

		internal void SetTarget(ChartRegion target)
		{
			Target = target;
		}

		/// <summary>
		/// From another FormattedItem, the numbers and Packed are copied, Entries and Binding are
		/// rebuilt as new objects, and State is filled or cleared to match. From any other FontSpec
		/// only the text is carried over through base.SetText, which leaves Entries untouched.
		/// </summary>
		internal override void CopyFrom(FontSpec source, CopyContext context)
		{
			base.CopyFrom(source, context);
			if (source is FormattedItem)
			{
				FormattedItem other = (FormattedItem)source;
				lowBits = other.lowBits;
				Packed = other.Packed;
				highBits = other.highBits;
				if (other.Entries != null)
				{
					Entries = new po();
					Entries.nvj(other.Entries);
				}
				if (other.Binding != null)
				{
					Binding = new CellColor(fromDefaultTheme: true);
					// anii receives both the source and the target workbook.
					Binding.anii(other.Binding, other.thu, thu);
				}
				if (other.State != null)
				{
					// State is created here if missing. It is filled from the source, not replaced.
					EnsureState().aggr(other.State, context);
				}
				else
				{
					State = null;
				}
			}
			else
			{
				base.SetText(source.GetText());
			}
		}

		internal override void SetCaption(string caption)
		{
			EnsureEntries().nvk(caption);
			tix(caption);
		}

		/// <summary>
		/// Like SetCaption, but it also marks bdmo through tip, and it applies tig(target) only
		/// when applyTarget is true.
		/// </summary>
		internal override void SetCaptionWithStyle(string caption, bool applyTarget, LinkTarget target)
		{
			EnsureEntries().nvk(caption);
			tip(BorderFlags3.bdmo);
			tix(caption);
			if (applyTarget)
			{
				tig(target);
			}
		}

		/// <summary>
		/// Returns the first item of a CellData owner's text-frame list, and null for any other
		/// owner or an empty list.
		/// </summary>
		internal ShapeNode2 GetFirstRecord()
		{
			if (thv is CellData)
			{
				ItemCollection2 items = ((CellData)thv).GetTextFrame().bicf();
				if (items != null && items.Count > 0)
				{
					return items[0];
				}
			}
			return null;
		}

		/// <summary>
		/// Only six pooled strings are replaced; any other format is returned unchanged at once. A
		/// null policy or null aekl also returns the format unchanged.
		/// </summary>
		private static string ResolveBuiltInFormat(int formatId, int fallbackId, CalcPolicy policy, string format, Workbook3 workbook, object owner)
		{
			string result = format;
			if (policy != null && policy.aekl != null)
			{
				bool isTime = false;
				if (format == StringPool.Lookup(-187705573))
				{
					result = policy.aekl.bsdw.bkda;
				}
				else if (format == StringPool.Lookup(-187705362))
				{
					result = policy.aekl.bsdw.bkdb;
				}
				else if (format == StringPool.Lookup(-187705347))
				{
					result = policy.aekl.bsdw.bkdc;
				}
				else if (format == StringPool.Lookup(-187705408))
				{
					isTime = true;
					result = policy.aekl.bsdv.bkda;
				}
				else if (format == StringPool.Lookup(-187705385))
				{
					isTime = true;
					result = policy.aekl.bsdv.bkdb;
				}
				else if (format == StringPool.Lookup(-187705382))
				{
					isTime = true;
					result = policy.aekl.bsdv.bkdc;
				}
				else
				{
					return result;
				}
				// An empty replacement for a CellData owner falls back to bsea(formatId, isTime).
				// If that is also empty and fallbackId is non-zero, bsdz(fallbackId, isTime) is
				// tried.
				if (string.IsNullOrEmpty(result) && owner != null && owner is CellData)
				{
					result = policy.aekl.bsea(formatId, isTime);
					if (fallbackId != 0 && string.IsNullOrEmpty(result))
					{
						result = policy.aekl.bsdz(fallbackId, isTime);
					}
				}
			}
			return result;
		}

		internal string GetDisplayText(int fallbackId)
		{
			CalcPolicy policy = thu.bcwg().apol();
			int formatId = GetFormatId();
			// A stored format id of 0 is replaced by fallbackId. The kind defaults to gul when
			// both are 0.
			if (formatId == 0)
			{
				formatId = fallbackId;
			}
			ShapeKind3 kind = ShapeKind3.gul;
			KindBase entry = null;
			if (formatId != 0)
			{
				kind = CultureHelper.qiv(formatId);
			}
			if (Entries != null)
			{
				entry = Entries.nvj(kind);
				if (entry == null)
				{
					if (formatId != 0 && Entries.Count > 0)
					{
						KindBase first = Entries[0];
						// For ChartItem owners, a missing kind falls back to the first entry, but
						// only when that entry's kind is gul or gun.
						if (thv is ChartItem && (first.kjm() == ShapeKind3.gul || first.kjm() == ShapeKind3.gun))
						{
							entry = first;
						}
					}
				}
			}
			if (entry == null)
			{
				ShapeNode2 node = GetFirstRecord();
				FormattedItem nodeItem;
				if (node != null && node.presenter != null && node.presenter is FormattedItem && ((nodeItem = (FormattedItem)node.presenter).Entries != null))
				{
					entry = nodeItem.Entries.nvj(kind);
				}
			}
			string text = null;
			if (entry != null)
			{
				text = ResolveBuiltInFormat(formatId, fallbackId, policy, entry.kjh, thu, thv);
			}
			else if (formatId != 0)
			{
				// With no entry at all, tib is resolved when it starts with one of two pooled
				// prefixes. Otherwise the text comes straight from bsdz(formatId, false).
				if (tib != null && (tib.StartsWith(StringPool.Lookup(-187705431)) || tib.StartsWith(StringPool.Lookup(-187705422))))
				{
					text = ResolveBuiltInFormat(formatId, fallbackId, policy, tib, thu, thv);
				}
				else
				{
					text = policy.aekl.bsdz(formatId, false);
				}
			}
			// When the text is still empty, a ChartItem owner returns its view text and a
			// ChartSeries owner returns tib.
			if (string.IsNullOrEmpty(text))
			{
				if (thv != null)
				{
					if (thv is ChartItem)
					{
						return ((ChartItem)thv).bwqt().GetView().GetText();
					}
					if (thv is ChartSeries && tib != null)
					{
						return tib;
					}
				}
				CellData cell = (thv is CellData) ? ((CellData)thv) : null;
				// When apos() holds, or the owner is a detached CellData with a drawing context, a
				// pattern or pooled default is returned. Otherwise the text is the workbook's
				// bcyf().tib.
				if (thu.bcwg().apos() || (cell != null && !cell.IsAttached() && cell.GetDrawingContext().agac() != null))
				{
					string pattern = null;
					if (formatId != 0)
					{
						pattern = policy.aekl.bsdz(formatId, false);
					}
					if (string.IsNullOrEmpty(pattern))
					{
						pattern = ((thv != null && thv is CellData && StringChecks.bnob(((CellData)thv).GetFirstRunText())) ? StringPool.Lookup(-187699756) : policy.aekl.bsdz(thu.bcwg().apni().bsnq(), false));
					}
					if (!string.IsNullOrEmpty(pattern))
					{
						return pattern;
					}
					return StringPool.Lookup(-187710511);
				}
				return thu.bcyf().tib;
			}
			return text;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string GetText()
		{
			// The type code in the high half of Packed is used as the fallback id.
			return GetDisplayText(GetTypeCode());
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override void SetText(string text)
		{
			// Replaces every entry with two entries, gul and gun, that both hold the text, so the
			// primary and secondary labels match afterwards.
			base.SetText(text);
			EnsureEntries().Clear();
			EnsureEntries().nvj(ShapeKind3.gul, text);
			EnsureEntries().nvj(ShapeKind3.gun, text);
		}

		/// <summary>
		/// For example, a Packed value of 0x00030005 gives 3.
		/// </summary>
		internal int GetTypeCode()
		{
			return Packed >> 16 & 0xFFFF;
		}

		internal void SetTypeCode(int typeCode)
		{
			// The low half is kept. Only the low 16 bits of typeCode survive the shift, and a
			// value of 0x8000 or more sets the sign bit.
			Packed &= 0xFFFF;
			Packed |= typeCode << 16;
		}

		internal int GetFormatId()
		{
			return Packed & 0xFFFF;
		}

		internal void SetFormatId(int formatId)
		{
			// -65536 is 0xFFFF0000, so this clears the low half. formatId is ORed in without
			// masking, so a negative value or one above 0xFFFF also changes the type-code half.
			Packed &= -65536;
			Packed |= formatId;
		}

		public IFontProvider GetFormat()
		{
			return CultureHelper.qiv((short)GetFormatId());
		}

		public void SetFormat(IFontProvider format)
		{
			SetFormatId((int)CultureHelper.qit(format));
		}

		internal IFontProvider GetKind()
		{
			return CultureHelper.qiv((short)GetTypeCode());
		}

		internal void SetKind(IFontProvider kind)
		{
			SetTypeCode((int)CultureHelper.qit(kind));
		}

		internal po EnsureEntries()
		{
			if (Entries == null)
			{
				Entries = new po();
			}
			return Entries;
		}

		/// <summary>
		/// Reads the gul entry, or GetText() when there is none. It replaces the same six
		/// placeholders as ResolveBuiltInFormat, without the bsea or bsdz fallbacks; an empty
		/// replacement falls back to GetText().
		/// </summary>
		public string GetPrimaryLabel()
		{
			CalcPolicy policy = thu.bcwg().apol();
			string text = GetEntryText(ShapeKind3.gul);
			string result;
			if (text == StringPool.Lookup(-187705573))
			{
				result = policy.aekl.bsdw.bkda;
			}
			else if (text == StringPool.Lookup(-187705362))
			{
				result = policy.aekl.bsdw.bkdb;
			}
			else if (text == StringPool.Lookup(-187705347))
			{
				result = policy.aekl.bsdw.bkdc;
			}
			else if (text == StringPool.Lookup(-187705408))
			{
				result = policy.aekl.bsdv.bkda;
			}
			else if (text == StringPool.Lookup(-187705385))
			{
				result = policy.aekl.bsdv.bkdb;
			}
			else if (text == StringPool.Lookup(-187705382))
			{
				result = policy.aekl.bsdv.bkdc;
			}
			else
			{
				return text;
			}
			if (string.IsNullOrEmpty(result))
			{
				return GetText();
			}
			return result;
		}

		public void SetPrimaryLabel(string label)
		{
			EnsureEntries().nvk(ShapeKind3.gul, label);
		}

		/// <summary>
		/// Mirrors GetPrimaryLabel, reading the gun entry instead.
		/// </summary>
		public string GetSecondaryLabel()
		{
			CalcPolicy policy = thu.bcwg().apol();
			string text = GetEntryText(ShapeKind3.gun);
			string result;
			if (text == StringPool.Lookup(-187705573))
			{
				result = policy.aekl.bsdw.bkda;
			}
			else if (text == StringPool.Lookup(-187705362))
			{
				result = policy.aekl.bsdw.bkdb;
			}
			else if (text == StringPool.Lookup(-187705347))
			{
				result = policy.aekl.bsdw.bkdc;
			}
			else if (text == StringPool.Lookup(-187705408))
			{
				result = policy.aekl.bsdv.bkda;
			}
			else if (text == StringPool.Lookup(-187705385))
			{
				result = policy.aekl.bsdv.bkdb;
			}
			else if (text == StringPool.Lookup(-187705382))
			{
				result = policy.aekl.bsdv.bkdc;
			}
			else
			{
				return text;
			}
			if (string.IsNullOrEmpty(result))
			{
				return GetText();
			}
			return result;
		}

		public void SetSecondaryLabel(string label)
		{
			EnsureEntries().nvk(ShapeKind3.gun, label);
		}

		/// <summary>
		/// GetText() is returned both when Entries is null and when no entry has the requested
		/// kind.
		/// </summary>
		private string GetEntryText(ShapeKind3 kind)
		{
			if (Entries == null)
			{
				return GetText();
			}
			KindBase entry = Entries.nvj(kind);
			if (entry == null)
			{
				return GetText();
			}
			return entry.kjh;
		}

		/// <summary>
		/// Creates State as a side effect, as do GetFillInfo and GetFontInfo.
		/// </summary>
		public FillFormatCore GetStrokeInfo()
		{
			return EnsureState().aggs();
		}

		public ColumnFormatter2 GetFillInfo()
		{
			return EnsureState().aggu();
		}

		public TextBrushInfo GetFontInfo()
		{
			return EnsureState().aggy();
		}

		internal IFillOwner EnsureState()
		{
			if (State == null)
			{
				// GetBinding runs while State is still null, so it returns the owner-derived
				// color. The new state starts as a solid fill (bewg) of that color.
				CellColor color = GetBinding();
				State = new IFillOwner(thu.bcwg(), this);
				State.aggq(FillKind2.bewg);
				State.aggs().GetSolidFill().ajji = color;
			}
			return State;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override bool HasStateValue()
		{
			if (State == null)
			{
				return false;
			}
			return State.aggi != null;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override CellColor GetBinding()
		{
			// Without State, the result is tht when the base reports a state value, otherwise a
			// copy of a CellData owner's Effects.agil.bwan color, otherwise tht. A solid State
			// gives its fill color. A gradient State (beyg) gives the colored stop closest to the
			// end. Any other State gives tht.
			CellColor color = tht;
			if (State == null)
			{
				if (base.HasStateValue())
				{
					return color;
				}
				object owner = thv;
				if (owner != null && owner is CellData)
				{
					CellData cell = (CellData)owner;
					if (cell.Effects != null && cell.Effects.agil != null)
					{
						CellColor effectColor = cell.Effects.agil.bwan;
						color = new CellColor(fromDefaultTheme: true);
						color.anis(effectColor);
						return color;
					}
				}
			}
			else if (State.aggt() == FillKind2.bewg)
			{
				color = State.aggs().GetSolidFill().ajji;
			}
			else if (State.aggt() == FillKind2.beyg)
			{
				GradientEditor gradient = State.aggs().GetGradientFill();
				for (int i = gradient.aezt().Count - 1; i >= 0; i--)
				{
					GradientStop2 stop = gradient.aezt()[i];
					if (stop.bsus != null)
					{
						return stop.bsus;
					}
				}
			}
			return color;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override void SetBinding(CellColor color)
		{
			// A color for which anij() is true switches the state kind to bewe and stores no
			// color.
			if (color.anij())
			{
				EnsureState().aggq(FillKind2.bewe);
				return;
			}
			EnsureState().aggq(FillKind2.bewg);
			State.aggs().GetSolidFill().ajji = color;
		}

		public Fill3 GetDataView()
		{
			// Returns null when tja() is gpf. Otherwise it passes Binding to a new Fill3, creating
			// a default Binding first if it is missing.
			if (tja() == ayz.gpf)
			{
				return null;
			}
			if (Binding == null)
			{
				Binding = new CellColor(fromDefaultTheme: true);
			}
			return new Fill3(thu.bcwg(), Binding);
		}

		public void SetDataView(Fill3 fill)
		{
			Binding = fill.bvpp;
		}

		internal bool IsLocked()
		{
			// Bit 18 of tid (0x40000, 262144). The setter clears it with -262145, which is
			// ~0x40000. The other flags use bits 19, 20 and 21 in the same way.
			return (tid & 0x40000) != 0;
		}

		internal void SetLocked(bool value)
		{
			if (value)
			{
				tid |= 262144;
			}
			else
			{
				tid &= -262145;
			}
			// tip runs on every call, even when the bit already had the requested value.
			tip(BorderFlags3.bdmw);
		}

		public double GetNumber()
		{
			// The stored int is converted to a double by mti, and SetNumber stores mtj(value).
			// GetSecondNumber does the same with highBits.
			return UnitConverter3.mti(GetLowBits());
		}

		public void SetNumber(double value)
		{
			SetLowBits(UnitConverter3.mtj(value));
		}

		internal int GetLowBits()
		{
			return lowBits;
		}

		internal void SetLowBits(int value)
		{
			lowBits = value;
			tip(BorderFlags3.bdmx);
		}

		public double GetSecondNumber()
		{
			return UnitConverter3.mti(GetHighBits());
		}

		public void SetSecondNumber(double value)
		{
			SetHighBits(UnitConverter3.mtj(value));
		}

		internal int GetHighBits()
		{
			return highBits;
		}

		internal void SetHighBits(int value)
		{
			highBits = value;
			tip(BorderFlags3.bdmy);
		}

		internal bool IsAnchored()
		{
			return (tid & 0x80000) != 0;
		}

		internal void SetAnchored(bool value)
		{
			if (value)
			{
				tid |= 524288;
			}
			else
			{
				tid &= -524289;
			}
			tip(BorderFlags3.bdnc);
		}

		internal bool IsReadOnly()
		{
			return (tid & 0x100000) != 0;
		}

		internal void SetReadOnly(bool value)
		{
			if (value)
			{
				tid |= 1048576;
			}
			else
			{
				tid &= -1048577;
			}
			tip(BorderFlags3.bdmm);
		}

		internal bool IsInvisible()
		{
			return (tid & 0x200000) != 0;
		}

		internal void SetInvisible(bool value)
		{
			if (value)
			{
				tid |= 2097152;
			}
			else
			{
				tid &= -2097153;
			}
			tip(BorderFlags3.bdmn);
		}

		internal override bool IsSameAs(FontSpec other)
		{
			// Entries are compared first, so items that differ only in Entries are never passed to
			// the base comparison.
			if (!EntriesEqual(other))
			{
				return false;
			}
			return base.IsSameAs(other);
		}

		internal override bool IsSimilarTo(FontSpec other)
		{
			if (!EntriesEqual(other))
			{
				return false;
			}
			return base.IsSimilarTo(other);
		}

		/// <summary>
		/// Returns false when other is not a FormattedItem. Null and non-null Entries differ even
		/// when the non-null list is empty. Otherwise the counts must match, and each pair at the
		/// same index must agree on kjh, kind, kjj, kjk and kji, so entry order matters.
		/// </summary>
		private bool EntriesEqual(FontSpec other)
		{
			if (!(other is FormattedItem))
			{
				return false;
			}
			FormattedItem otherItem = (FormattedItem)other;
			if (Entries == null)
			{
				if (otherItem.Entries != null)
				{
					return false;
				}
			}
			else
			{
				if (otherItem.Entries == null)
				{
					return false;
				}
				if (Entries.Count != otherItem.Entries.Count)
				{
					return false;
				}
				for (int i = 0; i < Entries.Count; i++)
				{
					KindBase left = Entries[i];
					KindBase right = otherItem.Entries[i];
					if (left.kjh != right.kjh || left.kjm() != right.kjm() || left.kjj != right.kjj || left.kjk != right.kjk || left.kji != right.kji)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
