/*
 * Writes diagram data as nested output through a DocumentWriter, and reads WordML list blocks into
 * list definitions and levels. The list reader works in two phases: ReadList and ReadListLevel
 * fill the reader's id map and its pending-name dictionaries, and ApplyPendingStyles later
 * resolves those names. The rest are small helpers: a four-byte ring that yields an Int32, a
 * quoted string value, a two- or three-part handle with an optional third part, a base class that
 * saves a buffer through optional key and wrapper streams, a border description that can be
 * hashed, NotImplementedException factories, and a stream copy.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Lists;

internal static class DiagramWriter
	{
		/// <summary>
		/// Output is sequential, so the call order here is the order of the output. The opening
		/// brdm(name) call pairs with the bare brdm() at the end, and everything written in between
		/// sits inside it.
		/// </summary>
		internal static void WriteDiagram(DiagramData data, WriteContext context)
		{
			DocumentWriter writer = context.fazw();
			// Only the Xlsx export mode sets this flag. The flag picks which variant of the two
			// namespace part names is written next.
			bool shouldXfrmP = context.GetWarningInfo() == ExportMode3.Xlsx;
			writer.brdm(StringTable.cgza(1247588784));
			writer.eycp(StringTable.cgza(1247591959), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLDiagram, shouldXfrmP));
			writer.eycp(StringTable.cgza(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, shouldXfrmP));
			writer.eycp(StringTable.cgza(1247603777), data.ccfp());
			writer.eycp(StringTable.cgza(1247600230), data.ccfq());
			ElementWriter3.dbcs(StringTable.cgza(1247591943), data.ccfu(), context);
			ElementWriter3.dbcs(StringTable.cgza(1247591927), data.ccfv(), context);
			ElementWriter3.dbcs(data.ccft(), context);
			ChartFormatWriter.WriteSeriesGroupBody(StringTable.cgza(1247592513), data.ccfr(), (AttributeWriter2)context, false);
			WriteItems(data.ccfs(), context);
			DrawingWriter.WriteItemsNamed(StringTable.cgza(1247592513), data.aybg(), (AttributeWriter2)context);
			writer.brdm();
		}

		/// <summary>
		/// The items array must not be null, because foreach over a null array throws
		/// NullReferenceException. An empty array writes nothing.
		/// </summary>
		private static void WriteItems(ListItem[] items, WriteContext context)
		{
			DocumentWriter writer = context.fazw();

			foreach (ListItem item in items)
			{
				// Each item is bracketed by brdo and brdp with the same table string, and its
				// parts are written in a fixed order inside that bracket.
				writer.brdo(StringTable.cgza(1247591904));
				writer.brdp(StringTable.cgza(1247144043), item.cjvk());
				ChartFormatWriter.WriteSeriesGroupBody(StringTable.cgza(1247592513), item.cjvl(), (AttributeWriter2)context, false);
				ChartFormatWriter.WriteChartGroupBody(StringTable.cgza(1247592513), item.cjvm(), (AttributeWriter2)context, false);
				// Whichever WriteItems overload matches the type of cjvn() handles nested content
				// here, between the item's own format parts and its container and drawing parts.
				WriteItems(item.cjvn(), context);
				ContainerRenderer.dcln(StringTable.cgza(1247592513), item.cjvo(), context);
				DrawingWriter.WriteItemsNamed(StringTable.cgza(1247592513), item.aybg(), (AttributeWriter2)context);
				writer.brdp(StringTable.cgza(1247591904));
			}
		}

		/// <summary>
		/// A null node writes nothing at all, not even an empty bracket.
		/// </summary>
		private static void WriteItems(NodeInfo node, WriteContext context)
		{
			if (node == null)
			{
				return;
			}

			DocumentWriter writer = context.fazw();
			writer.brdo(StringTable.cgza(1247588773));
			// The eycm entry is written only when cofg() is present, so an absent value leaves no
			// trace in the output.
			if (node.cofg() != null)
			{
				writer.eycm(StringTable.cgza(1247588758), new object[]
				{
					StringTable.cgza(1247022057),
					node.cofg().dvqs()
				});
			}

			ChartFormatWriter.WriteSeriesGroupBody(StringTable.cgza(1247024265), node.cofh(), (AttributeWriter2)context, false);
			writer.brdp(StringTable.cgza(1247588773));
		}
	}


	internal sealed partial class ListReader
	{
		private readonly WordMlPropertyWriter propertyWriter;

		private readonly CommandRouter commandRouter;

		/// <summary>
		/// May be null. In that case ReadListPictures skips picture shapes instead of collecting
		/// them.
		/// </summary>
		private readonly IShapeFinder shapeFinder;

		internal ListReader(WordMlPropertyWriter propertyWriter, CommandRouter commandRouter, IShapeFinder shapeFinder)
		{
			this.propertyWriter = propertyWriter;
			this.commandRouter = commandRouter;
			this.shapeFinder = shapeFinder;
		}

		internal void ReadListBlock(WordMlDocumentReader d)
		{
			TokenReader3 reader = d.GetReader();
			// When dawu().fgqp() holds, dame() consumes the whole block and no lists are read.
			if (d.dawu().fgqp())
			{
				reader.dame();
				return;
			}

			// Each pass reads one child of the block. Unknown children are skipped with aauy() so
			// the reader stays aligned for the next one.
			while (reader.aaux(StringTable.cgza(1247380457)))
			{
				string text = reader.aavj();
				if (text == StringTable.cgza(1247382539))
				{
					this.ReadListPictures(d);
				}
				else if (text == StringTable.cgza(1247380479))
				{
					this.ReadList(d);
				}
				else if (text == StringTable.cgza(1247038764))
				{
					this.dupv(d);
				}
				else
				{
					reader.aauy();
				}
			}
		}


		private void ReadListPictures(WordMlDocumentReader d)
		{
			TokenReader3 reader = d.GetReader();
			// The attribute defaults to 0 when absent. If it does not equal Lists.fgkl(), the
			// whole read stops with an InvalidOperationException.
			if (reader.aaux(StringTable.cgza(1247380453), 0) != d.abfp().Lists.fgkl())
			{
				throw new InvalidOperationException(StringTable.cgza(1247380431));
			}
			while (reader.aaux(StringTable.cgza(1247382539)))
			{
				if (reader.aavj() == StringTable.cgza(1247036969))
				{
					if (this.shapeFinder == null)
					{
						reader.aauy();
					}
					else
					{
						// Each shape is cast to Shape. A ShapeBase from FindShapes that is not a
						// Shape throws InvalidCastException.
						foreach (ZenbeMex.Drawing.ShapeBase shape in this.shapeFinder.FindShapes(d))
						{
							d.abfp().Lists.fgkh((ZenbeMex.Drawing.Shape)shape);
						}
					}
				}
				else
				{
					reader.aauy();
				}
			}
		}

		private void ReadList(WordMlDocumentReader d)
		{
			TokenReader3 reader = d.GetReader();
			int num = 0;
			int list = 0;
			ListKind listKind = ListKind.HybridMultiLevel;
			int num2 = 0;
			string name = null;
			string link = null;
			bool flag = false;
			ListDefinition listDefinition = null;
			// The first loop covers attributes only. num becomes the key under which the finished
			// definition is stored in d.dawo().
			while (reader.aavb())
			{
				if (reader.aavj() == StringTable.cgza(1247380367))
				{
					num = reader.aavn();
				}
			}
			int num3 = 0;
			while (reader.aaux(StringTable.cgza(1247380479)))
			{
				string text = reader.aavj();
				if (text == StringTable.cgza(1247380340))
				{
					listKind = ValueParser2.brod(reader.damh());
				}
				else if (text == StringTable.cgza(1247158366))
				{
					// The definition is created lazily at the first level element, using the list
					// id, kind, num2 and name read so far. Those children therefore only take
					// effect if they appear before the first level.
					if (listDefinition == null)
					{
						listDefinition = new ListDefinition(d.abfp(), list, listKind, num2);
						listDefinition.euww(name);
					}
					string text2 = StringTable.cgza(1247653426);
					int num4 = reader.aaux(text2, 0);
					// A level index of -1 must be given explicitly, since the default is 0. When
					// at least one level has already been read, -1 clears level 0 back to no
					// numbering and skips the element's content. On the very first level, -1 is
					// read as level 0.
					if (num4 == -1 && num3 > 0)
					{
						listDefinition.euxe()[0].NumberStyle = NumberStyle.None;
						listDefinition.euxe()[0].fgnk(-1);
						listDefinition.euxe()[0].NumberFormat = string.Empty;
						listDefinition.euxe()[0].fgnv().bedj();
						d.GetReader().aauy();
					}
					else
					{
						if (num4 == -1)
						{
							num4 = 0;
						}
						this.ReadListLevel(listDefinition.euxe()[num4], d);
					}
					num3++;
				}
				else if (text == StringTable.cgza(1247380351))
				{
					// flag records that an explicit id was read. Without it a fresh id is
					// allocated after the loop.
					flag = true;
					list = ContentFormatter.bphn(reader.damh());
				}
				else if (text == StringTable.cgza(1247653501))
				{
					num2 = ContentFormatter.bphn(reader.damh());
				}
				else if (text == StringTable.cgza(1247144043))
				{
					name = reader.damh();
				}
				else if (text == StringTable.cgza(1247653469))
				{
					link = reader.damh();
				}
				else if (text == StringTable.cgza(1247380322))
				{
					link = reader.damh();
				}
				else
				{
					reader.aauy();
				}
			}
			// If the Lists collection already holds a definition for this id, num is mapped to
			// that existing one. The definition parsed here is then discarded and nothing is
			// registered.
			ListDefinition existing = d.abfp().Lists.fgkj(list);
			if (existing != null)
			{
				d.dawo()[num] = existing;
				return;
			}
			// A list with no level elements still gets a definition, built from the attributes
			// alone.
			if (listDefinition == null)
			{
				listDefinition = new ListDefinition(d.abfp(), list, listKind, num2);
				listDefinition.euww(name);
			}
			// Without an explicit id, list keeps its initial 0 until this point. Here fgkh()
			// supplies a new id, which is passed to euww.
			if (!flag)
			{
				list = d.abfp().Lists.fgkh();
				listDefinition.euww(list);
			}
			// The link is stored here and resolved only when ApplyPendingStyles runs.
			if (link != null)
			{
				d.GetListIdNames()[listDefinition] = link;
			}
			d.abfp().Lists.fgkj(listDefinition);
			d.dawo()[num] = listDefinition;
		}

		private void ReadListLevel(ListLevel level, WordMlDocumentReader d)
		{
			TokenReader3 reader = d.GetReader();
			// Attributes are read first. StartAt is then reset to 0 before any child element can
			// set level values.
			bool levelFlag = false;
			while (reader.aavb())
			{
				string text = reader.aavj();
				if (text == StringTable.cgza(1247653423))
				{
					ContentFormatter.bphn(reader.aavm());
				}
				else if (text == StringTable.cgza(1247653412))
				{
					levelFlag = reader.aavr();
				}
			}
			level.fgmk = levelFlag;
			level.StartAt = 0;
			while (reader.aaux(StringTable.cgza(1247158366)))
			{
				string text3 = reader.aavj();
				if (text3 == StringTable.cgza(1247593286))
				{
					this.commandRouter.dcri((DocumentBuilder3)d, level.fgnv(), level.fgnw());
				}
				else if (text3 == StringTable.cgza(1247595861))
				{
					this.propertyWriter.Apply((DocumentBuilder3)d, level.fgnw());
				}
				else if (text3 == StringTable.cgza(1247380310))
				{
					// Codes 62 and 63 have a format string from the table and become
					// NumberStyle.Custom together with that string. Any other code is cast
					// directly to NumberStyle, since the default case returns string.Empty.
					int num = reader.dami();
					string text6 = GetCustomNumberFormat(num);
					if (StringHelper.dwlf(text6))
					{
						level.NumberStyle = NumberStyle.Custom;
						level.fgnk(text6);
					}
					else
					{
						level.NumberStyle = (NumberStyle)num;
					}
				}
				else if (text3 == StringTable.cgza(1247653321))
				{
					level.TrailingCharacter = ValueParser2.broc(reader.damh());
				}
				else if (text3 == StringTable.cgza(1246911068))
				{
					level.fgnj(reader.dami());
				}
				else if (text3 == StringTable.cgza(1247653376))
				{
					level.Alignment = ValueParser2.brob(reader.damh());
				}
				else if (text3 == StringTable.cgza(1247653396))
				{
					level.IsLegal = reader.damj();
				}
				else if (text3 == StringTable.cgza(1247653372))
				{
					// The name is kept in GetLevelNames() for deferred resolution, in the same way
					// as list links.
					d.GetLevelNames()[level] = reader.damh();
				}
				else if (text3 == StringTable.cgza(1247653359))
				{
					while (reader.aavb())
					{
						string text4 = reader.aavj();
						if (text4 == StringTable.cgza(1247653359))
						{
							level.fgnj(reader.aavr());
						}
						else if (text4 == StringTable.cgza(1247653275))
						{
							level.fgnn(reader.aavn());
						}
						else if (text4 == StringTable.cgza(1247653257))
						{
							level.fgny(reader.aavn());
						}
						else
						{
							// Unrecognized sub-attributes here do not stop the read. They raise a
							// MinorFormattingLoss warning with the WordML source and the attribute
							// name.
							reader.damf(WarningType.MinorFormattingLoss, WarningSource.WordML, reader.aavj());
						}
					}
				}
				else if (text3 == StringTable.cgza(1247653318))
				{
					while (reader.aavb())
					{
						string text5 = reader.aavj();
						if (text5 == StringTable.cgza(1247260259))
						{
							// The text passes through ReplaceLevelPlaceholders before it is
							// stored, so level references become character codes.
							level.fgnj(ReplaceLevelPlaceholders(reader.aavm()));
						}
						else if (text5 == StringTable.cgza(1247030482))
						{
							// The level text is cleared to empty only when this flag reads true. A
							// false value leaves it unchanged.
							if (reader.aavr())
							{
								level.fgnj(string.Empty);
							}
						}
						else
						{
							reader.damf(WarningType.MinorFormattingLoss, WarningSource.WordML, reader.aavj());
						}
					}
				}
				else if (text3 == StringTable.cgza(1247653338))
				{
					// The stored value is one less than the value read. For example, 3 in the
					// input is passed as 2.
					level.fgnk(reader.dami() - 1);
				}
				else if (text3 == StringTable.cgza(1247653296))
				{
					level.fgnm(reader.dami());
				}
				else
				{
					reader.aauy();
				}
			}
		}

		/// <summary>
		/// For i from 0 to 9, the table prefix followed by i+1 is replaced by the character with
		/// code i. For example, prefix plus 2 becomes char 1, so placeholders 1 through 10 map to
		/// codes 0 through 9.
		/// </summary>
		private static string ReplaceLevelPlaceholders(string format)
		{
			for (int i = 0; i < 10; i++)
			{
				format = format.Replace(StringTable.cgza(1247031633) + (i + 1).ToString(), ((char)i).ToString());
			}
			return format;
		}

		/// <summary>
		/// Resolves the names collected by ReadList and ReadListLevel through dawi, using a
		/// different second argument for list links than for level names. It has to run after those
		/// reads, since before them both dictionaries hold nothing to apply.
		/// </summary>
		internal static void ApplyPendingStyles(WordMlDocumentReader d)
		{
			foreach (KeyValuePair<ListDefinition, string> keyValuePair in d.GetListIdNames())
			{
				ListDefinition key = keyValuePair.Key;
				string value = keyValuePair.Value;
				key.euxb(d.dawi(value, 12));
			}
			foreach (KeyValuePair<ListLevel, string> keyValuePair2 in d.GetLevelNames())
			{
				ListLevel key2 = keyValuePair2.Key;
				string value2 = keyValuePair2.Value;
				key2.fgnl(d.dawi(value2, 12287));
			}
		}

		private static string GetCustomNumberFormat(int numberStyle)
		{
			switch (numberStyle)
			{
			case 62:
				return StringTable.cgza(1246910895);
			case 63:
				return StringTable.cgza(1246910870);
			default:
				return string.Empty;
			}
		}
	}


	/// <summary>
	/// Keeps the last four bytes pushed, in a circular buffer.
	/// </summary>
	internal sealed class ByteRing
	{
		/// <summary>
		/// Starts at -1, so the first Push lands in slot 0.
		/// </summary>
		private int position = -1;

		private readonly byte[] buffer = new byte[4];

		public ByteRing()
		{
		}

		internal void Push(byte value)
		{
			// Advances through slots 0, 1, 2, 3 and then back to 0, overwriting the oldest byte.
			this.position = ((this.position < 3) ? (this.position + 1) : 0);
			this.buffer[this.position] = value;
		}

		/// <summary>
		/// Reads backward from the newest byte, so the newest byte is the least significant. For
		/// example, pushing 1, 2, 3, 4 gives 0x01020304. At least one Push must come first, because
		/// with position still -1 the first index is out of range. Slots never filled contribute
		/// zeros.
		/// </summary>
		internal int ToInt32()
		{
			int num = this.position;
			int num2 = 0;
			for (int i = 0; i < 32; i += 8)
			{
				num2 |= (int)this.buffer[num] << i;
				num = ((num == 0) ? 3 : (num - 1));
			}
			return num2;
		}
	}


	internal sealed class QuotedText : Value2
	{
		private readonly string text;

		internal QuotedText(string text) : base(ValueKind4.QuotedString, text)
		{
			this.text = text;
		}

		/// <summary>
		/// Writes the text between two table strings, with no escaping of the text itself.
		/// </summary>
		internal override void WriteTo(System.Text.StringBuilder builder)
		{
			builder.Append(StringTable.cgza(1247609230));
			builder.Append(this.Text());
			builder.Append(StringTable.cgza(1247609239));
		}

		internal string Text()
		{
			return this.text;
		}
	}


	internal sealed partial class WrappedPair : DocumentHandleBase
	{
		private readonly ChoiceBeta source;

		private readonly IntegerValue target;

		private readonly CategoryFilter options;

		public WrappedPair(ExpressionNode info, IntegerValue target) : this(new ChoiceBeta(new GeneralName(info)), target)
		{
		}

		public WrappedPair(ChoiceBeta source, IntegerValue target) : this(source, target, null)
		{
		}

		/// <summary>
		/// source and target are required and throw ArgumentNullException when null. options may be
		/// null.
		/// </summary>
		public WrappedPair(ChoiceBeta source, IntegerValue target, CategoryFilter options)
		{
			this.source = (source ?? throw new ArgumentNullException(StringTable.cgza(1246087924)));
			this.target = (target ?? throw new ArgumentNullException(StringTable.cgza(1246087905)));
			this.options = options;
		}

		/// <summary>
		/// null returns null, and an existing WrappedPair is returned as is. Anything else goes
		/// through ValueList2.brye.
		/// </summary>
		public static WrappedPair FromObject(object obj)
		{
			if (obj == null)
			{
				return null;
			}
			if (obj is WrappedPair)
			{
				return (WrappedPair)obj;
			}
			return new WrappedPair(ValueList2.brye(obj));
		}

		public static WrappedPair FromHandle(ValueSource2 obj, bool explicitTagging)
		{
			return new WrappedPair(ValueList2.brye(obj, explicitTagging));
		}

		/// <summary>
		/// Unlike FromObject, a null argument throws here. When brye yields null, the result is
		/// null instead of a pair.
		/// </summary>
		public static WrappedPair FromWrapper(DocumentHandleBase o)
		{
			if (o == null)
			{
				throw new ArgumentNullException(StringTable.cgza(1246087902));
			}
			if (o is WrappedPair)
			{
				return (WrappedPair)o;
			}
			ValueList2 list = ValueList2.brye(o);
			if (list != null)
			{
				return new WrappedPair(list);
			}
			return null;
		}

		public static WrappedPair FromHandleLoose(ValueSource2 obj, bool explicitTagging)
		{
			return new WrappedPair(ValueList2.bryf(obj, explicitTagging));
		}

		public ChoiceBeta GetSource()
		{
			return this.source;
		}

		public IntegerValue GetTarget()
		{
			return this.target;
		}

		public CategoryFilter GetOptions()
		{
			return this.options;
		}

		/// <summary>
		/// The handle is a two-item list when options is null. Otherwise it is a three-item list
		/// with options last.
		/// </summary>
		public override Asn1Object GetDataHandle()
		{
			if (this.options != null)
			{
				return new ItemList2(new DocumentHandleBase[]
				{
					this.source,
					this.target,
					this.options
				});
			}
			return new ItemList2(this.source, this.target);
		}
	}


	internal abstract class PartWriterBase
	{
		/// <summary>
		/// The output stream is wrapped twice: first by keyStream.dadk when a key stream is given,
		/// then by the subclass's WrapStream. Only the first Length bytes are written, because
		/// GetBuffer can return more capacity than the stream's data. The wrappers are flushed but
		/// not closed.
		/// </summary>
		internal void Save(System.IO.MemoryStream content, System.IO.Stream output, KeyStream keyStream)
		{
			System.IO.Stream stream = (keyStream != null) ? keyStream.dadk(output) : output;
			System.IO.Stream stream2 = this.WrapStream(stream);
			stream2.Write(content.GetBuffer(), 0, (int)content.Length);
			stream2.Flush();
		}

		protected abstract System.IO.Stream WrapStream(System.IO.Stream p0);

		/// <summary>
		/// The content type is always written. WriteBody runs only when NeedsEnvelope is true,
		/// nested between ayfz and ayga, so a false result writes no body at all.
		/// </summary>
		internal virtual void WriteXml(ElementWriter2 writer)
		{
			writer.ayfz(StringTable.cgza(1247094123), this.ContentType());
			if (this.NeedsEnvelope())
			{
				writer.ayfz(StringTable.cgza(1247085218));
				this.WriteBody(writer);
				writer.ayga();
			}
		}

		internal abstract bool NeedsEnvelope();

		internal abstract void WriteBody(ElementWriter2 p0);

		internal abstract string ContentType();
	}


	internal sealed class BorderFormat2 : StructuralHashBase
	{
		internal BorderFormat2(LayoutContext4 context, bool computeHash) : base(context)
		{
			if (computeHash)
			{
				this.ComputeHash();
			}
		}

		/// <summary>
		/// Default has no owner, no line and zero weight. SetFramed runs before ComputeHash so that
		/// the hash covers the final framed value.
		/// </summary>
		static BorderFormat2()
		{
			BorderFormat2.scaleFactor = UnitConverter4.dotc(1.45);
			BorderFormat2.Default = Create(null, 0f, ZenbeMex.LineStyle.None, ColorValue.azgt, 0f, false, false);
			BorderFormat2.Default.SetFramed(false);
			BorderFormat2.Default.ComputeHash();
		}

		/// <summary>
		/// Compares the same nine fields that AppendHashFields feeds into the hash, so equal
		/// borders produce equal hash input.
		/// </summary>
		public override bool Equals(object d)
		{
			if (d == this)
			{
				return true;
			}
			if (!this.IsEqualTo(d))
			{
				return false;
			}
			BorderFormat2 e = (BorderFormat2)d;
			return this.Weight() == e.Weight() && this.Style() == e.Style() && object.Equals(this.Color(), e.Color()) && this.HasShadow() == e.HasShadow() && this.IsDouble() == e.IsDouble() && this.IsInset() == e.IsInset() && this.Spacing() == e.Spacing() && this.IsBoxed() == e.IsBoxed() && this.IsFramed() == e.IsFramed();
		}

		protected override void AppendHashFields()
		{
			this.AddBoolHash(this.IsDouble());
			this.AddBoolHash(this.IsInset());
			this.AddBoolHash(this.IsFramed());
			this.AddObjectHash(this.Color());
			this.AddBoolHash(this.HasShadow());
			this.AddIntHash((int)this.Style());
			this.AddFloatHash(this.Weight());
			this.AddFloatHash(this.Spacing());
			this.AddBoolHash(this.IsBoxed());
		}

		internal ColorValue Color()
		{
			return this.color;
		}

		/// <summary>
		/// Every setter first calls ThrowIfHashed, which ties each change to the hash state held by
		/// the base class.
		/// </summary>
		internal void SetColor(ColorValue value)
		{
			this.ThrowIfHashed();
			this.color = value.azgw();
		}

		internal bool HasShadow()
		{
			return this.hasShadow;
		}

		internal void SetShadow(bool value)
		{
			this.ThrowIfHashed();
			this.hasShadow = value;
		}

		internal ZenbeMex.LineStyle Style()
		{
			return this.style;
		}

		internal void SetStyle(ZenbeMex.LineStyle value)
		{
			this.ThrowIfHashed();
			this.style = value;
		}

		internal float Weight()
		{
			return this.weight;
		}

		internal void SetWeight(float value)
		{
			this.ThrowIfHashed();
			this.weight = value;
		}

		internal bool IsDouble()
		{
			return this.isDouble;
		}

		internal void SetDouble(bool value)
		{
			this.ThrowIfHashed();
			this.isDouble = value;
		}

		internal bool IsInset()
		{
			return this.isInset;
		}

		internal void SetInset(bool value)
		{
			this.ThrowIfHashed();
			this.isInset = value;
		}

		internal float Spacing()
		{
			return this.spacing;
		}

		internal void SetSpacing(float value)
		{
			this.ThrowIfHashed();
			this.spacing = value;
		}

		internal bool IsFramed()
		{
			return this.isFramed;
		}

		internal void SetFramed(bool value)
		{
			this.ThrowIfHashed();
			this.isFramed = value;
		}

		internal bool IsBoxed()
		{
			return this.isBoxed;
		}

		internal void SetBoxed(bool value)
		{
			this.ThrowIfHashed();
			this.isBoxed = value;
		}

		[ZenbeMex.XAttr.xyy]
		internal bool HasVisibleBorder()
		{
			return ZenbeMex.Border.fcqb(this.Style(), this.Weight(), this.Spacing());
		}

		/// <summary>
		/// The line width and the spacing are each converted by dotc and then added. For example,
		/// if the line converts to 20 and the spacing to 10, a double border gives 20*2+10 = 50.
		/// Borders that are not visible give 0.
		/// </summary>
		internal int TotalWidth()
		{
			if (this.HasVisibleBorder())
			{
				int num = UnitConverter4.dotc((double)this.GetLineWidth());
				if (this.IsDouble())
				{
					num *= 2;
				}
				num += UnitConverter4.dotc((double)this.Spacing());
				return num;
			}
			return 0;
		}

		internal static int GetScaleFactor()
		{
			return BorderFormat2.scaleFactor;
		}

		/// <summary>
		/// A null source gives a new border with no owner and default fields. Otherwise all nine
		/// fields are copied, and the copy is returned without a computed hash.
		/// </summary>
		internal static BorderFormat2 Clone(BorderFormat2 source)
		{
			if (source == null)
			{
				return new BorderFormat2(null, false);
			}
			BorderFormat2 result = new BorderFormat2(source.GetOwner(), false);
			result.SetColor(source.Color());
			result.SetWeight(source.Weight());
			result.SetStyle(source.Style());
			result.SetDouble(source.IsDouble());
			result.SetInset(source.IsInset());
			result.SetSpacing(source.Spacing());
			result.SetFramed(source.IsFramed());
			result.SetBoxed(source.IsBoxed());
			result.SetShadow(source.HasShadow());
			return result;
		}

		internal static BorderFormat2 Create(LayoutContext4 context, float weight, ZenbeMex.LineStyle style, ColorValue color, float spacing, bool isDouble, bool isInset)
		{
			return BorderFormat2.CreateFull(context, weight, style, color, spacing, isDouble, isInset, false, false);
		}

		/// <summary>
		/// Fields are set on a temporary object, which is then returned as a Clone. Framed is never
		/// set here, so it stays false.
		/// </summary>
		internal static BorderFormat2 CreateFull(LayoutContext4 context, float weight, ZenbeMex.LineStyle style, ColorValue color, float spacing, bool isDouble, bool isInset, bool isBoxed, bool hasShadow)
		{
			BorderFormat2 obj = new BorderFormat2(context, false);
			obj.SetWeight(weight);
			obj.SetStyle(style);
			obj.SetColor(color);
			obj.SetSpacing(spacing);
			obj.SetDouble(isDouble);
			obj.SetInset(isInset);
			obj.SetBoxed(isBoxed);
			obj.SetShadow(hasShadow);
			return BorderFormat2.Clone(obj);
		}

		private float GetLineWidth()
		{
			return ZenbeMex.Border.fcqc(this.Style(), this.Weight());
		}

		private static readonly int scaleFactor;

		internal static readonly BorderFormat2 Default;

		private ZenbeMex.LineStyle style;

		private float weight;

		private bool isDouble;

		private bool isInset;

		private float spacing;

		private bool isFramed;

		private bool isBoxed;

		private bool hasShadow;

		private ColorValue color = ColorValue.azgt;
	}


	internal static class NotImplementedFactory
	{
		/// <summary>
		/// These methods return the exception rather than throwing it, so callers write throw with
		/// the call.
		/// </summary>
		internal static Exception CreateNotImplemented()
		{
			return new NotImplementedException();
		}

		internal static Exception CreateNotImplementedWithMessage(string message)
		{
			return new NotImplementedException(message);
		}

		internal static Exception CreateNotImplementedIgnoringMessage(string message)
		{
			return new NotImplementedException();
		}
	}


	internal static class StreamCopier
	{
		/// <summary>
		/// A seekable source is flushed and rewound, so the copy covers the whole stream whatever
		/// its current position. A non-seekable source is copied from its current position.
		/// bufferSize must be positive: 0 copies nothing, since Read then returns 0, and a negative
		/// size throws. The destination is neither flushed nor rewound.
		/// </summary>
		public static void CopyStream(System.IO.Stream source, System.IO.Stream destination, int bufferSize)
		{
			if (source.CanSeek)
			{
				source.Flush();
				source.Position = 0L;
			}
			byte[] array = new byte[bufferSize];
			int count;
			while ((count = source.Read(array, 0, array.Length)) != 0)
			{
				destination.Write(array, 0, count);
			}
		}
	}
