/// <summary>
/// Recognizes bubble fields on a template page: each template bubble is mapped through a transform
/// vector, sampled from a shared image matrix, thresholded, and collected into element results,
/// while Recalculate later re-thresholds those results and can re-sample pixels at the working
/// scale. Around it sit the template model for a bubble section, two question types that turn
/// filled bubbles into answer strings and CSV rows, an exception carrying API error details, and an
/// XML reader that gathers element text. A singleton tracker adds up counts and amounts under
/// separate locks and starts a background refresh once time and size limits are passed. A
/// reflection probe must find exactly one matching value type during static initialization, and
/// later forwards XOR-masked text to it.
/// </summary>
internal sealed class BubbleFieldRecognizer : Aspose.OMR.Recognition.Recognizers.Elements.BaseRecognizer, IRecognizer, IBubbleExtractor
{
    public event BubbleRecognizedHandler BubbleMapped;
    public event BubbleAdjustHandler BubbleAdjusting;
    public event QuestionCompletedHandler QuestionProcessed;
    /// <summary>
    /// Pixel data that ApplyImageData samples, both in Recognize and in the rescaling branch of
    /// Recalculate; it is held by reference and never replaced.
    /// </summary>
    private readonly PooledByteMatrix imageMatrix;
    private readonly Aspose.OMR.Recognition.Enums.FormValidationLogic validationLogic;
    /// <summary>
    /// Bubble boxes are kept in template coordinates and only grown by this factor while pixels are
    /// read; for example, with scaleFactor 2 a 20x20 box is read as 40x40 and stored back as 20x20.
    /// </summary>
    private readonly double scale;
    private readonly double inverseScale;

    public BubbleFieldRecognizer(
        Aspose.OMR.OMRFile.OmrPage page,
        Aspose.OMR.TemplateMatcher matcher,
        PooledByteMatrix matrix,
        double[] transformVector,
        Aspose.OMR.Recognition.Enums.FormValidationLogic logic,
        double scaleFactor,
        Aspose.OMR.Images.IImage image) : base(page, matcher, image, transformVector)
    {
        this.imageMatrix = matrix;
        validationLogic = logic;
        scale = scaleFactor;
        // Division in double: a scaleFactor of 0 yields positive infinity here rather than
        // throwing.
        inverseScale = 1 / scaleFactor;
    }

    internal override bool CanExtract(Aspose.OMR.Model.IOmrElement element)
    {
        return element is BubbleElement;
    }

    internal override bool CanRecognize(Aspose.OMR.OMRFile.OmrElement element)
    {
        return element is BubbleField;
    }

    /// <summary>
    /// Runs lazily as an iterator, so any input that is not a BubbleElement gives an empty sequence
    /// instead of null, and nothing executes until the caller enumerates.
    /// </summary>
    internal override System.Collections.Generic.IEnumerable<Aspose.OMR.Model.Bubble> ExtractBubbles(Aspose.OMR.Model.IOmrElement element)
    {
        if (!(element is BubbleElement bubbleElement))
        {
            yield break;
        }

        foreach (var bubble in bubbleElement.GetBubbles())
        {
            yield return bubble;
        }
    }

    /// <summary>
    /// With rescale, every stored bubble is re-sampled from the image and then re-thresholded;
    /// without it, only the threshold is applied again to the pixel data the bubble already holds.
    /// </summary>
    internal override void Recalculate(ref Aspose.OMR.Model.RecognitionResult result, int defaultThreshold, bool rescale)
    {
        if (rescale)
        {
            ApplyToBubbles(result.OmrElements, (bubble, elementThreshold) =>
            {
                // A negative element priority means "no own threshold", so the caller's default is
                // used; for example, a priority of -1 with a default of 40 gives 40, while a
                // priority of 0 is used as 0.
                int threshold = elementThreshold >= 0 ? elementThreshold : defaultThreshold;
                // The order matters: the box is enlarged to image scale, sampled, thresholded and
                // shrunk back, so the stored box stays in template scale and the next rescaling
                // call scales it only once.
                bubble.ScaleBoundingBox(scale);
                bubble.ApplyImageData(imageMatrix);
                bubble.ApplyThreshold(threshold);
                bubble.ScaleBoundingBox(inverseScale);
                return true;
            });
            return;
        }

        ApplyToBubbles(result.OmrElements, (bubble, elementThreshold) =>
        {
            int threshold = elementThreshold >= 0 ? elementThreshold : defaultThreshold;
            bubble.ApplyThreshold(threshold);
            return true;
        });
    }

    /// <summary>
    /// Walks the page's fields in order, building one result element per bubble field that has a
    /// bubble list, and appends each element to result as soon as that field is done.
    /// </summary>
    internal override void Recognize(ref Aspose.OMR.Model.RecognitionResult result, int defaultThreshold)
    {
        foreach (Aspose.OMR.OMRFile.OmrElement element in Page.Elements)
        {
            if (element is BubbleField field && field.Bubbles != null)
            {
                // Stops the whole walk, so the remaining fields are skipped, while elements added
                // earlier stay in result; the counter lives on the shared Matcher, so matches
                // counted elsewhere count here too.
                if (!LicenseChecker.IsValid() && Matcher.MatchCount > LicenseChecker.DefaultRetries)
                {
                    return;
                }

                Matcher.MatchCount++;
                // Field thresholds of zero or below fall back to the default, which differs from
                // Recalculate, where zero is kept as a valid value.
                int threshold = field.Threshold > 0 ? field.Threshold : defaultThreshold;
                System.Collections.Generic.List<Aspose.OMR.Model.Bubble> bubbles =
                    new System.Collections.Generic.List<Aspose.OMR.Model.Bubble>(field.Bubbles.Count);
                BubbleElement bubbleElement = new BubbleElement(PdfFormFiller.DescribeElement(field), bubbles, field.Name, field.Threshold);
                for (int i = 0; i < field.Bubbles.Count; i++)
                {
                    Aspose.OMR.Model.Bubble bubble =
                        Aspose.OMR.Model.Bubble.CreateTransform(field.Bubbles[i], field.BubbleWidth, field.BubbleHeight, field.Name, TransformVector, -1);
                    bubble.ApplyImageData(imageMatrix);
                    bubble.ApplyThreshold(threshold);
                    // Shrinks the box from image scale to template scale after sampling, so that
                    // Recalculate's rescale branch finds it in the scale it expects.
                    bubble.ScaleBoundingBox(inverseScale);
                    bubbleElement.GetBubbles().Add(bubble);
                    // The event receives the untransformed template rectangle, not the transformed
                    // box that was sampled.
                    BubbleMapped?.Invoke(PdfFormFiller.CellRectangle(field.Bubbles[i], field.BubbleWidth, field.BubbleHeight), PdfFormFiller.DescribeCell(field.Bubbles[i]));
                    // The bubble has already been added to the list above, so a handler that
                    // assigns a new value to the ref argument does not change the stored entry.
                    BubbleAdjusting?.Invoke(ref bubble);
                }

                // Raised once per field after all its bubbles have been handled, and before the
                // element is added to result.
                QuestionProcessed?.Invoke(field.Name);
                result.OmrElements.Add(bubbleElement);
                // The single-select check runs only when both the field disallows multiple marks
                // and the validation logic asks for exceptions; the element is already in result
                // when it throws.
                if (field.Multiselect == false && validationLogic == Aspose.OMR.Recognition.Enums.FormValidationLogic.Exception)
                {
                    bool anyFilled = false;
                    foreach (Aspose.OMR.Model.Bubble candidate in bubbles)
                    {
                        // Throws on the second filled bubble; for a filled, empty, filled pattern,
                        // the flag is set by the first and the throw happens at the third.
                        if (candidate.IsFilled && anyFilled)
                        {
                            throw new Aspose.OMR.Exceptions.MultiselectException(
                                string.Format(Aspose.OMR.Exceptions.MultiselectException.DefaultMessage, field.Name));
                        }

                        anyFilled |= candidate.IsFilled;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skips a null list, entries that are not BubbleElement, elements without a bubble list and
    /// null bubbles; each element's priority is passed to the action as its threshold, and the
    /// action's return value is ignored.
    /// </summary>
    private void ApplyToBubbles(System.Collections.Generic.List<Aspose.OMR.Model.IOmrElement> elements,
        System.Func<Aspose.OMR.Model.Bubble, int, bool> action)
    {
        if (elements == null)
        {
            return;
        }

        foreach (Aspose.OMR.Model.IOmrElement element in elements)
        {
            BubbleElement bubbleElement = element as BubbleElement;
            if (bubbleElement?.GetBubbles() == null)
            {
                continue;
            }

            for (int i = 0; i < bubbleElement.GetBubbles().Count; i++)
            {
                if (bubbleElement.GetBubbles()[i] != null)
                {
                    action(bubbleElement.GetBubbles()[i], bubbleElement.GetPriority());
                }
            }
        }
    }
}
internal sealed class DefaultConfig
{
}
/// <summary>
/// Template-side description of a bubble group; the JsonProperty names and Order values fix how it
/// is written, with Type first and the size and bubble list after it.
/// </summary>
internal sealed class BubbleSection : Aspose.OMR.OMRFile.OmrElement
{
    private int bubbleWidth;
    private int bubbleHeight;
    private System.Collections.Generic.List<BubbleData> bubbles;
    /// <summary>
    /// The default type name comes from a resource lookup and can be replaced through the property.
    /// </summary>
    private string type = StringResolver.Lookup(-1098470459);

    [Newtonsoft.Json.JsonProperty("BubbleWidth", Order = 7)]
    internal int BubbleWidth
    {
        get => bubbleWidth;
        set => bubbleWidth = value;
    }

    [Newtonsoft.Json.JsonProperty("BubbleHeight", Order = 8)]
    internal int BubbleHeight
    {
        get => bubbleHeight;
        set => bubbleHeight = value;
    }

    [Newtonsoft.Json.JsonProperty("Bubbles", Order = 9)]
    internal System.Collections.Generic.List<BubbleData> Bubbles
    {
        get => bubbles;
        set => bubbles = value;
    }

    [Newtonsoft.Json.JsonProperty("Type", Order = 1)]
    internal override string Type
    {
        get => type;
        set => type = value;
    }

    /// <summary>
    /// Bubbles is not created here, so it must be assigned first, or Add throws. Width and height
    /// apply to the whole section and the last call wins: adding a 20x20 bubble and then a 24x22
    /// one leaves every bubble at 24x22.
    /// </summary>
    internal void AddBubble(string value, int width, int height, int top, int left)
    {
        BubbleData data = new BubbleData
        {
            Value = value,
            Top = top,
            Left = left,
            IsValid = true
        };

        Bubbles.Add(data);
        BubbleWidth = width;
        BubbleHeight = height;
    }

    /// <summary>
    /// Uses the rectangle's Top (Y) and Left (X) as the bubble position and its size as the
    /// section's bubble size.
    /// </summary>
    internal void AddBubble(string value, System.Drawing.Rectangle area)
    {
        AddBubble(value, area.Width, area.Height, area.Top, area.Left);
    }
}
internal sealed class ApiException : System.Exception
{
    private string code;
    private System.Net.HttpStatusCode httpStatusCode;
    private string description;

    public ApiException()
    {
    }

    /// <summary>
    /// info must not be null, since its members are read directly.
    /// </summary>
    public ApiException(string message, ApiErrorInfo info) : base(message)
    {
        Code = info.Code;
        HttpStatusCode = info.HttpStatusCode;
        Description = info.Description;
    }

    public ApiException(string message, string errorCode, System.Net.HttpStatusCode statusCode, string details = null) : base(message)
    {
        Code = errorCode;
        HttpStatusCode = statusCode;
        // The details are kept as they are only when they are non-empty and contain the looked-up
        // marker; otherwise a looked-up prefix is prepended, and null details leave just the
        // prefix.
        Description = !string.IsNullOrEmpty(details) && details.Contains(StringResolver.Lookup(-1098465937))
            ? details
            : StringResolver.Lookup(-1098465980) + details;
    }

    public string Code
    {
        get => code;
        set => code = value;
    }

    public System.Net.HttpStatusCode HttpStatusCode
    {
        get => httpStatusCode;
        set => httpStatusCode = value;
    }

    public string Description
    {
        get => description;
        set => description = value;
    }
}
/// <summary>
/// At type initialization, scans the assembly that holds DraneZo.Document for the single
/// non-public, non-enum value type whose non-public three-long constructor carries three specific
/// default parameter values. It keeps a default instance of that type, and Dispatch sends masked
/// text to it.
/// </summary>
internal sealed class AssemblyProbe
{
    private static readonly object bridge;

    static AssemblyProbe()
    {
        const long firstBase = 158395658897482708;
        const long firstFactor = 5, secondLeft = 861373492269064969, secondRight = 1065593555816116011;
        const long thirdBase = 222360167733633579, thirdFactor = 18, thirdOffset = 12;

        // Constant expressions are evaluated at compile time, so overflow would fail the build
        // instead of wrapping at run time.
        const long firstSignature = firstBase * firstFactor + 1;
        const long secondSignature = secondLeft + secondRight;
        const long thirdSignature = thirdBase * thirdFactor + thirdOffset;

        System.Type[] parameterTypes = new System.Type[]
        {
            typeof(long), typeof(long), typeof(long)
        };

        System.Type[] types = null;
        try
        {
            // When some types fail to load, the exception's Types array still lists the loaded
            // ones, with null in place of the failures, which is why the loop tests for null.
            types = typeof(DraneZo.Document).Assembly.GetTypes();
        }
        catch (System.Reflection.ReflectionTypeLoadException e)
        {
            types = e.Types;
        }

        foreach (System.Type type in types)
        {
            if (type is not null &&
                type.IsValueType &&
                !type.IsEnum &&
                 type.IsPublic == false)
            {
                System.Reflection.ConstructorInfo constructor = type.GetConstructor(
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance, null, parameterTypes, null);
                if (constructor is not null)
                {
                    System.Reflection.ParameterInfo[] parameters = constructor.GetParameters();
                    if (parameters.Length != parameterTypes.Length)
                    {
                        continue;
                    }

                    // object.Equals compares the boxed defaults by type as well, so a default
                    // stored as an int would not match the long signatures.
                    if (object.Equals(parameters[0].RawDefaultValue, firstSignature) &&
                        object.Equals(parameters[1].RawDefaultValue, secondSignature) &&
                        object.Equals(parameters[2].RawDefaultValue, thirdSignature))
                    {
                        // A second match throws, and no match throws below; either way the static
                        // constructor fails and later uses of the type raise
                        // TypeInitializationException.
                        if (bridge != null)
                        {
                            throw new System.InvalidOperationException();
                        }

                        // Reads element 0 of a new one-element array to obtain a boxed default
                        // value of the type without calling any constructor.
                        bridge = System.Array.CreateInstance(type, 1).GetValue(0);
                    }
                }
            }
        }

        if (bridge == null)
        {
            throw new System.InvalidOperationException();
        }
    }

    internal static void Dispatch(object target, bool flag, string text)
    {
        const int mask = 417;
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        for (var i = 0; i < bytes.Length; i++)
        {
            // The byte is promoted to int, XORed with 417 and cut back to its low eight bits, so
            // each byte is in effect XORed with 161; applying the mask twice restores the input,
            // and empty text gives an empty array.
            bytes[i] = unchecked((byte)(bytes[i] ^ mask));
        }

        object[] arguments = new object[] { target, flag, bytes };
        // The three values travel as a single array argument; the return value is discarded, so
        // any effect comes from that type's Equals.
        bridge.Equals(arguments);
    }
}
/// <summary>
/// Question result laid out as a grid of bubbles, where each row contributes at most one filled
/// value to the answer.
/// </summary>
internal sealed class QuestionResult : Aspose.OMR.Model.IOmrElement
{
    internal QuestionResult(string id)
    {
        this.id = id;
    }

    public string QuestionName
    {
        get => questionName;
        set => questionName = value;
    }

    public int SortWeight
    {
        get => sortWeight;
        set => sortWeight = value;
    }

    /// <summary>
    /// Reads rows top to bottom and appends the first filled value of each row, skipping null
    /// cells; empty rows add nothing, so rows "3", none, "7" give "37". A second filled cell in any
    /// row returns a looked-up string in place of the answer. A null grid throws.
    /// </summary>
    public System.String GetAnswer()
    {
        System.Text.StringBuilder answer = new();
        for (var row = 0; row < BubbleGrid.Length; row++)
        {
            bool rowFilled = false;
            for (var column = 0; column < BubbleGrid[row].Length; column++)
            {
                if (BubbleGrid[row][column] == null)
                {
                    continue;
                }

                if (rowFilled && BubbleGrid[row][column].IsFilled)
                {
                    return StringResolver.Lookup(-1098472362);
                }

                if (BubbleGrid[row][column].IsFilled)
                {
                    rowFilled = true;
                    answer.Append(BubbleGrid[row][column].Value);
                }
            }
        }

        return answer.ToString();
    }

    /// <summary>
    /// The separator comes from the current culture's list separator, so the same result can be
    /// written with "," on one machine and ";" on another; quote characters inside the answer are
    /// doubled.
    /// </summary>
    public System.String GetCsv()
    {
        System.Text.StringBuilder csv = new();
        var separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        string quote = StringResolver.Lookup(-1098466941);
        csv.Append(QuestionName);
        csv.Append(separator);
        var answer = GetAnswer();
        if (answer != null && !string.IsNullOrEmpty(quote))
        {
            answer = answer.Replace(quote, quote + quote);
        }
        csv.Append(quote);
        csv.Append(answer);
        csv.Append(quote);
        return csv.ToString();
    }

    public System.String GetId()
    {
        return id;
    }

    private int sortWeight = 50;
    /// <summary>
    /// Jagged array, so rows may differ in length; it is filled by other code and not checked for
    /// null here.
    /// </summary>
    internal Aspose.OMR.Model.Bubble[][] BubbleGrid;

    private readonly System.String id;
    private string questionName;
}
internal class BubbleQuestion : Aspose.OMR.Model.IOmrElement
{
    internal BubbleQuestion(string id,
        System.Collections.Generic.List<Aspose.OMR.Model.Bubble> bubbles,
        string questionName,
        bool concatenated = false)
    {
        this.id = id;
        SetBubbles(bubbles);
        QuestionName = questionName;
        SetConcatenated(concatenated);
    }

    public System.Collections.Generic.List<Aspose.OMR.Model.Bubble> GetBubbles()
    {
        return bubbles;
    }

    private void SetBubbles(
        System.Collections.Generic.List<Aspose.OMR.Model.Bubble> value)
    {
        bubbles = value;
    }

    public int SortWeight
    {
        get => sortWeight;
        set => sortWeight = value;
    }

    public string QuestionName
    {
        get => questionName;
        set => questionName = value;
    }

    public bool IsConcatenated()
    {
        return concatenated;
    }

    public void SetConcatenated(bool value)
    {
        concatenated = value;
    }

    public System.String GetCsv()
    {
        System.Text.StringBuilder csv = new();
        var separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        string quote = StringResolver.Lookup(-1098466941);
        csv.Append(QuestionName);
        csv.Append(separator);
        var answer = GetAnswer();
        if (answer != null && !string.IsNullOrEmpty(quote))
        {
            answer = answer.Replace(quote, quote + quote);
        }
        csv.Append(quote);
        csv.Append(answer);
        csv.Append(quote);
        return csv.ToString();
    }

    /// <summary>
    /// Joins the values of filled bubbles in list order with commas, or with nothing when
    /// concatenated; for filled bubbles A and C this gives "A,C", or "AC". The trailing separator
    /// is trimmed at the end.
    /// </summary>
    public System.String GetAnswer()
    {
        System.Text.StringBuilder answer = new();
        for (var i = 0; i < GetBubbles().Count; i++)
        {
            if (GetBubbles()[i].IsFilled)
            {
                answer.Append(GetBubbles()[i].Value);
                if (!IsConcatenated())
                {
                    answer.Append(valueSeparator);
                }
            }
        }

        if (answer.Length > 0 && answer[answer.Length - 1] == valueSeparator)
        {
            answer.Remove(answer.Length - 1, 1);
        }

        return answer.ToString();
    }

    public string GetId()
    {
        return id;
    }

    private System.Collections.Generic.List<Aspose.OMR.Model.Bubble> bubbles;
    private string questionName;
    private int sortWeight = 50;
    private readonly char valueSeparator = ',';
    private readonly string id;

    private bool concatenated;
}
/// <summary>
/// Process-wide accumulator for usage counts and amounts, reached through GetInstance; each total
/// has its own lock, and a refresh is started on a new thread when a report finds one due.
/// </summary>
internal sealed class UsageTracker : CounterBase
{
    private UsageTracker()
    {
        SetPollLock(new object());
        SetFlushLock(new object());
        SetMinIndexes(new long[1]);
        SetMaxIndexes(new long[1]);
        SetFlags(new int[1]);
        // The index slots start at -1, and the flag slot starts at 0.
        MinIndexes[0] = -1;
        Flags[0] = 0;
        MaxIndexes[0] = -1;
    }

    public static CounterBase GetInstance()
    {
        return instance;
    }

    private long[] minIndexes;
    private long[] maxIndexes;
    private int[] flags;
    private object pollLock;
    private object flushLock;
    private readonly object countLock = new();
    private readonly object amountLock = new();
    private readonly decimal[] amount = new decimal[1];
    private readonly long[] count = new long[1];
    private readonly long[] lastRefresh = new long[1];
    private readonly object refreshLock = new();
    private static readonly CounterBase instance = new UsageTracker();
    private const decimal AmountThreshold = 100m;

    public long[] MinIndexes => minIndexes;

    public long[] MaxIndexes => maxIndexes;

    public int[] Flags => flags;

    public object PollLock => pollLock;

    public object FlushLock => flushLock;

    private void SetMinIndexes(long[] value)
    {
        minIndexes = value;
        return;
    }

    private void SetMaxIndexes(long[] value)
    {
        maxIndexes = value;
        return;
    }

    private void SetFlags(int[] value)
    {
        flags = value;
        return;
    }

    private void SetPollLock(object value)
    {
        pollLock = value;
        return;
    }

    private void SetFlushLock(object value)
    {
        flushLock = value;
        return;
    }

    private long GetLastRefresh()
    {
        long ticks = 0;
        lock (refreshLock)
        {
            ticks = lastRefresh[0];
        }

        return ticks;
    }

    private void SetLastRefresh(long ticks)
    {
        lock (refreshLock)
        {
            lastRefresh[0] = ticks;
        }
    }

    public void ReportAmount(decimal value)
    {
        ReportAmount(value, true);
    }

    public void ReportCount(long value)
    {
        ReportCount(value, true);
    }

    /// <summary>
    /// Does nothing when RuntimeBridge.Current() converts to 0. A refresh is due after more than 12
    /// hours (432000000000 ticks of 100 ns), or after more than 5 seconds once the running count is
    /// above 30. Because the last refresh starts at 0, the first call that asks for a refresh
    /// always starts one.
    /// </summary>
    public void ReportCount(long value, bool refresh)
    {
        if ((int)RuntimeBridge.Current() == 0) return;
        long total = 0;
        lock (countLock)
        {
            count[0] = count[0] + value;
            total = count[0];
        }

        if (refresh)
        {
            bool due = false;
            long elapsed = System.DateTime.Now.Ticks - GetLastRefresh();
            if (elapsed > 432000000000L || (elapsed > 50000000L && total > 30))
            {
                due = true;
            }

            if (due)
            {
                // The timestamp is taken after the thread starts, and reading and writing it take
                // the lock separately.
                System.Threading.Thread thread = new(RuntimeBridge.GetInstance().Refresh);
                thread.Start();
                SetLastRefresh(System.DateTime.Now.Ticks);
            }
        }
    }

    /// <summary>
    /// Same schedule as ReportCount, but based on the running amount passing 100 instead of a count
    /// of 30.
    /// </summary>
    public void ReportAmount(decimal value, bool refresh)
    {
        if ((int)RuntimeBridge.Current() == 0) return;
        bool due;
        long elapsed;
        decimal total;
        total = default;
        lock (amountLock)
        {
            amount[0] = amount[0] + value;
            total = amount[0];
        }

        if (refresh)
        {
            due = false;
            elapsed = System.DateTime.Now.Ticks - GetLastRefresh();
            if (elapsed > 432000000000L || (elapsed > 50000000L && total > AmountThreshold))
            {
                due = true;
            }

            if (due)
            {
                System.Threading.Thread thread = new(RuntimeBridge.GetInstance().Refresh);
                thread.Start();
                SetLastRefresh(System.DateTime.Now.Ticks);
            }
        }
    }

    /// <summary>
    /// Reads and zeroes the amount under one lock, so an amount reported concurrently is counted
    /// either in this take or in the next one, never in both.
    /// </summary>
    public decimal TakeAmount()
    {
        decimal taken;
        taken = default;

        lock (amountLock)
        {
            taken = amount[0];
            amount[0] = 0;
        }

        return taken;
    }

    public long TakeCount()
    {
        long taken = 0;
        lock (countLock)
        {
            taken = count[0];
            count[0] = 0;
        }

        return taken;
    }
}
/// <summary>
/// Collects the text of every element whose lower-cased local name equals a looked-up name, at any
/// depth and in document order.
/// </summary>
internal sealed class XmlValueReader : XmlSectionReader
{
    public XmlValueReader(System.IO.Stream stream) : base(stream)
    {
    }

    /// <summary>
    /// Returns null until ParseDocument has run, and the same array instance afterwards.
    /// </summary>
    public string[] GetValues()
    {
        return values;
    }

    protected override void ParseDocument(System.Xml.XmlReader reader)
    {
        System.Collections.Generic.List<string> items = new();
        while (reader.Read() && !reader.EOF)
        {
            if (reader.NodeType == System.Xml.XmlNodeType.Element)
            {
                string name = reader.LocalName.ToLower();
                if (name == StringResolver.Lookup(-1098449525))
                {
                    items.Add(reader.ReadString());
                }
            }
        }

        // Each parse replaces the previous result instead of adding to it.
        values = items.ToArray();
    }

    private string[] values = null;
}
internal sealed class ElementCollection
{
    internal MarkCandidate[] GetElements()
    {
        return elements;
    }

    /// <summary>
    /// Stores the caller's array by reference, so later changes to it show through GetElements.
    /// </summary>
    internal void SetElements(MarkCandidate[] value)
    {
        elements = value;
        return;
    }

    private MarkCandidate[] elements;
}
