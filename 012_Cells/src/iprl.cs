/*
 * Serializes workbook items into a markup table, computes point arithmetic on curve points, writes
 * a package content-type manifest and draws a fixed-geometry shape. RtfTableExporter walks the
 * worksheet item store in index order and sends each item through one of several text writers.
 * Items that carry a data block also go through WriteRow. In the static helpers every element
 * opened with thj is closed by a parameterless thh in the same method. ShapeDetails picks its
 * formulas by the curve's bhij() number, and several operations reuse one another, such as Divide
 * and Reciprocal calling Negate or Expand and then Multiply.
 */
using System;
using System.ComponentModel;
using System.Collections;
/// <summary>
/// Writes the store items as a table element. The store and cancellation checker come from the
/// workbook taken off the build context, and row data uses the shared string table passed in.
/// </summary>
internal sealed class RtfTableExporter:WriterBase3
	{
		/// <summary>
		/// Workbook read from context.bbar in the constructor; WriteContent reads its worksheets
		/// and cancellation checker.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		[TrackedAttribute]
		private Workbook workbook=null;

		/// <summary>
		/// Build context; WriteContent writes a value taken from its bbck member into the header.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		[TrackedAttribute]
		private BuildContext context=null;

		/// <summary>
		/// Shared string table whose pag.abvj map WriteRow uses to translate a block's index.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		[TrackedAttribute]
		private SharedStringTable sharedStrings=null;

		/// <summary>
		/// context must be non-null because its bbar is read at once; the three fields are set only
		/// here.
		/// </summary>
		internal RtfTableExporter(BuildContext context,SharedStringTable sharedStrings)
		{
			this.workbook=context.bbar;
			this.context=context;
			this.sharedStrings=sharedStrings;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override int ElementKind()
		{
			return 52;
		}

		/// <summary>
		/// Writes a header holding the store version and item count, then one element per item for
		/// indexes 0 to count-1, then the closing calls.
		/// </summary>
		internal override void WriteContent(MarkupWriter writer)
		{

			writer.thj(true);

			writer.thj(StringPool.Lookup(-187998255));
			writer.thh(StringPool.Lookup(-187696177),context.bbck.nvq());

			CellStyleRef item;
			int index;
			IItemStore store=this.workbook.GetWorksheets().bctj;
			writer.thh(StringPool.Lookup(-187909238),StringConverter.LongToText(store.GetVersion()));
			DataBlock2 block;

			int count=store.GetSize();
			writer.thh(StringPool.Lookup(-187998245),ColorCodec.agrl(count));

			// The checker is consulted once before the loop and again, with 100, at each item; a
			// true result returns at once, so the closing calls after the loop are not reached.
			ProcessStep checker=this.workbook.CancellationChecker;
			if (checker.Validate())
			{
				return;
			}
			for (index=0;index<count;index++)
			{
				if (checker.ValidateAt(100))
				{
					return ;
				}
				item=store.GetItem(index);

				writer.thj(StringPool.Lookup(-188017664));
				// A null slot still gets an element, filled with a pooled placeholder text, so
				// output elements keep matching store indexes one for one.
				if (item==null)
				{
					RtfTableExporter.WriteEscapedText(writer,StringPool.Lookup(-187705481));
				}
				else
				{
					// IsBase items are cast to RelocatableSection for run-aware output; all others
					// write their plain bjzw text.
					if (item.IsBase())
					{
						RtfTableExporter.WriteFieldResult(writer,(RelocatableSection)(object)item,this.workbook);
					}
					else
					{
						RtfTableExporter.WriteRunText(writer,item);
					}

					// Read-only items are cast to ExtendedRecord, and WriteRow runs only when the
					// block exists and has at least one wre entry.
					if (item.IsReadOnly())
					{
						block=((ExtendedRecord)(object)item).GetBlock();
						if (block!=null&&block.wre.Count>0)
						{
							RtfTableExporter.WriteRow(writer,block,sharedStrings);
						}
					}
				}
				writer.thh();
			}

			writer.thh();
			writer.thj();

			writer.thk();
		}

		/// <summary>
		/// Writes one element per range entry, then one trailing element holding the block's mapped
		/// index and the optional kind and alignment attributes.
		/// </summary>
		internal static void WriteRow(MarkupWriter writer,DataBlock2 block,SharedStringTable sharedStrings)
		{
			int index;
			RangeEntry2 entry;
			for (index=0;index<block.wre.Count;index++)
			{
				entry=block.wre[index];

				writer.thj(StringPool.Lookup(-187998283));

				// The second value is an inclusive end: start agiz=3 with length agja=2 gives 3
				// and 4.
				writer.thg(StringPool.Lookup(-187998273),null,ColorCodec.agrl(entry.agiz));
				writer.thg(StringPool.Lookup(-187998330),null,ColorCodec.agrl(entry.agiz+entry.agja-1));

				RtfTableExporter.WriteEscapedText(writer,entry.agjb);

				writer.thh();
			}

			writer.thj(StringPool.Lookup(-187998327));

			int fontIndex;
			// wrd is remapped through pag.abvj. A key missing from the map falls back to Count-1,
			// so with 5 entries an unknown index writes 4 and with an empty map it writes -1.
			fontIndex=block.wrd;
			if (sharedStrings.pag.abvj.ContainsKey(fontIndex))
			{
				fontIndex=(int)(sharedStrings.pag.abvj[fontIndex]);
			}
			else
			{
				fontIndex=sharedStrings.pag.abvj.Count-1;
			}

			writer.thg(StringPool.Lookup(-187998312),null,ColorCodec.agrl(fontIndex));

			// Hiragana writes no attribute. Every other kind writes one, and kinds not listed in
			// the switch keep the initial pooled string.
			if (block.wrg()!=MarkKind.Hiragana)
			{
				string str=StringPool.Lookup(-187748166);
				switch (block.wrg())
				{
					case MarkKind.HalfwidthKatakana:
						str=StringPool.Lookup(-187710533);
						break;
					case MarkKind.FullwidthKatakana:
						str=StringPool.Lookup(-187998609);
						break;
					case MarkKind.NoConversion:
						str=StringPool.Lookup(-187998599);
						break;
					default:
						break;
				}
				writer.thg(StringPool.Lookup(-187748277),null,str);
			}


			// Same pattern for alignment: Left writes nothing, listed kinds map to their pooled
			// strings, and unlisted kinds keep the initial string.
			if (block.wrh()!=AlignmentKind.Left)
			{
				string str=StringPool.Lookup(-187998647);
				switch (block.wrh())
				{
					case AlignmentKind.NoControl:
						str=StringPool.Lookup(-187998687);
						break;
					case AlignmentKind.Center:
						str=StringPool.Lookup(-187998663);
						break;
					case AlignmentKind.Distributed:
						str=StringPool.Lookup(-187998706);
						break;
					default:
						break;
				}
				writer.thg(StringPool.Lookup(-187747941),null,str);
			}

			writer.thh();
		}

		/// <summary>
		/// Caps the item's bjzw text at 32767 characters before writing; a 40000-character text
		/// loses its last 7233 characters. bjzw must be non-null because Length is read.
		/// </summary>
		internal static void WriteRunText(MarkupWriter writer,CellStyleRef item)
		{
			string text=item.bjzw;
			if (text.Length> 32767)
			{
				text=text.Substring(0,32767);
			}
			RtfTableExporter.WriteEscapedText(writer,text);
		}


		[ToggleAttribute(true)]
		internal static void WriteEscapedText(MarkupWriter writer,string text)
		{
			writer.thj(StringPool.Lookup(-187720377));

			if (text!=null&&text!=string.Empty)
			{
				if (ColorCodec.aguh(text))
				{
					writer.thg(StringPool.Lookup(-188006498),null,StringPool.Lookup(-188006802));
				}
				writer.thh(text);
			}

			writer.thh();
		}

		[ToggleAttribute(true)]
		internal static void WriteFieldResult(MarkupWriter writer,RelocatableSection section,Workbook workbook)
		{
			if (section.GetData().Length==0)
			{
				RtfTableExporter.WriteEscapedText(writer,section.bjzw);
			}
			else
			{
				ArrayList runs=TextRun2.SplitRuns(section,null,workbook);
				for (int index=0;index<runs.Count;index++)
				{
					TextRun2 run=(TextRun2)runs[index];

					writer.thj(StringPool.Lookup(-187705481));
					if (run.Script!=null)
					{
						writer.thj(StringPool.Lookup(-188010377));
						SharedStringTable.paj(run.Script,writer,StringPool.Lookup(-188010375));
						writer.thh();
					}

					RtfTableExporter.WriteEscapedText(writer,run.Text);
					writer.thh();
				}
			}
		}
	}
internal sealed partial class ShapeDetails:CurvePointBase
	{
		/// <summary>
		/// Builds a new instance from the brqv and brqw values, with a null curve and a false flag.
		/// </summary>
		protected override IPoint Clone()
		{
			return new ShapeDetails(null,this.brqv(),this.brqw(),false);
		}

		/// <summary>
		/// When index is 1 and brqu() is 4, returns the lazily cached second extra coordinate from
		/// SecondOperand; every other case defers to the base.
		/// </summary>
		public override FieldElement2 GetCoefficient(int index)
		{
			if (index==1&&this.brqu()==4)
			{
				return this.SecondOperand();
			}

			return base.GetCoefficient(index);
		}

		/// <summary>
		/// A brre() point on either side yields the other operand, and the same reference goes to
		/// Negate. Formulas are chosen by curve.bhij(): 0 uses x and y only, 1, 2 and 4 also use
		/// the first brrb() coordinate, and 3 or any other value throws.
		/// </summary>
		public override IPoint Multiply(IPoint other)
		{
			if (this.brre())
			{
				return other;
			}
			if (other.brre())
			{
				return this;
			}

			if (this==other)
			{
				return this.Negate();
			}

			FieldContext curve=this.brqt();
			FieldElement2 x1=this.brqz();
			FieldElement2 y1=this.brra();
			FieldElement2 x2=other.brqz();
			FieldElement2 y2=other.brra();

			int system=curve.bhij();
			switch (system)
			{
				case 0:
				{
					// Zero dx together with zero dy means the coordinates match, which routes to
					// Negate; zero dx alone returns curve.ltx().
					FieldElement2 dx=x2.llj(x1);
					FieldElement2 dy=y2.llj(y1);

					if (dx.llf())
					{
						if (dy.llf())
						{
							return this.Negate();
						}

						return curve.ltx();
					}

					// gradient is dy.llm(dx), and x3 and y3 are both derived from it together with
					// the input coordinates.
					FieldElement2 gradient=dy.llm(dx);

					FieldElement2 x3=gradient.llo().llj(x1).llj(x2);
					FieldElement2 y3=gradient.llk(x1.llj(x3)).llj(y1);

					return new ShapeDetails(curve,x3,y3,this.brrf());
				}
				case 1:
				{
					FieldElement2 z1=this.brrb()[0];
					FieldElement2 z2=other.brrb()[0];

					bool z1IsOne=z1.llg();
					bool z2IsOne=z2.llg();

					// When a z is one, its llk step is skipped and the other value is used
					// directly. u and v take the places dx and dy had in case 0, with the same two
					// early exits.
					FieldElement2 u1=(z1IsOne)?(y2):(y2.llk(z1));
					FieldElement2 u2=(z2IsOne)?(y1):(y1.llk(z2));
					FieldElement2 u=u1.llj(u2);

					FieldElement2 v1=(z1IsOne)?(x2):(x2.llk(z1));
					FieldElement2 v2=(z2IsOne)?(x1):(x1.llk(z2));
					FieldElement2 v=v1.llj(v2);

					if (v.llf())
					{
						if (u.llf())
						{
							return this.Negate();
						}

						return curve.ltx();
					}

					// w is z1.llk(z2), or just the non-one z when either of them is one.
					FieldElement2 w=(z1IsOne)?(z2):(((z2IsOne)?(z1):(z1.llk(z2))));

					FieldElement2 vSquared=v.llo();
					FieldElement2 vCubed=vSquared.llk(v);
					FieldElement2 vSquaredV2=vSquared.llk(v2);

					FieldElement2 a=u.llo().llk(w).llj(vCubed).llj(this.Square(vSquaredV2));
					FieldElement2 x3=v.llk(a);
					FieldElement2 y3=vSquaredV2.llj(a).lli(u,u2,vCubed);
					FieldElement2 z3=vCubed.llk(w);

					return new ShapeDetails(curve,x3,y3,new FieldElement2[] {z3},this.brrf());
				}
				case 2:
				case 4:
				{
					FieldElement2 z1=this.brrb()[0];
					FieldElement2 z2=other.brrb()[0];

					bool z1IsOne=z1.llg();
					FieldElement2 knownSquare=null;

					FieldElement2 x3;
					FieldElement2 y3;
					FieldElement2 z3;

					// When z1 is not one and z1.lll(z2) holds, the coordinates are differenced
					// directly, and z3 is dx.llk(z1).
					if (!z1IsOne&&z1.lll(z2))
					{
						FieldElement2 dx=x1.llj(x2);
						FieldElement2 dy=y1.llj(y2);
						if (dx.llf())
						{
							if (dy.llf())
							{
								return this.Negate();
							}

							return curve.ltx();
						}

						FieldElement2 dxSquared=dx.llo();

						FieldElement2 w1=x1.llk(dxSquared);
						FieldElement2 w2=x2.llk(dxSquared);

						FieldElement2 a1=w1.llj(w2).llk(y1);

						x3=dy.llo().llj(w1).llj(w2);
						y3=w1.llj(x3).llk(dy).llj(a1);
						z3=dx.llk(z1);
					}
					else
					{
						// Otherwise each point's x and y are scaled by the other point's z.llo()
						// and z.llo().llk(z). h and r are their differences, and z3 is h combined
						// with whichever z values are not one.
						FieldElement2 u1;
						FieldElement2 s1;
						if (z1IsOne)
						{
							u1=x2;
							s1=y2;
						}
						else
						{
							FieldElement2 z1Squared=z1.llo();

							u1=z1Squared.llk(x2);
							s1=z1Squared.llk(z1).llk(y2);
						}

						bool z2IsOne=z2.llg();

						FieldElement2 u2;
						FieldElement2 s2;
						if (z2IsOne)
						{
							u2=x1;
							s2=y1;
						}
						else
						{
							FieldElement2 z2Squared=z2.llo();

							u2=z2Squared.llk(x1);
							s2=z2Squared.llk(z2).llk(y1);
						}

						FieldElement2 h=u2.llj(u1);
						FieldElement2 r=s2.llj(s1);

						if (h.llf())
						{
							if (r.llf())
							{
								return this.Negate();
							}
							return curve.ltx();
						}

						FieldElement2 hSquared=h.llo();
						FieldElement2 hCubed=hSquared.llk(h);
						FieldElement2 v=hSquared.llk(u2);

						x3=r.llo().lli(hCubed).llj(this.Square(v));
						y3=v.llj(x3).lli(r,hCubed,s2);

						z3=h;
						if (!z1IsOne)
						{
							z3=z3.llk(z1);
						}
						if (!z2IsOne)
						{
							z3=z3.llk(z2);
						}

						// If both z were one, z3 is still the h object itself, so hSquared is
						// handed to CombineWith instead of being recomputed.
						if ((object)z3==(object)h)
						{
							knownSquare=hSquared;
						}
					}

					FieldElement2[] zs;
					// System 4 results carry a second extra coordinate from CombineWith; system 2
					// results carry only z3.
					if (system==4)
					{
						FieldElement2 w3=this.CombineWith(z3,knownSquare);
						zs=new FieldElement2[] {z3,w3};
					}
					else
					{
						zs=new FieldElement2[] {z3};
					}

					return new ShapeDetails(curve,x3,y3,zs,this.brrf());
				}

				case 3:
				default:
					throw new System.InvalidOperationException(StringPool.Lookup(-188355967));
			}
		}

		/// <summary>
		/// Returns this for a brre() point and curve.ltx() when y is zero. Otherwise it applies a
		/// per-system formula, and system 4 delegates to Expand(true) so the result carries its
		/// second coordinate.
		/// </summary>
		public override IPoint Negate()
		{
			if (this.brre())
			{
				return this;
			}

			FieldContext curve=this.brqt();
			FieldElement2 y1=this.brra();

			if (y1.llf())
			{
				return curve.ltx();
			}

			int system=curve.bhij();
			FieldElement2 x1=this.brqz();
			switch (system)
			{
				case 0:
				{
					FieldElement2 x1Squared=x1.llo();
					FieldElement2 gradient=this.ScaledSquare(x1Squared).lli(curve.bhif()).llm(this.Square(y1));
					FieldElement2 x3=gradient.llo().llj(this.Square(x1));
					FieldElement2 y3=gradient.llk(x1.llj(x3)).llj(y1);

					return new ShapeDetails(curve,x3,y3,this.brrf());
				}
				case 1:
				{
					FieldElement2 z1=this.brrb()[0];
					bool z1IsOne=z1.llg();

					// w starts from curve.bhif(). Only a nonzero w is combined with z1.llo(), and
					// that step is skipped when z1 is one.
					FieldElement2 w=curve.bhif();
					if (!w.llf())
					{
						if (!z1IsOne)
						{
							w=w.llk(z1.llo());
						}
					}

					w=w.lli(this.ScaledSquare(x1.llo()));
					FieldElement2 s=(z1IsOne)?(y1):(y1.llk(z1));
					FieldElement2 t=(z1IsOne)?(y1.llo()):(s.llk(y1));

					FieldElement2 b=x1.llk(t);
					FieldElement2 fourB=this.Halve(b);
					FieldElement2 h=w.llo().llj(this.Square(fourB));
					FieldElement2 twoS=this.Square(s);
					FieldElement2 x3=h.llk(twoS);
					FieldElement2 twoT=this.Square(t);
					FieldElement2 y3=fourB.llj(h).llk(w).llj(this.Square(twoT.llo()));

					FieldElement2 fourSquare=(z1IsOne)?(this.Square(twoT)):(twoS.llo());
					FieldElement2 z3=this.Square(fourSquare).llk(s);

					return new ShapeDetails(curve,x3,y3,new FieldElement2[] {z3},this.brrf());
				}
				case 2:
				{
					FieldElement2 z1=this.brrb()[0];
					bool z1IsOne=z1.llg();

					FieldElement2 y1Squared=y1.llo();
					FieldElement2 t=y1Squared.llo();

					FieldElement2 a=curve.bhif();
					FieldElement2 negativeA=a.lln();

					FieldElement2 m;
					FieldElement2 s;
					// When negativeA.lli() equals BigNumber2.anvy(3L), m is built in one product
					// from x1 and z1Squared. Otherwise m starts from x1.llo() and gets an a term
					// added.
					if (negativeA.lli().Equals(BigNumber2.anvy(3L)))
					{
						FieldElement2 z1Squared=(z1IsOne)?(z1):(z1.llo());

						m=this.ScaledSquare(x1.lli(z1Squared).llk(x1.llj(z1Squared)));
						s=this.Halve(y1Squared.llk(x1));
					}
					else
					{
						FieldElement2 x1Squared=x1.llo();
						m=this.ScaledSquare(x1Squared);

						if (z1IsOne)
						{
							m=m.lli(a);
						}
						else if (!a.llf())
						{
							FieldElement2 z1Pow4=z1.llo().llo();
							// Chooses between negativeA (using llj) and a (using lli), picking
							// whichever has the smaller llm() value.
							if (negativeA.llm() < a.llm())
							{
								m=m.llj(z1Pow4.llk(negativeA));
							}
							else
							{
								m=m.lli(z1Pow4.llk(a));
							}
						}

						s=this.Halve(x1.llk(y1Squared));
					}

					FieldElement2 x3=m.llo().llj(this.Square(s));
					FieldElement2 y3=s.llj(x3).llk(m).llj(this.Third(t));

					// z3 is Square(y1), combined with z1 unless z1 is one.
					FieldElement2 z3=this.Square(y1);
					if (!z1IsOne)
					{
						z3=z3.llk(z1);
					}

					return new ShapeDetails(curve,x3,y3,new FieldElement2[] {z3},this.brrf());
				}
				case 4:
					return this.Expand(true);
				case 3:
				default:
					throw new System.InvalidOperationException(StringPool.Lookup(-188355967));
			}
		}

		/// <summary>
		/// The checks run in order: the same reference goes to Reciprocal before any brre() test, a
		/// brre() this returns other, a brre() other returns Negate, and a zero y1 returns other.
		/// </summary>
		public override IPoint Divide(IPoint other)
		{

			if (this==other)
			{
				return this.Reciprocal();
			}

			if (this.brre())
			{
				return other;
			}

			if (other.brre())
			{
				return this.Negate();
			}

			FieldElement2 y1=this.brra();

			if (y1.llf())
			{
				return other;
			}

			int system=this.brqt().bhij();
			switch (system)
			{
				case 0:
				{
					FieldElement2 x1=this.brqz();
					FieldElement2 x2=other.brqz();

					FieldElement2 y2=other.brra();

					// Zero dx with zero dy routes to Reciprocal; zero dx alone returns this
					// unchanged.
					FieldElement2 dx=x2.llj(x1);
					FieldElement2 dy=y2.llj(y1);

					if (dx.llf())
					{
						if (dy.llf())
						{
							return this.Reciprocal();
						}

						return (this);
					}

					FieldElement2 dxSquared=dx.llo();

					FieldElement2 dySquared=dy.llo();

					// A zero d returns curve.ltx(). Otherwise a single llp() call on d.llk(dx)
					// supplies the inverse that both lambda1 and lambda2 use.
					FieldElement2 d=dxSquared.llk(this.Square(x1).lli(x2)).llj(dySquared);

					if (d.llf())
					{
						return this.brqt().ltx();
					}

					FieldElement2 inverse=d.llk(dx).llp();

					FieldElement2 lambda1=d.llk(inverse).llk(dy);
					FieldElement2 lambda2=this.Square(y1).llk(dxSquared).llk(dx).llk(inverse).llj(lambda1);

					FieldElement2 x4=lambda2.llj(lambda1).llk(lambda1.lli(lambda2)).lli(x2);

					FieldElement2 y4=x1.llj(x4).llk(lambda2).llj(y1);

					return new ShapeDetails(this.brqt(),x4,y4,this.brrf());
				}
				// Other systems reuse existing operations: system 4 runs Expand(false) and then
				// Multiply, and the rest run Negate and then Multiply.
				case 4:
					return this.Expand(false).Multiply(other);
				default:
					return this.Negate().Multiply(other);
			}

		}

		/// <summary>
		/// Mirrors Divide with other set to this. A brre() point or zero y returns this, system 0
		/// uses one llp() call, system 4 runs Expand(false) then Multiply(this), and other systems
		/// run Negate then Multiply(this).
		/// </summary>
		public override IPoint Reciprocal()
		{
			if (this.brre())
			{
				return this;
			}

			FieldElement2 y1=this.brra();

			if (y1.llf())
			{
				return this;
			}

			int system=this.brqt().bhij();
			switch (system)
			{
				case 0:
				{
					FieldElement2 x1=this.brqz();

					FieldElement2 twoY1=this.Square(y1);
					FieldElement2 dx=twoY1.llo();

					FieldElement2 z=this.ScaledSquare(x1.llo()).lli(this.brqt().bhif());

					FieldElement2 zSquared=z.llo();

					FieldElement2 d=this.ScaledSquare(x1).llk(dx).llj(zSquared);

					// A zero d returns curve.ltx() before llp() is ever called on it.
					if (d.llf())
					{
						return this.brqt().ltx();
					}

					FieldElement2 inverse=d.llk(twoY1).llp();

					FieldElement2 lambda1=d.llk(inverse).llk(z);

					FieldElement2 lambda2=dx.llo().llk(inverse).llj(lambda1);
					FieldElement2 x4=lambda2.llj(lambda1).llk(lambda1.lli(lambda2)).lli(x1);
					FieldElement2 y4=x1.llj(x4).llk(lambda2).llj(y1);

					return new ShapeDetails(this.brqt(),x4,y4,this.brrf());
				}
				case 4:
					return this.Expand(false).Multiply((IPoint)this);
				default:
					return this.Negate().Multiply((IPoint)this);
			}
		}

		/// <summary>
		/// Repeats the Expand step exponent times on working x, y, z and w, converting the point
		/// before the loop and back after it. A negative exponent throws; 0 or a brre() point
		/// returns this, and 1 delegates to Negate.
		/// </summary>
		public override IPoint Power(int exponent)
		{
			if (exponent<0)
			{
				throw new System.ArgumentException(StringPool.Lookup(-188372422),StringPool.Lookup(-188352509));
			}
			if (exponent==0||this.brre())
			{
				return this;
			}
			if (exponent==1)
			{
				return this.Negate();
			}

			FieldContext curve=this.brqt();
			FieldElement2 y1=this.brra();
			if (y1.llf())
			{
				return curve.ltx();
			}

			int system=curve.bhij();

			FieldElement2 w1=curve.bhif();
			FieldElement2 x1=this.brqz();
			// A point with no brrb() coordinates starts with z taken from
			// curve.ltw(BigNumber2.anva).
			FieldElement2 z1=((this.brrb().Length<1)?(curve.ltw(BigNumber2.anva)):(this.brrb()[0]));

			// A non-one z is converted first. System 1 scales x by z and y by z.llo() and derives
			// w from both, system 2 derives w from z alone, and system 4 reuses the cached
			// SecondOperand.
			if (!z1.llg())
			{
				switch (system)
				{
					case 1:
					{
						FieldElement2 z1Squared=z1.llo();

						x1=x1.llk(z1);
						y1=y1.llk(z1Squared);

						w1=this.CombineWith(z1,z1Squared);
						break;
					}
					case 2:
						w1=this.CombineWith(z1,null);
						break;
					case 4:
						w1=this.SecondOperand();
						break;
				}
			}

			// Each pass exits to curve.ltx() when y becomes zero, and w is updated only while it
			// is nonzero. Exponent 3, for example, runs the body three times.
			for (int index=0;index<exponent;index++)
			{
				if (y1.llf())
				{
					return curve.ltx();
				}

				FieldElement2 x1Squared=x1.llo();

				FieldElement2 m=this.ScaledSquare(x1Squared);

				FieldElement2 twoY1=this.Square(y1);

				FieldElement2 t=twoY1.llk(y1);

				FieldElement2 s=this.Square(x1.llk(t));
				FieldElement2 tSquared=t.llo();
				FieldElement2 twoT=this.Square(tSquared);

				if (!w1.llf())
				{
					m=m.lli(w1);
					w1=this.Square(twoT.llk(w1));
				}

				x1=m.llo().llj(this.Square(s));
				y1=m.llk(s.llj(x1)).llj(twoT);
				z1=(((z1.llg())?(twoY1):(twoY1.llk(z1))));
			}
			// System 0 makes one llp() call on z and applies its llo() to x and the llo().llk()
			// result to y. System 1 folds z into x and z, and systems 2 and 4 keep the loop's
			// values, with 4 also keeping w.
			switch (system)
			{
				case 0:
				{
					FieldElement2 inverse=z1.llp();
					FieldElement2 inverseSquared=inverse.llo();
					FieldElement2 inverseCubed=inverseSquared.llk(inverse);
					return new ShapeDetails(curve,x1.llk(inverseSquared),y1.llk(inverseCubed),this.brrf());
				}
				case 1:
					x1=x1.llk(z1);
					z1=z1.llk(z1.llo());
					return new ShapeDetails(curve,x1,y1,new FieldElement2[] {z1},this.brrf());
				case 2:
					return new ShapeDetails(curve,x1,y1,new FieldElement2[] {z1},this.brrf());
				case 4:
					return new ShapeDetails(curve,x1,y1,new FieldElement2[] {z1,w1},this.brrf());
				default:
					throw new System.InvalidOperationException(StringPool.Lookup(-188355967));
			}
		}

		/// <summary>
		/// All of these helpers are built only from lli calls: Square is x.lli(x), and ScaledSquare
		/// applies lli with x once more.
		/// </summary>
		protected FieldElement2 Square(FieldElement2 x)
		{
			return x.lli(x);
		}

		protected FieldElement2 ScaledSquare(FieldElement2 x)
		{
			return this.Square(x).lli(x);
		}

		/// <summary>
		/// Halve applies Square twice, and Third applies Square three times.
		/// </summary>
		protected FieldElement2 Halve(FieldElement2 x)
		{
			return this.Square(this.Square(x));
		}

		protected FieldElement2 Third(FieldElement2 x)
		{
			return this.Halve(this.Square(x));
		}

		/// <summary>
		/// Evaluates a.lli(b), applies llo, then applies llj with c and then with d.
		/// </summary>
		protected FieldElement2 ProductOfFour(FieldElement2 a,FieldElement2 b,FieldElement2 c,FieldElement2 d)
		{
			return a.lli(b).llo().llj(c).llj(d);
		}

		/// <summary>
		/// Returns a new point with y replaced by y.lln(); systems other than 0 also pass the
		/// existing brrb() coordinates along.
		/// </summary>
		public override IPoint Duplicate()
		{
			if (this.brre())
			{
				return this;
			}
			FieldContext curve=this.brqt();
			if (curve.bhij()!=0)
			{
				return new ShapeDetails(curve,this.brqz(),this.brra().lln(),this.brrb(),this.brrf());
			}
			return new ShapeDetails(curve,this.brqz(),this.brra().lln(),this.brrf());
		}

		/// <summary>
		/// Returns a unchanged when a is zero or x is one. Otherwise it applies llo to u, which
		/// defaults to x.llo(), and combines the result with a or, through two lln calls, with
		/// negativeA, whichever has the smaller llm().
		/// </summary>
		protected FieldElement2 CombineWith(FieldElement2 x,FieldElement2 u)
		{
			FieldElement2 a=this.brqt().bhif();
			if (a.llf()||x.llg())
			{
				return a;
			}

			if (u==null)
			{
				u=x.llo();
			}
			FieldElement2 result=u.llo();
			FieldElement2 negativeA=a.lln();
			if (negativeA.llm() < a.llm())
			{
				result=result.llk(negativeA).lln();
			}
			else
			{
				result=result.llk(a);
			}
			return result;
		}

		/// <summary>
		/// Reads the second extra coordinate. On first use it computes the value from the first
		/// coordinate with CombineWith and stores it in the brrb() array, so later calls return the
		/// stored value.
		/// </summary>
		protected FieldElement2 SecondOperand()
		{
			FieldElement2[] zs=this.brrb();
			FieldElement2 w=zs[1];
			if (w==null)
			{
				zs[1]=(w=this.CombineWith(zs[0],null));
			}
			return w;
		}

		/// <summary>
		/// Performs one pass of the Power loop as a standalone operation. With calculateW false, w3
		/// stays null, and SecondOperand fills it on demand later.
		/// </summary>
		protected ShapeDetails Expand(bool calculateW)
		{
			FieldElement2 x1=this.brqz();
			FieldElement2 y1=this.brra();
			FieldElement2 z1=this.brrb()[0];

			FieldElement2 w1=this.SecondOperand();

			FieldElement2 x1Squared=x1.llo();
			FieldElement2 m=this.ScaledSquare(x1Squared).lli(w1);

			FieldElement2 twoY1=this.Square(y1);
			FieldElement2 t=twoY1.llk(y1);
			FieldElement2 s=this.Square(x1.llk(t));

			FieldElement2 x3=m.llo().llj(this.Square(s));

			FieldElement2 tSquared=t.llo();
			FieldElement2 twoT=this.Square(tSquared);
			FieldElement2 y3=m.llk(s.llj(x3)).llj(twoT);

			FieldElement2 w3=calculateW?this.Square(twoT.llk(w1)):null;

			FieldElement2 z3=(((!z1.llg())?(twoY1.llk(z1)):(twoY1)));

			return new ShapeDetails(this.brqt(),x3,y3,new FieldElement2[] {z3,w3},this.brrf());
		}
	}
/// <summary>
/// Writes a content-type manifest entry that lists extension defaults and per-part overrides for
/// the entries of an output.
/// </summary>
internal sealed class ManifestBuilder
	{
		/// <summary>
		/// Entries whose content type equals a known pooled string become defaults keyed by bdgc(),
		/// and all others become overrides keyed by bdga(). The type's length and one marker
		/// character select the single candidate string to compare.
		/// </summary>
		public static void BuildPackage(OutputStream output,bool formatted)
		{
			string contentType=null;
			char marker='\x0000';
			TableDirectory defaults=new TableDirectory();
			TableDirectory overrides=new TableDirectory();
			foreach (PackageEntry2 entry in output.caao())
			{
				contentType=entry.bdgb();

				bool isDefault=false;
				if (contentType!=null)
				{
					switch (contentType.Length)
					{
						case 9:
						{
							// For 9-character types the character at index 6 picks the candidate,
							// and for 11-character types index 8 does. A marker with no case
							// leaves isDefault false.
							marker=contentType[6];
							switch (marker)
							{
								case 'b':
									isDefault=contentType==StringPool.Lookup(-187850969);
									break;
								case 'g':
									isDefault=contentType==StringPool.Lookup(-187850953);
									break;
								case 'p':
									isDefault=contentType==StringPool.Lookup(-187814377);
									break;
							}

							break;
						}
						case 10:
							isDefault=contentType==StringPool.Lookup(-187701281);
							break;
						case 11:
						{
							marker=contentType[8];
							switch (marker)
							{
								case 'e':
									isDefault=contentType==StringPool.Lookup(-187851001);
									break;
								case 'p':
									isDefault=contentType==StringPool.Lookup(-187850991);
									break;
								case 'w':
									isDefault=contentType==StringPool.Lookup(-187850781);
									break;
							}

							break;
						}
						// A 56-character type equal to this pooled string is skipped entirely; the
						// same string is written later as a fixed default.
						case 56:
							if (contentType==StringPool.Lookup(-187701355))
							{
								continue;
							}
							break;
					}
				}

				if (isDefault)
				{
					// The first entry wins for each default key; later entries with that key are
					// dropped and are not turned into overrides.
					if (defaults.Contains(entry.bdgc()))
					{
						continue;
					}

					defaults.Add(entry.bdgc(),entry.bdgb());
					continue;
				}

				overrides.Add(entry.bdga(),entry.bdgb());
			}

			// The manifest is created as a new entry and appended to the output's collection only
			// after the enumeration and writing have finished.
			PackageEntry2 manifest=new PackageEntry2(StringPool.Lookup(-187850755),string.Empty);
			TextElementWriter writer= new TextElementWriter(manifest.bdgd(),formatted);

			writer.BeginElement(StringPool.Lookup(-187850794));
			writer.WriteElement(StringPool.Lookup(-187696177),StringPool.Lookup(-187850790));

			foreach (DictionaryEntry pair in defaults)
			{
				ManifestBuilder.WriteDefault((string)pair.Key,(string)pair.Value,writer);
			}

			// Two fixed defaults are written after the collected ones and before any overrides.
			ManifestBuilder.WriteDefault(StringPool.Lookup(-187701686),StringPool.Lookup(-187701355),writer);
			ManifestBuilder.WriteDefault(StringPool.Lookup(-187701707),StringPool.Lookup(-187701665),writer);

			foreach (DictionaryEntry pair in overrides)
			{
				ManifestBuilder.WriteOverride((string)pair.Key,(string)pair.Value,writer);
			}

			writer.CloseAll();

			output.caao().ajoa(manifest);
		}

		/// <summary>
		/// Writes one element with an extension attribute and a content-type attribute, followed by
		/// a new line.
		/// </summary>
		private static void WriteDefault(string extension,string contentType,TextElementWriter writer)
		{
			writer.WriteStart(StringPool.Lookup(-187695573));
			writer.WriteElement(StringPool.Lookup(-187695559),extension);

			writer.WriteElement(StringPool.Lookup(-187696086),contentType);

			writer.NewLine();
		}

		/// <summary>
		/// Writes one element with a part-name attribute and a content-type attribute, followed by
		/// a new line.
		/// </summary>
		private static void WriteOverride(string partName,string contentType,TextElementWriter writer)
		{
			writer.WriteStart(StringPool.Lookup(-187695538));

			writer.WriteElement(StringPool.Lookup(-187695889),partName);
			writer.WriteElement(StringPool.Lookup(-187696086),contentType);
			writer.NewLine();
		}
	}
/// <summary>
/// Draws a shape from fixed connection sites, path commands, segments, guides and handles, passing
/// width and height arguments of 21600 to ShapeGeometry3.
/// </summary>
internal sealed class ShapeRenderer6:ShapeBase2
	{
		/// <summary>
		/// Static tables shared by every instance and passed unchanged into each geometry.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly System.Drawing.Point[] ConnectionSites = new System.Drawing.Point[] {new System.Drawing.Point(10800,0),new System.Drawing.Point(2700,2700),new System.Drawing.Point(0,10800),new System.Drawing.Point(2700,18900),new System.Drawing.Point(10800,21600),new System.Drawing.Point(18900, 18900),new System.Drawing.Point(21600,10800), new System.Drawing.Point(18900,2700)};

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly ushort[] PathCommands = new ushort[] {330,337,339,347,352,356,362,363, 364,364,364,364,364,364,364,364,330,367,339,347, 352,356,362,363,484,0,7,14,21,28,35,42,49,0,57, 14,21,28,35,42,49,56,0,62,14,21,28,35,42,54,267, 352,356,362,363,484,0,7,14,21,28,35,42,49,0,57, 14,21,28,35,42,49,56,0,62,14,21,28,35,42,54,267, 352,356,362,363,0,8,16,24,32,40,48,0,56,16,24,32, 40,48,64,283,352,356,362,363,0,8,16,24,32,40,48, 0,56,16,24,32,40,48,64,283,37,344,101,100,99,98, 102,103,106,105,104,331,339,347,37,100,99,359, 358,102,103,106,105,335,339,347,37,352,356,362, 363,0,13,20,27,34,41,48,57,0,55,14,20,28,34,42, 48,56,0,62,13,20,27,34,41,55,27,357,352,356,362, 363,0,13,20,27,34,41,48,57,0,55,13,21,27,35,48, 56,0,62,19,20,27,34,41,55,27,357,360,37,347};

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly System.Drawing.Point[] Handles = new System.Drawing.Point[] {new System.Drawing.Point(10800,0), new System.Drawing.Point(1800,1800), new System.Drawing.Point(3600,1800)};

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly SegmentType[] Segments = new SegmentType[] {new SegmentType(5400,2700), new SegmentType(3600,1800), new SegmentType(7200,3600), new SegmentType(10800,2700), new SegmentType(14400,1800),new SegmentType(18000,2700),new SegmentType(16200,3600)};

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static readonly Guide[] Guides = new Guide[] {new Guide(753,14847,20847,6753), new Guide(1129,15223,20471,6377), new Guide(1505,15599,20095,6001),new Guide(1881,15975,19719,5625), new Guide(2258,16352,19342,5248), new Guide(2634,16728,18966,4872), new Guide(3010,17104,18590,4496),new Guide(3386,17480,18214,4120), new Guide(3762,17856,17838,3744), new Guide(4139,18233,17461,3367), new Guide(4515,18609,17085,2991), new Guide(4891,18985,16709,2615), new Guide(5269,19365,16329,2237), new Guide(5645,19741,15953,1861), new Guide(6021,20117,15577,1485), new Guide(6397,20493,15201,1109), new Guide(6753,20847,14847,753)};

		/// <summary>
		/// Single adjust value, replaced on each RenderBorders call by the shape's first adjustment
		/// or by 2700.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int[] adjustValues = new int[] {2700};

		internal ShapeRenderer6(Canvas canvas,float left,float top,ElementContext context) : base(canvas,left,top,context)
			{

		}
		/// <summary>
		/// Saves the graphics state, turns on anti-aliasing, draws, then restores the saved state
		/// at the end. Shape bounds are truncated to int, so a left of 12.9 becomes 12.
		/// </summary>
		internal override void RenderBorders()
		{
			int actualLeft=(int)Shape.rlq();
			int actualTop=(int)Shape.rlr();
			int actualWidth=(int)Shape.rlo();
			int actualHeight=(int)Shape.rlp();

			System.Drawing.RectangleF actualRect=new System.Drawing.RectangleF(actualLeft,actualTop,actualWidth,actualHeight);

			System.Drawing.Drawing2D.GraphicsState state=bird.lpx();
			bird.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias,true);

			int adjustValue=0;
			// Only the first adjustment is read, converted with Convert.ToInt32.
			if (Shape.rkv.amgj.Count > 0)
			{
				adjustValue=System.Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
				adjustValues=new int[] {adjustValue};
			}
			else
			{
				adjustValues= new int[] {2700};
			}

			ShapeGeometry3 geometry=new ShapeGeometry3(ConnectionSites,PathCommands,Segments,adjustValues,Guides,21600,21600,int.MinValue,int.MinValue,Handles);

			// When rlv().arxc() is true, rlv() is given White through arwz before arxa is read for
			// the drawing.
			if(this.Shape.rlv().arxc())
			{
				this.Shape.rlv().arwz(System.Drawing.Color.White);
			}

			ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.NoSmoking,actualLeft,actualTop,actualWidth,actualHeight,
				this.Shape.rlw().nzp(),this.Shape.rlw().nzt(),this.Shape.rlv().arxa(),geometry);
			drawing.uet((float)Shape.rls());
			drawing.ueu(Shape.rmu());
			drawing.uet(Shape.rmt());

			drawing.uet(bird,Shape,actualRect);

			// RenderContent runs before the saved state is restored, so it still draws with
			// anti-aliasing on.
			this.RenderContent();

			bird.lpn(state);
		}
	}
