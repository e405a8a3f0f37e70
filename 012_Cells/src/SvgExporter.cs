/*
 * Turns a visited drawable tree into one UTF-8 markup document written to a stream. Write creates
 * the writer and starts the visitor walk. The page callbacks open and close the outer elements,
 * and the element callbacks write paths, text runs, images and groups. While the walk runs,
 * gradient and image-pattern brushes are stored in the definitions table under ids from one shared
 * counter. Text and line styles build up in two StyleBuilder instances. Both are written only in
 * VisitEnd(SizedBlock), after all content, so every reference written earlier already has a
 * matching definition.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Text;

internal sealed class SvgExporter : ReportVisitor
{
	/// <summary>
	/// Cached by GetIdPrefix on first use; only clip-path ids use it.
	/// </summary>
	private string idPrefix;
	/// <summary>
	/// Shared counter behind every clip, image and brush-definition id, so ids never repeat within
	/// one exporter.
	/// </summary>
	private long nextId;
	private ImageFileNamer imageFileNamer;
	/// <summary>
	/// Created in Write; every Visit method depends on it, so the exporter must be driven through
	/// Write.
	/// </summary>
	private MarkupWriter writer;
	private SvgOptions options;
	private EncoderOptions encoderOptions;
	private StyleBuilder textStyles;
	private StyleBuilder lineStyles;
	/// <summary>
	/// Picks between inline base64 image data and image files written through imageFileNamer.
	/// </summary>
	private bool embedImages = true;
	/// <summary>
	/// Maps each reserved id to a brush object still waiting to be written. The table is read and
	/// emitted by WriteGradientDefinitions at page end.
	/// </summary>
	private Hashtable definitions = new Hashtable();

	/// <summary>
	/// Compact output passes 3 to EncoderOptions, otherwise 9. A non-negative page index is built
	/// into both style-builder prefixes. For example, page index 2 gives base + "2" + the shared
	/// pooled suffix, so style names from different pages differ.
	/// </summary>
	public SvgExporter(RenderContext4 context, SvgOptions options) : base(context)
	{
		this.options = options;
		this.imageFileNamer = new ImageFileNamer(options.GetImageDirectory());
		this.encoderOptions = new EncoderOptions(options.IsCompact() ? 3 : 9);
		string suffix = options.IsCompact() ? string.Empty : StringPool.Lookup(-187751704);
		this.textStyles = new StyleBuilder(options.GetPageIndex() < 0 ? StringPool.Lookup(-187774875) : StringPool.Lookup(-187774875) + StringConverter.IntToText(options.GetPageIndex()) + StringPool.Lookup(-187701736), suffix, this.encoderOptions);
		this.lineStyles = new StyleBuilder(options.GetPageIndex() < 0 ? StringPool.Lookup(-187791466) : StringPool.Lookup(-187791466) + StringConverter.IntToText(options.GetPageIndex()) + StringPool.Lookup(-187701736), suffix, this.encoderOptions);
		SetVisible(true);
	}

	/// <summary>
	/// The encoder writes no byte-order mark. Accept drives all the VisitBegin/VisitEnd callbacks
	/// before the writer is closed.
	/// </summary>
	public void Write(IDrawable drawable, Stream stream)
	{
		Encoding encoding = new UTF8Encoding(false);
		this.writer = new MarkupWriter(stream, encoding);
		drawable.Accept(this);
		this.writer.Close();
	}

	/// <summary>
	/// Opens the root element, an empty first child, a second child and a third child that carries
	/// its own attribute. Only the root and the last two stay open; VisitEnd closes them in reverse
	/// order.
	/// </summary>
	public override void VisitBegin(SizedBlock page)
	{
		if (this.options.IsCompact())
		{
			this.writer.SetFormatting(SavedState.Compact);
		}
		else
		{
			this.writer.SetFormatting(SavedState.Indented);
		}
		this.writer.WriteStartDocument(true);
		this.writer.WriteStartElement(StringPool.Lookup(-187848864));
		this.writer.WriteAttribute(StringPool.Lookup(-187696177), StringPool.Lookup(-187826283));
		this.writer.WriteAttribute(StringPool.Lookup(-187826572), StringPool.Lookup(-187826618));
		// Scaled mode converts points to pixels for the third attribute. For example, a 612 by 792
		// page becomes 816 by 1056. Otherwise the page size is written directly with a pooled unit
		// suffix.
		if (this.options.IsViewBoxScaled())
		{
			this.writer.WriteAttribute(StringPool.Lookup(-187870036), StringPool.Lookup(-187873965));
			this.writer.WriteAttribute(StringPool.Lookup(-187869850), StringPool.Lookup(-187873965));
			this.writer.WriteAttribute(StringPool.Lookup(-187826653), StringPool.Lookup(-187826639) + this.FormatNumber(page.Width() * 96f / 72f) + StringPool.Lookup(-187746057) + this.FormatNumber(page.Height() * 96f / 72f));
		}
		else
		{
			this.writer.WriteAttribute(StringPool.Lookup(-187870036), this.FormatNumber(page.Width()) + StringPool.Lookup(-187822018));
			this.writer.WriteAttribute(StringPool.Lookup(-187869850), this.FormatNumber(page.Height()) + StringPool.Lookup(-187822018));
		}
		this.writer.WriteStartElement(StringPool.Lookup(-187799918));
		this.writer.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187826630));
		this.writer.WriteEndElement();
		this.writer.WriteStartElement(StringPool.Lookup(-187799918));
		this.writer.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187826678));
		this.writer.WriteStartElement(StringPool.Lookup(-187799918));
		this.writer.WriteAttribute(StringPool.Lookup(-187748663), StringPool.Lookup(-187826661));
		// The background element is written before any content, so content drawn later sits above
		// it.
		if (!this.options.IsBackgroundOmitted())
		{
			this.writer.WriteStartElement(StringPool.Lookup(-187826442));
			this.writer.WriteAttribute(StringPool.Lookup(-187870036), StringPool.Lookup(-187873965));
			this.writer.WriteAttribute(StringPool.Lookup(-187869850), StringPool.Lookup(-187873965));
			this.writer.WriteAttribute(StringPool.Lookup(-187748302), StringPool.Lookup(-187826437));
			this.writer.WriteEndElement();
		}
	}

	/// <summary>
	/// Closes the two inner elements opened in VisitBegin(SizedBlock). Brush definitions and then
	/// the stylesheet are written as last children of the root, because only now are both complete.
	/// </summary>
	public override void VisitEnd(SizedBlock page)
	{
		this.writer.WriteEndElement();
		this.writer.WriteEndElement();
		this.WriteGradientDefinitions();
		this.WriteStyleDefinitions();
		this.writer.WriteEndElement();
		this.writer.WriteEndDocument();
	}

	/// <summary>
	/// Wraps the raw text of both style builders in one element pair. Raw writes keep the
	/// stylesheet text unescaped.
	/// </summary>
	private void WriteStyleDefinitions()
	{
		this.writer.WriteStartElement(StringPool.Lookup(-187826481));
		this.writer.WriteStartElement(StringPool.Lookup(-187747897));
		this.writer.WriteAttribute(StringPool.Lookup(-187747941), StringPool.Lookup(-187815442));
		this.writer.WriteRaw(StringPool.Lookup(-187826480));
		this.writer.WriteRaw(this.textStyles.GetStyleSheet());
		this.writer.WriteRaw(this.lineStyles.GetStyleSheet());
		this.writer.WriteRaw(StringPool.Lookup(-187826528));
		this.writer.WriteEndElement();
		this.writer.WriteEndElement();
	}

	/// <summary>
	/// Emits one definition per entry in the definitions table, with its id joined to a pooled
	/// prefix. That is the same prefix and id the earlier reference attributes used. Entries of any
	/// type other than the three tested here produce nothing.
	/// </summary>
	private void WriteGradientDefinitions()
	{
		this.writer.WriteStartElement(StringPool.Lookup(-187826481));
		IEnumerator enumerator = this.definitions.Keys.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				long id = (long)enumerator.Current;
				object definition = this.definitions[id];
				if (definition is EmbeddedBrush)
				{
					this.writer.WriteStartElement(StringPool.Lookup(-187826518));
					this.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187826504) + id.ToString());
					this.WriteAttribute(StringPool.Lookup(-187826546), StringPool.Lookup(-187826533));
					EmbeddedBrush embeddedBrush = (EmbeddedBrush)definition;
					ImageElement image = embeddedBrush.GetImage();
					ScaledRectangle imageBounds = image.GetImageBounds();
					float width = imageBounds.GetWidth();
					float height = imageBounds.GetHeight();
					// A transform is only present for texture brushes. Its scale elements stretch
					// the pattern cell: a 50 by 20 image with scale factors 2 and 0.5 gives a 100
					// by 10 cell.
					if (embeddedBrush.GetTransform() != null)
					{
						width *= embeddedBrush.GetTransform().Elements[0];
						height *= embeddedBrush.GetTransform().Elements[3];
					}
					this.WriteAttribute(StringPool.Lookup(-187870036), width);
					this.WriteAttribute(StringPool.Lookup(-187869850), height);
					// The image is resized to the cell before being written inside it. WriteImage
					// also takes a new id from the shared counter.
					image.SetSize(new SizeF(width, height));
					this.WriteImage(image);
					this.writer.WriteEndElement();
				}
				else
				{
					if (definition is ColorPairBrush)
					{
						ColorPairBrush colorPair = (ColorPairBrush)definition;
						this.writer.WriteStartElement(StringPool.Lookup(-187829898));
						this.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187826504) + id.ToString());
						// The start and end points are written X, X, Y, Y. The order of the
						// attribute names, not of the writes, decides what each value means.
						this.WriteAttribute(StringPool.Lookup(-187829939), colorPair.GetStartPoint().X);
						this.WriteAttribute(StringPool.Lookup(-187858914), colorPair.GetEndPoint().X);
						this.WriteAttribute(StringPool.Lookup(-187829932), colorPair.GetStartPoint().Y);
						this.WriteAttribute(StringPool.Lookup(-187829921), colorPair.GetEndPoint().Y);
						this.WriteAttribute(StringPool.Lookup(-187829978), StringPool.Lookup(-187826533));
						this.writer.WriteStartElement(StringPool.Lookup(-187829966));
						this.WriteAttribute(StringPool.Lookup(-187830009), StringPool.Lookup(-187721598));
						this.WriteAttribute(StringPool.Lookup(-187830006), ColorFormatter.ToHex(colorPair.GetStartColor()));
						// Alpha is written as a fraction; A = 128 gives about 0.502.
						float value = (float)colorPair.GetStartColor().A / 255f;
						this.WriteAttribute(StringPool.Lookup(-187829787), value);
						this.writer.WriteEndElement();
						this.writer.WriteStartElement(StringPool.Lookup(-187829966));
						this.WriteAttribute(StringPool.Lookup(-187830009), StringPool.Lookup(-187720485));
						this.WriteAttribute(StringPool.Lookup(-187830006), ColorFormatter.ToHex(colorPair.GetEndColor()));
						float value2 = (float)colorPair.GetEndColor().A / 255f;
						this.WriteAttribute(StringPool.Lookup(-187829787), value2);
						this.writer.WriteEndElement();
						this.writer.WriteEndElement();
					}
					else
					{
						if (definition is LinearGradientBrush)
						{
							// The gradient axis runs through the vertical middle of the brush
							// rectangle, from its left edge to its right edge, and is then mapped
							// by the brush matrix. A rectangle at (10,20) sized 100 by 40 gives
							// (10,40) and (110,40) before transformation.
							LinearGradientBrush linearGradientBrush = (LinearGradientBrush)definition;
							System.Drawing.RectangleF rectangle = linearGradientBrush.Rectangle;
							PointF[] array = new PointF[2];
							Matrix transform = linearGradientBrush.Transform;
							array[0] = new PointF(rectangle.Left, rectangle.Top + rectangle.Height / 2f);
							array[1] = new PointF(rectangle.Right, rectangle.Top + rectangle.Height / 2f);
							transform.TransformPoints(array);
							transform.Dispose();
							this.writer.WriteStartElement(StringPool.Lookup(-187829898));
							this.WriteAttribute(StringPool.Lookup(-187707662), StringPool.Lookup(-187826504) + id.ToString());
							this.WriteAttribute(StringPool.Lookup(-187829939), array[0].X);
							this.WriteAttribute(StringPool.Lookup(-187829932), array[0].Y);
							this.WriteAttribute(StringPool.Lookup(-187858914), array[1].X);
							this.WriteAttribute(StringPool.Lookup(-187829921), array[1].Y);
							this.WriteAttribute(StringPool.Lookup(-187829978), StringPool.Lookup(-187826533));
							ColorBlend interpolationColors = linearGradientBrush.InterpolationColors;
							Color[] colors = interpolationColors.Colors;
							float[] positions = interpolationColors.Positions;
							// Writes one stop per blend colour. Each position is scaled by 100, so
							// 0.25 becomes 25 followed by the pooled suffix. The loop reads
							// positions by the same index, so that array must be at least as long
							// as the colour array.
							for (int i = 0; i < colors.Length; i++)
							{
								this.writer.WriteStartElement(StringPool.Lookup(-187829966));
								string value3 = Convert.ToString(positions[i] * 100f, CultureInfo.InvariantCulture) + StringPool.Lookup(-187807336);
								this.WriteAttribute(StringPool.Lookup(-187830009), value3);
								string value4 = ColorFormatter.ToHex(colors[i]);
								this.WriteAttribute(StringPool.Lookup(-187830006), value4);
								float value5 = (float)colors[i].A / 255f;
								this.WriteAttribute(StringPool.Lookup(-187829787), value5);
								this.writer.WriteEndElement();
							}
							this.writer.WriteEndElement();
						}
					}
				}
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		this.writer.WriteEndElement();
	}

	/// <summary>
	/// Writes a self-contained definition block that holds one clip element with a single path, and
	/// returns its id for the caller to reference. The id is the page-aware prefix plus the next
	/// counter value, e.g. prefix + "7".
	/// </summary>
	private string WriteClipPath(ShapeElement4 shape)
	{
		string result = null;
		this.writer.WriteStartElement(StringPool.Lookup(-187826481));
		this.writer.WriteStartElement(StringPool.Lookup(-187829770));
		string text = this.GetIdPrefix();
		long id = this.NextId();
		string value = text + id.ToString();
		this.WriteAttribute(StringPool.Lookup(-187707662), value);
		this.writer.WriteStartElement(StringPool.Lookup(-187829817));
		TransformWriter pathWriter = new TransformWriter(null, this.encoderOptions, true);
		string value2 = pathWriter.GetPathData(shape, true);
		this.WriteAttribute(StringPool.Lookup(-187799174), value2);
		this.writer.WriteEndElement();
		this.writer.WriteEndElement();
		this.writer.WriteEndElement();
		result = value;
		return result;
	}

	/// <summary>
	/// The clip definition is written before the group element opens, so the group can reference
	/// the id at once.
	/// </summary>
	public override void VisitBegin(DrawingGroup group)
	{
		bool hasClip = BrushHelper.HasClip(group);
		string clipId = string.Empty;
		if (hasClip)
		{
			clipId = this.WriteClipPath(group.GetClip());
		}
		this.writer.WriteStartElement(StringPool.Lookup(-187799918));
		// An identity or missing transform writes no transform attribute.
		if (group.GetTransform() != null | hasClip)
		{
			if (group.GetTransform() != null && !group.GetTransform().IsIdentity)
			{
				// The six matrix elements are written in their stored order, comma-separated,
				// between the pooled opening text and ')'.
				float[] elements = group.GetTransform().Elements;
				StringBuilder stringBuilder = new StringBuilder(64);
				stringBuilder.Append(StringPool.Lookup(-187829816));
				stringBuilder.Append(this.FormatNumber(elements[0]));
				stringBuilder.Append(',');
				stringBuilder.Append(this.FormatNumber(elements[1]));
				stringBuilder.Append(',');
				stringBuilder.Append(this.FormatNumber(elements[2]));
				stringBuilder.Append(',');
				stringBuilder.Append(this.FormatNumber(elements[3]));
				stringBuilder.Append(',');
				stringBuilder.Append(this.FormatNumber(elements[4]));
				stringBuilder.Append(',');
				stringBuilder.Append(this.FormatNumber(elements[5]));
				stringBuilder.Append(')');
				this.WriteAttribute(StringPool.Lookup(-187748663), stringBuilder.ToString());
			}
			if (hasClip)
			{
				this.WriteAttribute(StringPool.Lookup(-187829794), StringPool.Lookup(-187829842) + clipId + StringPool.Lookup(-187749573));
			}
		}
		if (group.IsHidden())
		{
			this.WriteAttribute(StringPool.Lookup(-187829838), StringPool.Lookup(-187829880));
		}
		// A non-empty description opens an extra element inside the group. It stays open while the
		// group's children are visited.
		if (group.GetDescription() != null && !group.GetDescription().IsEmpty())
		{
			this.writer.WriteStartElement(StringPool.Lookup(-187829861));
			this.WriteAttribute(StringPool.Lookup(-187830173), group.GetDescription().GetText());
		}
	}

	/// <summary>
	/// Repeats the description test from VisitBegin so the nested element is closed exactly when it
	/// was opened; the two tests must stay in step.
	/// </summary>
	public override void VisitEnd(DrawingGroup group)
	{
		if (group.GetDescription() != null)
		{
			if (!group.GetDescription().IsEmpty())
			{
				this.writer.WriteEndElement();
			}
		}
		this.writer.WriteEndElement();
	}

	/// <summary>
	/// When the font is not available, it is replaced on the element itself, before the style is
	/// built from it.
	/// </summary>
	public override void VisitBegin(TextElement element)
	{
		if (!element.GetFontInfo().IsAvailable())
		{
			element.SetFont(FontDescriptorInfo.GetSubstitute(element.GetFont()));
		}
		PointF pointF = element.GetPosition();
		float x = pointF.X;
		pointF = element.GetPosition();
		float y = pointF.Y;
		// Shifts the baseline by the element height. For height 12, bottom alignment moves y up by
		// 8 and top alignment moves it down by 4; any other alignment leaves y as is.
		if (element.IsBottomAligned())
		{
			SizeF size = element.GetSize();
			y = y - size.Height / 1.5f;
		}
		else
		{
			if (element.IsTopAligned())
			{
				SizeF size = element.GetSize();
				y = y + size.Height / 3f;
			}
		}
		// One style string is shared by every run of the element.
		string style = this.textStyles.Build(element.GetFontInfo(), element.GetBrush());
		IEnumerator enumerator = element.GetRuns().GetEnumerator();
		try
		{
			// Each run becomes its own element at the running x, and x grows by the run's advance.
			// Runs with advances 10 and 14 starting at x = 5 are placed at 5 and 15.
			while (enumerator.MoveNext())
			{
				TextRun3 run = (TextRun3)enumerator.Current;
				string text = run.GetText();
				this.writer.WriteStartElement(StringPool.Lookup(-187815716));
				this.WriteAttribute(StringPool.Lookup(-187886137), x);
				this.WriteAttribute(StringPool.Lookup(-187830158), y);
				this.WriteAttribute(StringPool.Lookup(-187846160), style);
				if (element.GetTransform() != null && !element.GetTransform().IsIdentity)
				{
					float[] elements = element.GetTransform().Elements;
					StringBuilder stringBuilder = new StringBuilder(64);
					stringBuilder.Append(StringPool.Lookup(-187829816));
					stringBuilder.Append(this.FormatNumber(elements[0]));
					stringBuilder.Append(',');
					stringBuilder.Append(this.FormatNumber(elements[1]));
					stringBuilder.Append(',');
					stringBuilder.Append(this.FormatNumber(elements[2]));
					stringBuilder.Append(',');
					stringBuilder.Append(this.FormatNumber(elements[3]));
					stringBuilder.Append(',');
					stringBuilder.Append(this.FormatNumber(elements[4]));
					stringBuilder.Append(',');
					stringBuilder.Append(this.FormatNumber(elements[5]));
					stringBuilder.Append(')');
					this.WriteAttribute(StringPool.Lookup(-187748663), stringBuilder.ToString());
				}
				this.writer.WriteString(text);
				this.writer.WriteEndElement();
				x += run.GetAdvance();
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	/// <summary>
	/// Returns an id built from a pooled prefix and the next counter value, even for formats that
	/// write nothing.
	/// </summary>
	private string WriteImage(ImageElement image)
	{
		string text = null;
		string prefix = StringPool.Lookup(-187710988);
		long id = this.NextId();
		string imageId = prefix + id.ToString();
		text = imageId;
		ImageFormatCode format = image.GetFormat();
		// Metafile images are rendered into a DrawingGroup and visited through this same exporter,
		// so they come out as ordinary group, shape and text output. The image's hidden flag is
		// copied onto that group.
		if (format == ImageFormatCode.Emf || format == ImageFormatCode.Wmf)
		{
			ImageRenderer3 renderer = new ImageRenderer3(this.GetSource());
			DrawingGroup group = renderer.RenderToImage(image, this.IsActive());
			group.SetHidden(image.IsHidden());
			group.Accept(this);
		}
		else
		{
			if (format == ImageFormatCode.Jpeg || format == ImageFormatCode.Png || format == ImageFormatCode.Bmp || format == ImageFormatCode.Tiff)
			{
				this.writer.WriteStartElement(StringPool.Lookup(-187815425));
				this.WriteAttribute(StringPool.Lookup(-187707662), text);
				this.WriteAttribute(StringPool.Lookup(-187886137), image.GetLocation().X);
				this.WriteAttribute(StringPool.Lookup(-187830158), image.GetLocation().Y);
				this.WriteAttribute(StringPool.Lookup(-187870036), image.GetSize().Width);
				this.WriteAttribute(StringPool.Lookup(-187869850), image.GetSize().Height);
				this.WriteAttribute(StringPool.Lookup(-187830150), StringPool.Lookup(-187703450));
				// In file mode the bytes go to a file named by imageFileNamer, and the attribute
				// holds that file's reference instead of the data.
				if (!this.embedImages)
				{
					string fileName = this.imageFileNamer.GetFileName(image.GetFormat());
					using (FileStream fileStream = File.Create(fileName))
					{
						fileStream.Write(image.GetData(), 0, image.GetData().Length);
					}
					this.WriteAttribute(StringPool.Lookup(-187830173), this.imageFileNamer.GetReference(fileName));
				}
				else
				{
					// The data prefix depends on the format. The prefix stays empty only if a
					// format reaches here without a matching case.
					string dataPrefix = string.Empty;
					switch (image.GetFormat())
					{
						case ImageFormatCode.Bmp:
							dataPrefix = StringPool.Lookup(-187873949);
							break;
						case ImageFormatCode.Jpeg:
							dataPrefix = StringPool.Lookup(-187874675);
							break;
						case ImageFormatCode.Png:
							dataPrefix = StringPool.Lookup(-187858995);
							break;
						case ImageFormatCode.Tiff:
							dataPrefix = StringPool.Lookup(-187874642);
							break;
					}
					this.WriteAttribute(StringPool.Lookup(-187830173), dataPrefix + Convert.ToBase64String(image.GetData()));
				}
				this.writer.WriteEndElement();
			}
		}
		return text;
	}

	public override void VisitBegin(ImageElement image)
	{
		this.WriteImage(image);
	}

	/// <summary>
	/// Opens the path element that VisitEnd(ShapeElement4) closes. Its path data comes from the
	/// same TransformWriter as clip paths, but through the two-argument constructor and with false
	/// passed to GetPathData.
	/// </summary>
	public override void VisitBegin(ShapeElement4 shape)
	{
		this.writer.WriteStartElement(StringPool.Lookup(-187829817));
		TransformWriter pathWriter = new TransformWriter(null, this.encoderOptions);
		string value = pathWriter.GetPathData(shape, false);
		this.WriteAttribute(StringPool.Lookup(-187799174), value);
		BorderPen pen = shape.GetStyle();
		if (pen != null)
		{
			// Normalize runs on the pen before any of its values are read.
			pen.Normalize();
			bool flag = false;
			if (pen.GetBrush() != null)
			{
				// A linear-gradient pen brush is stored for WriteGradientDefinitions and
				// referenced by id. Its opacity and colour are then written as separate
				// attributes. A pen with any other brush, or none, is expressed as a single style
				// built by lineStyles.
				if (pen.GetBrush() is LinearGradientBrush)
				{
					long id = this.NextId();
					this.definitions[id] = shape.GetStyle().GetBrush();
					this.WriteAttribute(StringPool.Lookup(-187826404), StringPool.Lookup(-187830180) + id.ToString() + StringPool.Lookup(-187749573));
				}
				else
				{
					flag = true;
				}
			}
			else
			{
				flag = true;
			}
			if (!flag)
			{
				this.WriteAttribute(StringPool.Lookup(-187826178), pen.GetOpacity());
				// Kind 0 writes the primary colour and the formatted fill rule. Any other kind
				// writes the secondary colour and an attribute formatted from the whole pen.
				if (shape.GetStyle().GetKind() == 0)
				{
					this.WriteAttribute(StringPool.Lookup(-187826229), ColorFormatter.ToHex(pen.GetColor()).ToLower());
					this.WriteAttribute(StringPool.Lookup(-187826266), this.encoderOptions.Format(pen.GetFillRule()).ToLower());
				}
				else
				{
					this.WriteAttribute(StringPool.Lookup(-187826229), ColorFormatter.ToHex(pen.GetSecondaryColor()).ToLower());
					string value2 = this.encoderOptions.Format(this.encoderOptions.Format(pen));
					this.WriteAttribute(StringPool.Lookup(-187826244), value2);
				}
			}
			else
			{
				string style = this.lineStyles.Build(pen, false);
				this.WriteAttribute(StringPool.Lookup(-187846160), style);
			}
		}
		if (shape.GetFill() != null)
		{
			if (shape.GetFill() is SolidBrush)
			{
				SolidBrush solidBrush = (SolidBrush)shape.GetFill();
				this.WriteAttribute(StringPool.Lookup(-187748302), solidBrush.Color);
				// The opacity attribute is added only for a colour that is not fully opaque; A =
				// 64 writes about 0.251.
				if (solidBrush.Color.A != 255)
				{
					this.WriteAttribute(StringPool.Lookup(-187830231), (float)solidBrush.Color.A / 255f);
				}
			}
			else
			{
				if (shape.GetFill() is TextureBrush)
				{
					TextureBrush textureBrush = shape.GetFill() as TextureBrush;
					this.WriteTextureBrush(textureBrush);
				}
				else
				{
					if (shape.GetFill() is GradientCapableBrush)
					{
						this.WriteBrushImage((GradientCapableBrush)shape.GetFill());
					}
					else
					{
						// The colour pair is stored for the definition pass and the fill refers to
						// it by id. A fill of any type not tested here writes no fill attribute.
						if (shape.GetFill() is ColorPairBrush)
						{
							ColorPairBrush colorPair = (ColorPairBrush)shape.GetFill();
							long id2 = this.NextId();
							this.definitions[id2] = colorPair;
							this.WriteAttribute(StringPool.Lookup(-187748302), StringPool.Lookup(-187830180) + id2.ToString() + StringPool.Lookup(-187749573));
						}
					}
				}
			}
		}
		else
		{
			// With no fill, the pooled value written here is the same one used for lines and for
			// textures that cannot be read.
			this.WriteAttribute(StringPool.Lookup(-187748302), StringPool.Lookup(-187703450));
		}
		if (shape.GetTransform() != null && !shape.GetTransform().IsIdentity)
		{
			this.WriteAttribute(StringPool.Lookup(-187748663), StringPool.Lookup(-187829816) + this.encoderOptions.Format(shape.GetTransform()) + StringPool.Lookup(-187749573));
		}
	}

	/// <summary>
	/// A line with no pen writes nothing. Otherwise a complete two-point path element is written
	/// and closed here, with a line style and the same pooled fill value as unfilled shapes.
	/// </summary>
	public override void VisitBegin(PointPair line)
	{
		BorderPen pen = line.GetStyle();
		if (pen != null)
		{
			pen.Normalize();
			this.writer.WriteStartElement(StringPool.Lookup(-187829817));
			string value = StringPool.Lookup(-187830214) + this.encoderOptions.Format(line.Start) + StringPool.Lookup(-187830259) + this.encoderOptions.Format(line.GetEnd());
			this.WriteAttribute(StringPool.Lookup(-187799174), value);
			string value2 = this.lineStyles.Build(pen, false);
			this.WriteAttribute(StringPool.Lookup(-187846160), value2);
			this.WriteAttribute(StringPool.Lookup(-187748302), StringPool.Lookup(-187703450));
			this.writer.WriteEndElement();
		}
	}

	/// <summary>
	/// The brush is turned into image bytes that tile the fill area with no transform. This is why
	/// the definition pass leaves its cell at the image's own size.
	/// </summary>
	private void WriteBrushImage(GradientCapableBrush brush)
	{
		byte[] array = BrushBytes.ToBytes(brush);
		ScaledRectangle imageBounds = BiffStreamReader.GetImageSize(array);
		RectangleF rectangle = new RectangleF(0f, 0f, (float)imageBounds.GetWidth(), (float)imageBounds.GetHeight());
		this.WriteEmbeddedImage(array, rectangle, WrapMode.Tile, null);
	}

	private void WriteTextureBrush(TextureBrush brush)
	{
		byte[] array;
		ScaledRectangle imageBounds;
		using (BrushWrapper wrapper = new BrushWrapper(brush))
		{
			array = StreamUtil2.ToBytes(wrapper);
		}
		try
		{
			imageBounds = BiffStreamReader.GetImageSize(array);
		}
		catch (Exception)
		{
			this.WriteAttribute(StringPool.Lookup(-187748302), StringPool.Lookup(-187703450));
			return;
		}
		RectangleF rectangle = new RectangleF(0f, 0f, (float)imageBounds.GetWidth(), (float)imageBounds.GetHeight());
		// Passing a clone gives the stored definition its own Matrix instance, separate from the
		// brush.
		this.WriteEmbeddedImage(array, rectangle, brush.WrapMode, brush.Transform.Clone());
	}

	/// <summary>
	/// Wraps the bytes in an image at the given bounds and stores it as a pattern definition under
	/// a fresh id. The fill attribute references that id. The wrap mode is not stored.
	/// </summary>
	internal string WriteEmbeddedImage(byte[] data, RectangleF bounds, WrapMode wrapMode, Matrix transform)
	{
		ImageElement image = new ImageElement(bounds.Location, bounds.Size, data);
		EmbeddedBrush embeddedBrush = new EmbeddedBrush();
		embeddedBrush.SetImage(image);
		embeddedBrush.SetTransform(transform);
		long id = this.NextId();
		this.definitions[id] = embeddedBrush;
		this.WriteAttribute(StringPool.Lookup(-187748302), StringPool.Lookup(-187830180) + id.ToString() + StringPool.Lookup(-187749573));
		return string.Empty;
	}

	public override void VisitEnd(ShapeElement4 shape)
	{
		this.writer.WriteEndElement();
	}

	private void WriteAttribute(string name, float value)
	{
		this.writer.WriteAttribute(name, this.FormatNumber(value));
	}

	private void WriteAttribute(string name, System.Drawing.Color value)
	{
		this.writer.WriteAttribute(name, ColorFormatter.ToHex(value));
	}

	private void WriteAttribute(string name, string value)
	{
		this.writer.WriteAttribute(name, value);
	}

	private string FormatNumber(float value)
	{
		return this.encoderOptions.FormatNumber(value);
	}

	/// <summary>
	/// Returns the current value and then advances it, so the first id is 0.
	/// </summary>
	private long NextId()
	{
		long num = this.nextId;
		this.nextId = num + 1L;
		return num;
	}

	/// <summary>
	/// Built once and cached. A negative page index gives just the pooled base. Index 3 gives base
	/// + "3" + the pooled suffix, the same scheme as the style prefixes in the constructor.
	/// </summary>
	private string GetIdPrefix()
	{
		if (this.idPrefix == null)
		{
			if (this.options.GetPageIndex() < 0)
			{
				this.idPrefix = StringPool.Lookup(-187830249);
			}
			else
			{
				this.idPrefix = StringPool.Lookup(-187830249) + StringConverter.IntToText(this.options.GetPageIndex()) + StringPool.Lookup(-187701736);
			}
		}
		return this.idPrefix;
	}
}
