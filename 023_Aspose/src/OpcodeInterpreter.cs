/*
 * Interprets a sequence of named opcodes against the values reached through vfiFd(). ExecuteOpcode
 * matches each name by its length, then one character, then an exact compare with a ResourceCache
 * string, and calls one handler. Path handlers take relative deltas, often gathered by
 * CollectOperands into operands, pass them to SegmentFactory and add the results to canvas; many
 * finish with vfiFd().ilq(). Arithmetic, logic, copy, rotate and register handlers take values
 * with ils and hand results back through vfiFd().d(value). ShowFrame and ShowFrameAlt append a
 * stored slice to subroutineBuffer, run it through vfiFd(subroutineBuffer) and pop it afterwards.
 */
using System;

internal class OpcodeInterpreter : InterpreterBase
{
		private Canvas canvas;

		private FontFace font;

		private HostEnvironment host;

		/// <summary>
		/// Scratch array filled by CollectOperands, with 48 slots; index 0 holds the value ils
		/// returned last and the highest filled index the one it returned first.
		/// </summary>
		private double[] operands;

		/// <summary>
		/// Thirty-two slots written by StoreRegister and read by LoadRegister; an out-of-range
		/// index is ignored on store and reads as 0.0 on load.
		/// </summary>
		private double[] registers;

		/// <summary>
		/// Created on the first PushRandom call and reused after that.
		/// </summary>
		private Random random;

		/// <summary>
		/// Running count of value pairs taken by the block handlers; it carries across opcodes
		/// until Initialize resets it, and the sized handlers hand back a rounded form of it.
		/// </summary>
		private int hintCount;

		/// <summary>
		/// Holds slices appended by ShowFrame and ShowFrameAlt; each append is paired with a Pop in
		/// a finally block, so nested calls unwind in reverse order.
		/// </summary>
		private SegmentedBuffer subroutineBuffer = new SegmentedBuffer();

		private ChannelChecker checker;

		/// <summary>
		/// Static, so one table is shared by all instances; it is loaded once by the static
		/// constructor and indexed by a ushort code in RenderReference.
		/// </summary>
		private static TagNameTable standardNames;

		private PageCanvas page;

		/// <summary>
		/// The fields are assigned before Initialize runs because Initialize builds the canvas from
		/// page.
		/// </summary>
		public OpcodeInterpreter(ExecutionContext context, FontFace face, HostEnvironment environment, PageCanvas owner)
			: base(context)
		{
			font = face;
			host = environment;
			page = owner;
			Initialize();
		}

		static OpcodeInterpreter()
		{
			standardNames = new TagNameTable();
			standardNames.LoadDefaults();
		}

		/// <summary>
		/// Resets per-run state: a new canvas on page, fresh zeroed operands and registers,
		/// hintCount back to 0, and a new checker over vfiFd(). random and subroutineBuffer are not
		/// touched here.
		/// </summary>
		public void Initialize()
		{
			vfiFd().d().d(new Point2D(0.0, 0.0));
			canvas = new Canvas(this.page);
			operands = new double[48];
			registers = new double[32];
			hintCount = 0;
			checker = new ChannelChecker(vfiFd());
		}

		public PageCanvas GetOwner()
		{
			return this.page;
		}

		/// <summary>
		/// A null name, or one that matches no candidate, returns without effect. The character
		/// position tested differs per length group, so a 2-character name starting with 'o' can
		/// only reach LogicalOr.
		/// </summary>
		public override void ExecuteOpcode(string name)
		{
			if (name == null)
			{
				return;
			}
			switch (name.Length)
			{
			case 5:
				switch (name[0])
				{
				case 'f':
					if (name == ResourceCache.Lookup(596721816))
					{
						EmitSumSegments();
					}
					break;
				case 'h':
					if (name == ResourceCache.Lookup(596721852))
					{
						ExecuteBlock();
					}
					else if (name == ResourceCache.Lookup(596721824))
					{
						EmitPairedSegments();
					}
					break;
				case 'i':
					if (name == ResourceCache.Lookup(596699503))
					{
						CopyStackEntry();
					}
					break;
				case 'v':
					if (name == ResourceCache.Lookup(596721812))
					{
						ExecuteWhileBlock();
					}
					break;
				}
				break;
			case 7:
				switch (name[0])
				{
				case 'e':
					if (name == ResourceCache.Lookup(596721692))
					{
						FlushStatement();
					}
					break;
				case 'h':
					if (name == ResourceCache.Lookup(596721718))
					{
						EmitStartingHorizontal();
					}
					else if (name == ResourceCache.Lookup(596721720))
					{
						ExecuteCountedBlock();
					}
					else if (name == ResourceCache.Lookup(596721706))
					{
						ExecuteHorizontalOffset();
					}
					break;
				case 'r':
					if (name == ResourceCache.Lookup(596721874))
					{
						EmitStackPoints();
					}
					else if (name == ResourceCache.Lookup(596721860))
					{
						ExecuteRelative();
					}
					break;
				case 'v':
					if (name == ResourceCache.Lookup(596721804))
					{
						ExecuteVerticalOffset();
					}
					else if (name == ResourceCache.Lookup(596721918))
					{
						EmitStartingVertical();
					}
					else if (name == ResourceCache.Lookup(596721888))
					{
						ExecuteCountedLoop();
					}
					break;
				}
				break;
			case 9:
				switch (name[0])
				{
				case 'c':
					if (name == ResourceCache.Lookup(596722622))
					{
						ShowFrameAlt();
					}
					break;
				case 'h':
					if (name == ResourceCache.Lookup(596721758))
					{
						EmitFivePointSegments();
					}
					else if (name == ResourceCache.Lookup(596721742))
					{
						EmitMixedCurves();
					}
					break;
				case 'r':
					if (name == ResourceCache.Lookup(596721678))
					{
						EmitCubicSegments();
					}
					break;
				case 'v':
					if (name == ResourceCache.Lookup(596721790))
					{
						EmitFourPointSegments();
					}
					else if (name == ResourceCache.Lookup(596721774))
					{
						EmitCurvesFromOdd();
					}
					break;
				}
				break;
			case 8:
				// Names of length 8 are told apart by their second character rather than their
				// first.
				switch (name[1])
				{
				case 'a':
					if (name == ResourceCache.Lookup(596722606))
					{
						ShowFrame();
					}
					break;
				case 'i':
					if (name == ResourceCache.Lookup(596722577))
					{
						ExecuteSizedBlock();
					}
					break;
				case 'n':
					if (name == ResourceCache.Lookup(596722560))
					{
						ExecuteSizedLoop();
					}
					break;
				}
				break;
			case 6:
				switch (name[2])
				{
				case 'e':
					if (name == ResourceCache.Lookup(596722660))
					{
						ConditionalSelect();
					}
					break;
				case 'l':
					if (name == ResourceCache.Lookup(596722650))
					{
						EmitTripleSegments();
					}
					break;
				case 'n':
					if (name == ResourceCache.Lookup(596722665))
					{
						PushRandom();
					}
					break;
				case 't':
					if (name == ResourceCache.Lookup(596722675))
					{
						NoOperation();
					}
					break;
				}
				break;
			case 10:
				switch (name[1])
				{
				case 'c':
					if (name == ResourceCache.Lookup(596722639))
					{
						EmitSeedCurves();
					}
					break;
				case 'l':
					if (name == ResourceCache.Lookup(596722492))
					{
						EmitSixAndCubic();
					}
					break;
				}
				break;
			case 3:
				switch (name[2])
				{
				case 'b':
					if (name == ResourceCache.Lookup(596722529))
					{
						ExecuteBinaryV();
					}
					break;
				case 'd':
					if (name == ResourceCache.Lookup(596722477))
					{
						LogicalAnd();
					}
					else if (name == ResourceCache.Lookup(596722451))
					{
						ExecuteBinaryD();
					}
					break;
				case 'g':
					if (name == ResourceCache.Lookup(596722525))
					{
						ExecuteUnaryV();
					}
					break;
				case 'l':
					if (name == ResourceCache.Lookup(596722499))
					{
						ExecuteBinaryT();
					}
					break;
				case 'p':
					if (name == ResourceCache.Lookup(596722505))
					{
						DuplicateTop();
					}
					break;
				case 's':
					if (name == ResourceCache.Lookup(596722555))
					{
						ExecuteUnaryD();
					}
					break;
				case 't':
					if (name == ResourceCache.Lookup(596722457))
					{
						LogicalNot();
					}
					else if (name == ResourceCache.Lookup(596722447))
					{
						StoreRegister();
					}
					else if (name == ResourceCache.Lookup(596722549))
					{
						LoadRegister();
					}
					break;
				case 'v':
					if (name == ResourceCache.Lookup(596722519))
					{
						ExecuteBinaryC();
					}
					break;
				}
				break;
			case 2:
				switch (name[0])
				{
				case 'e':
					if (name == ResourceCache.Lookup(596722340))
					{
						CompareEqual();
					}
					break;
				case 'o':
					if (name == ResourceCache.Lookup(596722367))
					{
						LogicalOr();
					}
					break;
				}
				break;
			case 4:
				switch (name[0])
				{
				case 'd':
					if (name == ResourceCache.Lookup(596722349))
					{
						DiscardTop();
					}
					break;
				case 'e':
					if (name == ResourceCache.Lookup(596722311))
					{
						SwapTwo();
					}
					break;
				case 'f':
					if (name == ResourceCache.Lookup(596722417))
					{
						EmitDoubleCurves();
					}
					break;
				case 'r':
					if (name == ResourceCache.Lookup(596722314))
					{
						RotateStack();
					}
					break;
				case 's':
					if (name == ResourceCache.Lookup(596722320))
					{
						ExecuteUnaryC();
					}
					break;
				}
				break;
			// A single candidate of length 22, so no character test is made.
			case 22:
				if (name == ResourceCache.Lookup(596722404))
				{
					ExecuteDiscard();
				}
				break;
			}
		}

		/// <summary>
		/// EmitFrame runs first. With four or more values available RenderReference takes four, and
		/// a single value left after that is used as a width before canvas.kcp(). Example: 5 values
		/// give one reference and one width.
		/// </summary>
		public void FlushStatement()
		{
			EmitFrame();
			if (vfiFd().d() >= 4)
			{
				RenderReference();
			}
			if (vfiFd().d() == 1)
			{
				ApplyWidth(vfiFd().ils());
			}
			canvas.kcp();
		}

		public void RenderReference()
		{
			// Values are taken as accent code, base code, dx, dy; all four are consumed even when
			// the early return below fires.
			int accentCode = (int)vfiFd().ils();
			int baseCode = (int)vfiFd().ils();
			double dx = vfiFd().ils();
			double dy = vfiFd().ils();
			// font.nws() marks codes being resolved; if either code is already marked, the method
			// returns instead of resolving again, which keeps a reference that leads back to the
			// same code from recursing.
			if (font.nws().Contains(accentCode) || font.nws().Contains(baseCode))
			{
				return;
			}
			font.nws().Add(accentCode);
			font.nws().Add(baseCode);
			try
			{
				// The ushort casts keep only the low 16 bits, so a code of 65541 looks up entry 5.
				CharCode accentEntry = new CharEntry(standardNames[(ushort)accentCode]);
				PageCanvas accentGlyph = font.ResolveEntry(accentEntry, null);
				CharCode baseEntry = new CharEntry(standardNames[(ushort)baseCode]);
				PageCanvas baseGlyph = font.ResolveEntry(baseEntry, null);
				if (accentGlyph != null)
				{
					// The fourth value taken (dy) is added to mwo() to form offsetX, and the third
					// (dx) to v() to form offsetY.
					double offsetX = this.GetOwner().mwo() + dy;
					double offsetY = this.GetOwner().v() + dx;
					canvas.d(accentGlyph.pfiFd(), offsetX, offsetY);
				}
				if (baseGlyph != null)
				{
					canvas.d(baseGlyph.pfiFd());
				}
			}
			finally
			{
				font.nws().Remove(accentCode);
				font.nws().Remove(baseCode);
			}
		}

		/// <summary>
		/// dy is taken before dx, so the second value taken is the x delta; one value left after
		/// them is treated as a width. ilq() runs on both branches.
		/// </summary>
		public void ExecuteRelative()
		{
			EmitFrame();
			if (checker.HasColor())
			{
				double dy = vfiFd().ils();
				double dx = vfiFd().ils();
				if (vfiFd().d() == 1)
				{
					ApplyWidth(vfiFd().ils());
				}
				PathCommand command = SegmentFactory.d(this, dx, dy);
				canvas.d(command);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
			vfiFd().ilq();
		}

		/// <summary>
		/// Same shape as ExecuteRelative with only an x delta; ExecuteVerticalOffset mirrors it
		/// with only a y delta.
		/// </summary>
		public void ExecuteHorizontalOffset()
		{
			EmitFrame();
			if (checker.HasAlpha())
			{
				double dx = vfiFd().ils();
				if (vfiFd().d() == 1)
				{
					ApplyWidth(vfiFd().ils());
				}
				PathCommand command = SegmentFactory.d(this, dx, 0.0);
				canvas.d(command);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
			vfiFd().ilq();
		}

		/// <summary>
		/// Adds width to host.ndk().v and passes the sum with 0.0 to canvas.v; every handler in
		/// this class calls it only when exactly one value remains.
		/// </summary>
		private void ApplyWidth(double width)
		{
			double x = host.ndk().v + width;
			canvas.v(x, 0.0);
		}

		public void ExecuteVerticalOffset()
		{
			EmitFrame();
			if (checker.HasAlpha())
			{
				double dy = vfiFd().ils();
				if (vfiFd().d() == 1)
				{
					ApplyWidth(vfiFd().ils());
				}
				PathCommand command = SegmentFactory.d(this, 0.0, dy);
				canvas.d(command);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
			vfiFd().ilq();
		}

		public void EmitStackPoints()
		{
			EmitPoints(0);
			vfiFd().ilq();
		}

		/// <summary>
		/// Takes operands two at a time as dx, dy: the i++ in the body plus the one in the loop
		/// header step by two. The last keep values go back through vfiFd().d in their original
		/// order. Example: 10 values with keep 6 give segments from operands 0,1 and 2,3, then hand
		/// back operands[4] through operands[9].
		/// </summary>
		public void EmitPoints(int keep)
		{
			int count = CollectOperands();
			for (int i = 0; i < count - keep; i++)
			{
				double dx = operands[i++];
				double dy = operands[i];
				CurveSegment segment = SegmentFactory.v(this, dx, dy);
				canvas.d(segment);
			}
			if (keep <= 0)
			{
				return;
			}
			for (int remaining = keep; remaining > 0; remaining--)
			{
				// Skips slots that would be negative when keep is larger than count.
				if (count - remaining >= 0)
				{
					vfiFd().d(operands[count - remaining]);
				}
			}
		}

		public void EmitStartingHorizontal()
		{
			EmitAlternatingLines(true);
			vfiFd().ilq();
		}

		public void EmitStartingVertical()
		{
			EmitAlternatingLines(false);
			vfiFd().ilq();
		}

		/// <summary>
		/// Each value is a single-axis delta and the axis flips after every one: three values with
		/// horizontal true give (v0, 0), (0, v1), (v2, 0).
		/// </summary>
		private void EmitAlternatingLines(bool horizontal)
		{
			int count = CollectOperands();
			int index = 0;
			while (index < count)
			{
				double delta = operands[index++];
				CurveSegment segment = ((!horizontal) ? SegmentFactory.v(this, 0.0, delta) : SegmentFactory.v(this, delta, 0.0));
				canvas.d(segment);
				horizontal = !horizontal;
			}
		}

		public void EmitCubicSegments()
		{
			EmitCubicPoints(0);
			vfiFd().ilq();
		}

		/// <summary>
		/// Six values make one curve; the body's five index++ plus the header's index++ advance by
		/// six. Example: 8 values with keep 2 draw one curve from operands[0..5] and hand back
		/// operands[6] and operands[7].
		/// </summary>
		public void EmitCubicPoints(int keep)
		{
			int count = CollectOperands();
			int index = 0;
			for (int limit = count - keep; index < limit; index++)
			{
				double dx1 = operands[index++];
				double dy1 = operands[index++];
				double dx2 = operands[index++];
				double dy2 = operands[index++];
				double dx3 = operands[index++];
				double dy3 = operands[index];
				AffineMatrix2 curve = SegmentFactory.d(this, dx1, dy1, dx2, dy2, dx3, dy3);
				canvas.d(curve);
			}
			if (keep <= 0)
			{
				return;
			}
			for (int remaining = keep; remaining > 0; remaining--)
			{
				if (count - remaining >= 0)
				{
					vfiFd().d(operands[count - remaining]);
				}
			}
		}

		/// <summary>
		/// Each curve takes four values as dx1, dx2, dy2, dx3 with dy1 and dy3 zero; when count is
		/// not a multiple of 4 the first value becomes dy1 of the first curve only. Example: 5
		/// values give one curve (v1, v0, v2, v3, v4, 0).
		/// </summary>
		public void EmitFivePointSegments()
		{
			int count = CollectOperands();
			for (int i = 0; i < count; i++)
			{
				double dy1 = 0.0;
				double dy3 = 0.0;
				if (i == 0 && count % 4 > 0)
				{
					dy1 = operands[i++];
				}
				double dx1 = operands[i++];
				double dx2 = operands[i++];
				double dy2 = operands[i++];
				double dx3 = operands[i];
				AffineMatrix2 curve = SegmentFactory.d(this, dx1, dy1, dx2, dy2, dx3, dy3);
				canvas.d(curve);
			}
			vfiFd().ilq();
		}

		public void EmitMixedCurves()
		{
			EmitAlternatingCurves(true);
			vfiFd().ilq();
		}

		/// <summary>
		/// Curves alternate between the dy1 form and the dx1 form, four values each; index / 4 % 2
		/// picks the form, so with horizontalFirst true index 0 uses the dx1 form and index 4 the
		/// dy1 form. One value beyond the final group of four fills that curve's dx3 or dy3.
		/// </summary>
		public void EmitAlternatingCurves(bool horizontalFirst)
		{
			// With exactly six values available, the first five taken are set aside, the sixth is
			// dropped, and the five are handed back in reverse of the order they were taken.
			if (vfiFd().d() == 6)
			{
				double[] array = new double[5];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = vfiFd().ils();
				}
				vfiFd().ils();
				for (int j = array.Length - 1; j >= 0; j--)
				{
					vfiFd().d(array[j]);
				}
			}
			int count = CollectOperands();
			int index = 0;
			while (index < count)
			{
				// Example, horizontalFirst true with 5 values: index 0 gives flag false, so the
				// curve is (v0, 0, v1, v2, v4, v3), with v4 as the extra value.
				bool flag = ((!horizontalFirst) ? (index / 4 % 2 == 0) : (index / 4 % 2 != 0));
				double dx1;
				double dy1;
				double dx2;
				double dy2;
				double dx3;
				double dy3;
				if (flag)
				{
					dx1 = 0.0;
					dy3 = 0.0;
					dy1 = operands[index++];
					dx2 = operands[index++];
					dy2 = operands[index++];
					dx3 = operands[index++];
					if (index == count - 1 && count % 4 > 0)
					{
						dy3 = operands[index++];
					}
				}
				else
				{
					dy1 = 0.0;
					dx3 = 0.0;
					dx1 = operands[index++];
					dx2 = operands[index++];
					dy2 = operands[index++];
					dy3 = operands[index++];
					if (index == count - 1 && count % 4 > 0)
					{
						dx3 = operands[index++];
					}
				}
				AffineMatrix2 curve = SegmentFactory.d(this, dx1, dy1, dx2, dy2, dx3, dy3);
				canvas.d(curve);
			}
		}

		/// <summary>
		/// Curve first, then line: EmitCubicPoints(2) hands its last two values back and
		/// EmitPoints(0) turns them into one segment. Example: 8 values give one curve and one
		/// segment.
		/// </summary>
		public void EmitSeedCurves()
		{
			EmitCubicPoints(2);
			EmitPoints(0);
			vfiFd().ilq();
		}

		/// <summary>
		/// Lines first, curve last: EmitPoints(6) keeps six values back for EmitCubicPoints(0).
		/// Example: 10 values give two segments and then one curve.
		/// </summary>
		public void EmitSixAndCubic()
		{
			EmitPoints(6);
			EmitCubicPoints(0);
			vfiFd().ilq();
		}

		public void EmitCurvesFromOdd()
		{
			EmitAlternatingCurves(false);
			vfiFd().ilq();
		}

		/// <summary>
		/// Counterpart of EmitFivePointSegments on the other axis: each curve takes dy1, dx2, dy2,
		/// dy3 with dx1 and dx3 zero, and a count not divisible by 4 puts the first value into dx1
		/// of the first curve.
		/// </summary>
		public void EmitFourPointSegments()
		{
			int count = CollectOperands();
			for (int i = 0; i < count; i++)
			{
				double dx1 = 0.0;
				double dx3 = 0.0;
				if (i == 0 && count % 4 > 0)
				{
					dx1 = operands[i++];
				}
				double dy1 = operands[i++];
				double dx2 = operands[i++];
				double dy2 = operands[i++];
				double dy3 = operands[i];
				AffineMatrix2 curve = SegmentFactory.d(this, dx1, dy1, dx2, dy2, dx3, dy3);
				canvas.d(curve);
			}
			vfiFd().ilq();
		}

		/// <summary>
		/// Needs 13 values: the first one taken is discarded, and the next twelve, taken from dy6
		/// back to dx1, form two curves.
		/// </summary>
		public void EmitDoubleCurves()
		{
			if (checker.HasAtLeastChannels(13))
			{
				vfiFd().ils();
				double dy6 = vfiFd().ils();
				double dx6 = vfiFd().ils();
				double dy5 = vfiFd().ils();
				double dx5 = vfiFd().ils();
				double dy4 = vfiFd().ils();
				double dx4 = vfiFd().ils();
				double dy3 = vfiFd().ils();
				double dx3 = vfiFd().ils();
				double dy2 = vfiFd().ils();
				double dx2 = vfiFd().ils();
				double dy1 = vfiFd().ils();
				double dx1 = vfiFd().ils();
				AffineMatrix2 curve = SegmentFactory.d(this, dx1, dy1, dx2, dy2, dx3, dy3);
				canvas.d(curve);
				curve = SegmentFactory.d(this, dx4, dy4, dx5, dy5, dx6, dy6);
				canvas.d(curve);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
			vfiFd().ilq();
		}

		/// <summary>
		/// Seven values, taken from dx6 back to dx1, form two curves whose end points have zero y
		/// delta; the second uses -dy2, so the pair ends at the height it started from.
		/// </summary>
		public void EmitPairedSegments()
		{
			if (checker.HasAtLeastChannels(7))
			{
				double dx6 = vfiFd().ils();
				double dx5 = vfiFd().ils();
				double dx4 = vfiFd().ils();
				double dx3 = vfiFd().ils();
				double dy2 = vfiFd().ils();
				double dx2 = vfiFd().ils();
				double dx1 = vfiFd().ils();
				AffineMatrix2 curve = SegmentFactory.d(this, dx1, 0.0, dx2, dy2, dx3, 0.0);
				canvas.d(curve);
				curve = SegmentFactory.d(this, dx4, 0.0, dx5, -dy2, dx6, 0.0);
				canvas.d(curve);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
			vfiFd().ilq();
		}

		/// <summary>
		/// Nine values; the second curve's final dy is -(dy1 + dy2 + dy5), so the y deltas of both
		/// curves sum to zero. Example: dy1 2, dy2 3 and dy5 -1 give a final dy of -4.
		/// </summary>
		public void EmitTripleSegments()
		{
			if (checker.HasAtLeastChannels(9))
			{
				double dx6 = vfiFd().ils();
				double dy5 = vfiFd().ils();
				double dx5 = vfiFd().ils();
				double dx4 = vfiFd().ils();
				double dx3 = vfiFd().ils();
				double dy2 = vfiFd().ils();
				double dx2 = vfiFd().ils();
				double dy1 = vfiFd().ils();
				double dx1 = vfiFd().ils();
				AffineMatrix2 curve = SegmentFactory.d(this, dx1, dy1, dx2, dy2, dx3, 0.0);
				canvas.d(curve);
				curve = SegmentFactory.d(this, dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
				canvas.d(curve);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
			vfiFd().ilq();
		}

		/// <summary>
		/// last is taken before the HasAtLeastChannels(10) test, so it is consumed on the else
		/// branch too.
		/// </summary>
		public void EmitSumSegments()
		{
			double last = vfiFd().ils();
			if (checker.HasAtLeastChannels(10))
			{
				double dx6;
				double dy6;
				double dy5 = vfiFd().ils();
				double dx5 = vfiFd().ils();
				double dy4 = vfiFd().ils();
				double dx4 = vfiFd().ils();
				double dy3 = vfiFd().ils();
				double dx3 = vfiFd().ils();
				double dy2 = vfiFd().ils();
				double dx2 = vfiFd().ils();
				double dy1 = vfiFd().ils();
				double dx1 = vfiFd().ils();
				double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
				double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
				// The larger total decides which axis last is applied to, and the other axis is
				// closed with its negated sum. Example: sumX 30 and sumY 10 give dx6 = last and
				// dy6 = -10.
				if (System.Math.Abs(sumX) > System.Math.Abs(sumY))
				{
					dx6 = last;
					dy6 = -sumY;
				}
				else
				{
					dx6 = -sumX;
					dy6 = last;
				}
				AffineMatrix2 curve = SegmentFactory.d(this, dx1, dy1, dx2, dy2, dx3, dy3);
				canvas.d(curve);
				curve = SegmentFactory.d(this, dx4, dy4, dx5, dy5, dx6, dy6);
				canvas.d(curve);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
			vfiFd().ilq();
		}

		/// <summary>
		/// Takes value pairs, counting each in hintCount, and a single leftover becomes a width.
		/// ExecuteWhileBlock, ExecuteCountedBlock and ExecuteCountedLoop repeat these steps
		/// exactly.
		/// </summary>
		public void ExecuteBlock()
		{
			if (checker.HasColor())
			{
				vfiFd().ils();
				vfiFd().ils();
				hintCount++;
				// Pairs keep being taken while at least two values remain, so an odd count leaves
				// one value for the width check below.
				while (vfiFd().d() >= 2)
				{
					vfiFd().ils();
					vfiFd().ils();
					hintCount++;
				}
			}
			if (vfiFd().d() == 1)
			{
				ApplyWidth(vfiFd().ils());
			}
			vfiFd().ilq();
		}

		public void ExecuteWhileBlock()
		{
			if (checker.HasColor())
			{
				vfiFd().ils();
				vfiFd().ils();
				hintCount++;
				while (vfiFd().d() >= 2)
				{
					vfiFd().ils();
					vfiFd().ils();
					hintCount++;
				}
			}
			if (vfiFd().d() == 1)
			{
				ApplyWidth(vfiFd().ils());
			}
			vfiFd().ilq();
		}

		public void ExecuteCountedBlock()
		{
			if (checker.HasColor())
			{
				vfiFd().ils();
				vfiFd().ils();
				hintCount++;
				while (vfiFd().d() >= 2)
				{
					vfiFd().ils();
					vfiFd().ils();
					hintCount++;
				}
			}
			if (vfiFd().d() == 1)
			{
				ApplyWidth(vfiFd().ils());
			}
			vfiFd().ilq();
		}

		public void ExecuteCountedLoop()
		{
			if (checker.HasColor())
			{
				vfiFd().ils();
				vfiFd().ils();
				hintCount++;
				while (vfiFd().d() >= 2)
				{
					vfiFd().ils();
					vfiFd().ils();
					hintCount++;
				}
			}
			if (vfiFd().d() == 1)
			{
				ApplyWidth(vfiFd().ils());
			}
			vfiFd().ilq();
		}

		/// <summary>
		/// With no checker test, pairs are counted while more than one value remains, and the
		/// rounded count is handed back after ilq(). ExecuteSizedLoop repeats these steps, and
		/// hintCount includes pairs from earlier block handlers in the same run.
		/// </summary>
		public void ExecuteSizedBlock()
		{
			while (vfiFd().d() > 1)
			{
				vfiFd().ils();
				vfiFd().ils();
				hintCount++;
			}
			if (vfiFd().d() == 1)
			{
				ApplyWidth(vfiFd().ils());
			}
			vfiFd().ilq();
			// (hintCount + 7) >> 3 is hintCount divided by 8 and rounded up: 9 gives 2, 8 gives 1,
			// 0 gives 0.
			vfiFd().d((hintCount + 7) >> 3);
		}

		public void ExecuteSizedLoop()
		{
			while (vfiFd().d() > 1)
			{
				vfiFd().ils();
				vfiFd().ils();
				hintCount++;
			}
			if (vfiFd().d() == 1)
			{
				ApplyWidth(vfiFd().ils());
			}
			vfiFd().ilq();
			vfiFd().d((hintCount + 7) >> 3);
		}

		/// <summary>
		/// Only calls ilq(); no value is taken.
		/// </summary>
		public void ExecuteDiscard()
		{
			vfiFd().ilq();
		}

		public void ExecuteUnaryD()
		{
			if (checker.HasAlpha())
			{
				double value = vfiFd().ils();
				vfiFd().d(Arithmetic.Abs(value));
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		public void ExecuteBinaryD()
		{
			if (checker.HasColor())
			{
				double right = vfiFd().ils();
				double result = Arithmetic.Add(vfiFd().ils(), right);
				vfiFd().d(result);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		/// <summary>
		/// right is taken first, so the second value taken is the left operand: taking 3 and then
		/// 10 yields Subtract(10, 3), which is 7. ExecuteBinaryD, ExecuteBinaryC and ExecuteBinaryT
		/// use the same order.
		/// </summary>
		public void ExecuteBinaryV()
		{
			if (checker.HasColor())
			{
				double right = vfiFd().ils();
				double result = Arithmetic.Subtract(vfiFd().ils(), right);
				vfiFd().d(result);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		public void ExecuteBinaryC()
		{
			if (checker.HasColor())
			{
				double right = vfiFd().ils();
				double result = Arithmetic.Divide(vfiFd().ils(), right);
				vfiFd().d(result);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		public void ExecuteUnaryV()
		{
			if (checker.HasAlpha())
			{
				double result = Arithmetic.Negate(vfiFd().ils());
				vfiFd().d(result);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		/// <summary>
		/// NextDouble returns values in [0, 1); the loop rejects 0.0, so the value handed back lies
		/// in (0, 1).
		/// </summary>
		public void PushRandom()
		{
			if (random == null)
			{
				random = new Random();
			}
			double value = 0.0;
			while (value == 0.0)
			{
				value = random.NextDouble();
			}
			vfiFd().d(value);
		}

		public void ExecuteBinaryT()
		{
			if (checker.HasColor())
			{
				double right = vfiFd().ils();
				double result = Arithmetic.Multiply(vfiFd().ils(), right);
				vfiFd().d(result);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		public void ExecuteUnaryC()
		{
			if (checker.HasAlpha())
			{
				double result = Arithmetic.SquareRoot(vfiFd().ils());
				vfiFd().d(result);
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		public void DiscardTop()
		{
			vfiFd().ils();
		}

		/// <summary>
		/// Hands back first and then second, the reverse of the order they were taken, which
		/// exchanges the two.
		/// </summary>
		public void SwapTwo()
		{
			double first = vfiFd().ils();
			double second = vfiFd().ils();
			vfiFd().d(first);
			vfiFd().d(second);
		}

		/// <summary>
		/// The index is truncated by the long cast, so 1.9 selects 1. Index 0 picks the first value
		/// CollectOperands takes, stored at operands[count - 1], and every collected value is
		/// handed back in order before the copy. A negative index with values present falls back to
		/// DuplicateTop; otherwise 0.0 is handed back.
		/// </summary>
		public void CopyStackEntry()
		{
			long index = (long)vfiFd().ils();
			if (index >= 0 && index < vfiFd().d())
			{
				int count = CollectOperands();
				double value = operands[(int)(count - 1 - index)];
				for (int i = 0; i < count; i++)
				{
					vfiFd().d(operands[i]);
				}
				vfiFd().d(value);
			}
			else if (index < 0 && vfiFd().d() > 0)
			{
				DuplicateTop();
			}
			else
			{
				vfiFd().d(0.0);
			}
		}

		/// <summary>
		/// shift is taken before span, and both are consumed even when the range test returns
		/// early. The span values CollectOperands takes first rotate by shift and the rest go back
		/// unchanged. Example: a b c d e with span 3 become a b e c d for shift 1 and a b d e c for
		/// shift -1.
		/// </summary>
		public void RotateStack()
		{
			long shift = (long)vfiFd().ils();
			long span = (long)vfiFd().ils();
			if (span <= 0 || span > vfiFd().d() || shift < -span || shift > span || shift >= vfiFd().d())
			{
				return;
			}
			int count = CollectOperands();
			// lower is the last index outside the rotated window; operands[0] through
			// operands[lower] go back first.
			long lower = count - 1 - span;
			for (long i = 0L; i <= lower; i++)
			{
				vfiFd().d(operands[i]);
			}
			if (shift < 0)
			{
				// For a negative shift the window's values after its first |shift| entries come
				// first, and those |shift| entries follow.
				long j = lower + (int)System.Math.Abs(shift) + 1;
				while (j < count)
				{
					vfiFd().d(operands[j]);
					j++;
				}
				long k = lower + 1;
				while (k < lower + (int)System.Math.Abs(shift) + 1)
				{
					vfiFd().d(operands[k]);
					k++;
				}
				return;
			}
			// For a positive shift the last shift values move to the front of the window; shift 0
			// leaves the order unchanged.
			long m = count - shift;
			while (m < count)
			{
				vfiFd().d(operands[m]);
				m++;
			}
			for (long n = lower + 1; n < count - shift; n++)
			{
				vfiFd().d(operands[n]);
			}
		}

		public void DuplicateTop()
		{
			double value = vfiFd().ils();
			vfiFd().d(value);
			vfiFd().d(value);
		}

		/// <summary>
		/// The index is taken before the value, and both are consumed even when the index lies
		/// outside the 32 registers, in which case nothing is stored. A fractional index is
		/// truncated, so 2.7 writes register 2.
		/// </summary>
		public void StoreRegister()
		{
			if (checker.HasAlpha())
			{
				int index = (int)vfiFd().ils();
				double value = vfiFd().ils();
				if (index >= 0 && index < registers.Length)
				{
					registers[index] = value;
				}
			}
		}

		/// <summary>
		/// A register never stored to reads as 0.0, and so does an out-of-range index.
		/// </summary>
		public void LoadRegister()
		{
			if (checker.HasAlpha())
			{
				int index = (int)vfiFd().ils();
				if (index >= 0 && index < registers.Length)
				{
					vfiFd().d(registers[index]);
				}
				else
				{
					vfiFd().d(0.0);
				}
			}
		}

		/// <summary>
		/// The ils() call sits on the left of &amp;&amp;, so the second value is taken even when
		/// right is zero. Any nonzero value counts as true, and the result is 1.0 or 0.0.
		/// </summary>
		public void LogicalAnd()
		{
			if (checker.HasColor())
			{
				double right = vfiFd().ils();
				if (vfiFd().ils() != 0.0 && right != 0.0)
				{
					vfiFd().d(1.0);
				}
				else
				{
					vfiFd().d(0.0);
				}
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		/// <summary>
		/// As in LogicalAnd, the left ils() call runs before ||, so both values are consumed.
		/// </summary>
		public void LogicalOr()
		{
			if (checker.HasColor())
			{
				double right = vfiFd().ils();
				if (vfiFd().ils() != 0.0 || right != 0.0)
				{
					vfiFd().d(1.0);
				}
				else
				{
					vfiFd().d(0.0);
				}
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		public void LogicalNot()
		{
			if (checker.HasAlpha())
			{
				if (vfiFd().ils() != 0.0)
				{
					vfiFd().d(0.0);
				}
				else
				{
					vfiFd().d(1.0);
				}
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		/// <summary>
		/// Compares with exact == on doubles, with no tolerance, and hands back 1.0 or 0.0.
		/// </summary>
		public void CompareEqual()
		{
			if (checker.HasColor())
			{
				double right = vfiFd().ils();
				if (vfiFd().ils() == right)
				{
					vfiFd().d(1.0);
				}
				else
				{
					vfiFd().d(0.0);
				}
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		/// <summary>
		/// Takes limit, value, otherwise and chosen in that order, and hands back chosen when value
		/// &lt;= limit, else the third value taken. Example: taking 5, 3, A, B yields B.
		/// </summary>
		public void ConditionalSelect()
		{
			if (checker.HasAtLeastChannels(4))
			{
				double limit = vfiFd().ils();
				double value = vfiFd().ils();
				double otherwise = vfiFd().ils();
				double chosen = vfiFd().ils();
				if (value <= limit)
				{
					vfiFd().d(chosen);
				}
				else
				{
					vfiFd().d(otherwise);
				}
			}
			else
			{
				vfiFd().VciFd(ResourceCache.Lookup(596722393));
			}
		}

		/// <summary>
		/// Adds host.ndl().d() to the taken index before the bounds test against host.ndm().ogm();
		/// an index out of range is consumed with no other effect. The slice is appended to
		/// subroutineBuffer and run through vfiFd(subroutineBuffer), and the Pop in finally removes
		/// it even if that call throws.
		/// </summary>
		public void ShowFrame()
		{
			if (checker.HasAlpha())
			{
				int index = (int)vfiFd().ils();
				index += host.ndl().d();
				if (index >= 0 && index < host.ndm().ogm())
				{
					try
					{
						host.ndm().d(index, out var offset, out var length);
						subroutineBuffer.AppendSlice(host.ndm().ogp(), offset, length);
						vfiFd(subroutineBuffer);
					}
					finally
					{
						subroutineBuffer.Pop();
					}
				}
			}
		}

		/// <summary>
		/// Same steps as ShowFrame, with the bias, the bounds and the data all taken from
		/// font.GetStore() instead of host.
		/// </summary>
		public void ShowFrameAlt()
		{
			if (checker.HasAlpha())
			{
				int index = (int)vfiFd().ils();
				index += font.GetStore().d().d();
				if (index >= 0 && index < font.GetStore().t().ogm())
				{
					try
					{
						font.GetStore().t().d(index, out var offset, out var length);
						subroutineBuffer.AppendSlice(font.GetStore().t().ogp(), offset, length);
						vfiFd(subroutineBuffer);
					}
					finally
					{
						subroutineBuffer.Pop();
					}
				}
			}
		}

		public void NoOperation()
		{
		}

		/// <summary>
		/// Moves every available value into operands and returns how many there were. C# evaluates
		/// the index before ils() runs, so the first value taken lands at operands[count - 1] and
		/// the last at index 0; the loop ends only once ils() brings vfiFd().d() to zero.
		/// </summary>
		private int CollectOperands()
		{
			int result = vfiFd().d();
			while (vfiFd().d() > 0)
			{
				operands[vfiFd().d() - 1] = vfiFd().ils();
			}
			return result;
		}

		/// <summary>
		/// Only a non-null result from SegmentFactory.d(this) is added to canvas; FlushStatement
		/// and the three offset handlers call this first.
		/// </summary>
		public void EmitFrame()
		{
			Coordinate coordinate = SegmentFactory.d(this);
			if (coordinate != null)
			{
				canvas.d(coordinate);
			}
		}
}
