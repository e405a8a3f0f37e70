/*
 * Maps stored annotation records to annotation model objects, and defines a fixed root HTML
 * element node, a two-valued quote-character type and an image-signature search step for slide
 * presentations. ConvertAnnotations picks a model type from each record's AnnotationKind and fills
 * its type-specific fields; FillCommon then adds the shared fields, replies and user. Users are
 * reused by GUID through a static cache that lives for the whole process. RootHtmlElement refuses
 * most tree edits and accepts only HEAD and BODY as children. PresentationImageSearcher matches
 * picture frames slide by slide against image search options and adds the hits to a search result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Slides;
using GalnoRas.Annotation.Domain;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using Newtonsoft.Json;
using AnnotationType = GalnoRas.Annotation.Domain.AnnotationType;
using PenStyle = GalnoRas.Annotation.Models.PenStyle;
using Point = GalnoRas.Annotation.Models.Point;
using Reply = GalnoRas.Annotation.Models.Reply;
using User = GalnoRas.Annotation.Models.User;

/// <summary>
/// Stateless apart from the user cache, so repeated conversions share User instances for the same
/// creator GUID.
/// </summary>
internal static class AnnotationMapper
{
    /// <summary>
    /// Translates the stored pen style key into the model pen style; a key outside these six
    /// entries makes the indexer throw KeyNotFoundException, while a null PenStyle never reaches
    /// this map and becomes Solid instead.
    /// </summary>
    private static readonly global::System.Collections.Generic.Dictionary<global::PenStyleKey, PenStyle> PenStyleMap = new Dictionary<PenStyleKey, PenStyle>
    {
        { PenStyleKey.Solid, PenStyle.Solid }, { PenStyleKey.Dash, PenStyle.Dash }, { PenStyleKey.DashDot, PenStyle.DashDot }, { PenStyleKey.Dot, PenStyle.Dot }, { PenStyleKey.LongDash, PenStyle.LongDash }, { PenStyleKey.DashDotDot, PenStyle.DashDotDot }
    };

    /// <summary>
    /// Keyed by creator or reply-author GUID; entries are never removed, so the first email and
    /// name seen for a GUID win for the rest of the process.
    /// </summary>
    private static readonly global::System.Collections.Generic.Dictionary<string, User> UserCache = new Dictionary<string, User>();

    /// <summary>
    /// Returns one model per record whose kind is listed below, in input order; records of any
    /// other kind are skipped by the default branch. A null array throws when the loop starts.
    /// </summary>
    public static List<GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase> ConvertAnnotations(AnnotationInfo[] annotations)
    {
        // Declared outside the loop and assigned in every case that reaches FillCommon; the
        // default branch continues before the variable is read.
        AnnotationBase annotation;
        var result = new List<AnnotationBase>();
        foreach (var info in annotations)
        {
            switch (info.AnnotationKind)
            {
                case AnnotationType.Area:
                    annotation = new AreaAnnotation
                    {
                        Box = ToRectangle(info.Box),
                        Opacity = info.Opacity,
                        BackgroundColor = info.BackgroundColor,
                        PenColor = info.PenColor,
                        PenStyle = (info.PenStyle == null ? PenStyle.Solid : PenStyleMap[info.PenStyle.Value]),
                        PenWidth = info.PenWidth
                    };

                    break;
                case AnnotationType.Arrow:
                    annotation = new ArrowAnnotation
                    {
                        Box = ToRectangle(info.Box),
                        Opacity = info.Opacity,
                        PenColor = info.PenColor,
                        PenStyle = (info.PenStyle == null ? PenStyle.Solid : PenStyleMap[info.PenStyle.Value]),
                        PenWidth = info.PenWidth
                    };

                    break;
                case AnnotationType.Distance:
                    annotation = new DistanceAnnotation
                    {
                        Box = ToRectangle(info.Box),
                        Opacity = info.Opacity,
                        PenColor = info.PenColor,
                        PenStyle = (info.PenStyle == null ? PenStyle.Solid : PenStyleMap[info.PenStyle.Value]),
                        PenWidth = info.PenWidth
                    };

                    break;
                case AnnotationType.Ellipse:
                    annotation = new EllipseAnnotation
                    {
                        Box = ToRectangle(info.Box),
                        Opacity = info.Opacity,
                        BackgroundColor = info.BackgroundColor,
                        PenColor = info.PenColor,
                        PenStyle = (info.PenStyle == null ? PenStyle.Solid : PenStyleMap[info.PenStyle.Value]),
                        PenWidth = info.PenWidth
                    };

                    break;
                // Link and the text-markup kinds take their geometry from SvgPath as a JSON point
                // list instead of from Box.
                case AnnotationType.Link:
                    annotation = new LinkAnnotation
                    {
                        Points = ToPoints(info.SvgPath),
                        Opacity = info.Opacity,
                        Url = ((TextFieldInfo)info).FieldText,
                        FontColor = info.FontColor
                    };

                    break;
                // Point, Polyline, ResourcesRedaction and TextRedaction carry only geometry here,
                // plus the fields FillCommon sets.
                case AnnotationType.Point:
                    annotation = new PointAnnotation
                    {
                        Box = ToRectangle(info.Box)
                    };

                    break;
                case AnnotationType.Polyline:
                    annotation = new PolylineAnnotation
                    {
                        Box = ToRectangle(info.Box)
                    };

                    break;
                case AnnotationType.Text:
                    // A record of kind Text becomes a HighlightAnnotation.
                    annotation = new HighlightAnnotation
                    {
                        Points = ToPoints(info.SvgPath),
                        Opacity = info.Opacity,
                        BackgroundColor = info.BackgroundColor,
                        FontColor = info.FontColor
                    };

                    break;
                case AnnotationType.Watermark:
                    annotation = new WatermarkAnnotation
                    {
                        Box = ToRectangle(info.Box),
                        Angle = info.Angle,
                        Opacity = info.Opacity,
                        Text = ((TextFieldInfo)info).FieldText,
                        FontColor = info.FontColor,
                        FontFamily = ((TextFieldInfo)info).FontFamily,
                        FontSize = ((TextFieldInfo)info).FontSize
                    };

                    break;
                case AnnotationType.ResourcesRedaction:
                    annotation = new ResourcesRedactionAnnotation
                    {
                        Box = ToRectangle(info.Box)
                    };

                    break;
                case AnnotationType.TextField:
                    annotation = new TextFieldAnnotation
                    {
                        Box = ToRectangle(info.Box),
                        Opacity = info.Opacity,
                        BackgroundColor = info.BackgroundColor,
                        PenColor = info.PenColor,
                        PenStyle = (info.PenStyle == null ? PenStyle.Solid : PenStyleMap[info.PenStyle.Value]),
                        PenWidth = info.PenWidth,
                        Text = ((TextFieldInfo)info).FieldText,
                        FontColor = info.FontColor,
                        FontFamily = ((TextFieldInfo)info).FontFamily,
                        FontSize = ((TextFieldInfo)info).FontSize
                    };

                    break;
                case AnnotationType.TextRedaction:
                    annotation = new TextRedactionAnnotation
                    {
                        Points = ToPoints(info.SvgPath)
                    };

                    break;
                case AnnotationType.TextReplacement:
                    annotation = new ReplacementAnnotation
                    {
                        Points = ToPoints(info.SvgPath),
                        Opacity = info.Opacity,
                        FontColor = info.FontColor,
                        BackgroundColor = info.BackgroundColor,
                        TextToReplace = ((TextFieldInfo)info).FieldText
                    };

                    break;
                case AnnotationType.TextStrikeout:
                    annotation = new StrikeoutAnnotation
                    {
                        Points = ToPoints(info.SvgPath),
                        Opacity = info.Opacity,
                        FontColor = info.FontColor
                    };

                    break;
                case AnnotationType.TextUnderline:
                    annotation = new UnderlineAnnotation
                    {
                        Points = ToPoints(info.SvgPath),
                        Opacity = info.Opacity,
                        FontColor = info.FontColor,
                        BackgroundColor = info.BackgroundColor,
                        UnderlineColor = info.GetZOrder()
                    };

                    break;
                case AnnotationType.TextSquiggly:
                    annotation = new SquigglyAnnotation
                    {
                        Points = ToPoints(info.SvgPath),
                        Opacity = info.Opacity,
                        FontColor = info.FontColor,
                        BackgroundColor = info.BackgroundColor,
                        SquigglyColor = (int)(info.SquigglyColor.Value)
                    };

                    break;
                default:
                    continue;
            }

            // Runs only for kinds that produced an annotation, so every model in the result has
            // its shared fields set.
            FillCommon(annotation, info);
            result.Add(annotation);
        }

        return result;
    }

    /// <summary>
    /// Copies X, Y, Width and Height into the model rectangle in that order.
    /// </summary>
    private static GalnoRas.Annotation.Models.Rectangle ToRectangle(GalnoRas.Annotation.Domain.Rectangle rectangle)
    {
        return new GalnoRas.Annotation.Models.Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
    }

    /// <summary>
    /// Expects svgPath to be a JSON array of objects with X and Y, for example [{"X":1.5,"Y":2}],
    /// which yields one Point(1.5f, 2f); coordinates are narrowed to float.
    /// </summary>
    private static List<GalnoRas.Annotation.Models.Point> ToPoints(string svgPath)
    {
        List<Point> points;
        var parsed = JsonConvert.DeserializeObject<GalnoRas.Annotation.Domain.Point[]>(svgPath);
        var list = new List<Point>();
        points = list;

        // If the JSON text is the literal null, parsed is null and this loop throws.
        foreach (var point in parsed)
        {
            points.Add(new Point((float)point.X, (float)point.Y));
        }

        return points;
    }

    /// <summary>
    /// Fills the fields every annotation kind shares; a null Replies array becomes an empty list,
    /// so Replies on the model is never null.
    /// </summary>
    private static void FillCommon(AnnotationBase annotation, AnnotationInfo info)
    {
        annotation.CreatedOn = info.GetCreated();
        annotation.Message = info.Text;
        annotation.PageNumber = info.PageNumber;
        annotation.Replies = (info.Replies == null ? new List<Reply>() : ToReplies(info.Replies));
        annotation.StateBeforeAnnotation = info.StateBefore;
        annotation.User = GetUser(info.CreatorGuid, info.CreatorEmail, info.CreatorName);
    }

    /// <summary>
    /// Builds replies in array order and links each one to its parent by matching the parent GUID
    /// against the Guid of every reply info.
    /// </summary>
    private static List<Reply> ToReplies(AnnotationReplyInfo[] replyInfos)
    {
        var replies = new List<Reply>();
        foreach (var replyInfo in replyInfos)
        {
            var reply = new Reply
            {
                Comment = replyInfo.Text,
                RepliedOn = replyInfo.GetCreated(),
                User = GetUser(replyInfo.UserGuid, replyInfo.UserEmail, replyInfo.UserName)
            };

            // Replies without a parent GUID stay at the top level.
            if (!string.IsNullOrEmpty(replyInfo.ParentReplyGuid))
            {
                var index = -1;
                for (var i = 0; i < replyInfos.Length; i++)
                {
                    if (replyInfos[i].Guid.Equals(replyInfo.ParentReplyGuid))
                    {
                        index = i;
                        break;
                    }
                }

                // The position found in replyInfos is used to index replies, which holds only the
                // replies built so far, so the parent has to come earlier in the array than its
                // child. With [A, B(parent A)], A is at index 0 in both lists and B links to it.
                reply.ParentReply = replies[index];
            }

            replies.Add(reply);
        }

        return replies;
    }

    /// <summary>
    /// A non-empty GUID always returns the cached User, creating it on first sight; without a GUID
    /// a fresh, uncached User is returned, or null when both email and name are empty.
    /// </summary>
    private static User GetUser(string guid, string email, string name)
    {
        if (!string.IsNullOrEmpty(guid) && UserCache.ContainsKey(guid))
        {
            return UserCache[guid];
        }

        // Reached only when the GUID is not cached yet, so Add cannot hit a duplicate key unless
        // another thread adds the same GUID at the same time.
        if (!string.IsNullOrEmpty(guid))
        {
            UserCache.Add(guid, new User
            {
                Email = email,
                Name = name
            });

            return UserCache[guid];
        }

        return string.IsNullOrEmpty(email) && string.IsNullOrEmpty(name) ? null : new User
        {
            Email = email,
            Name = name
        };
    }
}

/// <summary>
/// Node for the html root: it has no parent or siblings, cannot be removed, wrapped or given text,
/// and validates children so that only HEAD and BODY pass.
/// </summary>
internal sealed class RootHtmlElement : ElementNode4
{
    public const string TagName = "html";

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName2()
    {
        return TagName;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override ContentCategories CreateWriter()
    {
        return ContentCategories.None;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.None;
    }

    /// <summary>
    /// The check compares exact runtime types, so a subclass of HeadElement or BodyElement is
    /// rejected too. A failed check returns an OperationResult holding the message instead of
    /// throwing; only a null child throws.
    /// </summary>
    public override OperationResult ValidateChild<T>(T childElement)
    {
        if (Validator.IsNull(childElement))
        {
            throw new ArgumentNullException("childElement");
        }

        return childElement.GetType() != typeof(HeadElement) && childElement.GetType() != typeof(BodyElement) ? new OperationResult(string.Format("Only HEAD and BODY elements can be added as child to the HTML root element, but not the specified '{0}' element with content category '{1}'", childElement.GetName2(), childElement.CreateWriter())) : OperationResult.Success;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override ElementNode4 GetParentElement()
    {
        return null;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override DocumentNode2 PreviousSibling()
    {
        return null;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override DocumentNode2 NextSibling()
    {
        return null;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override DocumentNode FindPreviousOfType()
    {
        return null;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override DocumentNode FindNextOfType()
    {
        return null;
    }

    /// <summary>
    /// Always throws NotSupportedException.
    /// </summary>
    public override T AddChild<T>(T element)
    {
        throw new NotSupportedException(string.Format("Cannot {0} {1} {2} root HTML element", "prepend",
            "element", "before"));
    }

    /// <summary>
    /// Always throws NotSupportedException.
    /// </summary>
    public override T RemoveChild<T>(T element)
    {
        throw new NotSupportedException(string.Format("Cannot {0} {1} {2} root HTML element", "append",
            "element", "after"));
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsRemovable()
    {
        return false;
    }

    public override ElementNode4 PrependText(string text)
    {
        throw new NotSupportedException(string.Format("Cannot {0} {1} {2} root HTML element", "prepend", "text",
            "before"));
    }

    public override ElementNode4 AppendText(string text)
    {
        throw new NotSupportedException(string.Format("Cannot {0} {1} {2} root HTML element", "append", "text",
            "after"));
    }

    public override void CastTo()
    {
        throw new NotSupportedException("Cannot detach a root element");
    }

    public override void Remove()
    {
        throw new NotSupportedException("Cannot cut off a root element");
    }

    public override DocumentNode2 WrapIn<T>(T element)
    {
        throw new NotSupportedException("Cannot push an HTML element to be a parent for the root HTML element");
    }

    /// <summary>
    /// Always throws, because the root's child set is fixed.
    /// </summary>
    public override T SetSingleChild<T>(T element)
    {
        throw new NotSupportedException(
            "Cannot push an HTML element to be a new single child for the root HTML element, because the root should have only 2 fixed children: HEAD and BODY");
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    /// <summary>
    /// Creates a new root and copies this element's context items into the clone's context, passing
    /// null as the third argument of CopyItems.
    /// </summary>
    public override DocumentNode Clone()
    {
        var clone = new RootHtmlElement();
        NamedItemCollection2.CopyItems(GetContext(), clone.GetContext(), null);
        return clone;
    }
}

/// <summary>
/// Two-valued quote type backed by a single flag. default(QuoteType2) has isDouble false and so
/// equals SingleQuote.
/// </summary>
internal struct QuoteType2 : IEquatable<QuoteType2>
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool isDouble;

    private QuoteType2(bool isDouble)
    {
        this.isDouble = isDouble;
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly QuoteType2 SingleQuote = new QuoteType2(false);

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly QuoteType2 DoubleQuote = new QuoteType2(true);

    /// <summary>
    /// Returns the character code: 34 for the quotation mark and 39 for the apostrophe.
    /// </summary>
    public int ToCode()
    {
        return isDouble ? 34 : 39;
    }

    public char ToChar()
    {
        return isDouble ? '"' : '\'';
    }

    /// <summary>
    /// HTML character entity for the quote, for writing it escaped inside an attribute value.
    /// </summary>
    public string ToEntity()
    {
        return isDouble ? "&quot;" : "&apos;";
    }

    public string ToWord()
    {
        return isDouble ? "double" : "single";
    }

    public override string ToString()
    {
        return isDouble ? "DoubleQuote" : "SingleQuote";
    }

    public bool Equals(QuoteType2 other)
    {
        return isDouble == other.isDouble;
    }

    /// <summary>
    /// Returns false for null and for boxed values of any other type; otherwise compares only the
    /// flag.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (ValueValidator.IsNull(obj))
            return false;

        return obj is QuoteType2 ? Equals((QuoteType2)obj) : false;
    }

    /// <summary>
    /// Matches Equals: two values with the same flag give the same hash.
    /// </summary>
    public override int GetHashCode()
    {
        return isDouble.GetHashCode();
    }

    public static bool operator ==(QuoteType2 left, QuoteType2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(QuoteType2 left, QuoteType2 right)
    {
        return !left.Equals(right);
    }

    public static explicit operator char(QuoteType2 quote)
    {
        return quote.ToChar();
    }

    /// <summary>
    /// Only ' and " convert; any other character throws ArgumentOutOfRangeException, and its code
    /// is part of the message, for example 'x' (code 120).
    /// </summary>
    public static explicit operator QuoteType2(char character)
    {
        if (character == '\'')
            return SingleQuote;

        if (character == '"')
            return DoubleQuote;

        throw new ArgumentOutOfRangeException("character", character, string.Format("Cannot cast a character '{0}' (code {1}) to the proper QuoteType - only quotation mark or apostrophe are allowed", character, (int)character));
    }

    /// <summary>
    /// Lets callers check a character before the explicit cast, which would throw for a non-quote.
    /// </summary>
    public static bool IsQuoteChar(char character)
    {
        return character == '\'' || character == '"';
    }
}

/// <summary>
/// Search refiner that adds image signatures found in picture frames of a presentation; it works
/// only when the walker is a PresentationSignatureSearcher with a loaded presentation and otherwise
/// returns the result unchanged.
/// </summary>
internal sealed class PresentationImageSearcher : TypeCache<PresentationImageSearcher>, ISearchRefiner
{
    public SearchResult Refine(SearchResult result, SearchResultWalker walker)
    {
        PresentationSignatureSearcher searcher;
        if ((searcher = walker as PresentationSignatureSearcher) != null)
        {
            Presentation presentation = searcher.Presentation();
            if (presentation != null)
            {
                List<ImageSignature> imageSignatureList = new List<ImageSignature>();
                // Maps each image search option to the 1-based slide numbers it covers, computed
                // from the slide count.
                Dictionary<ImageSearchOptions, List<int>> dictionary = new Dictionary<ImageSearchOptions, List<int>>();
                foreach (SearchOptions key1 in walker.GetTarget().GetSearchOptions())
                {
                    ImageSearchOptions key2;
                    if ((key2 = key1 as ImageSearchOptions) != null)
                    {
                        List<int> numList = key2.GetPageNumbers(presentation.Slides.Count);
                        // Options whose page list is empty are left out. A null list fails the !=
                        // 0 test, so it passes and is added to the map.
                        if (numList?.Count != 0)
                            dictionary.Add(key2, numList);
                    }
                }
                // Slide numbers are 1-based to match the page lists; the Slides collection is
                // indexed with index - 1.
                for (int index = 1; index <= presentation.Slides.Count; ++index)
                {
                    List<ImageSearchOptions> imageSearchOptionsList = new List<ImageSearchOptions>();
                    foreach (KeyValuePair<ImageSearchOptions, List<int>> keyValuePair in dictionary)
                    {
                        if (keyValuePair.Value.Contains(index))
                            imageSearchOptionsList.Add(keyValuePair.Key);
                    }
                    // Slides that no option covers are skipped, and the cancel check below also
                    // runs only for slides that were scanned.
                    if (imageSearchOptionsList.Count >= 1)
                    {
                        foreach (IShape shape in presentation.Slides[index - 1].Shapes)
                        {
                            PictureFrame pictureFrame = shape as PictureFrame;
                            // Options are tried in map order for each shape; non-picture shapes
                            // pass through the loop without any test.
                            foreach (ImageSearchOptions key in imageSearchOptionsList)
                            {
                                if (pictureFrame != null)
                                {
                                    byte[] binaryData = pictureFrame.PictureFormat?.Picture?.Image?.BinaryData;
                                    if (binaryData != null)
                                    {
                                        using (Stream memoryStream = StreamHelper.ToMemoryStream(binaryData))
                                        {
                                            if (ImageMatcher.IsValidImageStream(memoryStream, key))
                                            {
                                                System.Drawing.Rectangle rectangle = PresentationSignatureSearcher.GetShapeBounds(pictureFrame);
                                                GalnoRas.Signature.Domain.FileType fileType = TransparentSignatureRenderer.GetFileTypeFromPictureFrame(pictureFrame);
                                                ImageSignature imageSignature = ImageMatcher.CreateImageSignature(index, rectangle, memoryStream, key, fileType);
                                                imageSignatureList.Add(imageSignature);
                                                // Stops after the first matching option, so each
                                                // picture frame adds at most one signature even when
                                                // several options match it.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Cancellation is checked after each scanned slide; signatures found
                        // before cancelling are still added to the result below.
                        if (searcher.GetIsCanceled())
                            break;
                    }
                }
                // Signatures are held back until the scan ends and then added in slide and shape
                // order.
                foreach (ImageSignature imageSignature in imageSignatureList)
                    result.AddSignature(imageSignature);
                // Records that an image search ran, whether or not anything matched.
                searcher.LogSearchType(SignatureType.Image);
            }
        }
        return result;
    }
}
