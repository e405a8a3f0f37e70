/// <summary>
/// Gathers a shape's properties, each passed in as an integer key and a value, into formatted text
/// fields, then writes them out through the element writer. Callers feed every property through
/// ApplyProperty first. WriteBase then writes the primary color and one flag onto the element the
/// writer currently has open. WriteElement writes a separate child element with the rest, but only
/// when at least one counted property arrived. The name stored by SetName feeds that child element,
/// and raw image bytes are kept aside for GetImageData.
/// </summary>
internal sealed class ShapeWriter3
{
    private readonly ElementWriter3 writer;

    private readonly ZenbeMex.Drawing.ShapeBase shape;

    private readonly ITextSource textSource;

    /// <summary>
    /// Net number of applied properties that count toward writing the child element. It is
    /// incremented for every key, and some keys undo that increment, so WriteElement is skipped
    /// when only those keys arrived.
    /// </summary>
    private int propertyCount;

    private byte[] imageData;

    private string name;

    /// <summary>
    /// Set from key 384 and read by WriteElement to decide whether to add the extra child
    /// attributes and which value to give them.
    /// </summary>
    private bool isFifthKind;

    private bool isTenthKind;

    private string kindText;

    private string primaryColor;

    private string primaryColorValueA;

    private string primaryColorValueB;

    private string secondaryColorValueA;

    private string secondaryColorValueB;

    private string property386Text;

    private string secondaryColor;

    private string property388Text;

    private string property391Text;

    private string property395Text;

    private string unitsText;

    private string firstLengthText;

    private string secondLengthText;

    private string choiceText;

    private string stopsText;

    private string firstPairFirstText;

    private string firstPairSecondText;

    private string secondPairFirstText;

    private string secondPairSecondText;

    private string modeText;

    private string flag441Text;

    private string flag442Text;

    private string flag443Text;

    private string flag447Text;

    internal ShapeWriter3(ZenbeMex.Drawing.ShapeBase shape, ElementWriter3 writer, ITextSource textSource)
    {
        this.writer = writer;
        this.shape = shape;
        this.textSource = textSource;
    }

    /// <summary>
    /// Every key, including any key not listed below, first adds one to propertyCount, because the
    /// switch has no default branch. Each branch then formats the value into its field. A later
    /// call with the same key overwrites the earlier text.
    /// </summary>
    internal void ApplyProperty(int key, object value)
    {
        propertyCount++;
        switch (key)
        {
            case 395:
                property395Text = UnitFormatter.FormatOptionalInt(value);
                break;
            case 387:
                secondaryColor = textSource.EncodeColor((ColorValue2)value);
                break;
            case 418:
                secondaryColorValueA = UnitFormatter.FormatRgbColor(value);
                break;
            case 420:
                secondaryColorValueB = UnitFormatter.FormatSignedInt(value);
                break;
            case 388:
                property388Text = UnitFormatter.FormatOptionalInt(value);
                break;
            case 391:
                property391Text = (string)value;
                break;
            case 385:
                primaryColor = textSource.EncodeColor((ColorValue2)value);
                // Keys 385, 414, 416 and 443 feed WriteBase, not the child element, so they take
                // back their increment. Keys 415, 422 and 444 to 446 take it back and store
                // nothing.
                propertyCount--;
                break;
            case 414:
                primaryColorValueA = UnitFormatter.FormatRgbColor(value);
                propertyCount--;
                break;
            case 415:
                propertyCount--;
                break;
            case 422:
                propertyCount--;
                break;
            case 416:
                primaryColorValueB = UnitFormatter.FormatSignedInt(value);
                propertyCount--;
                break;
            case 405:
                choiceText = EnumTextMapper2.ToText((ChoiceSetTwo)value);
                break;
            case 443:
                flag443Text = UnitFormatter.FormatNullableBool(value);
                propertyCount--;
                break;
            case 396:
                unitsText = UnitFormatter.FormatUnits((int)value);
                break;
            case 444:
                propertyCount--;
                break;
            case 4110:
                imageData = (byte[])value;
                break;
            case 447:
                flag447Text = UnitFormatter.FormatNullableBool(value);
                break;
            case 386:
                property386Text = UnitFormatter.FormatOptionalInt(value);
                break;
            case 408:
                firstPairFirstText = UnitFormatter.FormatOptionalInt(value);
                break;
            case 409:
                firstPairSecondText = UnitFormatter.FormatOptionalInt(value);
                break;
            case 441:
                // A false value takes back the count and leaves flag441Text null, so only a true
                // value can make the element appear. For example, applying just 441 = false leaves
                // propertyCount at 0.
                if ((bool)value == false)
                {
                    propertyCount--;
                }
                else
                {
                    flag441Text = UnitFormatter.FormatNullableBool(value);
                }
                break;
            case 407:
                {
                    // The value must be a GradientStopInfo array, or the cast throws.
                    var stops = (GradientStopInfo[])value;
                    stopsText = UnitFormatter.FormatTabStops(stops, textSource);
                    break;
                }
            case 412:
                // Only the exact value 1073741835 selects the first string, and any other integer
                // selects the second.
                if ((int)value == 1073741835)
                {
                    modeText = StringTable2.Lookup(-2076671561);
                }
                else
                {
                    modeText = StringTable2.Lookup(-2076936680);
                }
                break;
            case 445:
                propertyCount--;
                break;
            case 410:
                secondPairFirstText = UnitFormatter.FormatOptionalInt(value);
                break;
            case 411:
                secondPairSecondText = UnitFormatter.FormatOptionalInt(value);
                break;
            case 397:
                firstLengthText = UnitFormatter.FormatLength((int)value, false);
                break;
            case 398:
                secondLengthText = UnitFormatter.FormatLength((int)value, false);
                break;
            case 384:
                {
                    ChoiceSetFourteen kind = (ChoiceSetFourteen)value;
                    kindText = EnumTextMapper2.ToText(kind);
                    // Only the Fifth and Tenth kinds raise a flag. Because the flags are never
                    // cleared, applying this key twice with both kinds leaves both set.
                    if (kind == ChoiceSetFourteen.Fifth)
                    {
                        isFifthKind = true;
                    }
                    else if (kind == ChoiceSetFourteen.Tenth)
                    {
                        isTenthKind = true;
                    }
                    break;
                }
            case 446:
                propertyCount--;
                break;
            case 442:
                if ((bool)value == false)
                {
                    propertyCount--;
                }
                else
                {
                    flag442Text = UnitFormatter.FormatNullableBool(value);
                }
                break;
            // These keys are accepted without storing anything, but they still keep their
            // increment and so still count toward writing the element.
            case 390:
            case 406:
            case 413:
            case 417:
            case 421:
            case 424:
            case 425:
            case 426:
            case 427:
            case 428:
            case 429:
            case 430:
            case 431:
            case 432:
            case 433:
            case 434:
            case 435:
            case 436:
            case 437:
            case 438:
            case 439:
            case 440:
                break;
            case 389:
            case 392:
            case 393:
            case 394:
            case 399:
            case 400:
            case 401:
            case 402:
            case 403:
            case 404:
            case 419:
            case 423:
                break;
        }
    }

    /// <summary>
    /// Uses only fields filled by the uncounted keys 443, 385, 414 and 416, so it can write output
    /// even when WriteElement writes nothing.
    /// </summary>
    internal void WriteBase()
    {
        // Line shapes never get the 443 flag attribute, even when it was applied.
        if (shape.ShapeType != ZenbeMex.Drawing.ShapeType.Line)
        {
            writer.WriteAttribute(StringTable2.Lookup(-2076323710), flag443Text);
        }

        WriteColor(StringTable2.Lookup(-2076624102), primaryColor, primaryColorValueA, primaryColorValueB);
    }

    internal void WriteElement()
    {
        // With zero counted properties the whole element, including the name, is left out.
        if (propertyCount <= 0)
        {
            return;
        }

        writer.StartElement(StringTable2.Lookup(-2076671504));
        writer.WriteAttribute(textSource.GetNameAttribute(), name);

        // The 391 text is written only when a name was set through SetName. Without a name it is
        // dropped even if key 391 was applied.
        if (name != null)
        {
            writer.WriteElementString(StringTable2.Lookup(-2076671517), property391Text);
        }

        writer.WriteAttribute(StringTable2.Lookup(-2076431958), property386Text);
        WriteColor(StringTable2.Lookup(-2076671712), secondaryColor, secondaryColorValueA, secondaryColorValueB);
        writer.WriteAttribute(StringTable2.Lookup(-2076671971), property388Text);
        writer.WriteAttribute(StringTable2.Lookup(-2076671661), choiceText);
        writer.WritePairAttribute(StringTable2.Lookup(-2076354828), firstPairFirstText, firstPairSecondText);
        writer.WritePairAttribute(StringTable2.Lookup(-2076936298), secondPairFirstText, secondPairSecondText);
        writer.WriteAttribute(StringTable2.Lookup(-2076671740), flag441Text);
        writer.WriteAttribute(StringTable2.Lookup(-2076720565), flag442Text);
        writer.WriteAttribute(StringTable2.Lookup(-2076790293), property395Text);
        writer.WriteAttribute(StringTable2.Lookup(-2076671666), stopsText);
        // The length pair and the empty marker element are written together when at least one of
        // keys 397 and 398 was applied.
        if (firstLengthText != null || secondLengthText != null)
        {
            writer.WritePairAttribute(StringTable2.Lookup(-2076671638), firstLengthText, secondLengthText);
            writer.WriteElementString(StringTable2.Lookup(-2076671586), string.Empty);
        }

        writer.WriteAttribute(StringTable2.Lookup(-2076431382), modeText);
        writer.WriteAttribute(StringTable2.Lookup(-2076191708), unitsText);
        writer.WriteAttribute(StringTable2.Lookup(-2076907344), kindText);
        writer.WriteAttribute(StringTable2.Lookup(-2076671988), flag447Text);
        // When both flags are set, isFifthKind takes precedence in choosing the last value.
        if (isFifthKind || isTenthKind)
        {
            writer.WriteChildAttributes(StringTable2.Lookup(-2076671957), StringTable2.Lookup(-2076667005), StringTable2.Lookup(-2076395409), StringTable2.Lookup(-2076907344), isFifthKind ? StringTable2.Lookup(-2076671580) : StringTable2.Lookup(-2076671537));
        }

        writer.EndElement();
    }

    private void WriteColor(string attributeName, string color, string valueA, string valueB)
    {
        // The color is combined with both extra values through the format string only when both
        // pass StringHelper.IsValid. For example, if only valueA was applied, the plain color text
        // is written alone.
        string colorText = (StringHelper.IsValid(valueA) && StringHelper.IsValid(valueB)) ? string.Format(StringTable2.Lookup(-2076671962), color, valueA, valueB) : color;
        writer.WriteAttribute(attributeName, colorText);
    }

    /// <summary>
    /// Returns the array stored from key 4110 as it was passed in, or null if that key never
    /// arrived.
    /// </summary>
    internal byte[] GetImageData()
    {
        return imageData;
    }

    internal string GetName()
    {
        return name;
    }

    /// <summary>
    /// Must be called before WriteElement for the name attribute and the 391 text to be written.
    /// </summary>
    internal void SetName(string value)
    {
        name = value;
    }
}
