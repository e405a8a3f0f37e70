/*
 * Writes borders, shading and revision marks as elements through the ElementWriter3 base. Every
 * revision method goes through WriteRevisionStart, which calls efsg on an outer key and writes the
 * id, the item's dzqp string, its dzqq timestamp and a kind string chosen by the caller. Some
 * callers then call efsg on an inner key and leave both keys open for WriteBlockEnd, which calls
 * efsh on them in reverse order. Other callers call efsh on the outer key themselves, after any
 * extra content. Warnings go to an optional callback.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ns87;
using ns88;
using ns101;

namespace ZenbeMex
{
	internal sealed class WordMlWriter2 : ElementWriter3
	{
		/// <summary>
		/// May be null, in which case the minor formatting loss warning is not reported.
		/// </summary>
		private readonly IWarningCallback warningCallback;

		internal WordMlWriter2(Stream d, bool e, IWarningCallback x)
			: base(d, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false), e, true)
		{
			warningCallback = x;
		}

		protected override void WriteBorder(string d, Border e)
		{
			// Attributes are given as a flat array of alternating keys and values, seven pairs
			// here.
			cmuy(d, new object[]
			{
				StringTable2.Lookup(-2076420148),
				FractionParser.czmc(e.LineStyle),
				StringTable2.Lookup(-2076262819),
				e.fcjr(),
				StringTable2.Lookup(-2076659949),
				UnitConverter.dprs(e.fcjj()),
				StringTable2.Lookup(-2076262838),
				e.fcjs(),
				StringTable2.Lookup(-2076401595),
				e.fcjl(),
				StringTable2.Lookup(-2076262844),
				ElementWriter3.cmuy(e.Shadow),
				StringTable2.Lookup(-2076262795),
				ElementWriter3.cmuy(e.fcjm())
			});
		}

		internal override void WriteShading(Shading d)
		{
			// Null shading, or shading for which fikh() is true, writes nothing.
			if (d == null || d.fikh())
			{
				return;
			}
			cmuy(StringTable2.Lookup(-2076262809), new object[6]
			{
				StringTable2.Lookup(-2076420148),
				WordEnumMappings.FormatTextureIndex(d.Texture, false),
				StringTable2.Lookup(-2076401595),
				d.fikj(),
				StringTable2.Lookup(-2076262765),
				d.fiki()
			});
		}

		internal override void WriteRevisionMark(CellStyleInfo d, string e, int x)
		{
			WriteRevisionStart(x, d.dzqp(), d.dzqq(), StringTable2.Lookup(-2076658256));
			efsg(StringTable2.Lookup(-2076659967));
		}

		internal override void WriteRunRevision(BorderDescriptor d, int e)
		{
			// An erfu() of zero selects one kind string and any other value selects the other;
			// WriteRunRevisionEnd uses the same rule, so its kind matches.
			string x = ((d.erfu() == 0) ? StringTable2.Lookup(-2076658352) : StringTable2.Lookup(-2076658309));
			WriteRevisionStart(e, d.dzqp(), d.dzqq(), x);
			efsg(StringTable2.Lookup(-2076659967));
		}

		internal override void WriteParagraphRevision(CopyableNode d, int e)
		{
			// Insertion selects one kind string, and every other ChangeKind, Deletion included,
			// selects the other.
			string x = ((d.GetSource() != ChangeKind.Insertion) ? StringTable2.Lookup(-2076658309) : StringTable2.Lookup(-2076658352));
			WriteRevisionStart(e, d.dzqp(), d.dzqq(), x);
			efsg(StringTable2.Lookup(-2076659967));
		}

		internal override void WriteBlockEnd()
		{
			efsh(StringTable2.Lookup(-2076659967));
			efsh(StringTable2.Lookup(-2076659913));
		}

		internal override void WriteTableRevision(FontBuilder d, int e)
		{
			// When eejk() is true, this uses the kind that runs with erfu() zero and inserted
			// paragraphs also get; otherwise it uses the kind that WriteFieldRevision writes.
			string x = ((!d.eejk()) ? StringTable2.Lookup(-2076658321) : StringTable2.Lookup(-2076658352));
			WriteRevisionStart(e, d.dzqp(), d.dzqq(), x);
			// The encoded text runs are written only when eejj() is true, but the outer key is
			// ended either way.
			if (d.eejj())
			{
				efsh(StringTable2.Lookup(-2076266177), ValueConverter8.EncodeTextRuns(d));
			}
			efsh(StringTable2.Lookup(-2076659913));
		}

		internal override void WriteFieldRevision(DatedNamedItem d, int e)
		{
			WriteRevisionStart(e, d.dzqp(), d.dzqq(), StringTable2.Lookup(-2076658321));
			efsh(StringTable2.Lookup(-2076266177), d.Tag());
			efsh(StringTable2.Lookup(-2076659913));
		}

		internal override void WriteRunRevisionEnd(BorderDescriptor d, int e)
		{
			string x = ((d.erfu() == 0) ? StringTable2.Lookup(-2076658352) : StringTable2.Lookup(-2076658309));
			WriteRevisionStart(e, d.dzqp(), d.dzqq(), x);
			efsh(StringTable2.Lookup(-2076659913));
		}

		internal override void WriteParagraphRevisionEnd(CopyableNode d, int e)
		{
			// A deleted paragraph writes nothing here, so it gets no closing revision element.
			if (d.GetSource() != ChangeKind.Deletion)
			{
				string x = ((d.GetSource() != ChangeKind.Insertion) ? StringTable2.Lookup(-2076658309) : StringTable2.Lookup(-2076658352));
				WriteRevisionStart(e, d.dzqp(), d.dzqq(), x);
				efsh(StringTable2.Lookup(-2076659913));
			}
		}

		internal override void WarnMinorFormattingLoss(BorderDescriptor d, int e)
		{
			// Reports through WarningReporter2 only when a callback was supplied; the message is a
			// fixed table string.
			if (warningCallback != null)
			{
				WarningReporter2.Warn(warningCallback, WarningType.MinorFormattingLoss, WarningSource.WordML, StringTable2.Lookup(-2076659878));
			}
		}

		private void WriteRevisionStart(int d, string e, DateTime x, string y)
		{
			efsg(StringTable2.Lookup(-2076659913));
			cmva(StringTable2.Lookup(-2076659856), d);
			cmvb(StringTable2.Lookup(-2076659869), e);
			// DateTime.MinValue stands for no date, so the date attribute is left out rather than
			// written as the minimum value.
			if (x != DateTime.MinValue)
			{
				cmvb(StringTable2.Lookup(-2076659822), NumberFormatter3.dxgn(x));
			}
			cmvb(StringTable2.Lookup(-2076421191), y);
		}
	}
}
