/// <summary>
/// Converts one drawing shape's attribute list into records on two attribute writers. Write resets
/// the per-shape state, walks the attributes, and sends each numeric key to a category handler
/// chosen by its 64-key block. Each handler does one of four things with a key: writes a converted
/// value to the primary or secondary writer, folds a boolean into a packed flag word, drops it
/// silently, or reports it as unsupported. After the loop, each packed flag word that was touched
/// is written under the last key of its block. A custom shape with no vertex attribute then gets an
/// empty vertex table. Handlers read the shape, writers and flag words through instance fields that
/// Write sets, so they only make sense during a Write call, and one instance handles one shape at a
/// time.
/// </summary>
internal sealed class ShapeSerializer2 {
    /// <summary>
    /// Used to store image bytes through ImageRegistry and to report warnings for keys that have no
    /// handler.
    /// </summary>
    private readonly DocumentContext4 context;
    /// <summary>
    /// Replaced on each Write call; handlers read it for data that isn't in the attribute value
    /// itself, such as title, hyperlink, size, group and inline state.
    /// </summary>
    private ZenbeMex.Drawing.ShapeBase shape;
    /// <summary>
    /// Most values go to primaryWriter, and a subset chosen per handler goes to secondaryWriter;
    /// both are replaced on each Write call.
    /// </summary>
    private IAttributeWriter primaryWriter;
    private IAttributeWriter secondaryWriter;
    /// <summary>
    /// Each flag field packs the boolean attributes of one key block. The low 16 bits hold the
    /// values and the high 16 bits mark which bits were explicitly assigned (see SetFlag). The
    /// Secondary variants collect the same block's flags that are meant for the secondary writer.
    /// </summary>
    private int protectionFlags;
    private int textFlags;
    private int geoTextFlags;
    private int geometryFlags;
    private int blipFlags;
    private int blipFlagsSecondary;
    private int fillFlags;
    private int fillFlagsSecondary;
    private int lineFlags;
    private int lineFlagsSecondary;
    private int shadowFlags;
    private int perspectiveFlags;
    private int threeDObjectFlags;
    private int threeDStyleFlags;
    private int shapeFlags;
    private int calloutFlags;
    private int groupFlags;
    private int groupFlagsSecondary;
    private int diagramFlags;
    private int extendedFlags;

    /// <summary>
    /// Holds only the context; all per-shape state arrives through Write, so one instance can
    /// serialize many shapes one after another.
    /// </summary>
    internal ShapeSerializer2(DocumentContext4 context) {
        this.context = context;
    }

    internal void Write(ZenbeMex.Drawing.ShapeBase shape, IAttributeWriter primary, IAttributeWriter secondary, bool markShape) {
        this.shape = shape;
        primaryWriter = primary;
        secondaryWriter = secondary;
        // Every flag word must go back to zero because the fields outlive the call; otherwise use
        // bits left from the previous shape would be emitted for this one.
        protectionFlags = 0;
        textFlags = 0;
        geoTextFlags = 0;
        geometryFlags = 0;
        blipFlags = 0;
        blipFlagsSecondary = 0;
        fillFlags = 0;
        fillFlagsSecondary = 0;
        lineFlags = 0;
        lineFlagsSecondary = 0;
        shadowFlags = 0;
        perspectiveFlags = 0;
        threeDObjectFlags = 0;
        threeDStyleFlags = 0;
        shapeFlags = 0;
        calloutFlags = 0;
        groupFlags = 0;
        groupFlagsSecondary = 0;
        diagramFlags = 0;
        extendedFlags = 0;
        // This is the only way the bit for key 831 gets set, because WriteShape accepts only flag
        // keys 826–828 and 830.
        if (markShape) {
            shapeFlags = SetFlag(shapeFlags, BitValueTable.BitValueFor(831), true);
        }
        // Attributes are visited by index in stored order. Cross-key checks, such as 4157 looking
        // for 897, query the whole collection, so they don't depend on where a key sits in the
        // order.
        DrawingDefaults attributes = shape.GetDrawingAttributes();
        for (int i = 0; i < attributes.Count(); i++) {
            int key = attributes.KeyAt(i);
            object value = attributes.ValueAt(i);
            // key & -64 clears the low six bits, so keys fall into blocks of 64. For example, 459
            // & -64 = 448 goes to WriteLine, and 4150 & -64 = 4096 goes to WriteExtended. Blocks
            // with no case, such as 960 or 1088, go to ReportUnsupported.
            switch (key & -64) {
            case 0:
                WriteGeneral(key, value);
                break;
            case 64:
                WriteProtection(key, value);
                break;
            case 128:
                WriteText(key, value);
                break;
            case 192:
                WriteGeoText(key, value);
                break;
            case 256:
                WriteBlip(key, value);
                break;
            case 320:
                WriteGeometry(key, value);
                break;
            case 384:
                WriteFill(key, value);
                break;
            case 448:
                WriteLine(key, value);
                break;
            case 512:
                WriteShadow(key, value);
                break;
            case 576:
                WritePerspective(key, value);
                break;
            case 640:
                WriteThreeDObject(key, value);
                break;
            case 704:
                WriteThreeDStyle(key, value);
                break;
            case 768:
                WriteShape(key, value);
                break;
            case 832:
                WriteCallout(key, value);
                break;
            case 896:
                WriteGroupShape(key, value);
                break;
            case 1024:
                WriteRange1024(key, value);
                break;
            case 1280:
                WriteDiagram(key, value);
                break;
            case 1728:
                WriteRange1728(key, value);
                break;
            case 1984:
                WriteRange1984(key, value);
                break;
            case 4096:
                WriteExtended(key, value);
                break;
            case 1792:
                WriteBounds(key, value);
                break;
            case 1920:
                WriteRange1920(key, value);
                break;
            default:
                ReportUnsupported(key);
                break;
            }
        }
        // Flag words are written only after every attribute has been seen, each under its block's
        // final key (block start + 63; for example 127 for 64–127). WriteFlagsIfSet skips words in
        // which no bit was ever assigned. Diagram flags go to the secondary writer under 1343, and
        // the extended flags gathered from keys 1980–1983 go under 1983.
        WriteFlagsIfSet(primary, 127, protectionFlags);
        WriteFlagsIfSet(primary, 191, textFlags);
        WriteFlagsIfSet(primary, 255, geoTextFlags);
        WriteFlagsIfSet(primary, 383, geometryFlags);
        WriteFlagsIfSet(primary, 319, blipFlags);
        WriteFlagsIfSet(secondary, 319, blipFlagsSecondary);
        WriteFlagsIfSet(primary, 447, fillFlags);
        WriteFlagsIfSet(secondary, 447, fillFlagsSecondary);
        WriteFlagsIfSet(primary, 511, lineFlags);
        WriteFlagsIfSet(secondary, 511, lineFlagsSecondary);
        WriteFlagsIfSet(primary, 575, shadowFlags);
        WriteFlagsIfSet(primary, 639, perspectiveFlags);
        WriteFlagsIfSet(primary, 703, threeDObjectFlags);
        WriteFlagsIfSet(primary, 767, threeDStyleFlags);
        WriteFlagsIfSet(primary, 831, shapeFlags);
        WriteFlagsIfSet(primary, 895, calloutFlags);
        WriteFlagsIfSet(primary, 959, groupFlags);
        WriteFlagsIfSet(secondary, 959, groupFlagsSecondary);
        WriteFlagsIfSet(secondary, 1343, diagramFlags);
        WriteFlagsIfSet(primary, 1983, extendedFlags);
        // Runs last so it can check the whole attribute set for key 325.
        EnsureVertices(shape, primary);
    }

    /// <summary>
    /// Only key 4 in block 0 is written; every other key there is reported.
    /// </summary>
    private void WriteGeneral(int key, object value) {
        if (key == 4) {
            // (int)value unboxes, so the boxed value must be exactly an int; any other boxed
            // numeric type throws InvalidCastException. This holds for every (int)value in the
            // handlers.
            primaryWriter.Write(key, (int)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteProtection(int key, object value) {
        // Booleans at keys 119–127 are packed into protectionFlags, which is written under 127.
        if (key >= 119 && key <= 127) {
            protectionFlags = SetFlag(protectionFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteText(int key, object value) {
        switch (key) {
        case 128:
        case 129:
        case 130:
        case 131:
        case 132:
        case 134:
        case 138:
            primaryWriter.Write(key, (int)value);
            return;
        case 133:
            // Enum-typed values are first unboxed as their enum type and then converted to their
            // integer value, so the boxed object must be of that exact enum.
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.TextBoxWrapMode)value);
            return;
        case 135:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.TextBoxAnchor)value);
            return;
        case 136:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.LayoutFlow)value);
            return;
        case 137:
            primaryWriter.Write(key, (int)(EnumCode)value);
            return;
        case 139:
        case 140:
        case 141:
            primaryWriter.Write(key, (int)value);
            return;
        // Key 142 is accepted and dropped, with no warning.
        case 142:
            return;
        }
        // Booleans 187–191 are collected into textFlags and written under 191.
        if (key >= 187 && key <= 191) {
            textFlags = SetFlag(textFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteGeoText(int key, object value) {
        switch (key) {
        // These keys carry strings and are written as text rather than integers.
        case 192:
        case 193:
        case 197:
            primaryWriter.Write(key, (string)value);
            return;
        case 194:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.TextPathAlignment)value);
            return;
        case 195:
        case 196:
            primaryWriter.Write(key, (int)value);
            return;
        }
        if (key >= 240 && key <= 255) {
            geoTextFlags = SetFlag(geoTextFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteBlip(int key, object value) {
        switch (key) {
        case 256:
        case 257:
        case 258:
        case 259:
            primaryWriter.Write(key, (int)value);
            return;
        // Color values are packed into a single int by ColorPalette.PackColor before writing.
        case 263:
            primaryWriter.Write(key, ColorPalette.PackColor((ColorValue2)value));
            return;
        case 264:
        case 265:
        case 266:
            primaryWriter.Write(key, (int)value);
            return;
        case 267:
            primaryWriter.Write(key, (int)value);
            return;
        case 268:
        case 269:
        case 270:
            primaryWriter.Write(key, ColorPalette.PackColor((ColorValue2)value));
            return;
        // These integer keys go to the secondary writer, not the primary one.
        case 282:
        case 283:
        case 285:
            secondaryWriter.Write(key, (int)value);
            return;
        // This boolean goes into the secondary blip word, which is written under 319 on the
        // secondary writer; the primary word from keys 316–319 is written under the same key on
        // the primary writer.
        case 313:
            blipFlagsSecondary = SetFlag(blipFlagsSecondary, BitValueTable.BitValueFor(key), (bool)value);
            return;
        // Keys 260 and 261 in the attribute list are handed back to the shape and not written. The
        // serializer writes 260 and 261 itself from extended keys 4102–4104.
        case 260:
        case 261:
            shape.ApplyAttribute(key, value);
            return;
        }
        if (key >= 316 && key <= 319) {
            blipFlags = SetFlag(blipFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteGeometry(int key, object value) {
        switch (key) {
        case 325:
            // The vertex table is always preceded by key 324 with value 4. EnsureVertices writes
            // the table without this value.
            primaryWriter.Write(324, 4);
            // Array-valued attributes are wrapped in a RecordTable under the attribute's key and
            // written as one record.
            RecordTable vertices = new RecordTable(key, (CoordinatePair[])value);
            primaryWriter.Write(vertices);
            return;
        case 326:
            RecordTable segments = new RecordTable(key, (PathSegment3[])value);
            primaryWriter.Write(segments);
            return;
        case 327:
        case 328:
        case 329:
        case 330:
        case 331:
        case 332:
        case 333:
        case 334:
        case 335:
        case 336:
            primaryWriter.Write(key, (int)value);
            return;
        case 337:
            RecordTable connectionSites = new RecordTable(key, (CoordinatePair[])value);
            primaryWriter.Write(connectionSites);
            return;
        case 338:
            RecordTable numbers = new RecordTable(key, (int[])value);
            primaryWriter.Write(numbers);
            return;
        case 339:
        case 340:
            primaryWriter.Write(key, (int)value);
            return;
        case 341:
            RecordTable styles = new RecordTable(key, (StyleFlags[])value);
            primaryWriter.Write(styles);
            return;
        case 342:
            RecordTable holders = new RecordTable(key, (FlagHolder[])value);
            primaryWriter.Write(holders);
            return;
        case 343:
            RecordTable keys = new RecordTable(key, (ProtectionKey[])value);
            primaryWriter.Write(keys);
            return;
        case 344:
            primaryWriter.Write(key, (int)(OpaqueBucket)value);
            return;
        }
        // Booleans 378–383 go into geometryFlags, which is written under 383.
        if (key >= 378 && key <= 383) {
            geometryFlags = SetFlag(geometryFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteFill(int key, object value) {
        switch (key) {
        case 384:
            primaryWriter.Write(key, (int)(ChoiceSetFourteen)value);
            return;
        case 385:
        case 387:
            primaryWriter.Write(key, ColorPalette.PackColor((ColorValue2)value));
            return;
        case 386:
        case 388:
        case 389:
            primaryWriter.Write(key, (int)value);
            return;
        case 391:
            primaryWriter.Write(key, (string)value);
            return;
        case 392:
            primaryWriter.Write(key, (int)value);
            return;
        case 393:
        case 394:
        case 395:
        case 396:
        case 397:
        case 398:
        case 399:
        case 400:
        case 401:
        case 402:
        case 403:
        case 404:
            primaryWriter.Write(key, (int)value);
            return;
        case 405:
            primaryWriter.Write(key, (int)(ChoiceSetTwo)value);
            return;
        case 407:
            RecordTable stops = new RecordTable(key, (GradientStopInfo[])value);
            primaryWriter.Write(stops);
            return;
        case 408:
        case 409:
        case 410:
        case 411:
            primaryWriter.Write(key, (int)value);
            return;
        case 412:
            primaryWriter.Write(key, (int)(FillStyle4)value);
            return;
        case 414:
        case 418:
            primaryWriter.Write(key, ColorPalette.PackColor((ColorValue2)value));
            return;
        // These two keys pass their int through ColorPalette.EncodeMarker instead of being packed
        // as colors.
        case 416:
        case 420:
            primaryWriter.Write(key, ColorPalette.EncodeMarker((int)value));
            return;
        case 415:
        case 419:
        case 421:
        case 422:
        case 423:
            secondaryWriter.Write(key, (int)value);
            return;
        // Fill booleans are split between two words: 441–442 go to the secondary writer and
        // 443–447 to the primary one. Both words are written under 447.
        case 441:
        case 442:
            fillFlagsSecondary = SetFlag(fillFlagsSecondary, BitValueTable.BitValueFor(key), (bool)value);
            return;
        case 443:
        case 444:
        case 445:
        case 446:
        case 447:
            fillFlags = SetFlag(fillFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        // Key 417 is accepted and dropped, with no warning.
        case 417:
            return;
        default:
            ReportUnsupported(key);
            return;
        }
    }

    private void WriteLine(int key, object value) {
        switch (key) {
        case 448:
        case 450:
            primaryWriter.Write(key, ColorPalette.PackColor((ColorValue2)value));
            return;
        case 449:
        case 451:
            primaryWriter.Write(key, (int)value);
            return;
        case 454:
            primaryWriter.Write(key, (string)value);
            return;
        case 452:
            primaryWriter.Write(key, (int)(OpaqueTier)value);
            return;
        case 455:
        case 456:
        case 457:
            primaryWriter.Write(key, (int)value);
            return;
        case 458:
            primaryWriter.Write(key, (int)(ChoiceSetTwo)value);
            return;
        case 459:
            primaryWriter.Write(key, (int)value);
            return;
        case 461:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.ShapeLineStyle)value);
            return;
        case 462:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.DashStyle)value);
            return;
        case 464:
        case 465:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.ArrowType)value);
            return;
        case 466:
        case 468:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.ArrowWidth)value);
            return;
        case 467:
        case 469:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.ArrowLength)value);
            return;
        case 470:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.JoinStyle)value);
            return;
        case 471:
            primaryWriter.Write(key, (int)(ZenbeMex.Drawing.EndCap)value);
            return;
        case 460:
            primaryWriter.Write(key, (int)value);
            return;
        case 473:
        case 477:
            primaryWriter.Write(key, ColorPalette.PackColor((ColorValue2)value));
            return;
        case 475:
        case 479:
            primaryWriter.Write(key, ColorPalette.EncodeMarker((int)value));
            return;
        // These integer keys go to the secondary writer.
        case 474:
        case 476:
        case 478:
        case 481:
        case 482:
            secondaryWriter.Write(key, (int)value);
            return;
        // Line booleans are split between two words: 503–504 go to the secondary writer and
        // 505–511 to the primary one. Both words are written under 511.
        case 503:
        case 504:
            lineFlagsSecondary = SetFlag(lineFlagsSecondary, BitValueTable.BitValueFor(key), (bool)value);
            return;
        case 505:
        case 506:
        case 507:
        case 508:
        case 509:
        case 510:
        case 511:
            lineFlags = SetFlag(lineFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        default:
            ReportUnsupported(key);
            return;
        }
    }

    private void WriteShadow(int key, object value) {
        switch (key) {
        case 512:
            primaryWriter.Write(key, (int)(ChoiceSetSeven)value);
            return;
        case 513:
        case 514:
            primaryWriter.Write(key, ColorPalette.PackColor((ColorValue2)value));
            return;
        case 515:
        case 516:
        case 517:
        case 518:
        case 519:
        case 520:
        case 521:
        case 522:
        case 523:
        case 524:
        case 525:
        case 526:
        case 527:
        case 528:
        case 529:
            primaryWriter.Write(key, (int)value);
            return;
        // Keys 530–539, except 533 and 537, go to the secondary writer.
        case 530:
        case 531:
        case 532:
        case 534:
        case 535:
        case 536:
        case 538:
        case 539:
            secondaryWriter.Write(key, (int)value);
            return;
        }
        // Only keys 574 and 575 count as shadow flags; any other boolean key in this block is
        // reported.
        if (key == 574 || key == 575) {
            shadowFlags = SetFlag(shadowFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WritePerspective(int key, object value) {
        if (key == 576) {
            primaryWriter.Write(key, (int)(CharStyle)value);
            return;
        }
        // Keys 577–587 are written as plain integers; only 576 is enum-typed.
        if (key >= 577 && key <= 587) {
            primaryWriter.Write(key, (int)value);
            return;
        }
        // Key 639 is the only perspective flag, and the word is written under that same key.
        if (key == 639) {
            perspectiveFlags = SetFlag(perspectiveFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteThreeDObject(int key, object value) {
        switch (key) {
        case 640:
        case 641:
        case 642:
        case 643:
        case 644:
        case 645:
            primaryWriter.Write(key, (int)value);
            return;
        case 646:
            primaryWriter.Write(key, (int)(OpaqueMode)value);
            return;
        case 647:
            primaryWriter.Write(key, ColorPalette.PackColor((ColorValue2)value));
            return;
        case 648:
            primaryWriter.Write(key, (int)value);
            return;
        // These integer keys go to the secondary writer.
        case 649:
        case 650:
        case 651:
        case 653:
            secondaryWriter.Write(key, (int)value);
            return;
        }
        if (key >= 700 && key <= 703) {
            threeDObjectFlags = SetFlag(threeDObjectFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteThreeDStyle(int key, object value) {
        switch (key) {
        // Keys 704–730 are plain integers except 713, which is unboxed as an enum.
        case 704:
        case 705:
        case 706:
        case 707:
        case 708:
        case 709:
        case 710:
        case 711:
        case 712:
        case 714:
        case 715:
        case 716:
        case 717:
        case 718:
        case 719:
        case 720:
        case 721:
        case 722:
        case 723:
        case 724:
        case 725:
        case 726:
        case 727:
        case 728:
        case 729:
        case 730:
            primaryWriter.Write(key, (int)value);
            return;
        case 713:
            primaryWriter.Write(key, (int)(ChoiceSetNineteen)value);
            return;
        }
        if (key >= 763 && key <= 767) {
            threeDStyleFlags = SetFlag(threeDStyleFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteShape(int key, object value) {
        switch (key) {
        case 771:
            primaryWriter.Write(key, (int)(ImageKind)value);
            return;
        case 772:
        case 773:
        case 774:
            primaryWriter.Write(key, (int)(ChoiceSetThirteen)value);
            return;
        // Keys 777–779 go to the secondary writer; the other shape values go to the primary one.
        case 777:
            secondaryWriter.Write(key, (int)(ChoiceSetFifteen)value);
            return;
        case 778:
            secondaryWriter.Write(key, (int)(ChoiceSetThree)value);
            return;
        case 779:
            secondaryWriter.Write(key, (int)value);
            return;
        case 780:
            // The byte array is wrapped in a ShapeColorRef record rather than written as a plain
            // value.
            primaryWriter.Write(new ShapeColorRef(780, (byte[])value));
            return;
        case 781:
            // Key 781 is accepted and dropped, with no warning.
            return;
        }
        // Keys 829 and 831 are not accepted here, so 829 is reported; the 831 bit only comes from
        // markShape.
        if ((key >= 826 && key <= 828) || key == 830) {
            shapeFlags = SetFlag(shapeFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteCallout(int key, object value) {
        switch (key) {
        case 832:
            primaryWriter.Write(key, (int)(OpaqueLevel)value);
            return;
        case 834:
            primaryWriter.Write(key, (int)(AnchorKind)value);
            return;
        case 835:
            primaryWriter.Write(key, (int)(ImageWrap)value);
            return;
        case 833:
        case 836:
        case 837:
            primaryWriter.Write(key, (int)value);
            return;
        }
        // Booleans 889–895 go into calloutFlags, which is written under 895.
        if (key >= 889 && key <= 895) {
            calloutFlags = SetFlag(calloutFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteGroupShape(int key, object value) {
        switch (key) {
        // The written text combines the shape's Title with this value. Nothing is written when
        // StringHelper.IsValid rejects the combined result.
        case 897: {
            string description = ZenbeMex.Drawing.ShapeBase.CombineDescription(shape.Title, (string)value);
            if (StringHelper.IsValid(description)) {
                primaryWriter.Write(key, description);
            }
            return;
        }
        // Strings that StringHelper.IsValid rejects are skipped for these keys, as they are for
        // 910, 919 and 922 on the secondary writer.
        case 896:
        case 909: {
            string text = (string)value;
            if (StringHelper.IsValid(text)) {
                primaryWriter.Write(key, text);
            }
            return;
        }
        case 910:
        case 919:
        case 922: {
            string text = (string)value;
            if (StringHelper.IsValid(text)) {
                secondaryWriter.Write(key, text);
            }
            return;
        }
        // The attribute value is ignored; the link is built from the shape's own address, location
        // and target. It is skipped when the hyperlink is suppressed or HRef is not valid.
        case 898:
            if (shape.IsHyperlinkSuppressed() || !StringHelper.IsValid(shape.HRef)) {
                return;
            }
            LinkAttribute link = new LinkAttribute(key, shape.GetLinkAddress(), shape.GetLinkLocation(), shape.Target);
            primaryWriter.Write(link);
            return;
        case 899:
            RecordTable points = new RecordTable(key, (CoordinatePair[])value);
            primaryWriter.Write(points);
            return;
        case 900:
        case 901:
        case 902:
        case 903:
            primaryWriter.Write(key, (int)value);
            return;
        case 911:
            secondaryWriter.Write(key, (int)(ZenbeMex.Drawing.HorizontalAlignment)value);
            return;
        case 912:
            secondaryWriter.Write(key, (int)(ZenbeMex.Drawing.RelativeHorizontalPosition)value);
            return;
        case 913:
            // An Inline alignment is written as Top; every other alignment passes through
            // unchanged.
            ZenbeMex.Drawing.VerticalAlignment alignment = (ZenbeMex.Drawing.VerticalAlignment)value;
            if (alignment == ZenbeMex.Drawing.VerticalAlignment.Inline) {
                alignment = ZenbeMex.Drawing.VerticalAlignment.Top;
            }
            secondaryWriter.Write(key, (int)alignment);
            return;
        case 914:
            secondaryWriter.Write(key, (int)(ZenbeMex.Drawing.RelativeVerticalPosition)value);
            return;
        case 915:
            secondaryWriter.Write(key, (int)value);
            return;
        case 916:
            secondaryWriter.Write(key, (int)(ZenbeMex.Drawing.HorizontalRuleAlignment)value);
            return;
        case 920:
            secondaryWriter.Write(key, (int)value);
            return;
        case 944:
        case 945:
        case 946:
        case 947:
        case 950:
        case 951:
        case 952:
            groupFlagsSecondary = SetFlag(groupFlagsSecondary, BitValueTable.BitValueFor(key), (bool)value);
            return;
        // The bit and its use bit are recorded even when the value is false. Only a true value
        // also writes height under 917 and width under 918, both converted by
        // UnitConverter.ToFixedUnits.
        case 948:
            bool enabled = (bool)value;
            groupFlagsSecondary = SetFlag(groupFlagsSecondary, BitValueTable.BitValueFor(key), enabled);
            if (!enabled) {
                return;
            }
            secondaryWriter.Write(917, UnitConverter.ToFixedUnits(shape.Height));
            secondaryWriter.Write(918, UnitConverter.ToFixedUnits(shape.Width));
            return;
        case 953:
        case 955:
        case 956:
        case 957:
        case 958:
        case 959:
            groupFlags = SetFlag(groupFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        // For inline shapes neither the value nor the use bit is recorded, so this attribute
        // leaves no trace in groupFlags.
        case 954:
            if (shape.IsInline) {
                return;
            }
            groupFlags = SetFlag(groupFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        // These keys are dropped here. Keys 923–926 are written instead from the border keys
        // 4106–4109 in WriteExtended.
        case 904:
        case 923:
        case 924:
        case 925:
        case 926:
            return;
        default:
            ReportUnsupported(key);
            return;
        }
    }

    /// <summary>
    /// Key 1087 is the only one handled in this block, and it goes to the secondary writer.
    /// </summary>
    private void WriteRange1024(int key, object value) {
        if (key == 1087) {
            secondaryWriter.Write(key, (int)value);
            return;
        }
        ReportUnsupported(key);
    }

    /// <summary>
    /// All diagram values go to the secondary writer.
    /// </summary>
    private void WriteDiagram(int key, object value) {
        switch (key) {
        case 1280:
            // A None kind is not written at all.
            CykKind kind = (CykKind)value;
            if (kind != CykKind.None) {
                secondaryWriter.Write(key, (int)kind);
            }
            return;
        case 1281:
            secondaryWriter.Write(key, (int)value);
            return;
        case 1284:
            RecordTable dimensions = new RecordTable(key, (DimensionSet[])value);
            secondaryWriter.Write(dimensions);
            return;
        case 1285:
        case 1286:
        case 1287:
            secondaryWriter.Write(key, (int)value);
            return;
        case 1288:
            RecordTable numbers = new RecordTable(key, (int[])value);
            secondaryWriter.Write(numbers);
            return;
        case 1289:
            secondaryWriter.Write(key, (int)value);
            return;
        }
        // Booleans 1340–1342 go into diagramFlags, which can also get bit 1 from key 4097. Key
        // 1343 itself falls through to ReportUnsupported, which stays silent for it.
        if (key >= 1340 && key <= 1342) {
            diagramFlags = SetFlag(diagramFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteRange1728(int key, object value) {
        if (key == 1791) {
            secondaryWriter.Write(key, (int)value);
            return;
        }
        ReportUnsupported(key);
    }

    /// <summary>
    /// Keys 1984–1989 are written as integers to the secondary writer; the rest of the block is
    /// reported.
    /// </summary>
    private void WriteRange1984(int key, object value) {
        if (key >= 1984 && key <= 1989) {
            secondaryWriter.Write(key, (int)value);
            return;
        }
        ReportUnsupported(key);
    }

    private void WriteExtended(int key, object value) {
        switch (key) {
        // These keys are accepted and dropped here. Some are still read indirectly: 4121 and 4122
        // supply image formats to the 4111 and 4110 cases.
        case 4096:
        case 4098:
        case 4099:
        case 4112:
        case 4113:
        case 4114:
        case 4115:
        case 4116:
        case 4117:
        case 4118:
        case 4119:
        case 4120:
        case 4121:
        case 4122:
        case 4124:
        case 4129:
        case 4130:
        case 4131:
        case 4132:
        case 4140:
        case 4141:
        case 4142:
        case 4143:
        case 4144:
        case 4145:
        case 4146:
        case 4154:
        case 4155:
        case 4156:
            return;
        // The attribute value is ignored. Bit 1 is set only when the shape reports
        // HasExtendedFlag, and the use bit that SetFlag adds is enough to make Write emit key
        // 1343.
        case 4097:
            if (shape.HasExtendedFlag()) {
                diagramFlags = SetFlag(diagramFlags, 1, true);
            }
            return;
        // Keys 4125–4128 are written as geometry keys 320–323 for non-group shapes. The last two
        // add the shape's coordinate origin: if GetCoordLeft returns 100 and the value is 50, then
        // 150 is written under 322.
        case 4125:
            if (!shape.IsGroup) {
                primaryWriter.Write(320, (int)value);
            }
            return;
        case 4126:
            if (!shape.IsGroup) {
                primaryWriter.Write(321, (int)value);
            }
            return;
        case 4127:
            if (!shape.IsGroup) {
                primaryWriter.Write(322, shape.GetCoordLeft() + (int)value);
            }
            return;
        case 4128:
            if (!shape.IsGroup) {
                primaryWriter.Write(323, shape.GetCoordTop() + (int)value);
            }
            return;
        case 4102:
            // The bytes are stored with an unknown format, and the returned index is written under
            // 260.
            int imageIndex = ImageRegistry.StoreImage((byte[])value, shape.IsInline, ImageFormat2.Unknown, context);
            primaryWriter.Write(260, imageIndex);
            return;
        // Writes the source under 261 and link flags under 262, starting at 2. For example, IsLink
        // true and IsLinkOnly false give 2 | 8 = 10. The cast to Shape throws InvalidCastException
        // for other ShapeBase types.
        case 4104: {
            string source = (string)value;
            if (!StringHelper.IsValid(source)) {
                return;
            }
            primaryWriter.Write(261, source);
            int linkFlags = 2;
            ZenbeMex.Drawing.Shape imageShape = (ZenbeMex.Drawing.Shape)shape;
            if (imageShape.ImageData.IsLink) {
                linkFlags |= 8;
            }
            if (imageShape.ImageData.IsLinkOnly) {
                linkFlags |= 4;
            }
            primaryWriter.Write(262, linkFlags);
            return;
        }
        // Writes 261 only for images that are not links; for linked images, 261 comes from the
        // 4104 case.
        case 4103:
            if (!StringHelper.IsValid((string)value) || ((ZenbeMex.Drawing.Shape)shape).ImageData.IsLink) {
                return;
            }
            primaryWriter.Write(261, (string)value);
            return;
        // Border keys map to secondary keys: 4106→923, 4107→924, 4108→925, 4109→926.
        // WriteBorderColor skips default borders.
        case 4106:
            WriteBorderColor(secondaryWriter, 923, (ZenbeMex.Border)value);
            return;
        case 4108:
            WriteBorderColor(secondaryWriter, 925, (ZenbeMex.Border)value);
            return;
        case 4107:
            WriteBorderColor(secondaryWriter, 924, (ZenbeMex.Border)value);
            return;
        case 4109:
            WriteBorderColor(secondaryWriter, 926, (ZenbeMex.Border)value);
            return;
        // Key 4111 stores its bytes using the format held under 4121 and writes the index under
        // 453. Key 4110 does the same using 4122 and writes under 390.
        case 4111: {
            ImageFormat2 format = (ImageFormat2)shape.GetDrawingAttributes().GetValueOrDefault(4121);
            int index = ImageRegistry.StoreImage((byte[])value, shape.IsInline, format, context);
            primaryWriter.Write(453, index);
            return;
        }
        case 4110: {
            ImageFormat2 format = (ImageFormat2)shape.GetDrawingAttributes().GetValueOrDefault(4122);
            int index = ImageRegistry.StoreImage((byte[])value, shape.IsInline, format, context);
            primaryWriter.Write(390, index);
            return;
        }
        // If 897 exists, its own case already writes the combined description, so this case stops
        // to avoid writing 897 twice. Otherwise this value takes the title position and
        // AlternativeText takes the second position.
        case 4157: {
            if (shape.GetDrawingAttributes().HasKey(897)) {
                return;
            }
            string description = ZenbeMex.Drawing.ShapeBase.CombineDescription((string)value, shape.AlternativeText);
            if (StringHelper.IsValid(description)) {
                primaryWriter.Write(897, description);
            }
            return;
        }
        default:
            ReportUnsupported(key);
            return;
        }
    }

    private void WriteBounds(int key, object value) {
        switch (key) {
        case 1792:
            // Writing 1792 always adds key 1855 with computed flags: Initial, plus Option when the
            // shape's HasOptionFlag is true.
            primaryWriter.Write(new ShapeBounds3(1792, (byte[])value));
            FlagSet2 flags = FlagSet2.Initial;
            if (shape.HasOptionFlag()) {
                flags |= FlagSet2.Option;
            }
            primaryWriter.Write(1855, (int)flags);
            return;
        // A stored 1855 is dropped because the 1792 case derives and writes its own.
        case 1855:
            return;
        default:
            // Warns directly instead of through ReportUnsupported, so the suppression list there
            // doesn't apply.
            context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), key));
            return;
        }
    }

    private void WriteRange1920(int key, object value) {
        // Keys 1921–1928 are strings. Key 1920 and any key not in 1921–1928 or 1980–1983 reach the
        // direct warning below.
        if (key >= 1921 && key <= 1928) {
            primaryWriter.Write(key, (string)value);
            return;
        }
        if (key >= 1980 && key <= 1983) {
            // These flags are written under 1983, the final key of the 1984-based range, not of
            // this block.
            extendedFlags = SetFlag(extendedFlags, BitValueTable.BitValueFor(key), (bool)value);
            return;
        }
        context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), key));
    }

    /// <summary>
    /// Gives a custom shape with no 325 attribute an empty vertex table. Unlike the 325 case, it
    /// does not write key 324 first.
    /// </summary>
    private static void EnsureVertices(ZenbeMex.Drawing.ShapeBase shape, IAttributeWriter writer) {
        if (shape.ShapeType == ZenbeMex.Drawing.ShapeType.CustomShape && !shape.GetDrawingAttributes().ContainsKey(325)) {
            RecordTable table = new RecordTable(325, new CoordinatePair[0]);
            writer.Write(table);
        }
    }
    /// <summary>
    /// The default border writes nothing; any other border has its color packed with
    /// ColorPalette.PackColor.
    /// </summary>
    private static void WriteBorderColor(IAttributeWriter writer, int key, ZenbeMex.Border border) {
        if (!border.Equals(ZenbeMex.Border.Default)) {
            writer.Write(key, ColorPalette.PackColor(border.GetColorValue()));
        }
    }
    private static void WriteFlagsIfSet(IAttributeWriter writer, int key, int flags) {
        // The mask selects the upper 16 bits, where SetFlag puts the use bits. A word never
        // touched stays 0 and is skipped. A word whose flags were all assigned false still carries
        // use bits and is written.
        if ((flags & 4294901760L) != 0L) {
            writer.Write(key, flags);
        }
    }
    /// <summary>
    /// Every assignment, true or false, also sets the bit shifted 16 places into the upper half to
    /// mark that bit as used. For example, bit 4 adds 4 &lt;&lt; 16 = 262144.
    /// </summary>
    private static int SetFlag(int flags, int bit, bool value) {
        int updated = BitOperations2.SetOrClearBits(flags, bit, value);
        int useMask = bit << 16;
        return updated | useMask;
    }
    private void ReportUnsupported(int key) {
        // The unsigned subtraction tests a range in one comparison. For 4148, 4148 − 4147 = 1,
        // which is not above 2, so the key is suppressed. For 4100 the difference wraps to a large
        // uint, so the key is reported. The silent keys are 1343, 4147–4149 and 4160–4161.
        if (key != 1343 && (uint)(key - 4147) > 2u && (uint)(key - 4160) > 1u) {
            this.ReportWarning(StringTable2.Lookup(-2076328595), new object[] {
              key
            });
        }
    }
    /// <summary>
    /// Formats the looked-up message with the arguments and passes the text to the context.
    /// </summary>
    private void ReportWarning(string format, object[] args) {
        context.ReportWarning(string.Format(format, args));
    }
}
