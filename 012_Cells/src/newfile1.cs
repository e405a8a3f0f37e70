/// <summary>
/// Several independent helpers: an HTTP response check that throws a ServiceException for
/// unexpected statuses, a text-node tree, a record body builder, a builder of wrapped stream
/// transforms, a font-entry parser, a shape renderer, a fixed-stride position mapper, a path
/// builder and a stream that copies its traffic to two sinks. The response check depends on
/// CaptureRequestMethod running before ValidateResponse, since the two share only the stored
/// method. PathBuilder2 keeps a pending run of points that structural calls flush into the current
/// figure, so StartFigure must come first. StreamPipelineBuilder and RtfFontParser hold mutable
/// settings that are read when their results are built.
/// </summary>
internal sealed class ResponseErrorHandler : Authenticator
{
    /// <summary>
    /// Set by CaptureRequestMethod and read by ValidateResponse. It is null until the first
    /// capture, and then none of the method-specific exceptions match, so only 200 OK passes.
    /// </summary>
    private string requestMethod;

    public string Passthrough(string value)
    {
        return value;
    }

    public void CaptureRequestMethod(System.Net.WebRequest request, System.IO.Stream body)
    {
        // Only the method is kept; the body stream is not touched here. The value stays until the
        // next capture, so one instance tracks one request at a time.
        requestMethod = request.Method;
    }

    public void ValidateResponse(System.Net.HttpWebResponse response, System.IO.Stream body)
    {
        // Three method and status pairs are accepted besides 200 OK: one pooled method with 204 No
        // Content, and two others with 201 Created.
        if (requestMethod == StringPool.Lookup(-188220520) && response.StatusCode == System.Net.HttpStatusCode.NoContent)
        {
            return;
        }

        if (requestMethod == StringPool.Lookup(-188220531) && response.StatusCode == System.Net.HttpStatusCode.Created)
        {
            return;
        }

        if (requestMethod == StringPool.Lookup(-188220522) && response.StatusCode == System.Net.HttpStatusCode.Created)
        {
            return;
        }

        // Any other status, including a 204 or 201 paired with a different method, goes to
        // ThrowResponseError.
        if (response.StatusCode != System.Net.HttpStatusCode.OK)
        {
            ThrowResponseError(response, body);
        }
    }

    /// <summary>
    /// Every path ends in a ServiceException: an empty body, a deserialized error, the raw text, or
    /// the status description when reading or parsing fails.
    /// </summary>
    private void ThrowResponseError(System.Net.HttpWebResponse response, System.IO.Stream body)
    {
        try
        {
            // body.Length needs a seekable stream; if it throws, the general catch below reports
            // the status description instead.
            if (body.Length == 0L)
            {
                throw new ServiceException(response.StatusDescription, ErrorCatalog.BadRequestPrimary.Code, response.StatusCode, (string)null);
            }

            // Rewinds so the whole payload is read even if the stream's position was left
            // elsewhere.
            body.Position = 0L;
            // Disposing the reader also disposes body, so the stream cannot be reused after this
            // point.
            using (System.IO.StreamReader streamReader = new System.IO.StreamReader(body))
            {
                string text = streamReader.ReadToEnd();
                // A payload that deserializes into an ErrorHolder with an Error has that Error
                // thrown as is. Otherwise the raw text becomes the message. If Deserialize itself
                // throws, the general catch replaces the message with the status description.
                ErrorHolder errorHolder = (ErrorHolder)StringBinder.Deserialize(text, typeof(ErrorHolder));
                if (errorHolder == null || errorHolder.Error == null)
                {
                    errorHolder = new ErrorHolder();
                    errorHolder.Error = new ServiceException(text, ErrorCatalog.BadRequestPrimary.Code, response.StatusCode, (string)null);
                }

                throw errorHolder.Error;
            }
        }
        catch (ServiceException)
        {
            // Rethrown unchanged so the ServiceExceptions built above are not caught and rewrapped
            // by the general handler below.
            throw;
        }
        catch (System.Exception)
        {
            // Any other failure, such as an unreadable stream or a bad payload, is reported with
            // the status description, the BadRequestPrimary code and the response status.
            throw new ServiceException(response.StatusDescription, ErrorCatalog.BadRequestPrimary.Code, response.StatusCode, (string)null);
        }
    }
}

/// <summary>
/// Cell type whose value accessors always throw InvalidOperationException; subclasses that do not
/// override them reject both reading and writing a value.
/// </summary>
internal abstract class NotSupportedBase : CellBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue()
    {
        throw new System.InvalidOperationException();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetValue(object value)
    {
        throw new System.InvalidOperationException();
    }
}

internal class CompositeTextNode : TreeNode2
{
    /// <summary>
    /// Pooled default kept by the parameterless constructor; the other constructor replaces it.
    /// </summary>
    internal string text = StringPool.Lookup(-187698604);

    internal CompositeTextNode(string value)
    {
        text = value;
    }

    internal CompositeTextNode()
    {
    }

    /// <summary>
    /// Sets the prefix before visiting children in ardt order, so a child's Accept runs with this
    /// node's text as the prefix unless the child replaces it.
    /// </summary>
    internal override void Accept(StreamTextWriter writer)
    {
        writer.Prefix = text;
        // The enumerator is walked by hand and disposed in finally when it implements IDisposable,
        // as a foreach would do.
        System.Collections.IEnumerator enumerator = base.ardt.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ((TreeNode2)enumerator.Current).Accept(writer);
            }
        }
        finally
        {
            System.IDisposable disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }

    /// <summary>
    /// Builds the name depth-first, with this node's text appended before its children's: a node
    /// "a" with children "b" and "c" appends "abc".
    /// </summary>
    internal override void AcceptName(ref string name)
    {
        name += text;
        System.Collections.IEnumerator enumerator = base.ardt.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ((TreeNode2)enumerator.Current).AcceptName(ref name);
            }
        }
        finally
        {
            System.IDisposable disposable = enumerator as System.IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}

internal sealed class AuthMessage : RecordBase3
{
    /// <summary>
    /// Body layout: byte 0 holds flags, byte 1 stays zero, bytes 2 to 5 hold the count of bqzo() in
    /// the platform's byte order, and the string from bqzn() is written from offset 6.
    /// </summary>
    internal AuthMessage(CellStyle3 style)
    {
        typeCode = 510;
        int size = 6;
        if (style.bqzn() != null)
        {
            // Reserves 4 bytes plus two per character: a 3-character string gives 6 + 4 + 6 = 16
            // bytes, and a null string gives 10.
            size += 4 + style.bqzn().Length * 2;
        }
        else
        {
            size += 4;
        }

        bodyBytes = new byte[size];
        // Bit value 2 is set when bqzp() is true and bit value 4 when bqzq() is true; both true
        // gives 6.
        bodyBytes[0] = (byte)(((!style.bqzp()) ? 0 : 2) | ((!style.bqzq()) ? 0 : 4));
        // GetBytes of an int yields exactly 4 bytes, filling offsets 2 to 5.
        System.Array.Copy(System.BitConverter.GetBytes(style.bqzo().Count), 0, bodyBytes, 2, 4);
        BinaryCodec.WriteNullableString(bodyBytes, 6, style.bqzn());
    }
}

/// <summary>
/// The With methods change settings and return the same instance. Each Create method reads the
/// current key and block sizes when it runs, so settings must be applied first; a later With call
/// does not alter transforms already created.
/// </summary>
internal sealed class StreamPipelineBuilder
{
    private readonly RandomSource3 random;

    private readonly BufferFactory bufferFactory;

    /// <summary>
    /// Null until WithKey is called; the array is handed to each state as given, not copied.
    /// </summary>
    private byte[] key;

    /// <summary>
    /// Default 256; passed to the operation state of each transform.
    /// </summary>
    private int inputBlockSize = 256;

    /// <summary>
    /// Default 256; passed to bufferFactory.achl when a transform is created.
    /// </summary>
    private int outputBlockSize = 256;

    public StreamPipelineBuilder(RandomSource3 source, bool compressed)
    {
        random = source;
        // Wraps the source in a CompressedSource that serves as the buffer factory, so the same
        // source feeds both roles.
        bufferFactory = new CompressedSource(source, compressed);
    }

    public StreamPipelineBuilder(BufferFactory factory)
    {
        // No random source here; transforms created from this instance receive null for it.
        random = null;
        bufferFactory = factory;
    }

    public StreamPipelineBuilder WithKey(byte[] value)
    {
        key = value;
        return this;
    }

    public StreamPipelineBuilder WithInputBlockSize(int value)
    {
        inputBlockSize = value;
        return this;
    }

    public StreamPipelineBuilder WithOutputBlockSize(int value)
    {
        outputBlockSize = value;
        return this;
    }

    public SynchronizedRandom CreateSinkTransform(BlockCipher cipher, byte[] data, bool leaveOpen)
    {
        // The Create methods differ only in the operation state they build. All of them share the
        // random source, a buffer sized by outputBlockSize, and the leaveOpen flag.
        return new SynchronizedRandom(random, bufferFactory.achl(outputBlockSize), new SinkTransformState(cipher, data, key, inputBlockSize), leaveOpen);
    }

    public SynchronizedRandom CreateKeyedTransform(IStreamTransform transform, int parameter, byte[] data, bool leaveOpen)
    {
        return new SynchronizedRandom(random, bufferFactory.achl(outputBlockSize), new KeyedTransformState(transform, parameter, data, key, inputBlockSize), leaveOpen);
    }

    public SynchronizedRandom CreateResourceTransform(BlockCipher3 cipher, byte[] data, bool leaveOpen)
    {
        return new SynchronizedRandom(random, bufferFactory.achl(outputBlockSize), new ResourceTransformState(cipher, data, key, inputBlockSize), leaveOpen);
    }

    /// <summary>
    /// Each state class only captures its constructor arguments for the SynchronizedRandom it is
    /// handed to.
    /// </summary>
    private sealed class KeyedTransformState : OperationState
    {
        private readonly IStreamTransform transform;

        private readonly int parameter;

        private readonly byte[] data;

        private readonly byte[] key;

        private readonly int blockSize;

        public KeyedTransformState(IStreamTransform transform, int parameter, byte[] data, byte[] key, int blockSize)
        {
            this.transform = transform;
            this.parameter = parameter;
            this.data = data;
            this.key = key;
            this.blockSize = blockSize;
        }
    }

    private sealed class SinkTransformState : OperationState
    {
        private readonly BlockCipher cipher;

        private readonly byte[] data;

        private readonly byte[] key;

        private readonly int blockSize;

        public SinkTransformState(BlockCipher cipher, byte[] data, byte[] key, int blockSize)
        {
            this.cipher = cipher;
            this.data = data;
            this.key = key;
            this.blockSize = blockSize;
        }
    }

    private sealed class ResourceTransformState : OperationState
    {
        private readonly BlockCipher3 cipher;

        private readonly byte[] data;

        private readonly byte[] key;

        private readonly int blockSize;

        public ResourceTransformState(BlockCipher3 cipher, byte[] data, byte[] key, int blockSize)
        {
            this.cipher = cipher;
            this.data = data;
            this.key = key;
            this.blockSize = blockSize;
        }
    }
}

/// <summary>
/// Collects one font entry from a token stream. Control tokens set name, charset, slant, weight,
/// family and pitch, while text tokens pile up in trailingText. BuildDescriptor turns the current
/// values into an EncodingSpec, and Reset clears all of them except fontName between entries.
/// </summary>
internal sealed class RtfFontParser : BaseCommandHandler
{
    private string fontName;

    private int charset;

    private int weight;

    private int slant;

    private FontFamily2 family;

    private ContentMode pitch;

    private readonly System.Text.StringBuilder trailingText = new System.Text.StringBuilder();

    internal RtfFontParser()
        : base(default(ReaderMode))
    {
        // Reset runs here so a new parser starts from the same defaults as a reset one.
        Reset();
    }

    internal string GetFontName()
    {
        return fontName;
    }

    internal int GetCharset()
    {
        return charset;
    }

    internal int GetWeight()
    {
        return weight;
    }

    internal int GetSlant()
    {
        return slant;
    }

    internal FontFamily2 GetFamily()
    {
        return family;
    }

    internal ContentMode GetPitch()
    {
        return pitch;
    }

    /// <summary>
    /// Returns the buffered text only when it ends with ';', with that semicolon removed and the
    /// rest trimmed. "Arial ;" gives "Arial", while "Arial" and " ;" both give null. The buffer is
    /// not cleared.
    /// </summary>
    internal string TakeTrailingText()
    {
        string result = null;
        int length = trailingText.Length;
        if (length > 0)
        {
            if (trailingText[length - 1] == ';')
            {
                result = trailingText.ToString().Substring(0, length - 1).Trim();
                if (result.Length == 0)
                {
                    result = null;
                }
            }
        }

        return result;
    }

    internal EncodingSpec BuildDescriptor()
    {
        string text = TakeTrailingText();
        if (string.IsNullOrEmpty(text))
        {
            // When no usable text was buffered, the name falls back to a pooled prefix joined with
            // fontName.
            text = StringPool.Lookup(-187774584) + fontName;
        }

        return new EncodingSpec(fontName, family, pitch, weight, slant, text);
    }

    /// <summary>
    /// fontName is left as is; it changes only when the next matching control token arrives.
    /// </summary>
    internal void Reset()
    {
        charset = 0;
        weight = 0;
        slant = 0;
        family = FontFamily2.Nil;
        pitch = ContentMode.Default;
        // Remove over the full length empties the builder while keeping the same instance.
        trailingText.Remove(0, trailingText.Length);
    }

    protected override void HandleStringToken(ElementGroup group)
    {
        string text = group.ReadLeadingText();
        if (text == null)
        {
            return;
        }

        bool known = false;
        // Dispatches on length and then on the second character, so most tokens are rejected
        // before any string comparison. Only the listed pooled strings count as known.
        switch (text.Length)
        {
            case 1:
                known = text == StringPool.Lookup(-187774875);
                break;
            case 8:
                switch (text[1])
                {
                    case 'b':
                        known = text == StringPool.Lookup(-187774969) || text == StringPool.Lookup(-187774956);
                        break;
                    case 'd':
                        known = text == StringPool.Lookup(-187774943) || text == StringPool.Lookup(-187774922);
                        break;
                    case 'h':
                        known = text == StringPool.Lookup(-187774909) || text == StringPool.Lookup(-187774896);
                        break;
                    case 'l':
                        known = text == StringPool.Lookup(-187774867) || text == StringPool.Lookup(-187774862);
                        break;
                }

                break;
        }

        if (known)
        {
            // Known groups are handed to ahce; any other group is ignored.
            ahce(group);
        }
    }

    protected override void HandleControlToken(VersionedName token)
    {
        string text = token.GetBaseName();
        if (text == null)
        {
            return;
        }

        // Uses the same dispatch as HandleStringToken; a token that matches no pooled name leaves
        // every field unchanged.
        switch (text.Length)
        {
            case 1:
                if (text == StringPool.Lookup(-187774875))
                {
                    // Name and version come from the same token, so fontName and charset always
                    // update together.
                    fontName = token.GetFullName();
                    charset = token.GetVersion();
                }

                break;
            case 3:
                if (text == StringPool.Lookup(-187774107))
                {
                    slant = token.GetVersion();
                }

                break;
            case 4:
                switch (text[1])
                {
                    case 'n':
                        if (text == StringPool.Lookup(-187774742))
                        {
                            family = FontFamily2.Nil;
                        }

                        break;
                    case 'p':
                        if (text == StringPool.Lookup(-187774721))
                        {
                            // Versions 0, 1 and 2 map to Default, Fixed and Variable; any other
                            // version keeps the current pitch.
                            switch (token.GetVersion())
                            {
                                case 0:
                                    pitch = ContentMode.Default;
                                    break;
                                case 1:
                                    pitch = ContentMode.Fixed;
                                    break;
                                case 2:
                                    pitch = ContentMode.Variable;
                                    break;
                            }
                        }

                        break;
                }

                break;
            case 5:
                switch (text[1])
                {
                    case 'b':
                        if (text == StringPool.Lookup(-187774831))
                        {
                            family = FontFamily2.Bidi;
                        }

                        break;
                    case 't':
                        if (text == StringPool.Lookup(-187774835))
                        {
                            family = FontFamily2.Tech;
                        }

                        break;
                }

                break;
            case 6:
                switch (text[1])
                {
                    case 'd':
                        if (text == StringPool.Lookup(-187774758))
                        {
                            family = FontFamily2.Decor;
                        }

                        break;
                    case 'r':
                        if (text == StringPool.Lookup(-187774784))
                        {
                            family = FontFamily2.Roman;
                        }

                        break;
                    case 's':
                        if (text == StringPool.Lookup(-187774761))
                        {
                            family = FontFamily2.Swiss;
                        }

                        break;
                }

                break;
            case 7:
                switch (text[1])
                {
                    case 'm':
                        if (text == StringPool.Lookup(-187774807))
                        {
                            family = FontFamily2.Modern;
                        }

                        break;
                    case 's':
                        if (text == StringPool.Lookup(-187774785))
                        {
                            family = FontFamily2.Script;
                        }

                        break;
                }

                break;
            case 8:
                // The character check runs first, so the string comparison only happens for
                // candidates.
                if (text[1] == 'c' && text == StringPool.Lookup(-187774747))
                {
                    weight = token.GetVersion();
                }

                break;
        }
    }

    protected override void HandleTextToken(NodeArgs args)
    {
        // Text accumulates across calls until Reset, so TakeTrailingText sees everything since the
        // last reset.
        trailingText.Append(args.aewi());
    }
}

internal sealed class ArrowShapeRenderer : ShapeBase2
{
    internal override void Draw()
    {
        // The graphics state is saved first and restored last, so the anti-aliasing set here and
        // anything base.pdx changes do not leak into later drawing.
        System.Drawing.Drawing2D.GraphicsState graphicsState = bird.lpx();
        bird.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);
        OutlinePen brush = CanvasPainter.CreateOutlinePen(birh.rlw());
        System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF(birf, birg, birh.rlo(), birh.rlp());
        // The fill is skipped when birh.rlv().arwz() is true. Otherwise a brush built for an
        // elliptical path covering the bounds is applied to the rectangle, and the brush and path
        // are disposed right after.
        if (!birh.rlv().arwz())
        {
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddEllipse(rectangleF);
            System.Drawing.Brush fillBrush = CanvasPainter.CreateFillBrush(birh.rlv(), graphicsPath);
            bird.lpn(fillBrush, rectangleF);
            fillBrush.Dispose();
            graphicsPath.Dispose();
        }

        if (!birh.rlw().nzn())
        {
            // Midpoints of the left, top, right and bottom edges: bounds (0, 0, 20, 10) give (0,
            // 5), (10, 0), (20, 5) and (10, 10).
            System.Drawing.PointF[] array = new System.Drawing.PointF[4]
            {
                new System.Drawing.PointF(rectangleF.X, rectangleF.Y + rectangleF.Height / 2f),
                new System.Drawing.PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Y),
                new System.Drawing.PointF(rectangleF.Right, rectangleF.Y + rectangleF.Height / 2f),
                new System.Drawing.PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Bottom)
            };
            // The pen call on the bounds is followed by two lines joining opposite midpoints, left
            // to right and top to bottom. All three are skipped when birh.rlw().nzn() is true.
            bird.lpn(brush, rectangleF);
            bird.lpn(brush, array[0], array[2]);
            bird.lpn(brush, array[1], array[3]);
        }

        base.pdx();
        bird.lpn(graphicsState);
    }

    internal override void SetBounds(System.Drawing.RectangleF bounds)
    {
        // The bounds are inset by ItemPainter.InsetForEllipse before they reach the base
        // implementation.
        bounds = ItemPainter.InsetForEllipse(bounds);
        base.SetBounds(bounds);
    }
}

/// <summary>
/// Index mapping in which every index spans the same stride; GetStride ignores its argument.
/// </summary>
internal sealed class StrideMapper : IndexMapping
{
    private readonly int stride;

    internal StrideMapper(int stride)
    {
        this.stride = stride;
    }

    public int GetStride(int index)
    {
        return stride;
    }

    /// <summary>
    /// The range is inclusive: first 2 and last 4 with stride 10 give 3 * 10 = 30.
    /// </summary>
    public int GetSpan(int first, int last)
    {
        return (last - first + 1) * stride;
    }

    /// <summary>
    /// position holds an index, an offset within that index, and a signed distance. The call moves
    /// by the distance and rewrites the array so that, for a positive stride, position[1] is the
    /// new offset and position[2] the room left to the end of the stride; the two always sum to
    /// stride.
    /// </summary>
    public void Normalize(int[] position)
    {
        int index = position[0];
        int remainder;
        int steps;
        if (position[2] < 0)
        {
            // remainder is how far the move goes back past the start of the current index; zero or
            // less means the move stays inside it.
            remainder = -position[2] - position[1];
            if (remainder <= 0)
            {
                // Turns the backward move into a forward one from offset 0: stride 10 and {5, 7,
                // -3} give remainder -4 and become {5, 0, 4}, which the recursive call resolves to
                // {5, 4, 6}. The recursion runs only once, because position[2] is no longer
                // negative.
                position[2] = -remainder;
                position[1] = 0;
                Normalize(position);
                return;
            }

            if (stride == 0)
            {
                position[0] = index;
                position[1] = 0;
                position[2] = stride;
                return;
            }

            // Counts whole strides to step back past the one that holds the remainder. With stride
            // 10 and {5, 3, -14}, remainder is 11 and steps is 1, giving {3, 9, 1}.
            steps = (remainder - 1) / stride;
            if (index <= steps)
            {
                // A move back past index 0 clamps to the start: stride 10 and {1, 3, -30} give
                // remainder 27 and steps 2, so the result is {0, 0, 10}.
                position[0] = 0;
                position[1] = 0;
                position[2] = stride;
                return;
            }

            remainder -= steps * stride;
            position[0] = index - steps - 1;
            position[1] = stride - remainder;
            position[2] = remainder;
        }
        else if (stride == 0)
        {
            position[0] = index - 1;
            position[2] = -(position[1] = position[1] + position[2]);
        }
        else
        {
            // An end that lands on a stride boundary stays at the end of the earlier index: stride
            // 10 and {2, 4, 16} give remainder 20, steps 1, and {3, 10, 0}. A remainder of 0 gives
            // steps 0, because integer division truncates toward zero, which leaves {index, 0,
            // stride}.
            remainder = position[1] + position[2];
            steps = (remainder - 1) / stride;
            remainder -= steps * stride;
            position[0] = index + steps;
            position[1] = remainder;
            position[2] = stride - remainder;
        }
    }
}

/// <summary>
/// Builds geometry as a list of figures. Consecutive calls that add the same kind of segment share
/// one pending point list, which a change of kind, a new figure, an arc or GetGeometry flushes into
/// the current figure's segments. StartFigure must come before any add call, since flushing and
/// arcs write to currentFigure.
/// </summary>
internal sealed class PathBuilder2
{
    private ListItem currentFigure;

    /// <summary>
    /// Mirrors the flag last sent to currentFigure.agfa, so SetClosed only calls agfa when the
    /// value changes.
    /// </summary>
    private bool isClosed;

    /// <summary>
    /// Created lazily by the first StartFigure; null after Reset.
    /// </summary>
    private ElementCollection3 geometry;

    /// <summary>
    /// Segment list of the current figure, attached to it through agey on first use and dropped
    /// when a new figure starts.
    /// </summary>
    private PageCollection segments;

    /// <summary>
    /// Kind of the pending points; None or Arc when nothing is pending.
    /// </summary>
    private SegmentKind segmentKind;

    /// <summary>
    /// Pending points not yet turned into a segment; null when nothing is pending.
    /// </summary>
    private System.Collections.Generic.List<System.Drawing.PointF> points;

    internal ElementCollection3 GetGeometry()
    {
        // Flushes first so that points added since the last structural call are included.
        FlushSegment();
        return geometry;
    }

    internal ListItem GetCurrentFigure()
    {
        return currentFigure;
    }

    public void Reset()
    {
        isClosed = false;
        geometry = null;
        segments = null;
        points = null;
    }

    public void CloseFigure()
    {
        SetClosed(true);
    }

    internal void SetClosed(bool closed)
    {
        if (closed != isClosed)
        {
            currentFigure.agfa(closed);
            isClosed = closed;
        }
    }

    public void StartFigure(System.Drawing.PointF start, bool filled, bool stroked)
    {
        if (geometry == null)
        {
            geometry = new ElementCollection3();
        }

        // The flush must run before segments and currentFigure are replaced, so that pending
        // points land in the previous figure.
        FlushSegment();
        segments = null;
        currentFigure = new ListItem();
        isClosed = false;
        currentFigure.agey(start);
        currentFigure.agfa(false);
        currentFigure.agey(stroked);
        currentFigure.agez(filled);
        geometry.Append(currentFigure);
        segmentKind = SegmentKind.None;
    }

    public void AddLine(System.Drawing.PointF point)
    {
        // Consecutive AddLine calls extend the same list: two calls give one PointPath with two
        // points rather than two segments.
        EnsureSegment(1, SegmentKind.Line);
        points.Add(point);
    }

    public void AddQuadraticTo(System.Drawing.PointF control, System.Drawing.PointF end)
    {
        EnsureSegment(2, SegmentKind.Quadratic);
        points.Add(control);
        points.Add(end);
    }

    public void AddBezier(System.Drawing.PointF control1, System.Drawing.PointF control2, System.Drawing.PointF end)
    {
        EnsureSegment(3, SegmentKind.Bezier);
        points.Add(control1);
        points.Add(control2);
        points.Add(end);
    }

    public void AddPolyline(System.Drawing.PointF[] values)
    {
        AddPoints(values, SegmentKind.Line);
    }

    public void AddPolyQuadratic(System.Drawing.PointF[] values)
    {
        AddPoints(values, SegmentKind.Quadratic);
    }

    public void AddPolyBezier(System.Drawing.PointF[] values)
    {
        AddPoints(values, SegmentKind.Bezier);
    }

    public void AddArc(System.Drawing.PointF start, System.Drawing.PointF end, System.Drawing.SizeF size, float startOffset, float endOffset)
    {
        // Flushing first keeps pending points ahead of the arc in segment order.
        FlushSegment();
        if (segments == null)
        {
            segments = new PageCollection();
            currentFigure.agey(segments);
        }

        ShapeLayout3 layout = new ShapeLayout3();
        layout.SetStartPoint(start);
        layout.SetEndPoint(end);
        layout.SetSize(size);
        layout.SetStartOffset(startOffset);
        layout.SetEndOffset(endOffset);
        segments.Add(layout);
        // Marks the last segment as an arc, so the next add call of any kind starts a fresh point
        // list.
        segmentKind = SegmentKind.Arc;
    }

    /// <summary>
    /// Approximates an elliptical arc with cubic Bézier pieces. The result holds three points per
    /// piece, two control points and then the end point, and does not include startPoint itself.
    /// </summary>
    internal static System.Drawing.PointF[] CreateArcPoints(System.Drawing.SizeF radius, float startAngle, float sweepAngle, System.Drawing.PointF startPoint)
    {
        System.Collections.Generic.List<System.Drawing.PointF> list = new System.Collections.Generic.List<System.Drawing.PointF>();
        if (sweepAngle == 0f)
        {
            return new System.Drawing.PointF[0];
        }

        // Sweeps beyond a full turn are clamped, so at most four pieces are produced.
        if (sweepAngle > 360f)
        {
            sweepAngle = 360f;
        }
        else if (sweepAngle < -360f)
        {
            sweepAngle = -360f;
        }

        float width = radius.Width;
        float height = radius.Height;
        // The arc is split into equal segments of at most a quarter turn each. The count is
        // rounded up to a whole number, and each step carries the sign of the sweep.
        float segmentCount = (float)System.Math.Ceiling(System.Math.Abs(sweepAngle / 90f));
        float startRadians = startAngle * (float)System.Math.PI / 180f;
        float step = sweepAngle / segmentCount;
        float angle = startAngle + step;
        float endRadians = angle * (float)System.Math.PI / 180f;
        float startSin = (float)System.Math.Sin(startRadians);
        float startCos = (float)System.Math.Cos(startRadians);
        // Control distance 4/3 * tan(theta / 4) in units of the radius, about 0.5523 for a
        // 90-degree piece. It is computed once, because all pieces share the same step.
        float handle = 1.3333334f * (float)System.Math.Tan((endRadians - startRadians) / 4f);
        System.Drawing.PointF current = startPoint;
        // The center is derived back from startPoint, with angles running counterclockwise as y
        // grows downward. Radius 10 by 10, start angle 0 and startPoint (10, 0) give center (0,
        // 0), and the first 90-degree piece then yields (10, -5.523), (5.523, -10) and end (0,
        // -10).
        System.Drawing.PointF center = new System.Drawing.PointF(current.X - startCos * width, current.Y + startSin * height);
        for (int i = 0; (float)i < segmentCount; i++)
        {
            list.Add(new System.Drawing.PointF(current.X - startSin * width * handle, current.Y - startCos * height * handle));
            float endSin = (float)System.Math.Sin(endRadians);
            float endCos = (float)System.Math.Cos(endRadians);
            System.Drawing.PointF end = new System.Drawing.PointF(center.X + endCos * width, center.Y - endSin * height);
            list.Add(new System.Drawing.PointF(end.X + endSin * width * handle, end.Y + endCos * height * handle));
            list.Add(end);
            current = end;
            startSin = endSin;
            startCos = endCos;
            angle += step;
            endRadians = angle * (float)System.Math.PI / 180f;
        }

        return ShapeElement2.ToArray(list);
    }

    private void AddPoints(System.Drawing.PointF[] values, SegmentKind kind)
    {
        // An empty array still leaves an empty pending list, which a later flush turns into a
        // multi-point segment with no points.
        int count = values.Length;
        EnsureSegment(count, kind);
        for (int i = 0; i < count; i++)
        {
            points.Add(values[i]);
        }
    }

    private void EnsureSegment(int count, SegmentKind kind)
    {
        // A change of kind flushes the earlier points first, so a line run followed by a Bézier
        // becomes two segments in call order.
        if (segmentKind != kind)
        {
            FlushSegment();
            segmentKind = kind;
        }

        if (points == null)
        {
            points = new System.Collections.Generic.List<System.Drawing.PointF>();
        }
    }

    /// <summary>
    /// Exact counts get the single-segment types: one line point, one quadratic control and end
    /// pair, or one Bézier triple. Any other count, including points gathered over several calls,
    /// becomes the matching multi-point path.
    /// </summary>
    private void FlushSegment()
    {
        if (points == null)
        {
            return;
        }

        int count = points.Count;
        if (segments == null)
        {
            segments = new PageCollection();
            currentFigure.agey(segments);
        }

        IPathSegment segment = null;
        switch (segmentKind)
        {
            case SegmentKind.Line:
                if (count == 1)
                {
                    PointSegment pointSegment = new PointSegment();
                    pointSegment.bzrn(points[0]);
                    segment = pointSegment;
                }
                else
                {
                    PointPath pointPath = new PointPath();
                    pointPath.SetPoints(ShapeElement2.ToArray(points));
                    segment = pointPath;
                }

                break;
            case SegmentKind.Quadratic:
                if (count == 2)
                {
                    MoveCommand moveCommand = new MoveCommand();
                    moveCommand.aclb(points[0]);
                    moveCommand.aclc(points[1]);
                    segment = moveCommand;
                    break;
                }

                PointPath2 pointPath2 = new PointPath2();
                pointPath2.SetPoints(ShapeElement2.ToArray(points));
                segment = pointPath2;
                break;
            case SegmentKind.Bezier:
                if (count == 3)
                {
                    TriangleGeometry triangle = new TriangleGeometry();
                    triangle.SetFirstPoint(points[0]);
                    triangle.SetSecondPoint(points[1]);
                    triangle.SetThirdPoint(points[2]);
                    segment = triangle;
                    break;
                }

                PointPath3 pointPath3 = new PointPath3();
                pointPath3.bfzw(ShapeElement2.ToArray(points));
                segment = pointPath3;
                break;
        }

        segments.Add(segment);
        // Clearing both lets the next add call start a fresh list and turns a repeated flush into
        // a no-op.
        points = null;
        segmentKind = SegmentKind.None;
    }
}

/// <summary>
/// Passes every operation through to innerStream, copying bytes read to readSink and bytes written
/// to writeSink; either sink may be null to turn its copy off. Seeks and position changes pass
/// straight through, so the sinks see bytes in transfer order, not stream order.
/// </summary>
internal sealed class TeeStream : System.IO.Stream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly System.IO.Stream innerStream;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly BlockCipher readSink;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly BlockCipher writeSink;

    public TeeStream(System.IO.Stream stream, BlockCipher readTarget, BlockCipher writeTarget)
    {
        innerStream = stream;
        readSink = readTarget;
        writeSink = writeTarget;
    }

    public BlockCipher GetReadSink()
    {
        return readSink;
    }

    public BlockCipher GetWriteSink()
    {
        return writeSink;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int num = innerStream.Read(buffer, offset, count);
        // Only the bytes actually returned are copied; a read of 0 at end of stream copies
        // nothing.
        if (readSink != null && num > 0)
        {
            readSink.WriteBytes(buffer, offset, num);
        }

        return num;
    }

    public override int ReadByte()
    {
        int num = innerStream.ReadByte();
        // -1 marks end of stream and is not copied.
        if (readSink != null && num >= 0)
        {
            readSink.WriteByte((byte)num);
        }

        return num;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The sink receives the bytes before innerStream does, so it already holds them if the
        // inner write throws.
        if (writeSink != null && count > 0)
        {
            writeSink.WriteBytes(buffer, offset, count);
        }

        innerStream.Write(buffer, offset, count);
    }

    public override void WriteByte(byte value)
    {
        if (writeSink != null)
        {
            writeSink.WriteByte(value);
        }

        innerStream.WriteByte(value);
    }

    public override bool CanRead => innerStream.CanRead;

    public override bool CanWrite => innerStream.CanWrite;

    public override bool CanSeek => innerStream.CanSeek;

    public override long Length => innerStream.Length;

    public override long Position
    {
        get
        {
            return innerStream.Position;
        }
        set
        {
            innerStream.Position = value;
        }
    }

    public override void Close()
    {
        // The inner stream is closed through StreamUtil.CloseStream before the base class finishes
        // closing this wrapper.
        StreamUtil.CloseStream(innerStream);
        base.Close();
    }

    public override void Flush()
    {
        innerStream.Flush();
    }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        return innerStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        innerStream.SetLength(value);
    }
}
