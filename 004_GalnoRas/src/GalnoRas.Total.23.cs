/*
 * Holds several independent internal helpers for a document-processing library.
 * AnnotationSlideCleaner strips annotations from an Aspose.Slides presentation in a fixed order:
 * it removes every comment author with its comments, then undoes each annotation in the stored
 * version metadata by deleting its shapes or restoring the shapes' earlier text, then deletes the
 * numbered custom properties. SaveVersion runs that cleanup, writes a new versions list and saves
 * in the source format. The other types detect XML or CSS text, HTML-encode strings, transform
 * colours and image bytes, list a fixed conversion pipeline, decompress a CMS compressed payload
 * and walk a TIFF IFD chain, sharing no state with the cleaner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Aspose.Slides;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;
using GalnoRas.Annotation.Projects.Slides.Models;
using ConverterSettings = GalnoRas.Conversion.ConverterSettings;
using Document = GalnoRas.Annotation.Document;
using RawTagType = GalnoRas.Metadata.Formats.Raw.RawTagType;
using TextType = GalnoRas.Editor.HtmlCss.Resources.Textual.TextType;

internal sealed class AnnotationSlideCleaner : IVersionSaver
{
    private readonly CultureInfo _culture;
    private readonly ICultureFormatter _resources;
    /// <summary>
    /// One shared SharedSettings instance is used as the log sink for every message this class
    /// writes.
    /// </summary>
    private readonly SharedSettings _logWriter = SharedSettings.GetInstance();
    public AnnotationSlideCleaner(CultureInfo culture, ICultureFormatter resources)
    {
        _culture = culture;
        _resources = resources;
        _logWriter.beju($"{GetType()} {_resources.LocalizeWithCulture("CONSTRUCTOR.WITH.PARAMETERS.STARTED", _culture)}(2)");
    }
    /// <summary>
    /// Failing to open the document is reported as CorruptedOrDamagedFileException with the
    /// original exception inside. Later failures propagate unchanged, but the finally block still
    /// disposes the presentation. The output format is read again from the document's own stream
    /// and password, so the saved file keeps the source's format.
    /// </summary>
    public void SaveVersion(Document document, Stream stream, VersionsList versionsList)
    {
        Presentation presentation;
        try
        {
            presentation = PresentationLoader.OpenPresentation(document);
        }
        catch (Exception ex)
        {
            throw new CorruptedOrDamagedFileException(_resources.LocalizeWithCulture("CANNOT.OPEN.SLIDES", _culture), ex);
        }
        try
        {
            ClearAllAnnotations(presentation);
            AnnotationVersionWriter.GetInstance().SaveVersions(presentation, versionsList);
            presentation.Save(stream, PresentationSlideFilter.ToSaveFormat(PresentationSlideFilter.ReadDocumentType(document.Stream, document.Password)));
        }
        finally
        {
            presentation.Dispose();
        }
    }
    /// <summary>
    /// Comments are removed before the metadata pass. RemoveAnnotation's per-annotation comment
    /// lookup then finds no authors, so that lookup removes nothing during a full cleanup.
    /// </summary>
    public void ClearAllAnnotations(Presentation presentation)
    {
        _logWriter.beju(_resources.LocalizeWithCulture("PRESENTATION.CLEANUP.STARTED.SLIDES", _culture));
        RemoveAllComments(presentation);
        RemoveAnnotationsFromMetadata(presentation);
        RemoveMetadata(presentation);
    }
    /// <summary>
    /// Watermarks return early and skip the comment removal below. Text effects and links get their
    /// earlier text back. Every other type has its named shapes deleted from its page. The comment
    /// to delete is rebuilt from the annotation so that it can be matched by author label, slide,
    /// text and time.
    /// </summary>
    public void RemoveAnnotation(Presentation presentation, AnnotationBase annotation)
    {
        if (annotation.Type == AnnotationType.Watermark)
        {
            RemoveWatermark(presentation, annotation);
            return;
        }
        else if (AnnotationFilters.IsTextEffect(annotation) || annotation.Type == AnnotationType.Link)
        {
            RestoreTextAnnotation(presentation, annotation);
        }
        else
        {
            RemoveShapeAnnotation(presentation, annotation);
        }
        RemoveComment(presentation, AnnotationShapeBuilder.CreateComment(annotation));
        _logWriter.beju($"{_resources.Localize("ANNOTATION.REMOVED")} - {annotation.Type}");
    }
    /// <summary>
    /// The comments of each author are copied into lists first, so no removal changes a collection
    /// that is still being enumerated. Each author is then emptied and removed itself.
    /// </summary>
    public void RemoveAllComments(Presentation presentation)
    {
        Dictionary<ICommentAuthor, List<IComment>> values = new Dictionary<ICommentAuthor, List<IComment>>();
        foreach (ICommentAuthor author in presentation.CommentAuthors)
        {
            List<IComment> comments = new List<IComment>();
            foreach (IComment comment in author.Comments)
            {
                comments.Add(comment);
            }
            values.Add(author, comments);
        }
        foreach (KeyValuePair<ICommentAuthor, List<IComment>> item in values)
        {
            foreach (IComment comment2 in item.Value)
            {
                item.Key.Comments.Remove(comment2);
            }
            item.Key.Remove();
        }
    }
    private void RemoveAnnotationsFromMetadata(Presentation presentation)
    {
        // When no versions list is stored, an empty list is used, so the pass only logs a count of
        // zero. Only the annotations of the list's current version are undone.
        VersionsList versionsList = AnnotationVersionWriter.GetInstance().akph(presentation);
        List<AnnotationBase> list = versionsList != null ? versionsList.GetVersion(versionsList.Version) : new List<AnnotationBase>();
        _logWriter.beju($"{_resources.Localize("FOUNDED.ANNOTATIONS.FROM.METADATA")} - {list.Count}");
        foreach (AnnotationBase item in list)
        {
            RemoveAnnotation(presentation, item);
        }
        _logWriter.beju($"{_resources.Localize("ANNOTATIONS.REMOVED")} - {list.Count}");
    }
    private void RemoveShapeAnnotation(Presentation presentation, AnnotationBase annotation)
    {
        // A missing page number falls back to slide index 0.
        int? num = annotation.PageNumber;
        RemoveShapesByName(presentation, AnnotationShapeBuilder.ShapeName(annotation.Id), num ?? 0);
    }
    /// <summary>
    /// Each saved shape state is matched to a shape on the annotation's page by generated or old
    /// name, and the shape gets its old name back. A replacement annotation's text is rebuilt from
    /// the saved paragraphs; other text annotations have their portions restored in place. A state
    /// with no matching shape ends the loop through the remaining states.
    /// </summary>
    private void RestoreTextAnnotation(Presentation presentation, AnnotationBase annotation)
    {
        foreach (DefaultShapeState item in annotation.StateBeforeAnnotation)
        {
            AutoShape autoShape = FindAutoShape(presentation.Slides[annotation.PageNumber ?? 0], item);
            if (autoShape == null)
                return;
            autoShape.Name = item.ShapeOldName;
            if (annotation is ReplacementAnnotation)
            {
                RebuildParagraphs(autoShape, item);
            }
            else
            {
                RestoreParagraphs(autoShape, item);
            }
        }
    }
    private void RemoveWatermark(Presentation presentation, AnnotationBase annotation)
    {
        // SlideNumber is 1-based, so subtracting 1 gives the index that RemoveShapesByName
        // expects. Every slide is searched, and each slide without the shape logs a warning.
        foreach (ISlide slide in presentation.Slides)
        {
            RemoveShapesByName(presentation, AnnotationShapeBuilder.ShapeName(annotation.Id), slide.SlideNumber - 1);
        }
    }
    private void RemoveShapesByName(Presentation presentation, string shapeName, int slideIdx)
    {
        ISlide slide = presentation.Slides[slideIdx];
        // Matches are collected first and removed afterwards, so the slide's shape collection is
        // not changed while it is enumerated. Every shape with the name is removed, not only the
        // first.
        List<IShape> list = new List<IShape>();
        foreach (IShape shape in slide.Shapes)
        {
            if (shape.Name == shapeName)
            {
                list.Add(shape);
            }
        }
        if (list.Count == 0)
        {
            _logWriter.beju(_resources.LocalizeWithCulture("SHAPE.WAS.NOT.FOUND", _culture) + " - " + shapeName, LogLevel2.Warning);
            return;
        }
        foreach (IShape item in list)
        {
            slide.Shapes.Remove(item);
        }
    }
    private void RemoveComment(Presentation presentation, MetadataHolder2 commentData)
    {
        // Only the first author whose name equals the label is searched; the return after its loop
        // ends the method even when nothing matched.
        foreach (ICommentAuthor commentAuthor in presentation.CommentAuthors)
        {
            if (commentAuthor.Name != commentData.GetLabel())
                continue;
            for (int i = 0; i < ((ICollection)commentAuthor.Comments).Count; i++)
            {
                int? num = commentAuthor.Comments[i].Slide.SlideNumber - 1;
                int? num2 = commentData.GetNumber();
                // The nullable check counts two null indexes as equal and a null against a value
                // as different. Example: a comment on slide 3 has index 2, which matches a
                // GetNumber of 2. Only the first comment that matches on index, text and time is
                // removed.
                if (num.GetValueOrDefault() == num2.GetValueOrDefault() && num.HasValue == num2.HasValue && commentAuthor.Comments[i].Text == commentData.GetText() && IsSameTime(commentAuthor.Comments[i], commentData))
                {
                    commentAuthor.Comments.RemoveAt(i);
                    return;
                }
            }
            return;
        }
    }
    private AutoShape FindAutoShape(ISlide slide, DefaultShapeState shapeState)
    {
        foreach (IShape shape in slide.Shapes)
        {
            // Top-level shapes are compared directly by name. Group shapes are searched through
            // their flattened leaf shapes, so a match inside a nested group is found. A matched
            // shape that is not an AutoShape makes the cast throw.
            if (!(shape is GroupShape { } groupShape))
            {
                if (shape.Name == shapeState.GeneratedName || shape.Name == shapeState.ShapeOldName)
                {
                    return (AutoShape)shape;
                }
                continue;
            }
            foreach (IShape item in FlattenGroup(groupShape))
            {
                if (item.Name == shapeState.GeneratedName || item.Name == shapeState.ShapeOldName)
                {
                    return (AutoShape)item;
                }
            }
        }
        return null;
    }
    private void RestoreParagraphs(AutoShape autoShape, DefaultShapeState shapeState)
    {
        // Portions are restored only in paragraphs whose text still equals the saved text. Each
        // such paragraph is first split into one portion per character, and the saved formatting
        // is applied only when the portion count equals the saved count. Example: "Hi" splits into
        // 2 portions, which matches a saved state of length 2.
        for (int i = 0; i < autoShape.TextFrame.Paragraphs.Count; i++)
        {
            DefaultParagraphState defaultParagraphState = shapeState.ParagraphStates[i];
            IParagraph paragraph = autoShape.TextFrame.Paragraphs[i];
            if (paragraph.Text == defaultParagraphState.ParagraphText)
            {
                AnnotationPortionEditor.SplitPortionsIntoCharacters(paragraph as Paragraph);
                if (defaultParagraphState.PortionState.Length == paragraph.Portions.Count)
                {
                    AnnotationPortionEditor.RestorePortionStates(paragraph, defaultParagraphState);
                }
            }
        }
    }
    private void RebuildParagraphs(AutoShape autoShape, DefaultShapeState shapeState)
    {
        // The current paragraphs are discarded and recreated from the saved states. The loop then
        // reapplies per-character formatting with the same text and count checks as
        // RestoreParagraphs.
        autoShape.TextFrame.Paragraphs.Clear();
        AddParagraphs(autoShape, shapeState);
        for (int i = 0; i < autoShape.TextFrame.Paragraphs.Count; i++)
        {
            DefaultParagraphState defaultParagraphState = shapeState.ParagraphStates[i];
            IParagraph paragraph = autoShape.TextFrame.Paragraphs[i];
            if (paragraph.Text == defaultParagraphState.ParagraphText)
            {
                AnnotationPortionEditor.SplitPortionsIntoCharacters(paragraph as Paragraph);
                if (defaultParagraphState.PortionState.Length == paragraph.Portions.Count)
                {
                    AnnotationPortionEditor.RestorePortionStates(paragraph, defaultParagraphState);
                }
            }
        }
    }
    private void AddParagraphs(AutoShape autoShape, DefaultShapeState shapeState)
    {
        // One new paragraph is added for each saved state, in order, with the saved
        // paragraph-level state applied before it is added.
        for (int i = 0; i < shapeState.ParagraphStates.Length; i++)
        {
            IParagraph paragraph = new Paragraph();
            AnnotationStateMapper.ApplyParagraphState(paragraph, shapeState.ParagraphStates[i]);
            autoShape.TextFrame.Paragraphs.Add(paragraph);
        }
    }
    private List<IShape> FlattenGroup(GroupShape group)
    {
        List<IShape> list = new List<IShape>();
        foreach (IShape item in group.Shapes)
        {
            // Only shapes whose runtime type is exactly GroupShape are recursed into. The result
            // holds the leaf shapes only, not the groups that contained them.
            if (item.GetType() == typeof(GroupShape))
            {
                GroupShape group2 = (GroupShape)item;
                foreach (IShape item2 in FlattenGroup(group2))
                {
                    list.Add(item2);
                }
            }
            else
            {
                list.Add(item);
            }
        }
        return list;
    }
    private void RemoveMetadata(Presentation presentation)
    {
        int num2;
        // Properties are removed as Annotations_0, Annotations_1 and onward until the first
        // missing index. Example: with _0, _1 and _3 present, _0 and _1 are removed and _3 stays.
        for (num2 = 0; presentation.DocumentProperties.ContainsCustomProperty("Annotations_" + num2); num2++)
        {
            presentation.DocumentProperties.RemoveCustomProperty("Annotations_" + num2);
        }
        _logWriter.beju(_resources.LocalizeWithCulture("METADATA.CLEANUP", _culture));
    }
    /// <summary>
    /// Both times are converted to UTC and must differ by less than one second. Example: 10:00:00.4
    /// and 10:00:01.2 differ by 0.8 s and count as the same time.
    /// </summary>
    private bool IsSameTime(IComment comment, MetadataHolder2 commentData)
    {
        DateTime createdTime = comment.CreatedTime;
        createdTime = createdTime.ToUniversalTime();
        DateTime dateTime = commentData.GetTimestamp();
        return Math.Abs(createdTime.Subtract(dateTime.ToUniversalTime()).TotalSeconds) < 1.0;
    }
}
internal static class TextFormatDetector2
{
    /// <summary>
    /// Lists the two text types this detector recognises, XML and CSS.
    /// </summary>
    private static readonly List<TextType> SupportedTypes = new List<TextType> { TextType.Xml, TextType.Css };

    private static bool IsCss(string text)
    {
        try
        {
            // Text counts as CSS when tokenising and parsing yield at least one rule. Any
            // exception from the parse is treated as "not CSS".
            return !SequenceUtilities.IsNullOrEmpty<IItemProvider>(CssComponentParser.ParseRules(CssTokenizer.Tokenize(CharStream.adqs(text))));
        }
        catch
        {
            return false;
        }
    }

		/// <summary>
		/// Reads the whole stream with the given encoding and then moves the stream to the given
		/// position, whatever position it started at.
		/// </summary>
		private static bool IsCss(Stream stream, long length, Encoding encoding)
		{
			bool result = IsCss(new StreamReader(stream, encoding).ReadToEnd());
			stream.Position = length;
			return result;
		}

    private static bool IsXml(string xml)
    {
        using StringReader input = new StringReader(xml);
        return IsXml(input);
    }

    /// <summary>
    /// Reads the stream to its end through the XML check, then moves it to the given position. The
    /// reader uses StreamReader's default encoding detection.
    /// </summary>
    private static bool IsXml(Stream content, long length)
    {
        bool result = IsXml(new StreamReader(content));
        content.Position = length;
        return result;
    }

    /// <summary>
    /// The text counts as XML only if it loads completely into an XmlDocument, which checks that it
    /// is well-formed. External resources are not resolved and DTDs are skipped. Only XmlException
    /// is turned into false; other exceptions reach the caller.
    /// </summary>
    private static bool IsXml(TextReader input)
    {
        using XmlReader reader = XmlReader.Create(input, new XmlReaderSettings
        {
            XmlResolver = null,
            DtdProcessing = DtdProcessing.Ignore
        });
        try
        {
            new XmlDocument().Load(reader);
            return true;
        }
        catch (XmlException)
        {
            return false;
        }
    }
}
/// <summary>
/// Maps integer codes to display names for EnumValueInterpreter3. -1 maps to "n/a", and codes
/// missing from the table, such as 6, have no entry.
/// </summary>
internal sealed class ImageQualityLookup : EnumValueInterpreter3<int> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> QualityNames = new Dictionary<int, string>
   {
      {
         -1,
         "n/a"
      },
      {
         1,
         "Economy"
      },
      {
         2,
         "Normal"
      },
      {
         3,
         "Fine"
      },
      {
         4,
         "RAW"
      },
      {
         5,
         "Superfine"
      },
      {
         7,
         "CRAW"
      },
      {
         130,
         "Light (RAW)"
      },
      {
         131,
         "Standard (RAW)"
      }
   };
}

internal static class HtmlEncoder {
    public static string Encode(string content) {
        // A null input returns null instead of throwing.
        if(content == null) {
            return null;
        }
        var builder = new StringBuilder(content.Length);
        int length = content.Length;
        for(int index = 0; index < length; ++index) {
            switch(content[index]) {
            // The four markup characters become named entities; every other character below
            // U+00A0, control characters included, is copied as is.
            case '<':
                builder.Append("&lt;");
                continue;
            case '>':
                builder.Append("&gt;");
                continue;
            case '"':
                builder.Append("&quot;");
                continue;
            case '&':
                builder.Append("&amp;");
                continue;
            default:
                // Every character above U+009F becomes a decimal reference, so 'é' (U+00E9) is
                // written as "&#233;". The apostrophe is not encoded.
                if(content[index] > '\u009f') {
                    builder.Append("&#");
                    builder.Append(((int)content[index]).ToString(CultureInfo.InvariantCulture));
                    builder.Append(';');
                    continue;
                }
                builder.Append(content[index]);
                continue;
            }
        }
        // Line breaks are replaced after encoding, with "\r\n" first, so a CRLF pair becomes one
        // <br> instead of two. Example: "a\r\nb\rc" becomes "a<br>b<br>c".
        return builder.ToString().Replace("\r\n", "<br>").Replace("\r", "<br>").Replace("\n", "<br>");
    }
}

/// <summary>
/// Subclasses supply the colour mapping and the image processing step. The shared methods apply
/// them to shapes, text entries and raw image bytes.
/// </summary>
internal abstract class DocumentTransformer : IBinaryTransform
{
   [MarkerAttribute2(true)]
   public abstract void ProcessPackage(ImageProcessor p0);

   public abstract ArgbColor3 Transform(ArgbColor3 p0);

   /// <summary>
   /// The style's brush and the fill are each transformed when present; a shape with neither is
   /// left unchanged.
   /// </summary>
   public void ApplyToDocument(AnnotationShape p0)
   {
      bool num = p0.GetStyle() != null;
      if (num)
      {
         this.ApplyToBrush(p0.GetStyle().bsvn());
      }
      bool flag = p0.GetFill() != null;
      if (flag)
      {
         this.ApplyToBrush(p0.GetFill());
      }
   }

   private void ApplyToBrush(Brush2 p0)
   {
      Brush2 brush = p0;
      bool flag = brush == null;
      if (!flag)
      {
         // The brush is given this transformer to apply to itself; a null brush is skipped by the
         // check above.
         brush.__nb47fa026b6170350e32d82fb(this);
      }
   }

   public void ApplyToEntry(StyledText p0)
   {
      // The fill and outline colours each pass through the subclass's Transform.
      p0.SetFillColor(this.Transform(p0.GetFillColor()));
      p0.SetOutlineColor(this.Transform(p0.GetOutlineColor()));
   }

   public byte[] Transform(byte[] p0)
   {
      byte[] result;
      try
      {
         // The subclass first processes the loaded image, then any pending overlay is applied,
         // then the result is saved. The using block disposes the processor on every path.
         using (ImageProcessor processor = new ImageProcessor(p0))
         {
            this.ProcessPackage(processor);
            processor.ApplyPendingOverlay();
            result = processor.SaveToBytes();
         }
      }
      catch
      {
         // Any failure while loading, processing or saving gives the bytes from
         // ImageDecoder.bywc() instead of an exception.
         result = ImageDecoder.bywc();
      }
      return result;
   }
}

internal static class PipelineFactory2
{
   /// <summary>
   /// The steps are yielded lazily in this fixed order, so each enumeration creates new instances.
   /// Only the trial page-range step receives the settings.
   /// </summary>
   public static IEnumerable<IConvertProcessor> CreateSteps(ConverterSettings converterSettings)
   {
      yield return new InputStep();
      yield return new ConversionHandlerRouter();
      yield return new PageRotationConverter();
      yield return new TrialPageRangeConverter(converterSettings);
      yield return new WatermarkProcessor();
      yield return new FinalizeStep();
   }
}

internal sealed class CompressedPayload
{
   /// <summary>
   /// The wrapped sequence; both read methods parse it again on every call.
   /// </summary>
   internal SequenceItem Source;

   public CompressedPayload(SequenceItem iverCompressedSector)
   {
      this.Source = iverCompressedSector;
   }

   /// <summary>
   /// The content is parsed as CompressedData, and its window's content must be DerOctets2, or the
   /// cast throws. Those octets are inflated through zlib. An IOException while reading becomes a
   /// ContentException, and the finally block closes the zlib stream either way.
   /// </summary>
   public byte[] ReadDecompressed()
   {
      CompressedData data = CompressedData.FromObject((object)this.Source.GetContent7());
      SequenceItem window = data.GetWindow();
      DerOctets2 octets = (DerOctets2)window.GetContent7();
      ZlibStream zlibStream = new ZlibStream(octets.__n260eadd7d85e3e68faea7a3f());
      try
      {
         return CmsEnvelopeEncoder.amoe(zlibStream);
      }
      catch (IOException ex)
      {
         throw new ContentException("exception reading compressed stream.", ex);
      }
      finally
      {
         zlibStream.Close();
      }
   }

   /// <summary>
   /// Same parse as ReadDecompressed, but zlib reads from a read-only MemoryStream over the octets'
   /// encoded bytes, and P_1 is passed through to amod.
   /// </summary>
   public byte[] ReadDecompressedBlock(int P_1)
   {
      CompressedData data = CompressedData.FromObject((object)this.Source.GetContent7());
      SequenceItem window = data.GetWindow();
      DerOctets2 octets = (DerOctets2)window.GetContent7();
      ZlibStream stream = new ZlibStream(new MemoryStream(octets.GetEncoded(), false));
      byte[] result;
      try
      {
         result = CmsEnvelopeEncoder.amod(stream, P_1);
      }
      catch (IOException ex)
      {
         throw new ContentException("exception reading compressed stream.", ex);
      }
      return result;
   }

   public SequenceItem GetInnerStream()
   {
      return this.Source;
   }

   public byte[] GetBytes()
   {
      return this.Source.GetBytes();
   }
}

/// <summary>
/// Carries an integer error code next to the message. The code is set at construction and can be
/// changed later with SetErrorCode.
/// </summary>
internal sealed class ErrorCodeException : ApplicationException
{
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private int _errorCode;

   public ErrorCodeException(int aureusValue, string message)
      : base(message)
   {
      this._errorCode = aureusValue;
   }

   public int GetErrorCode()
   {
      return this._errorCode;
   }

   public void SetErrorCode(int value)
   {
      this._errorCode = value;
   }
}

/// <summary>
/// All offsets are measured from _startIndex, so a TIFF block embedded inside a larger stream can
/// be parsed in place.
/// </summary>
internal sealed class IfdParser
{
   private readonly long _startIndex;

   private readonly Stream _stream;

   private readonly BinaryCodec _reader;

   public IfdParser(long startIndex, Stream source, BinaryCodec dataReader)
   {
      this._startIndex = startIndex;
      this._stream = source;
      this._reader = dataReader;
   }

   public MetadataNode[] ReadIfdChain()
   {
      // Bytes 4 to 7 of a TIFF header hold the offset of the first IFD.
      this.Seek(4L);
      uint num = this._reader.ReadUInt32(this._stream, 4);
      MetadataNode previous = null;
      List<MetadataNode> list = new List<MetadataNode>();
      HashSet<uint> visitedOffsets = new HashSet<uint>();
      int num2 = 0;
      MetadataNode node;
      do
      {
         // Each IFD becomes a node numbered from 0 in read order. Each node is passed the node
         // read after it through AttachParent.
         visitedOffsets.Add(num);
         TiffTagReader tags = this.ReadIfd(num);
         node = new MetadataNode(num, num2++, tags);
         if (previous != null)
         {
            previous.AttachParent(node);
         }
         list.Add(node);
         previous = node;
         // According to the TIFF layout, the 4 bytes right after an IFD's last entry hold the next
         // IFD's offset; this read depends on where ReadIfd left the stream.
         num = this._reader.ReadUInt32(this._stream, 4);
      }
      while (num != 0U && this._stream.Length > (long)((ulong)num) && !visitedOffsets.Contains(num));
      return list.ToArray();
   }

   public TiffIfd ReadTagEntry(MetadataNode unit, RawTagEntry entry)
   {
      bool condition = entry.IsSecondaryTag();
      // Only entries that point to a secondary IFD are accepted; any other entry fails the guard.
      Guard.ThrowIfFalse(condition, "tag.IsPrivateIfd");
      uint offset = ExifTagHelper.GetValue(entry, this._reader);
      TiffTagReader tags = this.ReadIfd(offset);
      return new TiffIfd(offset, IfdParser.ComputeDataSize(offset, tags, this._reader), unit, entry, tags);
   }

   public TiffTagReader ReadIfd(uint offset)
   {
      this.Seek((long)((ulong)offset));
      // An IFD starts with a 2-byte entry count, followed by that many entries.
      int num = this._reader.ReadUInt16(this._stream, 2);
      List<RawTagEntry> list = new List<RawTagEntry>();
      for (int i = 0; i < num; i++)
      {
         RawTagEntry item = this.ReadEntry();
         list.Add(item);
      }
      return new TiffTagReader(this._stream, this._reader, list);
   }

   private kwh CreateHeader(MetadataNode[] units)
   {
      uint bytePosition = (uint)_startIndex;
      return new kwh(bytePosition, units[0]);
   }

   /// <summary>
   /// Each 12-byte entry is a 2-byte tag id, a 2-byte type, a 4-byte count and 4 raw bytes that
   /// hold either the value or an offset to it.
   /// </summary>
   private RawTagEntry ReadEntry()
   {
      ushort num = this._reader.ReadUInt16(this._stream, 2);
      ushort num2 = this._reader.ReadUInt16(this._stream, 2);
      uint num3 = this._reader.ReadUInt32(this._stream, 4);
      byte[] value = this._reader.ReadBytes(this._stream, 4);
      BitConverter.ToInt32(value, 0);
      RawTagEntry result = new RawTagEntry();
      result.SetId((uint)num);
      result.SetTagType((RawTagType)num2);
      result.SetCount(num3);
      result.SetValue(value);
      return result;
   }

   public static uint ComputeDataSize(uint baseOffset, TiffTagReader reader, BinaryCodec dataReader)
   {
      // The size runs from the IFD start to the furthest end of any tag data stored outside the
      // entries. Example: base 100, an entry table ending at 200, and a tag with data at 300 of
      // length 50 give an end of 350 and a size of 250.
      uint num = baseOffset + ExifTagHelper.GetIfdSize((ushort)reader.GetTags().Count);
      foreach (RawTagEntry current in reader.GetTags())
      {
         bool flag = !current.HasExternalData();
         if (!flag)
         {
            RawTagEntry tag = current;
            uint value = ExifTagHelper.GetValue(tag, dataReader) + tag.GetByteLength();
            num = Math.Max(num, value);
         }
      }
      return num - baseOffset;
   }

   private void Seek(long offsetInBytes)
   {
      this._stream.Seek(this._startIndex + offsetInBytes, SeekOrigin.Begin);
   }
}

internal sealed class LineBreakElement2 : HtmlElementBase2
{
   /// <summary>
   /// The element name is wbr; the HTML standard counts wbr as both flow and phrasing content,
   /// which ContentCategories returns.
   /// </summary>
   public const string TagName = "wbr";

   public override string __nf4deaff15f475253b420a0a0()
   {
      return "wbr";
   }

   public override ElementCategory ContentCategories()
   {
      return ElementCategory.Flow | ElementCategory.Phrasing;
   }

   protected internal override CssNodeBase CloneElement()
   {
      LineBreakElement2 clone = new LineBreakElement2();
      // The null exclusion list means every attribute is copied to the new element.
      AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), null);
      return clone;
   }
}
