/*
 * Turns the child elements of one markup container into keyed entries on a FontProperties object.
 * Send walks the container's children. In simple mode it hands them to ReadChildren, which passes
 * two element names on and warns about the rest. Otherwise children with one particular prefix go
 * to ReadExtension and the rest to SendFlagged. SendFlagged dispatches on the element's local
 * name: it writes a tri-state, measurement or parsed enum under a numeric key, or delegates
 * attribute-heavy elements to SendItem and the small Read* helpers. It calls back into Send for a
 * nested container of the same name, and into itself through ReadAlternateContent, so nested
 * markup is handled recursively. The class's two fields are the cell border writer, set later
 * through SetFieldWriter, and the extension handler, given to the constructor.
 */
using System;
using ZenbeMex;

/// <summary>
/// Читает свойства шрифта из разметки документа.
/// </summary>
internal sealed class FieldWriterNode : ChannelWriterBase
{
    /// <summary>
    /// Обработчик бордюров.
    /// </summary>
    private CellBorderWriter _cellBorderWriter;

    /// <summary>
    /// Обработчик расширений.
    /// </summary>
    private readonly IExtensionHandler _extensionHandler;

    /// <summary>
    /// Leaves _extensionHandler null, so the extension-handler branch in SendFlagged does nothing
    /// for objects built this way.
    /// </summary>
    internal FieldWriterNode()
    {
    }

    internal FieldWriterNode(IExtensionHandler extensionHandler)
    {
        // The handler is fixed for the object's lifetime because the field is readonly. It is
        // consulted only in one SendFlagged branch, after BoolParser.Apply has run.
        _extensionHandler = extensionHandler;
    }

    /// <summary>
    /// Читает дочерние элементы свойств.
    /// </summary>
    /// <param name="writer">Читальня.</param>
    /// <param name="props">Свойства шрифта.</param>
    internal override void Send(DocumentWriter3 writer, FontProperties props)
    {
        ReaderBase2 reader = writer.GetReader();
        // Simple mode bypasses the prefix check and ReadExtension entirely. Only the two element
        // names accepted by ReadChildren are read in that mode.
        if (writer.GetOptions().IsSimpleMode())
        {
            ReadChildren(writer, props);
            return;
        }

        // MoveToNextChild is given the container's own name and returns false once that
        // container's children are exhausted, which ends the loop.
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076316807)))
        {
            if (reader.GetPrefix() == StringTable2.Lookup(-2076792820))
            {
                // The extension flag is set on the shared parse state before ReadExtension runs,
                // so any code reading that state during the extension parse sees it set.
                writer.GetParseState().SetExtensionMode(true);
                ReadExtension(writer, props);
            }

            // After an extension element has been read, the reader may already stand on the
            // container's end element. This check stops the loop there instead of passing that
            // node to SendFlagged.
            if (reader.IsEndElement(StringTable2.Lookup(-2076316807)))
                break;

            // Every child reaching this point goes through the full dispatch with flag false, so
            // the two twips properties guarded by the flag are always read on this path.
            SendFlagged(writer, props, false);
        }
    }

    /// <summary>
    /// Упрощённое чтение дочерних элементов.
    /// </summary>
    private void ReadChildren(DocumentWriter3 writer, FontProperties props)
    {
        ReaderBase2 reader = writer.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076316807)))
        {
            // Only two element names are forwarded. For example, a child with any third name is
            // not parsed; FlushWarning is called for it instead.
            if (reader.GetLocalName() == StringTable2.Lookup(-2076887458) ||
                reader.GetLocalName() == StringTable2.Lookup(-2076887506))
            {
                SendFlagged(writer, props, false);
            }
            else
            {
                reader.FlushWarning();
            }
        }
    }

    /// <summary>
    /// Читает элемент расширения.
    /// </summary>
    private static void ReadExtension(ReaderContext context, FontProperties props)
    {
        ReaderBase2 reader = context.GetReader();
        ParseState3 state = context.GetParseState();
        string name = reader.GetLocalName();

        // A null local name is skipped rather than compared, so it never matches any lookup
        // string.
        if (name == null)
            reader.SkipToEnd();
        else if (name == StringTable2.Lookup(-2076786993))
            props.SetProperty(810, ElementReader.ReadElement(context));
        else if (name == StringTable2.Lookup(-2077014539))
            props.SetProperty(815, ElementReader.ReadElement(context));
        else if (name == StringTable2.Lookup(-2076317630))
            props.SetProperty(820, ElementReader.ReadElement(context));
        else if (name == StringTable2.Lookup(-2076313935))
            props.SetProperty(825, ShapeLineParser.Parse(context));
        else if (name == StringTable2.Lookup(-2076406481))
            props.SetProperty(830, FieldCodeParser.ParseAllNodes(context));
        else if (name == StringTable2.Lookup(-2076322173))
            props.SetProperty(835, ChartSeriesBuilder.BuildSeries(context, state));
        else if (name == StringTable2.Lookup(-2076315919))
            props.SetProperty(840, ChartSeriesBuilder.BuildPoints(context, state));
        else if (name == StringTable2.Lookup(-2076406454))
            props.SetProperty(865, ReadStylisticSets(context));
        else if (name == StringTable2.Lookup(-2076406402))
            props.SetProperty(850, EnumStringConverter.ParseLigatureSet(reader.ReadValueString()));
        else if (name == StringTable2.Lookup(-2076406440))
            props.SetProperty(855, EnumStringConverter.ParseNumeralStyle(reader.ReadValueString()));
        else if (name == StringTable2.Lookup(-2076406472))
            props.SetProperty(860, EnumStringConverter.ParseNumSpacing(reader.ReadValueString()));
        else if (name == StringTable2.Lookup(-2076406418))
            props.SetProperty(870, reader.ReadToggle());
        else
            reader.SkipToEnd();
    }

    /// <summary>
    /// Читает один элемент свойств.
    /// </summary>
    /// <param name="writer">Читальня.</param>
    /// <param name="props">Свойства шрифта.</param>
    /// <param name="flag">Пропускать ли элементы отступов.</param>
    internal override void SendFlagged(DocumentWriter3 writer, FontProperties props, bool flag)
    {
        // Each branch consumes the current element through its own reader call. A name that
        // matches no branch falls to the final SkipToEnd.
        ReaderBase2 reader = writer.GetReader();
        ParseState3 state = writer.GetParseState();
        string name = reader.GetLocalName();

        if (name == null)
        {
            reader.SkipToEnd();
        }
        else if (name == StringTable2.Lookup(-2076406370))
        {
            int size = writer.ParseNumber(reader.ReadValueString(), 10);
            props.SetProperty(50, size);
        }
        else if (name == StringTable2.Lookup(-2076406391))
        {
            SendItem(reader, props);
        }
        else if (name == StringTable2.Lookup(-2076873786))
        {
            // Key 230 is written here only when absent, while SendItem writes it unconditionally.
            // So a value from SendItem wins whichever of the two elements comes first.
            if (!props.HasProperty(230))
                ValueConverter8.SetColorProperty(props, 230, reader.ReadValueString(), false);
        }
        else if (name == "b")
        {
            // Only this tri-state read is guarded. An InvalidOperationException here becomes a
            // minor formatting-loss warning and key 60 stays unset. The same exception in the
            // other tri-state branches propagates to the caller.
            try
            {
                BoolValueWrapper value = reader.ReadTriState();
                props.SetProperty(60, value);
            }
            catch (InvalidOperationException ex)
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, ex.Message);
            }
        }
        else if (name == StringTable2.Lookup(-2076406326))
            props.SetProperty(250, reader.ReadTriState());
        else if (name == "i")
            props.SetProperty(70, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076406336))
            props.SetProperty(260, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076725981))
            props.SetProperty(120, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076406738))
            props.SetProperty(110, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076316669))
            props.SetProperty(80, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076406658))
            props.SetProperty(300, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076997581))
            props.SetProperty(90, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2077014539))
        {
            // The element is ignored when it lies in the W14 namespace, whose URI is looked up in
            // its strict or transitional form depending on the compat mode. Otherwise its
            // tri-state is stored under key 100.
            if (reader.GetNamespaceUri() != NamespaceRegistry.LookupNamespace(OpenXmlPartKind.W14Markup,
                state.GetCompatMode() == CompatMode.Strict))
            {
                props.SetProperty(100, reader.ReadTriState());
            }
        }
        else if (name == StringTable2.Lookup(-2076406396))
            props.SetProperty(170, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076406680))
            props.SetProperty(180, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076316287))
            props.SetProperty(440, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076406345))
            props.SetProperty(130, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076406608))
            props.SetProperty(330, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076406690))
            props.SetProperty(132, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076904382))
            ReadColorAttributes(reader, props);
        else if (name == StringTable2.Lookup(-2076406630))
            props.SetProperty(150, reader.ReadPointsValue(state));
        else if (name == "w")
        {
            string width = reader.ReadValueString();
            // An invalid width string leaves key 290 untouched rather than storing a parsed
            // default.
            if (StringHelper.IsValid(width))
                props.SetProperty(290, ReaderBase2.ParseIntMeasure(width, state));
        }
        else if (name == StringTable2.Lookup(-2076316185))
            props.SetProperty(220, reader.ReadTwipsValue(state));
        else if (name == StringTable2.Lookup(-2076936298))
            props.SetProperty(200, reader.ReadTwipsValue(state));
        else if (name == StringTable2.Lookup(-2077014530))
        {
            // This is one of only two branches that look at flag. When it is true, keys 190 and
            // 350 are not read. Every call to SendFlagged in this class passes false.
            if (!flag)
                props.SetProperty(190, reader.ReadTwipsValue(state));
        }
        else if (name == StringTable2.Lookup(-2076406307))
        {
            if (!flag)
                props.SetProperty(350, reader.ReadTwipsValue(state));
        }
        else if (name == StringTable2.Lookup(-2076316632))
            props.SetProperty(20, EnumTextMapper.ParseHighlightColor(reader.ReadValueString()));
        else if (name == "u")
            ReadUnderlineAttributes(reader, props);
        else if (name == StringTable2.Lookup(-2076406366))
            props.SetProperty(310, EnumTextMapper.ParseTextEffect(reader.ReadValueString()));
        else if (name == StringTable2.Lookup(-2076406274))
            props.SetProperty(360, reader.ReadBorder());
        else if (name == StringTable2.Lookup(-2076406284))
            props.SetProperty(370, reader.ReadShading());
        else if (name == StringTable2.Lookup(-2076406636))
        {
            // The attribute defaults to 0 when missing. It becomes the second component of the
            // IntPoint, after the points value read from the element; for example, points 12 with
            // the attribute absent stores IntPoint(12, 0).
            int value = reader.GetAttributeInt(StringTable2.Lookup(-2076903949), 0);
            int points = reader.ReadPointsValue(state);
            props.SetProperty(880, new IntPoint(points, value));
        }
        else if (name == StringTable2.Lookup(-2076764274))
            props.SetProperty(210, EnumTextMapper.ParseScriptPosition(reader.ReadValueString()));
        else if (name == StringTable2.Lookup(-2076849680))
            props.SetProperty(265, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076874028))
            props.SetProperty(268, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076406570))
            props.SetProperty(770, EnumTextMapper.ParseEmphasisMark(reader.ReadValueString()));
        else if (name == StringTable2.Lookup(-2076327480))
            ReadLanguageAttributes(reader, props);
        else if (name == StringTable2.Lookup(-2076406617))
            props.SetProperty(10, reader.ReadTriState());
        else if (name == StringTable2.Lookup(-2076357904))
            _cellBorderWriter.Read(writer, props);
        else if (name == StringTable2.Lookup(-2076357940))
            CellBorderWriter.Read(reader, props);
        else if (name == StringTable2.Lookup(-2076357894))
            CellBorderWriter.ReadSecondary(reader, props);
        else if (name == StringTable2.Lookup(-2076404132))
            CellBorderWriter.ReadTertiary(reader, props);
        else if (name == StringTable2.Lookup(-2076794856))
            CellBorderWriter.ReadQuaternary(reader, props);
        else if (name == StringTable2.Lookup(-2076406760))
            props.SetFirstToggle(reader.ReadToggle());
        else if (name == StringTable2.Lookup(-2076406762))
            props.SetSecondToggle(reader.ReadToggle());
        else if (name == StringTable2.Lookup(-2076406772))
            props.Apply(EnumStringConverter.ParseParagraphAlignment(reader.ReadValueString()));
        else if (name == StringTable2.Lookup(-2076406302))
            props.Apply(EnumStringConverter.ParseSectionStartType(reader.ReadValueString()));
        else if (name == StringTable2.Lookup(-2076406726))
            props.Apply(MathObjectReader.Read(reader));
        else if (name == StringTable2.Lookup(-2076406736))
            props.SetThirdToggle(reader.ReadToggle());
        else if (name == StringTable2.Lookup(-2076316835))
            props.SetFourthToggle(reader.ReadToggle());
        else if (name == StringTable2.Lookup(-2076406579))
            ReadSpacing(props, reader);
        else if (name == StringTable2.Lookup(-2076406537) || name == StringTable2.Lookup(-2076407648))
            reader.WarnUnexpectedContent(true);
        else if (name == "t" || name == StringTable2.Lookup(-2076406706))
        {
            // The change is processed before BoolParser.Apply runs on the same writer and
            // properties.
            BlockWriterFactory.GetInstance().ProcessChange(writer, props);
            BoolParser.Apply(writer, props);
        }
        else if (name == StringTable2.Lookup(-2076316807))
            Send(writer, props);
        else if (name == "r")
            BlockWriterFactory.GetInstance().ProcessRevision(writer, props);
        else if (name == StringTable2.Lookup(-2076406650))
        {
            // Without a handler this branch neither reads nor skips the element.
            if (_extensionHandler != null)
            {
                BoolParser.Apply(writer, props);
                _extensionHandler.Handle(writer, props);
            }
        }
        else if (name == StringTable2.Lookup(-2076324063))
            ReadAlternateContent(writer, props);
        else
            reader.SkipToEnd();
    }

    /// <summary>
    /// Читает вложенные варианты содержимого.
    /// </summary>
    private void ReadAlternateContent(DocumentWriter3 writer, FontProperties props)
    {
        ReaderBase2 reader = writer.GetReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076324063)))
        {
            // Only children with this one name are descended into; each of their own children goes
            // through SendFlagged. Any other child of the container is skipped whole.
            if (reader.GetLocalName() == StringTable2.Lookup(-2076324027))
            {
                while (reader.MoveToNextChild(StringTable2.Lookup(-2076324027)))
                {
                    SendFlagged(writer, props, false);
                }
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Читает атрибуты шрифтов.
    /// </summary>
    /// <param name="reader">Читальня.</param>
    /// <param name="props">Свойства шрифта.</param>
    internal override void SendItem(ReaderBase2 reader, FontProperties props)
    {
        // SendItem works on the current element's attributes rather than its children. The loop
        // runs while HasAttributes reports another attribute.
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == null)
                continue;

            // The first four names store their colours with a false final argument. The later
            // group writes the same keys 230, 240, 235 and 270 with true. Two different attribute
            // names both map to key 270 with true.
            if (name == StringTable2.Lookup(-2076405989))
                ValueConverter8.SetColorProperty(props, 230, reader.GetValue(), false);
            else if (name == StringTable2.Lookup(-2076405993))
                ValueConverter8.SetColorProperty(props, 240, reader.GetValue(), false);
            else if (name == StringTable2.Lookup(-2077015649))
                ValueConverter8.SetColorProperty(props, 235, reader.GetValue(), false);
            else if (name == StringTable2.Lookup(-2076874028))
                ValueConverter8.SetColorProperty(props, 270, reader.GetValue(), false);
            else if (name == StringTable2.Lookup(-2076406013))
                props.SetProperty(400, EnumTextMapper.ParseScriptType(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076405960))
                ValueConverter8.SetColorProperty(props, 230, reader.GetValue(), true);
            else if (name == StringTable2.Lookup(-2076405969))
                ValueConverter8.SetColorProperty(props, 240, reader.GetValue(), true);
            else if (name == StringTable2.Lookup(-2076405922))
                ValueConverter8.SetColorProperty(props, 235, reader.GetValue(), true);
            else if (name == StringTable2.Lookup(-2076405950) || name == StringTable2.Lookup(-2076405892))
                ValueConverter8.SetColorProperty(props, 270, reader.GetValue(), true);
        }
    }

    /// <summary>
    /// Читает атрибуты интервалов.
    /// </summary>
    private static void ReadSpacing(FontProperties props, ReaderBase2 reader)
    {
        // A fresh LayoutState6 collects the attributes and is applied once, after the loop.
        // Attributes missing from the element leave the state's defaults in what gets applied.
        LayoutState6 layout = new LayoutState6();
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076903949))
                layout.Set(reader.ValueInt());
            else if (name == StringTable2.Lookup(-2076770133))
                layout.Set(reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076405906))
                layout.SetApplied(reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076405869))
                layout.SetEnabled(reader.ValueBool());
            else if (name == StringTable2.Lookup(-2076405875))
                layout.Set(EnumTextMapper.ParseSpacingKind(reader.GetValue()));
        }
        props.Apply(layout);
    }

    /// <summary>
    /// Читает атрибуты цвета.
    /// </summary>
    private static void ReadColorAttributes(ReaderBase2 reader, FontProperties props)
    {
        // These four keys are cleared first, so values from an earlier colour element do not
        // survive when the new element omits an attribute.
        props.RemoveProperty(160);
        props.RemoveProperty(500);
        props.RemoveProperty(510);
        props.RemoveProperty(520);
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076800189))
                props.SetProperty(160, ValueConverter8.ParseColor(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2077014560))
                props.SetProperty(500, reader.GetValue());
            else if (name == StringTable2.Lookup(-2077015017))
                props.SetProperty(510, reader.GetValue());
            else if (name == StringTable2.Lookup(-2077015034))
                props.SetProperty(520, reader.GetValue());
        }
    }

    /// <summary>
    /// Читает атрибуты подчёркивания.
    /// </summary>
    private static void ReadUnderlineAttributes(ReaderBase2 reader, FontProperties props)
    {
        // The attribute names match those in ReadColorAttributes but map to different keys (140,
        // 450, 521 to 523), and nothing is cleared beforehand.
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076800189))
                props.SetProperty(140, EnumTextMapper.ParseUnderline(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2076904382))
                props.SetProperty(450, ValueConverter8.ParseColor(reader.GetValue()));
            else if (name == StringTable2.Lookup(-2077014560))
                props.SetProperty(521, reader.GetValue());
            else if (name == StringTable2.Lookup(-2077015017))
                props.SetProperty(522, reader.GetValue());
            else if (name == StringTable2.Lookup(-2077015034))
                props.SetProperty(523, reader.GetValue());
        }
    }

    /// <summary>
    /// Читает атрибуты языка.
    /// </summary>
    private static void ReadLanguageAttributes(ReaderBase2 reader, FontProperties props)
    {
        bool found = false;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076800189))
            {
                SetLanguage(props, 380, reader.GetValue());
                found = true;
            }
            else if (name == StringTable2.Lookup(-2077015649))
            {
                SetLanguage(props, 390, reader.GetValue());
                found = true;
            }
            else if (name == StringTable2.Lookup(-2076405833))
            {
                SetLanguage(props, 340, reader.GetValue());
                found = true;
            }
        }

        // When none of the three recognised attributes was present, key 380 is set to 0. For
        // example, an element with only unrelated attributes still ends with 380 = 0.
        if (!found)
            props.SetProperty(380, 0);
    }

    /// <summary>
    /// Записывает язык в свойства.
    /// </summary>
    private static void SetLanguage(FontProperties props, int key, string value)
    {
        // One specific value maps to LanguageId.LanguageNotSet instead of going through
        // IdentifierLookup.GetPrimaryCode.
        if (value == StringTable2.Lookup(-2076405844))
        {
            props.SetProperty(key, LanguageId.LanguageNotSet);
            return;
        }

        props.SetProperty(key, IdentifierLookup.GetPrimaryCode(value));
    }

    /// <summary>
    /// Устанавливает обработчик бордюров.
    /// </summary>
    /// <param name="cellBorderWriter">Обработчик.</param>
    internal void SetFieldWriter(CellBorderWriter cellBorderWriter)
    {
        // Must run before SendFlagged meets the element that uses the instance border writer.
        _cellBorderWriter = cellBorderWriter;
    }

    /// <summary>
    /// Читает набор стилистических вариантов.
    /// </summary>
    private static StylisticSet ReadStylisticSets(ReaderContext context)
    {
        StylisticSet result = StylisticSet.Default;
        ReaderBase2 reader = context.GetReader();
        // The element's own name is captured before the loop because MoveToNextChild needs the
        // parent's name while the reader moves through its children.
        string parentName = reader.GetLocalName();
        while (reader.MoveToNextChild(parentName))
        {
            // A matching child counts only if its toggle reads true. Its value is then OR-combined
            // into the result, so two enabled children give Default combined with both parsed
            // sets.
            if (reader.GetLocalName() == StringTable2.Lookup(-2076405793) && reader.ReadToggle())
            {
                result |= EnumStringConverter.ParseStylisticSet(reader.ReadValue());
            }
        }
        return result;
    }
}
