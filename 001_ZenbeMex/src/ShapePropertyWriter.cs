/*
 * Writes one drawing shape as a series of keyword controls and named property groups, sent to the
 * ElementWriter that the ExportContext supplies. WriteShapeWithFlags is the main path. It first
 * writes a header of placement controls. It then walks every attribute of the shape, mapping each
 * known numeric key to a property name fetched from StringTable. Last comes a fixed tail: shape
 * type, coordinates, trailing flags, image data and a hyperlink. Values go through a set of
 * WriteProperty overloads that turn booleans, integers, colors, arrays and raw bytes into text
 * before a property group is emitted. Three instance fields (isStandalone, suppressLocks,
 * writeFilled) carry state across one shape, so an instance handles one shape at a time.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing;

/// <summary>
/// The class holds no output of its own; all text goes to the writer obtained from the context. The
/// per-shape fields are set at the start of each shape, except isStandalone, which only WriteShape
/// raises and lowers.
/// </summary>
internal sealed class ShapePropertyWriter {
    /// <summary>
    /// Only the context is kept. The writer is looked up through it on every write, so whichever
    /// writer the context returns at call time receives the output.
    /// </summary>
    internal ShapePropertyWriter(ExportContext context) {
        this.context = context;
    }
    /// <summary>
    /// Raising isStandalone makes WriteShapeHeader emit the bounds block even for inline shapes,
    /// and adds the standalone flag after the attribute walk. The flag is cleared again afterwards,
    /// so later calls through WriteShapeCore or WriteShapeWithFlags see false.
    /// </summary>
    internal void WriteShape(ShapeBase shape) {
        isStandalone = true;
        WriteShapeCore(shape);
        isStandalone = false;
    }
    /// <summary>
    /// Passes false for fromShapeGroup, which selects the false string for the group marker control
    /// in the header. isStandalone keeps whatever value it already had.
    /// </summary>
    internal void WriteShapeCore(ShapeBase shape) {
        WriteShapeWithFlags(shape, false);
    }
    /// <summary>
    /// fromShapeGroup changes a single header control; everything else written here depends on the
    /// shape, its attributes and the instance fields.
    /// </summary>
    internal void WriteShapeWithFlags(ShapeBase shape, bool fromShapeGroup) {
        // writeFilled starts true for every shape. Case 385 may clear it so that a case 443 entry
        // met later in the same walk is skipped.
        writeFilled = true;
        // The header goes out before any property group. It writes no lock property, so it does
        // not depend on suppressLocks being updated yet.
        WriteShapeHeader(shape, fromShapeGroup);
        // Read once per shape. Every WriteLockProperty call in the walk and the trailing suppress
        // flag after it depend on this value.
        suppressLocks = shape.IsLockSuppressed();
        ShapeAttributes attributes = shape.GetAttributes();
        // Entries are visited in the order the attribute collection returns them. Output order
        // follows that order, and so does the interplay between cases 385 and 443.
        for(int i = 0; i < attributes.GetCount(); i++) {
            int key = attributes.GetKey(i);
            object value = attributes.GetValue(i);
            // Keys without a case fall to default and produce no output. A direct (int) or (bool)
            // unboxing cast throws InvalidCastException when the stored value is a different type,
            // such as a boxed long. The cases using Convert.ToInt32 convert such values instead.
            switch(key) {
            case 4:
                // Most cases write a single property. Its name is fetched from StringTable by a
                // fixed id, and its value is the attribute cast to the type that overload expects.
                WriteProperty(StringTable.Get(1247288309), (int)value);
                break;
            case 119:
                // Keys 119 to 127 and 828 go through WriteLockProperty. When the shape suppresses
                // locks, each of them is written false whatever the stored value.
                WriteLockProperty(StringTable.Get(1247398632), (bool)value);
                break;
            case 120:
                WriteLockProperty(StringTable.Get(1247398592), (bool)value);
                break;
            case 121:
                WriteLockProperty(StringTable.Get(1247398620), (bool)value);
                break;
            case 122:
                WriteLockProperty(StringTable.Get(1247398569), (bool)value);
                break;
            case 123:
                WriteLockProperty(StringTable.Get(1247398544), (bool)value);
                break;
            case 124:
                WriteLockProperty(StringTable.Get(1247398532), (bool)value);
                break;
            case 125:
                WriteLockProperty(StringTable.Get(1247398511), (bool)value);
                break;
            case 126:
                WriteLockProperty(StringTable.Get(1247398495), (bool)value);
                break;
            case 127:
                WriteLockProperty(StringTable.Get(1247398470), (bool)value);
                break;
            case 128:
                WriteProperty(StringTable.Get(1247398240), (int)value);
                break;
            case 129:
                WriteProperty(StringTable.Get(1247398422), (int)value);
                break;
            case 130:
                WriteProperty(StringTable.Get(1247398379), (int)value);
                break;
            case 131:
                WriteProperty(StringTable.Get(1247398405), (int)value);
                break;
            case 132:
                WriteProperty(StringTable.Get(1247398363), (int)value);
                break;
            case 133:
                // Convert.ToInt32 accepts any IConvertible value here, such as an enum, so this
                // key does not have to hold a boxed int.
                WriteProperty(StringTable.Get(1247398344), Convert.ToInt32(value));
                break;
            case 134:
                WriteProperty(StringTable.Get(1247398256), (int)value);
                break;
            case 135:
                WriteProperty(StringTable.Get(1247398329), Convert.ToInt32(value));
                break;
            case 136:
                WriteProperty(StringTable.Get(1247398312), Convert.ToInt32(value));
                break;
            case 137:
                WriteProperty(StringTable.Get(1247398301), Convert.ToInt32(value));
                break;
            case 138:
                WriteProperty(StringTable.Get(1247398654), (int)value);
                break;
            case 187:
                WriteBoolProperty(StringTable.Get(1247398210), (bool)value);
                break;
            case 188:
                WriteBoolProperty(StringTable.Get(1247398286), (bool)value);
                break;
            case 189:
                WriteBoolProperty(StringTable.Get(1247398236), (bool)value);
                break;
            case 190:
                WriteBoolProperty(StringTable.Get(1247398192), (bool)value);
                break;
            case 191:
                WriteBoolProperty(StringTable.Get(1247398170), (bool)value);
                break;
            case 192:
                // Every occurrence of one StringTable string in the value is replaced by another
                // before writing. Replace returns a new string and leaves the attribute itself
                // untouched. If StringHelper.HasChars rejects the result, the string overload
                // writes nothing.
                WriteProperty(StringTable.Get(1247398156), ((string)value).Replace(StringTable.Get(1247103840), StringTable.Get(1247032465)));
                break;
            case 193:
                WriteBoolProperty(StringTable.Get(1247399802), (bool)value);
                break;
            case 195:
                WriteProperty(StringTable.Get(1247398129), (int)value);
                break;
            case 196:
                WriteProperty(StringTable.Get(1247398113), (int)value);
                break;
            case 197:
                WriteProperty(StringTable.Get(1247398102), (string)value);
                break;
            case 240:
                WriteBoolProperty(StringTable.Get(1247399826), (bool)value);
                break;
            case 241:
                WriteBoolProperty(StringTable.Get(1247398086), (bool)value);
                break;
            case 242:
                WriteBoolProperty(StringTable.Get(1247398065), (bool)value);
                break;
            case 243:
                WriteBoolProperty(StringTable.Get(1247398052), (bool)value);
                break;
            case 244:
                WriteBoolProperty(StringTable.Get(1247398027), (bool)value);
                break;
            case 245:
                WriteBoolProperty(StringTable.Get(1247398009), (bool)value);
                break;
            case 246:
                WriteBoolProperty(StringTable.Get(1247397997), (bool)value);
                break;
            case 247:
                WriteBoolProperty(StringTable.Get(1247397975), (bool)value);
                break;
            case 248:
                WriteBoolProperty(StringTable.Get(1247397947), (bool)value);
                break;
            case 249:
                WriteBoolProperty(StringTable.Get(1247397933), (bool)value);
                break;
            case 250:
                WriteBoolProperty(StringTable.Get(1247397911), (bool)value);
                break;
            case 251:
                WriteBoolProperty(StringTable.Get(1247397894), (bool)value);
                break;
            case 252:
                WriteBoolProperty(StringTable.Get(1247399915), (bool)value);
                break;
            case 253:
                WriteBoolProperty(StringTable.Get(1247399901), (bool)value);
                break;
            case 254:
                WriteBoolProperty(StringTable.Get(1247399874), (bool)value);
                break;
            case 255:
                WriteBoolProperty(StringTable.Get(1247399860), (bool)value);
                break;
            case 256:
                WriteProperty(StringTable.Get(1247399391), (int)value);
                break;
            case 257:
                WriteProperty(StringTable.Get(1247399373), (int)value);
                break;
            case 258:
                WriteProperty(StringTable.Get(1247399430), (int)value);
                break;
            case 259:
                WriteProperty(StringTable.Get(1247399403), (int)value);
                break;
            case 263:
                // ColorValue entries are turned into an int by BorderColorCodec.ToColorRef and
                // then written as decimal text by the int overload.
                WriteProperty(StringTable.Get(1247399344), (ColorValue)value);
                break;
            case 264:
                WriteProperty(StringTable.Get(1247399327), (int)value);
                break;
            case 265:
                WriteProperty(StringTable.Get(1247399297), (int)value);
                break;
            case 266:
                WriteProperty(StringTable.Get(1247399273), (int)value);
                break;
            case 267:
                WriteProperty(StringTable.Get(1247399195), (int)value);
                break;
            case 268:
                WriteProperty(StringTable.Get(1247399179), (ColorValue)value);
                break;
            case 269:
                WriteProperty(StringTable.Get(1247399165), (ColorValue)value);
                break;
            case 270:
                WriteProperty(StringTable.Get(1247399142), (ColorValue)value);
                break;
            case 317:
                WriteBoolProperty(StringTable.Get(1247399262), (bool)value);
                break;
            case 318:
                WriteBoolProperty(StringTable.Get(1247399244), (bool)value);
                break;
            case 319:
                WriteBoolProperty(StringTable.Get(1247399223), (bool)value);
                break;
            case 325:
                // Key 325 writes two properties: the fixed integer 4 under one name, then the
                // point array under another.
                WriteProperty(StringTable.Get(1247399787), 4);
                WriteProperty(StringTable.Get(1247399771), (PointPair[])value);
                break;
            case 326:
                // Segments, geometry, flag states, quad values, cell infos and counters each have
                // their own array writer below. Each of those writers opens and closes its own
                // property.
                WriteSegments((Segment[])value);
                break;
            case 327:
                WriteProperty(StringTable.Get(1247399731), (int)value);
                break;
            case 328:
                WriteProperty(StringTable.Get(1247399713), (int)value);
                break;
            case 329:
                WriteProperty(StringTable.Get(1247399702), (int)value);
                break;
            case 330:
                WriteProperty(StringTable.Get(1247399675), (int)value);
                break;
            case 331:
                WriteProperty(StringTable.Get(1247399656), (int)value);
                break;
            case 332:
                WriteProperty(StringTable.Get(1247399645), (int)value);
                break;
            case 333:
                WriteProperty(StringTable.Get(1247399618), (int)value);
                break;
            case 334:
                WriteProperty(StringTable.Get(1247399607), (int)value);
                break;
            case 335:
                WriteProperty(StringTable.Get(1247399588), (int)value);
                break;
            case 336:
                WriteProperty(StringTable.Get(1247399561), (int)value);
                break;
            case 337:
                // Key 337 and key 899 use the same point-pair array writer as key 325, but without
                // the extra integer property.
                WriteProperty(StringTable.Get(1247399754), (PointPair[])value);
                break;
            case 339:
                WriteProperty(StringTable.Get(1247399454), (int)value);
                break;
            case 340:
                WriteProperty(StringTable.Get(1247399434), (int)value);
                break;
            case 341:
                WriteGeometry((ShapeGeometry3[])value);
                break;
            case 342:
                WriteFlagStates((FlagState[])value);
                break;
            case 343:
                WriteQuadValues((QuadValue2[])value);
                break;
            case 344:
                WriteProperty(StringTable.Get(1247288768), Convert.ToInt32(value));
                break;
            case 378:
                WriteBoolProperty(StringTable.Get(1247399474), (bool)value);
                break;
            case 379:
                WriteBoolProperty(StringTable.Get(1247399458), (bool)value);
                break;
            case 380:
                WriteBoolProperty(StringTable.Get(1247399488), (bool)value);
                break;
            case 381:
                WriteBoolProperty(StringTable.Get(1247399549), (bool)value);
                break;
            case 382:
                WriteBoolProperty(StringTable.Get(1247399512), (bool)value);
                break;
            case 383:
                WriteBoolProperty(StringTable.Get(1247399534), (bool)value);
                break;
            case 384:
                WriteProperty(StringTable.Get(1247151559), Convert.ToInt32(value));
                break;
            case 385: {
                // The color is always written first, whatever its alpha.
                ColorValue color = (ColorValue)value;
                WriteProperty(StringTable.Get(1247399119), color);
                // A fully transparent color (alpha 0) also writes false under the name case 443
                // uses, and clears writeFilled. A 443 entry visited after this one is then dropped
                // instead of writing a second value for that name. A 443 entry visited earlier has
                // already been written.
                if(color.GetAlpha() == 0) {
                    WriteBoolProperty(StringTable.Get(1247399103), false);
                    writeFilled = false;
                }
                break;
            }
            case 386:
                WriteProperty(StringTable.Get(1247399081), (int)value);
                break;
            case 387:
                WriteProperty(StringTable.Get(1247399071), (ColorValue)value);
                break;
            case 388:
                WriteProperty(StringTable.Get(1247399043), (int)value);
                break;
            case 389:
                WriteProperty(StringTable.Get(1247396743), (int)value);
                break;
            case 391:
                WriteProperty(StringTable.Get(1247399029), (string)value);
                break;
            case 395:
                WriteProperty(StringTable.Get(1247398987), (int)value);
                break;
            case 396:
                WriteProperty(StringTable.Get(1247398971), (int)value);
                break;
            case 397:
                WriteProperty(StringTable.Get(1247398955), (int)value);
                break;
            case 398:
                WriteProperty(StringTable.Get(1247398920), (int)value);
                break;
            case 399:
                WriteProperty(StringTable.Get(1247398938), (int)value);
                break;
            case 400:
                WriteProperty(StringTable.Get(1247396856), (int)value);
                break;
            case 405:
                WriteProperty(StringTable.Get(1247396727), Convert.ToInt32(value));
                break;
            case 407:
                WriteCellInfos((CellInfo[])value);
                break;
            case 408:
                WriteProperty(StringTable.Get(1247396817), (int)value);
                break;
            case 409:
                WriteProperty(StringTable.Get(1247396807), (int)value);
                break;
            case 410:
                WriteProperty(StringTable.Get(1247396789), (int)value);
                break;
            case 411:
                WriteProperty(StringTable.Get(1247396766), (int)value);
                break;
            case 412:
                WriteProperty(StringTable.Get(1247396845), Convert.ToInt32(value));
                break;
            case 414:
                // Keys 414, 418, 473 and 477 convert a ColorValue with ToColorRef. Keys 416, 420,
                // 475 and 479 instead pass a stored int through
                // BorderColorCodec.ConvertColorIndex.
                WriteProperty(StringTable.Get(1247282134), BorderColorCodec.ToColorRef((ColorValue)value));
                break;
            case 416:
                WriteProperty(StringTable.Get(1247282042), BorderColorCodec.ConvertColorIndex((int)value));
                break;
            case 418:
                WriteProperty(StringTable.Get(1247282107), BorderColorCodec.ToColorRef((ColorValue)value));
                break;
            case 420:
                WriteProperty(StringTable.Get(1247282028), BorderColorCodec.ConvertColorIndex((int)value));
                break;
            case 441:
                WriteBoolProperty(StringTable.Get(1247396676), (bool)value);
                break;
            case 442:
                WriteBoolProperty(StringTable.Get(1247396640), (bool)value);
                break;
            case 443:
                // Written only while writeFilled is still true; see case 385.
                if(writeFilled) {
                    WriteBoolProperty(StringTable.Get(1247399103), (bool)value);
                }
                break;
            case 444:
                WriteBoolProperty(StringTable.Get(1247400972), (bool)value);
                break;
            case 445:
                WriteBoolProperty(StringTable.Get(1247396710), (bool)value);
                break;
            case 446:
                WriteBoolProperty(StringTable.Get(1247396694), (bool)value);
                break;
            case 447:
                WriteBoolProperty(StringTable.Get(1247398886), (bool)value);
                break;
            case 448:
                WriteProperty(StringTable.Get(1247396618), (ColorValue)value);
                break;
            case 449:
                WriteProperty(StringTable.Get(1247396602), (int)value);
                break;
            case 450:
                WriteProperty(StringTable.Get(1247396584), (ColorValue)value);
                break;
            case 452:
                WriteProperty(StringTable.Get(1247396572), Convert.ToInt32(value));
                break;
            case 454:
                WriteProperty(StringTable.Get(1247396423), (string)value);
                break;
            case 456:
                WriteProperty(StringTable.Get(1247396381), (int)value);
                break;
            case 457:
                WriteProperty(StringTable.Get(1247396353), (int)value);
                break;
            case 458:
                WriteProperty(StringTable.Get(1247396557), Convert.ToInt32(value));
                break;
            case 459:
                WriteProperty(StringTable.Get(1247396528), (int)value);
                break;
            case 460:
                WriteProperty(StringTable.Get(1247396444), (int)value);
                break;
            case 461:
                WriteProperty(StringTable.Get(1247396512), Convert.ToInt32(value));
                break;
            case 462:
                WriteProperty(StringTable.Get(1247396496), Convert.ToInt32(value));
                break;
            case 464:
                WriteProperty(StringTable.Get(1247396320), Convert.ToInt32(value));
                break;
            case 465:
                WriteProperty(StringTable.Get(1247396303), Convert.ToInt32(value));
                break;
            case 466:
                WriteProperty(StringTable.Get(1247396272), Convert.ToInt32(value));
                break;
            case 467:
                WriteProperty(StringTable.Get(1247396230), Convert.ToInt32(value));
                break;
            case 468:
                WriteProperty(StringTable.Get(1247396254), Convert.ToInt32(value));
                break;
            case 469:
                WriteProperty(StringTable.Get(1247396195), Convert.ToInt32(value));
                break;
            case 470:
                WriteProperty(StringTable.Get(1247396456), Convert.ToInt32(value));
                break;
            case 471:
                WriteProperty(StringTable.Get(1247396486), Convert.ToInt32(value));
                break;
            case 473:
                WriteProperty(StringTable.Get(1247282092), BorderColorCodec.ToColorRef((ColorValue)value));
                break;
            case 475:
                WriteProperty(StringTable.Get(1247281994), BorderColorCodec.ConvertColorIndex((int)value));
                break;
            case 477:
                WriteProperty(StringTable.Get(1247282065), BorderColorCodec.ToColorRef((ColorValue)value));
                break;
            case 479:
                WriteProperty(StringTable.Get(1247281980), BorderColorCodec.ConvertColorIndex((int)value));
                break;
            case 507:
                WriteBoolProperty(StringTable.Get(1247401038), (bool)value);
                break;
            case 508:
                WriteBoolProperty(StringTable.Get(1247396340), (bool)value);
                break;
            case 509:
                WriteBoolProperty(StringTable.Get(1247398897), (bool)value);
                break;
            case 511:
                WriteBoolProperty(StringTable.Get(1247398857), (bool)value);
                break;
            case 512:
                WriteProperty(StringTable.Get(1247396170), Convert.ToInt32(value));
                break;
            case 513:
                WriteProperty(StringTable.Get(1247396153), (ColorValue)value);
                break;
            case 514:
                WriteProperty(StringTable.Get(1247396143), (ColorValue)value);
                break;
            case 515:
                WriteProperty(StringTable.Get(1247397846), (int)value);
                break;
            case 516:
                WriteProperty(StringTable.Get(1247396113), (int)value);
                break;
            case 517:
                WriteProperty(StringTable.Get(1247396101), (int)value);
                break;
            case 518:
                WriteProperty(StringTable.Get(1247396073), (int)value);
                break;
            case 519:
                WriteProperty(StringTable.Get(1247396061), (int)value);
                break;
            case 520:
                WriteProperty(StringTable.Get(1247396027), (int)value);
                break;
            case 521:
                WriteProperty(StringTable.Get(1247396001), (int)value);
                break;
            case 522:
                WriteProperty(StringTable.Get(1247395979), (int)value);
                break;
            case 523:
                WriteProperty(StringTable.Get(1247395965), (int)value);
                break;
            case 524:
                WriteProperty(StringTable.Get(1247395943), (int)value);
                break;
            case 525:
                WriteProperty(StringTable.Get(1247395913), (int)value);
                break;
            case 526:
                WriteProperty(StringTable.Get(1247395888), (int)value);
                break;
            case 527:
                WriteProperty(StringTable.Get(1247395871), (int)value);
                break;
            case 528:
                WriteProperty(StringTable.Get(1247395852), (int)value);
                break;
            case 529:
                WriteProperty(StringTable.Get(1247397872), (int)value);
                break;
            case 574:
                WriteBoolProperty(StringTable.Get(1247397860), (bool)value);
                break;
            case 575:
                WriteBoolProperty(StringTable.Get(1247397828), (bool)value);
                break;
            case 576:
                WriteProperty(StringTable.Get(1247394552), Convert.ToInt32(value));
                break;
            case 577:
                WriteProperty(StringTable.Get(1247396876), (int)value);
                break;
            case 578:
                WriteProperty(StringTable.Get(1247394795), (int)value);
                break;
            case 579:
                WriteProperty(StringTable.Get(1247394668), (int)value);
                break;
            case 580:
                WriteProperty(StringTable.Get(1247394614), (int)value);
                break;
            case 581:
                WriteProperty(StringTable.Get(1247394633), (int)value);
                break;
            case 582:
                WriteProperty(StringTable.Get(1247394579), (int)value);
                break;
            case 583:
                WriteProperty(StringTable.Get(1247394720), (int)value);
                break;
            case 584:
                WriteProperty(StringTable.Get(1247394690), (int)value);
                break;
            case 585:
                WriteProperty(StringTable.Get(1247394530), (int)value);
                break;
            case 586:
                WriteProperty(StringTable.Get(1247394770), (int)value);
                break;
            case 587:
                WriteProperty(StringTable.Get(1247394745), (int)value);
                break;
            case 639:
                WriteBoolProperty(StringTable.Get(1247394506), (bool)value);
                break;
            case 640:
                WriteProperty(StringTable.Get(1247397806), (int)value);
                break;
            case 641:
                WriteProperty(StringTable.Get(1247397777), (int)value);
                break;
            case 642:
                WriteProperty(StringTable.Get(1247397765), (int)value);
                break;
            case 643:
                WriteProperty(StringTable.Get(1247397738), (int)value);
                break;
            case 644:
                WriteProperty(StringTable.Get(1247397715), (int)value);
                break;
            case 645:
                WriteProperty(StringTable.Get(1247397691), (int)value);
                break;
            case 646:
                WriteProperty(StringTable.Get(1247397621), Convert.ToInt32(value));
                break;
            case 647:
                WriteProperty(StringTable.Get(1247397666), (ColorValue)value);
                break;
            case 648:
                WriteProperty(StringTable.Get(1247396930), (int)value);
                break;
            case 700:
                WriteBoolProperty(StringTable.Get(1247397642), (bool)value);
                break;
            case 701:
                WriteBoolProperty(StringTable.Get(1247397632), (bool)value);
                break;
            case 702:
                WriteBoolProperty(StringTable.Get(1247397599), (bool)value);
                break;
            case 703:
                WriteBoolProperty(StringTable.Get(1247397563), (bool)value);
                break;
            case 704:
                WriteProperty(StringTable.Get(1247397527), (int)value);
                break;
            case 705:
                WriteProperty(StringTable.Get(1247397551), (int)value);
                break;
            case 706:
                WriteProperty(StringTable.Get(1247397503), (int)value);
                break;
            case 707:
                WriteProperty(StringTable.Get(1247397472), (int)value);
                break;
            case 708:
                WriteProperty(StringTable.Get(1247397449), (int)value);
                break;
            case 709:
                WriteProperty(StringTable.Get(1247397426), (int)value);
                break;
            case 710:
                WriteProperty(StringTable.Get(1247397382), (int)value);
                break;
            case 711:
                WriteProperty(StringTable.Get(1247397357), (int)value);
                break;
            case 712:
                WriteProperty(StringTable.Get(1247397332), (int)value);
                break;
            case 713:
                WriteProperty(StringTable.Get(1247397299), Convert.ToInt32(value));
                break;
            case 714:
                WriteProperty(StringTable.Get(1247396915), (int)value);
                break;
            case 715:
                WriteProperty(StringTable.Get(1247397287), (int)value);
                break;
            case 716:
                WriteProperty(StringTable.Get(1247397259), (int)value);
                break;
            case 717:
                WriteProperty(StringTable.Get(1247397247), (int)value);
                break;
            case 718:
                WriteProperty(StringTable.Get(1247397219), (int)value);
                break;
            case 719:
                WriteProperty(StringTable.Get(1247397202), (int)value);
                break;
            case 720:
                WriteProperty(StringTable.Get(1247397185), (int)value);
                break;
            case 721:
                WriteProperty(StringTable.Get(1247397174), (int)value);
                break;
            case 722:
                WriteProperty(StringTable.Get(1247397146), (int)value);
                break;
            case 723:
                WriteProperty(StringTable.Get(1247397120), (int)value);
                break;
            case 724:
                WriteProperty(StringTable.Get(1247397106), (int)value);
                break;
            case 725:
                WriteProperty(StringTable.Get(1247397100), (int)value);
                break;
            case 726:
                WriteProperty(StringTable.Get(1247397086), (int)value);
                break;
            case 727:
                WriteProperty(StringTable.Get(1247397056), (int)value);
                break;
            case 728:
                WriteProperty(StringTable.Get(1247397041), (int)value);
                break;
            case 729:
                WriteProperty(StringTable.Get(1247397026), (int)value);
                break;
            case 730:
                WriteProperty(StringTable.Get(1247397011), (int)value);
                break;
            case 763:
                WriteBoolProperty(StringTable.Get(1247396896), (bool)value);
                break;
            case 764:
                WriteBoolProperty(StringTable.Get(1247397403), (bool)value);
                break;
            case 765:
                WriteBoolProperty(StringTable.Get(1247396996), (bool)value);
                break;
            case 766:
                WriteBoolProperty(StringTable.Get(1247396969), (bool)value);
                break;
            case 767:
                WriteBoolProperty(StringTable.Get(1247396958), (bool)value);
                break;
            case 771:
                WriteProperty(StringTable.Get(1247285153), Convert.ToInt32(value));
                break;
            case 772:
                WriteProperty(StringTable.Get(1247394067), Convert.ToInt32(value));
                break;
            case 773:
                WriteProperty(StringTable.Get(1247394047), Convert.ToInt32(value));
                break;
            case 774:
                WriteProperty(StringTable.Get(1247394062), Convert.ToInt32(value));
                break;
            case 777:
                WriteProperty(StringTable.Get(1247394124), Convert.ToInt32(value));
                break;
            case 778:
                WriteProperty(StringTable.Get(1247394108), Convert.ToInt32(value));
                break;
            case 826:
                WriteBoolProperty(StringTable.Get(1247398835), (bool)value);
                break;
            case 827:
                WriteBoolProperty(StringTable.Get(1247398784), (bool)value);
                break;
            case 828:
                WriteLockProperty(StringTable.Get(1247398435), (bool)value);
                break;
            case 830:
                WriteBoolProperty(StringTable.Get(1247401010), (bool)value);
                break;
            case 832:
                WriteProperty(StringTable.Get(1247283390), Convert.ToInt32(value));
                break;
            case 833:
                WriteProperty(StringTable.Get(1247394495), (int)value);
                break;
            case 834:
                WriteProperty(StringTable.Get(1247283358), Convert.ToInt32(value));
                break;
            case 835:
                WriteProperty(StringTable.Get(1247283338), Convert.ToInt32(value));
                break;
            case 836:
                WriteProperty(StringTable.Get(1247394467), (int)value);
                break;
            case 837:
                WriteProperty(StringTable.Get(1247394445), (int)value);
                break;
            case 889:
                WriteBoolProperty(StringTable.Get(1247394413), (bool)value);
                break;
            case 890:
                WriteBoolProperty(StringTable.Get(1247394398), (bool)value);
                break;
            case 891:
                WriteBoolProperty(StringTable.Get(1247394374), (bool)value);
                break;
            case 892:
                WriteBoolProperty(StringTable.Get(1247394288), (bool)value);
                break;
            case 893:
                WriteBoolProperty(StringTable.Get(1247394267), (bool)value);
                break;
            case 894:
                WriteBoolProperty(StringTable.Get(1247394349), (bool)value);
                break;
            case 895:
                WriteBoolProperty(StringTable.Get(1247394326), (bool)value);
                break;
            case 896:
                WriteProperty(StringTable.Get(1247401201), (string)value);
                break;
            case 897: {
                // The shape's Title comes first and the attribute value second. Case 4157 writes
                // under the same property name with its arguments the other way round.
                string title = ShapeBase.CombineTitle(shape.Title, (string)value);
                WriteProperty(StringTable.Get(1247401196), title);
                break;
            }
            case 899:
                WriteProperty(StringTable.Get(1247395516), (PointPair[])value);
                break;
            case 900:
                // Keys 900 to 903, 911 to 914, 950 and 954 are written only for top-level shapes;
                // nested shapes drop them silently.
                if(shape.IsTopLevel) {
                    WriteProperty(StringTable.Get(1247401168), (int)value);
                }
                break;
            case 901:
                if(shape.IsTopLevel) {
                    WriteProperty(StringTable.Get(1247401133), (int)value);
                }
                break;
            case 902:
                if(shape.IsTopLevel) {
                    WriteProperty(StringTable.Get(1247401147), (int)value);
                }
                break;
            case 903:
                if(shape.IsTopLevel) {
                    WriteProperty(StringTable.Get(1247401105), (int)value);
                }
                break;
            case 909:
                WriteProperty(StringTable.Get(1247393917), (string)value);
                break;
            case 910:
                WriteProperty(StringTable.Get(1247398723), (string)value);
                break;
            case 911:
                if(shape.IsTopLevel) {
                    WriteProperty(StringTable.Get(1247290509), Convert.ToInt32(value));
                }
                break;
            case 912:
                if(shape.IsTopLevel) {
                    WriteProperty(StringTable.Get(1247290529), Convert.ToInt32(value));
                }
                break;
            case 913:
                if(shape.IsTopLevel) {
                    WriteProperty(StringTable.Get(1247290490), Convert.ToInt32(value));
                }
                break;
            case 914:
                if(shape.IsTopLevel) {
                    WriteProperty(StringTable.Get(1247290515), Convert.ToInt32(value));
                }
                break;
            case 915:
                WriteProperty(StringTable.Get(1247393921), (int)value);
                break;
            case 916:
                WriteProperty(StringTable.Get(1247393970), Convert.ToInt32(value));
                break;
            case 919:
                WriteProperty(StringTable.Get(1247398716), (string)value);
                break;
            case 920:
                WriteProperty(StringTable.Get(1247398694), (int)value);
                break;
            case 922:
                WriteProperty(StringTable.Get(1247398677), (string)value);
                break;
            case 923:
                WriteProperty(StringTable.Get(1247401346), (ColorValue)value);
                break;
            case 924:
                WriteProperty(StringTable.Get(1247401399), (ColorValue)value);
                break;
            case 925:
                WriteProperty(StringTable.Get(1247401333), (ColorValue)value);
                break;
            case 926:
                WriteProperty(StringTable.Get(1247401369), (ColorValue)value);
                break;
            case 945:
                WriteBoolProperty(StringTable.Get(1247401217), (bool)value);
                break;
            case 946:
                WriteBoolProperty(StringTable.Get(1247393939), (bool)value);
                break;
            case 947:
                WriteBoolProperty(StringTable.Get(1247393964), (bool)value);
                break;
            case 948: {
                // When false, only the flag is written.
                bool enabled = (bool)value;
                WriteBoolProperty(StringTable.Get(1247394028), enabled);
                if(enabled) {
                    // When enabled, the shape's height and then its width follow, each converted
                    // by UnitConverter4.ToTwips.
                    WriteProperty(StringTable.Get(1247394003), UnitConverter4.ToTwips(shape.Height));
                    WriteProperty(StringTable.Get(1247393986), UnitConverter4.ToTwips(shape.Width));
                }
                break;
            }
            case 950:
                if(shape.IsTopLevel) {
                    WriteBoolProperty(StringTable.Get(1247401309), (bool)value);
                }
                break;
            case 952:
                WriteBoolProperty(StringTable.Get(1247398751), (bool)value);
                break;
            case 953:
                WriteBoolProperty(StringTable.Get(1247400990), (bool)value);
                break;
            case 954:
                if(shape.IsTopLevel) {
                    WriteBoolProperty(StringTable.Get(1247401082), (bool)value);
                }
                break;
            case 955:
                WriteBoolProperty(StringTable.Get(1247398828), (bool)value);
                break;
            case 956:
                WriteBoolProperty(StringTable.Get(1247401068), (bool)value);
                break;
            case 957:
                WriteBoolProperty(StringTable.Get(1247398804), (bool)value);
                break;
            case 958:
                WriteBoolProperty(StringTable.Get(1247401052), (bool)value);
                break;
            case 959:
                WriteBoolProperty(StringTable.Get(1247398764), (bool)value);
                break;
            case 1280:
                // The value is read as an ImageState. Negative states write nothing, while zero
                // and above are written as their integer: a state of -1 is skipped and a state of
                // 2 is written as "2".
                if((int)(ImageState)value >= 0) {
                    WriteProperty(StringTable.Get(1247285139), Convert.ToInt32(value));
                }
                break;
            case 1281:
                WriteProperty(StringTable.Get(1247394254), (int)value);
                break;
            case 1284:
                WriteCounters((Counters[])value);
                break;
            case 1285:
                WriteProperty(StringTable.Get(1247394238), (int)value);
                break;
            case 1286:
                WriteProperty(StringTable.Get(1247394222), (int)value);
                break;
            case 1287:
                WriteProperty(StringTable.Get(1247394206), (int)value);
                break;
            case 1288:
                WriteProperty(StringTable.Get(1247394181), (int[])value);
                break;
            case 1340:
                WriteBoolProperty(StringTable.Get(1247394140), (bool)value);
                break;
            case 1341:
                WriteBoolProperty(StringTable.Get(1247394082), (bool)value);
                break;
            case 1342:
                WriteBoolProperty(StringTable.Get(1247394156), (bool)value);
                break;
            case 1792:
                // Key 1792 writes a fixed value string, then the raw bytes through WriteControl
                // inside the group that the one-argument WriteValue opens. The first EndGroup
                // closes that group and EndProperty closes the property. Two flags follow: the
                // first from shape.GetBinaryFlag(), the second always true.
                BeginProperty(StringTable.Get(1247393835));
                GetWriter().WriteValue(StringTable.Get(1247393828));
                GetWriter().WriteControl((byte[])value);
                GetWriter().EndGroup();
                EndProperty();
                WriteBoolProperty(StringTable.Get(1247393815), shape.GetBinaryFlag());
                WriteBoolProperty(StringTable.Get(1247395834), true);
                break;
            case 1921:
                WriteProperty(StringTable.Get(1247395772), (string)value);
                break;
            case 1922:
                WriteProperty(StringTable.Get(1247395722), (string)value);
                break;
            case 1923:
                WriteProperty(StringTable.Get(1247395630), (string)value);
                break;
            case 1924:
                WriteProperty(StringTable.Get(1247395595), (string)value);
                break;
            case 1925:
                WriteProperty(StringTable.Get(1247395575), (string)value);
                break;
            case 1926:
                WriteProperty(StringTable.Get(1247395679), (string)value);
                break;
            case 1927:
                WriteProperty(StringTable.Get(1247395817), (string)value);
                break;
            case 1928:
                WriteProperty(StringTable.Get(1247395654), (string)value);
                break;
            case 1980:
                WriteBoolProperty(StringTable.Get(1247395699), (bool)value);
                break;
            case 1981:
                WriteBoolProperty(StringTable.Get(1247395793), (bool)value);
                break;
            case 1982:
                WriteBoolProperty(StringTable.Get(1247395543), (bool)value);
                break;
            case 1983:
                WriteBoolProperty(StringTable.Get(1247395745), (bool)value);
                break;
            case 1984:
                WriteProperty(StringTable.Get(1247401281), (int)value);
                break;
            case 1985:
                WriteProperty(StringTable.Get(1247401266), (int)value);
                break;
            case 1986:
                WriteProperty(StringTable.Get(1247401260), (int)value);
                break;
            case 1987:
                WriteProperty(StringTable.Get(1247401234), (int)value);
                break;
            case 1988:
                WriteProperty(StringTable.Get(1247290395), Convert.ToInt32(value));
                break;
            case 1989:
                WriteProperty(StringTable.Get(1247290388), Convert.ToInt32(value));
                break;
            case 4096:
                // The flip orientation is expanded into two boolean properties. Their names depend
                // on whether the shape is top-level.
                WriteFlip((FlipOrientation)value, shape.IsTopLevel);
                break;
            case 4110:
                // The encoding for this byte data comes from a companion attribute read with
                // attributes.Get: key 4122 here and key 4121 for key 4111.
                WriteProperty(StringTable.Get(1247399002), (byte[])value, (EncodingKind)attributes.Get(4122));
                break;
            case 4111:
                WriteProperty(StringTable.Get(1247396392), (byte[])value, (EncodingKind)attributes.Get(4121));
                break;
            case 4125:
                // Keys 4125 to 4128 are skipped for group shapes.
                if(!shape.IsGroup) {
                    WriteProperty(StringTable.Get(1247393901), (int)value);
                }
                break;
            case 4126:
                if(!shape.IsGroup) {
                    WriteProperty(StringTable.Get(1247393887), (int)value);
                }
                break;
            case 4127:
                if(!shape.IsGroup) {
                    // The stored value is an offset from shape.GetHorizontalBase(): a base of 100
                    // and a value of 25 write 125. Key 4128 does the same with GetVerticalBase().
                    WriteProperty(StringTable.Get(1247393866), shape.GetHorizontalBase() + (int)value);
                }
                break;
            case 4128:
                if(!shape.IsGroup) {
                    WriteProperty(StringTable.Get(1247393851), shape.GetVerticalBase() + (int)value);
                }
                break;
            case 4157:
                // Key 4157 is written under the same name as key 897, but only when the shape has
                // no 897 entry. At most one of the two reaches the output, whichever is visited
                // first. Here the attribute value is the first argument to CombineTitle and
                // AlternativeText the second.
                if(!attributes.Contains(897)) {
                    string description = ShapeBase.CombineTitle((string)value, shape.AlternativeText);
                    WriteProperty(StringTable.Get(1247401196), description);
                }
                break;
            default:
                break;
            }
        }
        // The tail runs after the walk in fixed order: shape type, coordinate block, the
        // standalone and suppress-locks flags (each only when true), image data, then the
        // hyperlink if there is one.
        WriteShapeType(shape.ShapeType);
        WriteCoordinates(shape);
        if(isStandalone) {
            // True only when the call came through WriteShape.
            WriteBoolProperty(StringTable.Get(1247395481), true);
        }
        if(suppressLocks) {
            // With locks suppressed, every lock property in the walk was written false. This
            // single flag records that the suppression applied.
            WriteBoolProperty(StringTable.Get(1247395471), true);
        }
        WriteImageData(shape);
        if(shape.HasHyperlink()) {
            WriteHyperlink(shape);
        }
    }
    /// <summary>
    /// Writes a fixed property set for an image shape without reading any attributes. It writes an
    /// opening control, the shape id and shape type Image. The two top-level flip names are set
    /// false. The lock names of keys 119 and 121, the name the header uses for IsLayoutInCell, and
    /// the suppress-locks flag name are set true. The locks go through WriteBoolProperty directly,
    /// so suppressLocks plays no part.
    /// </summary>
    internal void WriteImageShape(ShapeBase shape) {
        GetWriter().WriteControl(StringTable.Get(1247290935));
        GetWriter().WriteControl(StringTable.Get(1247290969), shape.GetShapeId());
        WriteShapeType(ShapeType.Image);
        WriteBoolProperty(StringTable.Get(1247395443), false);
        WriteBoolProperty(StringTable.Get(1247395438), false);
        WriteBoolProperty(StringTable.Get(1247398632), true);
        WriteBoolProperty(StringTable.Get(1247398620), true);
        WriteBoolProperty(StringTable.Get(1247395417), true);
        WriteBoolProperty(StringTable.Get(1247395471), true);
    }
    /// <summary>
    /// A lock is written true only when the stored value is true and locks are not suppressed.
    /// Value true with suppressLocks false gives true; value true with suppressLocks true gives
    /// false; a false value always gives false.
    /// </summary>
    private void WriteLockProperty(string name, bool value) {
        WriteBoolProperty(name, !suppressLocks & value);
    }
    /// <summary>
    /// Returns with no output for shapes whose CanHaveImage is false. Otherwise it writes the image
    /// name, and the picture itself when bytes exist and the shape is not inline.
    /// </summary>
    private void WriteImageData(ShapeBase shape) {
        if(!shape.CanHaveImage) {
            return;
        }
        // Relies on CanHaveImage being true only for instances of Shape; for any other type this
        // cast would throw.
        Shape imageShape = (Shape)shape;
        ImageData imageData = imageShape.ImageData;
        if(imageData.IsLink) {
            WriteProperty(StringTable.Get(1247395405), imageData.SourceFullName);
            // 14 when the image data IsLinkOnly, otherwise 10.
            WriteProperty(StringTable.Get(1247395391), imageData.IsLinkOnly ? 14 : 10);
        }
        else {
            // Non-linked images write their Title under the same name that linked images use for
            // the source path.
            WriteProperty(StringTable.Get(1247395405), imageData.Title);
        }
        // The name, and the link details where present, are written even when there are no image
        // bytes. Only the picture payload needs bytes and a non-inline shape.
        if(!imageData.HasImageBytes()) {
            return;
        }
        if(shape.IsInline) {
            return;
        }
        // The exporter writes the picture into the value part that BeginProperty left open, with
        // both leading flags false and automatic encoding. The byte-array overload below passes
        // true for the first flag.
        BeginProperty(StringTable.Get(1247410666));
        ImageExporter exporter = new ImageExporter(context, shape);
        exporter.Write(false, false, EncodingKind.Auto);
        EndProperty();
    }
    /// <summary>
    /// Writes raw bytes under the given name through a new ImageExporter built from the data rather
    /// than from a shape. It uses the encoding the caller read from a companion attribute.
    /// </summary>
    private void WriteProperty(string name, byte[] data, EncodingKind encoding) {
        BeginProperty(name);
        ImageExporter exporter = new ImageExporter(context, data);
        exporter.Write(true, false, encoding);
        EndProperty();
    }
    /// <summary>
    /// Splits the shape's HRef into an address and a sub-address with UrlHelper, then writes both
    /// plus the full href in one nested group inside the property. These three writes go straight
    /// to the writer, not through the string overload's HasChars check.
    /// </summary>
    private void WriteHyperlink(ShapeBase shape) {
        string href = shape.HRef;
        BeginProperty(StringTable.Get(1247395368));
        GetWriter().WriteValue(StringTable.Get(1247395352));
        GetWriter().WriteValue(StringTable.Get(1247302383), UrlHelper.GetAddress(href));
        GetWriter().WriteValue(StringTable.Get(1247302396), UrlHelper.GetSubAddress(href));
        GetWriter().WriteValue(StringTable.Get(1247302362), href);
        GetWriter().EndGroup();
        EndProperty();
    }
    /// <summary>
    /// Top-level shapes use one pair of names and nested shapes another. Both flags are always
    /// written: Horizontal gives true,false; Vertical false,true; Both true,true; any other value
    /// false,false.
    /// </summary>
    private void WriteFlip(FlipOrientation flip, bool isTopLevel) {
        WriteBoolProperty(isTopLevel ? StringTable.Get(1247395443) : StringTable.Get(1247395348), flip == FlipOrientation.Horizontal || flip == FlipOrientation.Both);
        WriteBoolProperty(isTopLevel ? StringTable.Get(1247395438) : StringTable.Get(1247395332), flip == FlipOrientation.Vertical || flip == FlipOrientation.Both);
    }
    /// <summary>
    /// Groups write no type property. OleObject and OleControl share the fixed value 75; every
    /// other shape type is written as its enum integer.
    /// </summary>
    private void WriteShapeType(ShapeType shapeType) {
        if(shapeType == ShapeType.Group) {
            return;
        }
        if(shapeType == ShapeType.OleObject || shapeType == ShapeType.OleControl) {
            WriteProperty(StringTable.Get(1247395316), 75);
            return;
        }
        WriteProperty(StringTable.Get(1247395316), (int)shapeType);
    }
    /// <summary>
    /// Top-level shapes that are not groups write nothing here.
    /// </summary>
    private void WriteCoordinates(ShapeBase shape) {
        if(shape.IsTopLevel && !shape.IsGroup) {
            return;
        }
        int left, right, top, bottom;
        if(shape.IsTopLevel) {
            Point origin = shape.CoordOrigin;
            Size size = shape.CoordSize;
            left = origin.X;
            right = origin.X + size.Width;
            top = origin.Y;
            bottom = origin.Y + size.Height;
        }
        else {
            // Edges are added first and truncated toward zero by the int casts afterwards: Left
            // 10.7 and Width 5.6 give left 10 and right (int)16.3 = 16.
            ShapeGeometry4 bounds = ShapeGeometry4.FromShape(shape);
            left = (int)bounds.Left;
            right = (int)(bounds.Left + bounds.Width);
            top = (int)bounds.Top;
            bottom = (int)(bounds.Top + bounds.Height);
        }
        // Groups also write their child coordinate space from CoordOrigin and CoordSize. An origin
        // of (100, 50) with size (400, 300) writes 100, 500, 50, 350, in the order left, right,
        // top, bottom.
        if(shape.IsGroup) {
            Point origin = shape.CoordOrigin;
            Size size = shape.CoordSize;
            WriteProperty(StringTable.Get(1247395300), origin.X);
            WriteProperty(StringTable.Get(1247395284), origin.X + size.Width);
            WriteProperty(StringTable.Get(1247395259), origin.Y);
            WriteProperty(StringTable.Get(1247395252), origin.Y + size.Height);
        }
        // Only nested shapes write their position within the parent. A nested group therefore
        // writes both blocks, its child space first.
        if(!shape.IsTopLevel) {
            WriteProperty(StringTable.Get(1247395226), left);
            WriteProperty(StringTable.Get(1247395220), right);
            WriteProperty(StringTable.Get(1247395205), top);
            WriteProperty(StringTable.Get(1247395184), bottom);
        }
    }
    /// <summary>
    /// Every shape gets its id control first. The placement block follows for standalone calls, and
    /// for top-level shapes that are not truly inline. A pseudo-inline shape counts as not inline,
    /// so a top-level shape with IsInline true and IsPseudoInline true still gets the block.
    /// </summary>
    private void WriteShapeHeader(ShapeBase shape, bool fromShapeGroup) {
        GetWriter().WriteControl(StringTable.Get(1247290969), shape.GetShapeId());
        bool isInline = shape.IsInline && !shape.IsPseudoInline();
        if(isStandalone || (shape.IsTopLevel && !isInline)) {
            // Bounds come from ShapeGeometry4.FromShape, the same helper WriteCoordinates uses for
            // nested shapes.
            ShapeGeometry4 bounds = ShapeGeometry4.FromShape(shape);
            // Right and bottom are converted after adding, so right is ToTwips(Left + Width)
            // rather than a sum of two converted values.
            GetWriter().WriteControl(StringTable.Get(1247290913), UnitConverter4.ToTwips(bounds.Left));
            GetWriter().WriteControl(StringTable.Get(1247290898), UnitConverter4.ToTwips(bounds.Left + bounds.Width));
            GetWriter().WriteControl(StringTable.Get(1247290955), UnitConverter4.ToTwips(bounds.Top));
            GetWriter().WriteControl(StringTable.Get(1247290882), UnitConverter4.ToTwips(bounds.Top + bounds.Height));
            // fromShapeGroup and BehindText use the same pair of strings that WriteBoolProperty
            // uses for true and false.
            GetWriter().WriteControl(StringTable.Get(1247395168), fromShapeGroup ? StringTable.Get(1247029289) : StringTable.Get(1247081335));
            // The shape's position in the context's shape order is written as a number.
            GetWriter().WriteControl(StringTable.Get(1247290727), context.GetShapeOrder().GetIndex(shape));
            GetWriter().WriteControl(StringTable.Get(1247290707), shape.BehindText ? StringTable.Get(1247029289) : StringTable.Get(1247081335));
            // Each relative position keyword comes from PositionMapper and is followed by a fixed
            // control.
            GetWriter().WriteControl(PositionMapper.ToKeyword(shape.RelativeHorizontalPosition));
            GetWriter().WriteControl(StringTable.Get(1247290765));
            GetWriter().WriteControl(PositionMapper.ToKeyword(shape.RelativeVerticalPosition));
            GetWriter().WriteControl(StringTable.Get(1247290738));
            // WrapType.Inline is written as 3, and every other wrap type as its enum integer;
            // WrapSide is likewise written as its integer.
            GetWriter().WriteControl(StringTable.Get(1247290689), shape.WrapType == WrapType.Inline ? 3 : Convert.ToInt32(shape.WrapType));
            GetWriter().WriteControl(StringTable.Get(1247290949), Convert.ToInt32(shape.WrapSide));
            GetWriter().WriteControl(StringTable.Get(1247290684), shape.AnchorLocked);
        }
        // Independent of the placement block: every top-level shape writes this, inline or not. It
        // is the only property group the header emits.
        if(shape.IsTopLevel) {
            WriteBoolProperty(StringTable.Get(1247395417), shape.IsLayoutInCell);
        }
    }
    /// <summary>
    /// Each cell contributes a pair: its color converted with ToColorRef, then its width, under a
    /// declared element size of 8. An empty array still writes the header with count 0 and no
    /// pairs.
    /// </summary>
    private void WriteCellInfos(CellInfo[] cells) {
        BeginProperty(StringTable.Get(1247395153));
        WriteArrayHeader(cells.Length, 8);
        for(int i = 0; i < cells.Length; i++) {
            CellInfo cell = cells[i];
            WritePairElement(BorderColorCodec.ToColorRef(cell.Color), cell.Width, i == cells.Length - 1);
        }
        EndProperty();
    }
    /// <summary>
    /// Each point is written as a pair of its horizontal and vertical values, both converted by
    /// NumberFormatter3.ToFixedPoint. The last pair has no trailing space.
    /// </summary>
    private void WriteProperty(string name, PointPair[] points) {
        BeginProperty(name);
        WriteArrayHeader(points.Length, 8);
        for(int i = 0; i < points.Length; i++) {
            PointPair point = points[i];
            WritePairElement(NumberFormatter3.ToFixedPoint(point.Horizontal()), NumberFormatter3.ToFixedPoint(point.Vertical()), i == points.Length - 1);
        }
        EndProperty();
    }
    /// <summary>
    /// Each item writes nine hex values in fixed order: kind, the packed start point, the packed
    /// end point, then the raw values of Param1 to Param6. An empty array still writes the header.
    /// </summary>
    private void WriteGeometry(ShapeGeometry3[] items) {
        BeginProperty(StringTable.Get(1247395131));
        WriteExtendedArrayHeader(items.Length, 36);
        for(int i = 0; i < items.Length; i++) {
            ShapeGeometry3 item = items[i];
            GetWriter().WriteHex(item.GetKind());
            GetWriter().WriteHex(item.StartPoint.GetPacked());
            GetWriter().WriteHex(item.EndPoint.GetPacked());
            GetWriter().WriteHex(item.Param1.GetRawValue());
            GetWriter().WriteHex(item.Param2.GetRawValue());
            GetWriter().WriteHex(item.Param3.GetRawValue());
            GetWriter().WriteHex(item.Param4.GetRawValue());
            GetWriter().WriteHex(item.Param5.GetRawValue());
            GetWriter().WriteHex(item.Param6.GetRawValue());
        }
        EndProperty();
    }
    private void WriteFlagStates(FlagState[] states) {
        BeginProperty(StringTable.Get(1247395118));
        WriteArrayHeader(states.Length, 8);
        for(int i = 0; i < states.Length; i++) {
            FlagState state = states[i];
            int low = 0;
            // Target is cut to its low 8 bits, Flags is shifted to bit 8 and StartIndex to bit 16,
            // and the parts are joined with OR. Target 2, Flags 1 and StartIndex 3 give 2 + 256 +
            // 196608 = 196866. A Flags value of 256 or more shares bits with StartIndex.
            low |= (byte)state.Target;
            low |= state.Flags << 8;
            low |= state.StartIndex << 16;
            int high = 0;
            // EndIndex fills the low half and Depth is shifted by 16: EndIndex 5 and Depth 1 give
            // 5 + 65536 = 65541.
            high |= state.EndIndex;
            high |= state.Depth << 16;
            WritePairElement(low, high, i == states.Length - 1);
        }
        EndProperty();
    }
    /// <summary>
    /// Nothing is written for an empty array, or for a single entry equal to QuadValue2.Default.
    /// Two or more entries are written even if all are defaults.
    /// </summary>
    private void WriteQuadValues(QuadValue2[] values) {
        if(values.Length == 0) {
            return;
        }
        if(values.Length == 1 && values[0].IsSameAs(QuadValue2.Default)) {
            return;
        }
        BeginProperty(StringTable.Get(1247395096));
        WriteExtendedArrayHeader(values.Length, 16);
        for(int i = 0; i < values.Length; i++) {
            QuadValue2 item = values[i];
            // Each of the four values is converted by ToFixedPoint and then written as hex, in
            // first-to-fourth order.
            GetWriter().WriteHex(NumberFormatter3.ToFixedPoint(item.FirstValue));
            GetWriter().WriteHex(NumberFormatter3.ToFixedPoint(item.SecondValue));
            GetWriter().WriteHex(NumberFormatter3.ToFixedPoint(item.ThirdValue));
            GetWriter().WriteHex(NumberFormatter3.ToFixedPoint(item.FourthValue));
        }
        EndProperty();
    }
    /// <summary>
    /// Three counts are written per entry, as they are. Unlike WriteQuadValues, an empty array
    /// still writes the property with its header.
    /// </summary>
    private void WriteCounters(Counters[] counters) {
        BeginProperty(StringTable.Get(1247395080));
        WriteExtendedArrayHeader(counters.Length, 12);
        for(int i = 0; i < counters.Length; i++) {
            Counters item = counters[i];
            GetWriter().WriteHex(item.FirstCount);
            GetWriter().WriteHex(item.SecondCount);
            GetWriter().WriteHex(item.ThirdCount);
        }
        EndProperty();
    }
    /// <summary>
    /// Booleans become one of two StringTable strings. The header uses the same pair for its
    /// two-valued controls.
    /// </summary>
    private void WriteBoolProperty(string name, bool value) {
        WriteProperty(name, value ? StringTable.Get(1247029289) : StringTable.Get(1247081335));
    }
    /// <summary>
    /// Invariant culture keeps the text independent of the current culture settings, so -5 always
    /// gives "-5". The text is never empty, so integer properties are always written.
    /// </summary>
    private void WriteProperty(string name, int value) {
        WriteProperty(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
    /// <summary>
    /// Each segment is turned into an int by TextRunCodec.Encode. Between values, a control with
    /// argument 1 and a space are written, with nothing after the last: three segments give value,
    /// separator, value, separator, value.
    /// </summary>
    private void WriteSegments(Segment[] segments) {
        BeginProperty(StringTable.Get(1247395069));
        WriteArrayHeader(segments.Length, 2);
        for(int i = 0; i < segments.Length; i++) {
            int code = TextRunCodec.Encode(segments[i]);
            GetWriter().WriteValue(code);
            if(i != segments.Length - 1) {
                GetWriter().WriteControl(1);
                GetWriter().WriteSpace();
            }
        }
        EndProperty();
    }
    /// <summary>
    /// Writes plain decimal values separated by single spaces, under a declared element size of 4;
    /// key 1288 uses it.
    /// </summary>
    private void WriteProperty(string name, int[] values) {
        BeginProperty(name);
        WriteArrayHeader(values.Length, 4);
        for(int i = 0; i < values.Length; i++) {
            WriteArrayElement(values[i], i == values.Length - 1);
        }
        EndProperty();
    }
    /// <summary>
    /// Colors are written as the int from BorderColorCodec.ToColorRef, through the int overload.
    /// </summary>
    private void WriteProperty(string name, ColorValue color) {
        WriteProperty(name, BorderColorCodec.ToColorRef(color));
    }
    /// <summary>
    /// The only place where a whole property is dropped: a value rejected by StringHelper.HasChars
    /// writes nothing, not even the name. Int, bool and color properties also pass through here but
    /// always carry text.
    /// </summary>
    private void WriteProperty(string name, string value) {
        if(!StringHelper.HasChars(value)) {
            return;
        }
        // Opens the outer group, writes the name part and the value part, then closes the outer
        // group with a single EndGroup.
        GetWriter().WriteValue(StringTable.Get(1247302436));
        GetWriter().WriteValue(StringTable.Get(1247302418), name);
        GetWriter().WriteValue(StringTable.Get(1247302408), value);
        GetWriter().EndGroup();
    }
    /// <summary>
    /// Opens the outer group and the value part and leaves both open, so the caller can write
    /// structured content into the value. EndProperty must follow to close them. Nothing is
    /// filtered here, so array properties are written even when empty.
    /// </summary>
    private void BeginProperty(string name) {
        GetWriter().WriteValue(StringTable.Get(1247302436));
        GetWriter().WriteValue(StringTable.Get(1247302418), name);
        GetWriter().WriteValue(StringTable.Get(1247302408));
    }
    /// <summary>
    /// Closes the value part first, then the outer group that BeginProperty opened.
    /// </summary>
    private void EndProperty() {
        GetWriter().EndGroup();
        GetWriter().EndGroup();
    }
    /// <summary>
    /// Starts an array value: a hex marker, then the element size and the count, each followed by a
    /// space. Three cell infos, for example, write 8 and then 3.
    /// </summary>
    private void WriteArrayHeader(int count, int elementSize) {
        GetWriter().WriteHex();
        GetWriter().WriteValue(elementSize);
        GetWriter().WriteSpace();
        GetWriter().WriteValue(count);
        GetWriter().WriteSpace();
    }
    /// <summary>
    /// Writes the plain header, then the count, the count again and the element size as 16-bit
    /// controls. The (short) casts keep only the low 16 bits, so a count of 40000 would appear
    /// there as -25536 while the plain header still shows 40000.
    /// </summary>
    private void WriteExtendedArrayHeader(int count, int elementSize) {
        WriteArrayHeader(count, elementSize);
        GetWriter().WriteControl((short)count);
        GetWriter().WriteControl((short)count);
        GetWriter().WriteControl((short)elementSize);
    }
    /// <summary>
    /// Writes a space after every element except the last.
    /// </summary>
    private void WriteArrayElement(int value, bool isLast) {
        GetWriter().WriteValue(value);
        if(!isLast) {
            GetWriter().WriteSpace();
        }
    }
    /// <summary>
    /// Wraps each pair in three fixed hex strings: one before the first value, one between the two
    /// values and one after the second. A space follows unless this is the last pair.
    /// </summary>
    private void WritePairElement(int first, int second, bool isLast) {
        GetWriter().WriteHex(StringTable.Get(1247083904));
        GetWriter().WriteValue(first);
        GetWriter().WriteHex(StringTable.Get(1247030383));
        GetWriter().WriteValue(second);
        GetWriter().WriteHex(StringTable.Get(1247083896));
        if(!isLast) {
            GetWriter().WriteSpace();
        }
    }
    /// <summary>
    /// Asks the context on every call; this class keeps no writer reference.
    /// </summary>
    private ElementWriter GetWriter() {
        return context.GetWriter();
    }
    /// <summary>
    /// Supplies the writer, the shape order used in the header, and the context that each
    /// ImageExporter receives.
    /// </summary>
    private readonly ExportContext context;
    /// <summary>
    /// True only while WriteShape runs. It widens the header's placement block to inline shapes and
    /// adds the standalone flag in the tail.
    /// </summary>
    private bool isStandalone;
    /// <summary>
    /// Copied from shape.IsLockSuppressed() after the header is written. It forces every lock
    /// property to false and adds the suppress flag at the end.
    /// </summary>
    private bool suppressLocks;
    /// <summary>
    /// Reset to true for each shape, and cleared by case 385 for a fully transparent color so that
    /// a later case 443 entry is dropped.
    /// </summary>
    private bool writeFilled;
    internal static bool legacyMode;
}
