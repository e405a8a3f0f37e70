/*
 * Turns a field-code token stream into FieldStart, FieldSeparator and FieldEnd nodes, pairing them
 * through the tokenizer's damp() stack. ProcessFieldCode inserts starts and separators as their
 * tokens arrive but defers the end until the first loop finishes. EndField then pops the matching
 * nodes, adds a separator when the field rule demands one, and passes the boundary to
 * PostProcessField. A second loop handles id, revision and subclass-specific tokens.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal abstract partial class FieldParserBase {

		protected FieldParserBase()
		{
		}

		internal void ProcessFieldCode(DocumentBuilder3 builder, PropertyBag4 properties)
		{
			TokenReader3 tokenizer = builder.abfq();
			// Set when an end token is seen; EndField runs only after the whole first loop has
			// been read.
			bool flag = false;
			while (tokenizer.aavb())
			{
				string name = tokenizer.aavj();
				if (name == StringTable.cgza(1247786805))
				{
					string kind = tokenizer.aavm();
					if (kind == StringTable.cgza(1247786773))
					{
						StartField(builder, properties);
					}
					else if (kind == StringTable.cgza(1247738785))
					{
						SeparateField(builder, properties);
					}
					else if (kind == StringTable.cgza(1247105901))
					{
						flag = true;
					}
				}
				else if (name == StringTable.cgza(1247593163))
				{
					// The dirty and locked flags go to the innermost open start or separator and
					// are ignored when no field is open.
					if (builder.abfq().damp().Count > 0)
					{
						tokenizer.damp().Peek().IsDirty = tokenizer.aavr();
					}
				}
				else if (name == StringTable.cgza(1247786779))
				{
					if (builder.abfq().damp().Count > 0)
					{
						tokenizer.damp().Peek().IsLocked = tokenizer.aavr();
					}
				}
			}
			FieldEnd fieldEnd = (flag ? EndField(builder, properties) : null);
			while (tokenizer.aaux(StringTable.cgza(1247650322)))
			{
				string name = tokenizer.aavj();
				if (name == StringTable.cgza(1247651986))
				{
					// When cjje() is true, the id is decoded from Base64 onto the stack top, but
					// only if that top is a FieldStart. Otherwise the text is kept in dalu.
					// Invalid Base64 throws FormatException.
					string value = tokenizer.aavc();
					if (builder.cjje())
					{
						FieldChar fieldChar = tokenizer.damp().Peek();
						if (fieldChar.NodeType == NodeType.FieldStart)
						{
							((FieldStart)fieldChar).ffqv(System.Convert.FromBase64String(value));
						}
					}
					else
					{
						tokenizer.dalu = value;
					}
				}
				else if (name == StringTable.cgza(1247653196) || name == StringTable.cgza(1247786753))
				{
					// Revision data is attached only when this call produced a FieldEnd.
					if (fieldEnd != null)
					{
						EditableRangeInfo rangeInfo = new EditableRangeInfo(tokenizer);
						fieldEnd.ffis(new TimestampedName(rangeInfo.ajao(), rangeInfo.ajam(), rangeInfo.ajaq()));
					}
				}
				else if (!HandleToken(tokenizer.aavj(), builder, properties))
				{
					tokenizer.aauy();
				}
			}
		}

		protected abstract bool HandleToken(string token, DocumentBuilder3 builder, PropertyBag4 properties);

		internal static void ApplyFieldId(DocumentBuilder3 builder)
		{
			FieldStart fieldStart = (FieldStart)builder.dawm().GetChild(NodeType.FieldStart, 0, false);
			if (fieldStart != null)
			{
				fieldStart.ffqv(System.Convert.FromBase64String(builder.abfq().aavc()));
			}
		}

		private static void StartField(DocumentBuilder3 builder, PropertyBag4 properties)
		{
			FieldStart fieldStart = new FieldStart(builder.abfp(), properties, FieldType.FieldNone);
			builder.dawb(fieldStart);
			builder.abfq().damp().Push(fieldStart);
		}

		/// <summary>
		/// Repeated separator tokens for the same field add only one separator.
		/// </summary>
		private static void SeparateField(DocumentBuilder3 builder, PropertyBag4 properties)
		{
			if (builder.abfq().damp().Count <= 0 || !(builder.abfq().damp().Peek() is FieldSeparator))
			{
				FieldSeparator fieldSeparator = new FieldSeparator(builder.abfp(), properties, FieldType.FieldNone);
				builder.dawb(fieldSeparator);
				builder.abfq().damp().Push(fieldSeparator);
			}
		}

		/// <summary>
		/// The end node is always inserted, even when nothing is open and null is returned. The
		/// stack must hold a start below an optional separator, and the separator is popped first.
		/// A separator with no start below it ends in apki() and returns null.
		/// </summary>
		private static FieldEnd EndField(DocumentBuilder3 builder, PropertyBag4 properties)
		{
			TokenReader3 tokenizer = builder.abfq();
			FieldEnd fieldEnd = new FieldEnd(builder.abfp(), properties, FieldType.FieldNone, false);
			builder.dawb(fieldEnd);
			if (tokenizer.damp().Count == 0)
			{
				return null;
			}
			FieldBoundary boundary = default(FieldBoundary);
			boundary.apke(fieldEnd);
			if (tokenizer.damp().Peek() is FieldSeparator)
			{
				boundary.apke((FieldSeparator)tokenizer.damp().Pop());
			}
			if (tokenizer.damp().Count == 0)
			{
				boundary.apki();
				return null;
			}
			boundary.fjsc = (FieldStart)tokenizer.damp().Pop();
			boundary.apkh();
			// A field with no separator whose update kind is czc gets a new one, carrying the
			// start's field type, inserted through davz.
			if (boundary.apkm() == null && FieldRules.GetFieldUpdateKind(boundary.apkk()) == FieldKind.czc)
			{
				boundary.apke(new FieldSeparator(builder.abfp(), properties, boundary.apkk()));
				builder.davz(builder.dawm(), boundary.apkm(), boundary.apko());
			}
			boundary.apko().ffit(boundary.apkm() != null);
			boundary.apkr();
			PostProcessField(builder, boundary);
			return fieldEnd;
		}

		/// <summary>
		/// Only include-picture, import, equation and the three form field types get extra
		/// processing; other types are left as built.
		/// </summary>
		private static void PostProcessField(DocumentBuilder3 builder, FieldBoundary boundary)
		{
			switch (boundary.fjsc.FieldType)
			{
			case FieldType.FieldIncludePicture:
			case FieldType.FieldImport:
				if (!builder.dawu().PreserveIncludePictureField)
				{
					ProcessIncludePicture(builder, boundary);
				}
				break;
			case FieldType.FieldEquation:
				MathFieldConverter.axwd(boundary);
				break;
			case FieldType.FieldFormTextInput:
			case FieldType.FieldFormCheckBox:
			case FieldType.FieldFormDropDown:
				akqd(builder, boundary);
				break;
			}
		}

		/// <summary>
		/// Picks the shape after the separator. A Shape is used directly, and a GroupShape uses the
		/// first shape within it. A missing next node (treated as FieldEnd) gets a new 1x1 inline image. A
		/// bookmark start uses its shape and moves the bookmark before the field start. Any other
		/// node leaves the field untouched.
		/// </summary>
		private static void ProcessIncludePicture(DocumentBuilder3 builder, FieldBoundary boundary)
		{
			Node node = boundary.apkm().NextSibling;
			Shape shape;
			switch (node?.NodeType ?? NodeType.FieldEnd)
			{
			case NodeType.Shape:
				shape = (Shape)node;
				break;
			case NodeType.GroupShape:
				shape = (Shape)((CompositeNode)node).GetChildNodes(NodeType.Shape, true)[0];
				break;
			case NodeType.FieldEnd:
			{
				shape = new Shape(builder.abfp(), ShapeType.Image);
				shape.Width = 1.0;
				shape.Height = 1.0;
				shape.WrapType = WrapType.Inline;
				builder.dawa(boundary.apkm().ParentNode, shape, boundary.apkm());
				break;
			}
			case NodeType.BookmarkStart:
			{
				shape = (Shape)node.fhfs(NodeType.Shape);
				BookmarkStart bookmarkStart = (BookmarkStart)node;
				builder.davz(boundary.fjsc.ParentNode, bookmarkStart, boundary.fjsc);
				break;
			}
			default:
				return;
			}
			// Shapes that are not behind text become inline. Linked images keep their source name,
			// and embedded ones get it from PictureSourceResolver.
			if (!shape.BehindText)
			{
				shape.WrapType = WrapType.Inline;
			}
			if (!shape.ImageData.IsLink)
			{
				PictureSourceResolver resolver = PictureSourceResolver.bugn(boundary);
				shape.ImageData.SourceFullName = resolver.bugn();
			}
			RemoveFieldNodes(boundary);
		}

		/// <summary>
		/// Removes every node from the start through the end except shapes and group shapes, so the
		/// picture stays where the field was. The end must be a later sibling of the start.
		/// NextSibling is read before Remove so the walk can continue.
		/// </summary>
		private static void RemoveFieldNodes(FieldBoundary boundary)
		{
			Node node = boundary.fjsc;
			Node stop = boundary.apko().NextSibling;
			while (node != stop)
			{
				Node nextSibling = node.NextSibling;
				switch (node.NodeType)
				{
				default:
					node.Remove();
					break;
				case NodeType.Shape:
				case NodeType.GroupShape:
					break;
				}
				node = nextSibling;
			}
		}
	}
