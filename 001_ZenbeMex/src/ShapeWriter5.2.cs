/*
 * Serializes one drawing shape into nested name and value property groups, written to the emitter
 * that the owning RtfDocumentWriter4 exposes. WriteShape or WriteShapeCore enters WriteShapeBody,
 * which writes a header first. It then walks the shape's DrawingDefaults in stored order, mapping
 * each known integer key to a typed writer, and ends with shape type, coordinates, visibility
 * markers, image data and any hyperlink. Every scalar ends up in WriteProperty, and every array or
 * blob is wrapped by a StartProperty and EndProperty pair. Three instance fields carry state from
 * the early steps of a shape to its later ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing;

/// <summary>
/// The class holds no output buffer of its own: every write goes to the emitter returned by
/// GetWriter, which is fetched again from the document writer on each call.
/// </summary>
internal sealed class ShapeWriter5
{
	/// <summary>
	/// This document writer supplies both the emitter and the document context that
	/// WriteShapeHeader uses for z-order.
	/// </summary>
	[ZenbeMex.XAttr.LinkAttribute]
	private readonly RtfDocumentWriter4 writer;

	/// <summary>
	/// This is true only while WriteShape runs. It makes WriteShapeHeader emit the positional block
	/// regardless of inline state, and it makes WriteShapeBody append an extra true flag after the
	/// coordinates.
	/// </summary>
	private bool isStandalone;

	/// <summary>
	/// Copied from shape.IsHidden() at the start of each body write. While it is set,
	/// WriteVisibleBool forces its values to false, and the body appends a hidden marker at the
	/// end.
	/// </summary>
	private bool isHidden;

	/// <summary>
	/// Reset to true for each shape body and cleared by key 385 when that color is fully
	/// transparent; afterwards key 443 no longer writes its flag. Both keys are handled in one pass
	/// in stored order, so only a 443 entry visited after the 385 entry is suppressed.
	/// </summary>
	private bool canWriteFilled;

	internal static bool isEnabled;

	internal ShapeWriter5(RtfDocumentWriter4 writer)
	{
		this.writer = writer;
	}

	/// <summary>
	/// Marks the write as standalone for the duration of WriteShapeCore, which changes the header
	/// and the trailing flags. The marker is cleared again only when WriteShapeCore returns
	/// normally.
	/// </summary>
	internal void WriteShape(ShapeBase shape)
	{
		isStandalone = true;
		WriteShapeCore(shape);
		isStandalone = false;
	}

	/// <summary>
	/// This entry point always passes false as the header flag and does not touch the standalone
	/// marker itself.
	/// </summary>
	internal void WriteShapeCore(ShapeBase shape)
	{
		WriteShapeBody(shape, false);
	}

	/// <summary>
	/// The flag parameter is used only by WriteShapeHeader, which turns it into the true or false
	/// token inside the positional block. When that block is skipped, the flag has no effect.
	/// </summary>
	internal void WriteShapeBody(ShapeBase shape, bool flag)
	{
		// This reset must come before the loop so that a transparent color from a previous shape
		// cannot suppress key 443 for this one.
		canWriteFilled = true;
		// The header goes first so that the shape id and placement precede every property group of
		// the shape.
		WriteShapeHeader(shape, flag);
		// Read after the header and before the loop, because WriteVisibleBool consults it for each
		// matching entry in the loop.
		isHidden = shape.IsHidden();
		DrawingDefaults properties = shape.GetDrawingDefaults();
		// Entries are processed in the order DrawingDefaults stores them, and keys not listed in
		// the switch are skipped silently. A value of the wrong type for its case throws on the
		// cast, so the stored type per key must match the case.
		for (int i = 0; i < properties.Count(); i++)
		{
			int key = properties.KeyAt(i);
			object value = properties.ValueAt(i);
			switch (key)
			{
			// Cases that use a direct (int) cast need the value boxed as exactly int. Cases that
			// use Convert.ToInt32 also accept enums and other numeric types, and they throw
			// OverflowException only when the number does not fit.
			case 4:
				WriteInt(StringTable2.Lookup(-2076638721), (int)value);
				break;
			case 119:
				// These keys go through WriteVisibleBool, so on a hidden shape they are written as
				// false whatever the stored value is.
				WriteVisibleBool(StringTable2.Lookup(-2076643086), (bool)value);
				break;
			case 120:
				WriteVisibleBool(StringTable2.Lookup(-2076642550), (bool)value);
				break;
			case 121:
				WriteVisibleBool(StringTable2.Lookup(-2076643098), (bool)value);
				break;
			case 122:
				WriteVisibleBool(StringTable2.Lookup(-2076642509), (bool)value);
				break;
			case 123:
				WriteVisibleBool(StringTable2.Lookup(-2076642470), (bool)value);
				break;
			case 124:
				WriteVisibleBool(StringTable2.Lookup(-2076642482), (bool)value);
				break;
			case 125:
				WriteVisibleBool(StringTable2.Lookup(-2076642447), (bool)value);
				break;
			case 126:
				WriteVisibleBool(StringTable2.Lookup(-2076642463), (bool)value);
				break;
			case 127:
				WriteVisibleBool(StringTable2.Lookup(-2076642424), (bool)value);
				break;
			case 128:
				WriteInt(StringTable2.Lookup(-2076642710), (int)value);
				break;
			case 129:
				WriteInt(StringTable2.Lookup(-2076642344), (int)value);
				break;
			case 130:
				WriteInt(StringTable2.Lookup(-2076642307), (int)value);
				break;
			case 131:
				WriteInt(StringTable2.Lookup(-2076642353), (int)value);
				break;
			case 132:
				WriteInt(StringTable2.Lookup(-2076642323), (int)value);
				break;
			case 133:
				// Convert.ToInt32 is used here, so this key may be stored as an enum or another
				// numeric type without failing the cast.
				WriteInt(StringTable2.Lookup(-2076642798), Convert.ToInt32(value));
				break;
			case 134:
				WriteInt(StringTable2.Lookup(-2076642694), (int)value);
				break;
			case 135:
				WriteInt(StringTable2.Lookup(-2076642813), Convert.ToInt32(value));
				break;
			case 136:
				WriteInt(StringTable2.Lookup(-2076642766), Convert.ToInt32(value));
				break;
			case 137:
				WriteInt(StringTable2.Lookup(-2076642777), Convert.ToInt32(value));
				break;
			case 138:
				WriteInt(StringTable2.Lookup(-2076643136), (int)value);
				break;
			case 187:
				WriteBool(StringTable2.Lookup(-2076642668), (bool)value);
				break;
			case 188:
				WriteBool(StringTable2.Lookup(-2076642736), (bool)value);
				break;
			case 189:
				WriteBool(StringTable2.Lookup(-2076642714), (bool)value);
				break;
			case 190:
				WriteBool(StringTable2.Lookup(-2076642630), (bool)value);
				break;
			case 191:
				WriteBool(StringTable2.Lookup(-2076642644), (bool)value);
				break;
			case 192:
				// Before the string is written, String.Replace substitutes every occurrence of the
				// first looked-up string with the second.
				WriteProperty(StringTable2.Lookup(-2076642602), ((string)value).Replace(StringTable2.Lookup(-2076937034), StringTable2.Lookup(-2076895631)));
				break;
			case 193:
				WriteBool(StringTable2.Lookup(-2076642228), (bool)value);
				break;
			case 195:
				WriteInt(StringTable2.Lookup(-2076642565), (int)value);
				break;
			case 196:
				WriteInt(StringTable2.Lookup(-2076642581), (int)value);
				break;
			case 197:
				WriteProperty(StringTable2.Lookup(-2076642024), (string)value);
				break;
			case 240:
				WriteBool(StringTable2.Lookup(-2076642268), (bool)value);
				break;
			case 241:
				WriteBool(StringTable2.Lookup(-2076642040), (bool)value);
				break;
			case 242:
				WriteBool(StringTable2.Lookup(-2076641989), (bool)value);
				break;
			case 243:
				WriteBool(StringTable2.Lookup(-2076642002), (bool)value);
				break;
			case 244:
				WriteBool(StringTable2.Lookup(-2076641955), (bool)value);
				break;
			case 245:
				WriteBool(StringTable2.Lookup(-2076641981), (bool)value);
				break;
			case 246:
				WriteBool(StringTable2.Lookup(-2076641929), (bool)value);
				break;
			case 247:
				WriteBool(StringTable2.Lookup(-2076641895), (bool)value);
				break;
			case 248:
				WriteBool(StringTable2.Lookup(-2076641907), (bool)value);
				break;
			case 249:
				WriteBool(StringTable2.Lookup(-2076641865), (bool)value);
				break;
			case 250:
				WriteBool(StringTable2.Lookup(-2076641831), (bool)value);
				break;
			case 251:
				WriteBool(StringTable2.Lookup(-2076641848), (bool)value);
				break;
			case 252:
				WriteBool(StringTable2.Lookup(-2076641795), (bool)value);
				break;
			case 253:
				WriteBool(StringTable2.Lookup(-2076641817), (bool)value);
				break;
			case 254:
				WriteBool(StringTable2.Lookup(-2076642284), (bool)value);
				break;
			case 255:
				WriteBool(StringTable2.Lookup(-2076642242), (bool)value);
				break;
			case 256:
				WriteInt(StringTable2.Lookup(-2076641311), (int)value);
				break;
			case 257:
				WriteInt(StringTable2.Lookup(-2076641769), (int)value);
				break;
			case 258:
				WriteInt(StringTable2.Lookup(-2076641336), (int)value);
				break;
			case 259:
				WriteInt(StringTable2.Lookup(-2076641283), (int)value);
				break;
			case 263:
				// Color keys go through WriteColor and are written as the integer produced by
				// ColorPalette.PackColor.
				WriteColor(StringTable2.Lookup(-2076641734), (ColorValue2)value);
				break;
			case 264:
				WriteInt(StringTable2.Lookup(-2076641759), (int)value);
				break;
			case 265:
				WriteInt(StringTable2.Lookup(-2076641717), (int)value);
				break;
			case 266:
				WriteInt(StringTable2.Lookup(-2076641677), (int)value);
				break;
			case 267:
				WriteInt(StringTable2.Lookup(-2076641619), (int)value);
				break;
			case 268:
				WriteColor(StringTable2.Lookup(-2076641571), (ColorValue2)value);
				break;
			case 269:
				WriteColor(StringTable2.Lookup(-2076641593), (ColorValue2)value);
				break;
			case 270:
				WriteColor(StringTable2.Lookup(-2076641560), (ColorValue2)value);
				break;
			case 317:
				WriteBool(StringTable2.Lookup(-2076641696), (bool)value);
				break;
			case 318:
				WriteBool(StringTable2.Lookup(-2076641642), (bool)value);
				break;
			case 319:
				WriteBool(StringTable2.Lookup(-2076641607), (bool)value);
				break;
			case 325:
				// This key writes a fixed 4 under a separate name, ahead of the vertex array
				// itself.
				WriteInt(StringTable2.Lookup(-2076642179), 4);
				WriteVertices(StringTable2.Lookup(-2076642195), (CoordinatePair[])value);
				break;
			case 326:
				// The path segment writer supplies its own property name, so no name is passed
				// here.
				WritePathSegments((PathSegment3[])value);
				break;
			case 327:
				WriteInt(StringTable2.Lookup(-2076642171), (int)value);
				break;
			case 328:
				WriteInt(StringTable2.Lookup(-2076642133), (int)value);
				break;
			case 329:
				WriteInt(StringTable2.Lookup(-2076642088), (int)value);
				break;
			case 330:
				WriteInt(StringTable2.Lookup(-2076642099), (int)value);
				break;
			case 331:
				WriteInt(StringTable2.Lookup(-2076642062), (int)value);
				break;
			case 332:
				WriteInt(StringTable2.Lookup(-2076642073), (int)value);
				break;
			case 333:
				WriteInt(StringTable2.Lookup(-2076641516), (int)value);
				break;
			case 334:
				WriteInt(StringTable2.Lookup(-2076641479), (int)value);
				break;
			case 335:
				WriteInt(StringTable2.Lookup(-2076641490), (int)value);
				break;
			case 336:
				WriteInt(StringTable2.Lookup(-2076641453), (int)value);
				break;
			case 337:
				WriteVertices(StringTable2.Lookup(-2076642148), (CoordinatePair[])value);
				break;
			case 339:
				WriteInt(StringTable2.Lookup(-2076641376), (int)value);
				break;
			case 340:
				WriteInt(StringTable2.Lookup(-2076641316), (int)value);
				break;
			case 341:
				WriteAdjustHandles((StyleFlags[])value);
				break;
			case 342:
				WritePathInfo((FlagHolder[])value);
				break;
			case 343:
				// An empty key list, or a single default key, writes nothing at all for this
				// entry; see WriteProtectionKeys.
				WriteProtectionKeys((ProtectionKey[])value);
				break;
			case 344:
				WriteInt(StringTable2.Lookup(-2076637686), Convert.ToInt32(value));
				break;
			case 378:
				WriteBool(StringTable2.Lookup(-2076641404), (bool)value);
				break;
			case 379:
				WriteBool(StringTable2.Lookup(-2076641356), (bool)value);
				break;
			case 380:
				WriteBool(StringTable2.Lookup(-2076641398), (bool)value);
				break;
			case 381:
				WriteBool(StringTable2.Lookup(-2076641465), (bool)value);
				break;
			case 382:
				WriteBool(StringTable2.Lookup(-2076641438), (bool)value);
				break;
			case 383:
				WriteBool(StringTable2.Lookup(-2076641424), (bool)value);
				break;
			case 384:
				WriteInt(StringTable2.Lookup(-2076761136), Convert.ToInt32(value));
				break;
			case 385:
			{
				// The color is written first. A zero alpha then also writes the key-443 name as
				// false and clears canWriteFilled, so a later 443 entry cannot emit a second,
				// conflicting value.
				ColorValue2 color = (ColorValue2)value;
				WriteColor(StringTable2.Lookup(-2076645103), color);
				if (color.GetAlpha() == 0)
				{
					WriteBool(StringTable2.Lookup(-2076645119), false);
					canWriteFilled = false;
				}
				break;
			}
			case 386:
				WriteInt(StringTable2.Lookup(-2076645069), (int)value);
				break;
			case 387:
				WriteColor(StringTable2.Lookup(-2076645087), (ColorValue2)value);
				break;
			case 388:
				WriteInt(StringTable2.Lookup(-2076645035), (int)value);
				break;
			case 389:
				WriteInt(StringTable2.Lookup(-2076645303), (int)value);
				break;
			case 391:
				WriteProperty(StringTable2.Lookup(-2076644993), (string)value);
				break;
			case 395:
				WriteInt(StringTable2.Lookup(-2076644963), (int)value);
				break;
			case 396:
				WriteInt(StringTable2.Lookup(-2076644979), (int)value);
				break;
			case 397:
				WriteInt(StringTable2.Lookup(-2076644931), (int)value);
				break;
			case 398:
				WriteInt(StringTable2.Lookup(-2076644910), (int)value);
				break;
			case 399:
				WriteInt(StringTable2.Lookup(-2076644948), (int)value);
				break;
			case 400:
				WriteInt(StringTable2.Lookup(-2076644926), (int)value);
				break;
			case 405:
				WriteInt(StringTable2.Lookup(-2076645255), Convert.ToInt32(value));
				break;
			case 407:
				// Gradient stops are written as packed color and position pairs by
				// WriteGradientStops.
				WriteGradientStops((GradientStopInfo[])value);
				break;
			case 408:
				WriteInt(StringTable2.Lookup(-2076645349), (int)value);
				break;
			case 409:
				WriteInt(StringTable2.Lookup(-2076645367), (int)value);
				break;
			case 410:
				WriteInt(StringTable2.Lookup(-2076645313), (int)value);
				break;
			case 411:
				WriteInt(StringTable2.Lookup(-2076645344), (int)value);
				break;
			case 412:
				WriteInt(StringTable2.Lookup(-2076644873), Convert.ToInt32(value));
				break;
			case 414:
				// These keys hold a color but write it through WriteInt after
				// ColorPalette.PackColor, which is the same packing WriteColor applies.
				WriteInt(StringTable2.Lookup(-2076628968), ColorPalette.PackColor((ColorValue2)value));
				break;
			case 416:
				// Marker keys are passed through ColorPalette.EncodeMarker before they are written
				// as an integer.
				WriteInt(StringTable2.Lookup(-2076628916), ColorPalette.EncodeMarker((int)value));
				break;
			case 418:
				WriteInt(StringTable2.Lookup(-2076628979), ColorPalette.PackColor((ColorValue2)value));
				break;
			case 420:
				WriteInt(StringTable2.Lookup(-2076628874), ColorPalette.EncodeMarker((int)value));
				break;
			case 441:
				WriteBool(StringTable2.Lookup(-2076645234), (bool)value);
				break;
			case 442:
				WriteBool(StringTable2.Lookup(-2076645206), (bool)value);
				break;
			case 443:
				// This is skipped once a transparent key-385 color has been seen earlier in the
				// same shape; see canWriteFilled.
				if (canWriteFilled)
				{
					WriteBool(StringTable2.Lookup(-2076645119), (bool)value);
				}
				break;
			case 444:
				WriteBool(StringTable2.Lookup(-2076642858), (bool)value);
				break;
			case 445:
				WriteBool(StringTable2.Lookup(-2076645272), (bool)value);
				break;
			case 446:
				WriteBool(StringTable2.Lookup(-2076645224), (bool)value);
				break;
			case 447:
				WriteBool(StringTable2.Lookup(-2076642840), (bool)value);
				break;
			case 448:
				WriteColor(StringTable2.Lookup(-2076645156), (ColorValue2)value);
				break;
			case 449:
				WriteInt(StringTable2.Lookup(-2076645172), (int)value);
				break;
			case 450:
				WriteColor(StringTable2.Lookup(-2076645134), (ColorValue2)value);
				break;
			case 452:
				WriteInt(StringTable2.Lookup(-2076645146), Convert.ToInt32(value));
				break;
			case 454:
				WriteProperty(StringTable2.Lookup(-2076644471), (string)value);
				break;
			case 456:
				WriteInt(StringTable2.Lookup(-2076644441), (int)value);
				break;
			case 457:
				WriteInt(StringTable2.Lookup(-2076644405), (int)value);
				break;
			case 458:
				WriteInt(StringTable2.Lookup(-2076644585), Convert.ToInt32(value));
				break;
			case 459:
				WriteInt(StringTable2.Lookup(-2076644550), (int)value);
				break;
			case 460:
				WriteInt(StringTable2.Lookup(-2076644506), (int)value);
				break;
			case 461:
				WriteInt(StringTable2.Lookup(-2076644566), Convert.ToInt32(value));
				break;
			case 462:
				WriteInt(StringTable2.Lookup(-2076644518), Convert.ToInt32(value));
				break;
			case 464:
				WriteInt(StringTable2.Lookup(-2076644374), Convert.ToInt32(value));
				break;
			case 465:
				WriteInt(StringTable2.Lookup(-2076644847), Convert.ToInt32(value));
				break;
			case 466:
				WriteInt(StringTable2.Lookup(-2076644806), Convert.ToInt32(value));
				break;
			case 467:
				WriteInt(StringTable2.Lookup(-2076644792), Convert.ToInt32(value));
				break;
			case 468:
				WriteInt(StringTable2.Lookup(-2076644832), Convert.ToInt32(value));
				break;
			case 469:
				WriteInt(StringTable2.Lookup(-2076644747), Convert.ToInt32(value));
				break;
			case 470:
				WriteInt(StringTable2.Lookup(-2076644494), Convert.ToInt32(value));
				break;
			case 471:
				WriteInt(StringTable2.Lookup(-2076644536), Convert.ToInt32(value));
				break;
			case 473:
				WriteInt(StringTable2.Lookup(-2076628938), ColorPalette.PackColor((ColorValue2)value));
				break;
			case 475:
				WriteInt(StringTable2.Lookup(-2076628836), ColorPalette.EncodeMarker((int)value));
				break;
			case 477:
				WriteInt(StringTable2.Lookup(-2076628901), ColorPalette.PackColor((ColorValue2)value));
				break;
			case 479:
				WriteInt(StringTable2.Lookup(-2076628858), ColorPalette.EncodeMarker((int)value));
				break;
			case 507:
				WriteBool(StringTable2.Lookup(-2076642928), (bool)value);
				break;
			case 508:
				WriteBool(StringTable2.Lookup(-2076644354), (bool)value);
				break;
			case 509:
				WriteBool(StringTable2.Lookup(-2076642821), (bool)value);
				break;
			case 511:
				WriteBool(StringTable2.Lookup(-2076643309), (bool)value);
				break;
			case 512:
				WriteInt(StringTable2.Lookup(-2076644708), Convert.ToInt32(value));
				break;
			case 513:
				WriteColor(StringTable2.Lookup(-2076644733), (ColorValue2)value);
				break;
			case 514:
				WriteColor(StringTable2.Lookup(-2076644687), (ColorValue2)value);
				break;
			case 515:
				WriteInt(StringTable2.Lookup(-2076644328), (int)value);
				break;
			case 516:
				WriteInt(StringTable2.Lookup(-2076644645), (int)value);
				break;
			case 517:
				WriteInt(StringTable2.Lookup(-2076644657), (int)value);
				break;
			case 518:
				WriteInt(StringTable2.Lookup(-2076644621), (int)value);
				break;
			case 519:
				WriteInt(StringTable2.Lookup(-2076644633), (int)value);
				break;
			case 520:
				WriteInt(StringTable2.Lookup(-2076644083), (int)value);
				break;
			case 521:
				WriteInt(StringTable2.Lookup(-2076644053), (int)value);
				break;
			case 522:
				WriteInt(StringTable2.Lookup(-2076644003), (int)value);
				break;
			case 523:
				WriteInt(StringTable2.Lookup(-2076644025), (int)value);
				break;
			case 524:
				WriteInt(StringTable2.Lookup(-2076643991), (int)value);
				break;
			case 525:
				WriteInt(StringTable2.Lookup(-2076643949), (int)value);
				break;
			case 526:
				WriteInt(StringTable2.Lookup(-2076643910), (int)value);
				break;
			case 527:
				WriteInt(StringTable2.Lookup(-2076643935), (int)value);
				break;
			case 528:
				WriteInt(StringTable2.Lookup(-2076643882), (int)value);
				break;
			case 529:
				WriteInt(StringTable2.Lookup(-2076643846), (int)value);
				break;
			case 574:
				WriteBool(StringTable2.Lookup(-2076643858), (bool)value);
				break;
			case 575:
				WriteBool(StringTable2.Lookup(-2076644338), (bool)value);
				break;
			case 576:
				WriteInt(StringTable2.Lookup(-2076647230), Convert.ToInt32(value));
				break;
			case 577:
				WriteInt(StringTable2.Lookup(-2076646954), (int)value);
				break;
			case 578:
				WriteInt(StringTable2.Lookup(-2076646915), (int)value);
				break;
			case 579:
				WriteInt(StringTable2.Lookup(-2076647306), (int)value);
				break;
			case 580:
				WriteInt(StringTable2.Lookup(-2076647240), (int)value);
				break;
			case 581:
				WriteInt(StringTable2.Lookup(-2076647277), (int)value);
				break;
			case 582:
				WriteInt(StringTable2.Lookup(-2076647259), (int)value);
				break;
			case 583:
				WriteInt(StringTable2.Lookup(-2076647382), (int)value);
				break;
			case 584:
				WriteInt(StringTable2.Lookup(-2076647340), (int)value);
				break;
			case 585:
				WriteInt(StringTable2.Lookup(-2076647180), (int)value);
				break;
			case 586:
				WriteInt(StringTable2.Lookup(-2076646940), (int)value);
				break;
			case 587:
				WriteInt(StringTable2.Lookup(-2076647421), (int)value);
				break;
			case 639:
				WriteBool(StringTable2.Lookup(-2076646628), (bool)value);
				break;
			case 640:
				WriteInt(StringTable2.Lookup(-2076644304), (int)value);
				break;
			case 641:
				WriteInt(StringTable2.Lookup(-2076644261), (int)value);
				break;
			case 642:
				WriteInt(StringTable2.Lookup(-2076644273), (int)value);
				break;
			case 643:
				WriteInt(StringTable2.Lookup(-2076644228), (int)value);
				break;
			case 644:
				WriteInt(StringTable2.Lookup(-2076644251), (int)value);
				break;
			case 645:
				WriteInt(StringTable2.Lookup(-2076644211), (int)value);
				break;
			case 646:
				WriteInt(StringTable2.Lookup(-2076644097), Convert.ToInt32(value));
				break;
			case 647:
				WriteColor(StringTable2.Lookup(-2076644172), (ColorValue2)value);
				break;
			case 648:
				WriteInt(StringTable2.Lookup(-2076647020), (int)value);
				break;
			case 700:
				WriteBool(StringTable2.Lookup(-2076644132), (bool)value);
				break;
			case 701:
				WriteBool(StringTable2.Lookup(-2076644150), (bool)value);
				break;
			case 702:
				WriteBool(StringTable2.Lookup(-2076644127), (bool)value);
				break;
			case 703:
				WriteBool(StringTable2.Lookup(-2076643571), (bool)value);
				break;
			case 704:
				WriteInt(StringTable2.Lookup(-2076643495), (int)value);
				break;
			case 705:
				WriteInt(StringTable2.Lookup(-2076643535), (int)value);
				break;
			case 706:
				WriteInt(StringTable2.Lookup(-2076643519), (int)value);
				break;
			case 707:
				WriteInt(StringTable2.Lookup(-2076643478), (int)value);
				break;
			case 708:
				WriteInt(StringTable2.Lookup(-2076643437), (int)value);
				break;
			case 709:
				WriteInt(StringTable2.Lookup(-2076643452), (int)value);
				break;
			case 710:
				WriteInt(StringTable2.Lookup(-2076643384), (int)value);
				break;
			case 711:
				WriteInt(StringTable2.Lookup(-2076643337), (int)value);
				break;
			case 712:
				WriteInt(StringTable2.Lookup(-2076643810), (int)value);
				break;
			case 713:
				WriteInt(StringTable2.Lookup(-2076643835), Convert.ToInt32(value));
				break;
			case 714:
				WriteInt(StringTable2.Lookup(-2076647035), (int)value);
				break;
			case 715:
				WriteInt(StringTable2.Lookup(-2076643799), (int)value);
				break;
			case 716:
				WriteInt(StringTable2.Lookup(-2076643747), (int)value);
				break;
			case 717:
				WriteInt(StringTable2.Lookup(-2076643775), (int)value);
				break;
			case 718:
				WriteInt(StringTable2.Lookup(-2076643723), (int)value);
				break;
			case 719:
				WriteInt(StringTable2.Lookup(-2076643740), (int)value);
				break;
			case 720:
				WriteInt(StringTable2.Lookup(-2076643701), (int)value);
				break;
			case 721:
				WriteInt(StringTable2.Lookup(-2076643656), (int)value);
				break;
			case 722:
				WriteInt(StringTable2.Lookup(-2076643668), (int)value);
				break;
			case 723:
				WriteInt(StringTable2.Lookup(-2076643638), (int)value);
				break;
			case 724:
				WriteInt(StringTable2.Lookup(-2076643644), (int)value);
				break;
			case 725:
				WriteInt(StringTable2.Lookup(-2076643594), (int)value);
				break;
			case 726:
				WriteInt(StringTable2.Lookup(-2076643616), (int)value);
				break;
			case 727:
				WriteInt(StringTable2.Lookup(-2076647158), (int)value);
				break;
			case 728:
				WriteInt(StringTable2.Lookup(-2076647109), (int)value);
				break;
			case 729:
				WriteInt(StringTable2.Lookup(-2076647116), (int)value);
				break;
			case 730:
				WriteInt(StringTable2.Lookup(-2076647131), (int)value);
				break;
			case 763:
				WriteBool(StringTable2.Lookup(-2076646998), (bool)value);
				break;
			case 764:
				WriteBool(StringTable2.Lookup(-2076643411), (bool)value);
				break;
			case 765:
				WriteBool(StringTable2.Lookup(-2076647090), (bool)value);
				break;
			case 766:
				WriteBool(StringTable2.Lookup(-2076647053), (bool)value);
				break;
			case 767:
				WriteBool(StringTable2.Lookup(-2076647072), (bool)value);
				break;
			case 771:
				WriteInt(StringTable2.Lookup(-2076625877), Convert.ToInt32(value));
				break;
			case 772:
				WriteInt(StringTable2.Lookup(-2076646747), Convert.ToInt32(value));
				break;
			case 773:
				WriteInt(StringTable2.Lookup(-2076646719), Convert.ToInt32(value));
				break;
			case 774:
				WriteInt(StringTable2.Lookup(-2076646704), Convert.ToInt32(value));
				break;
			case 777:
				WriteInt(StringTable2.Lookup(-2076646762), Convert.ToInt32(value));
				break;
			case 778:
				WriteInt(StringTable2.Lookup(-2076646778), Convert.ToInt32(value));
				break;
			case 826:
				WriteBool(StringTable2.Lookup(-2076643323), (bool)value);
				break;
			case 827:
				WriteBool(StringTable2.Lookup(-2076643254), (bool)value);
				break;
			case 828:
				// Unlike its neighbours, this key goes through WriteVisibleBool and is forced to
				// false on hidden shapes.
				WriteVisibleBool(StringTable2.Lookup(-2076642379), (bool)value);
				break;
			case 830:
				WriteBool(StringTable2.Lookup(-2076642940), (bool)value);
				break;
			case 832:
				WriteInt(StringTable2.Lookup(-2076625664), Convert.ToInt32(value));
				break;
			case 833:
				WriteInt(StringTable2.Lookup(-2076646655), (int)value);
				break;
			case 834:
				WriteInt(StringTable2.Lookup(-2076625632), Convert.ToInt32(value));
				break;
			case 835:
				WriteInt(StringTable2.Lookup(-2076625572), Convert.ToInt32(value));
				break;
			case 836:
				WriteInt(StringTable2.Lookup(-2076646603), (int)value);
				break;
			case 837:
				WriteInt(StringTable2.Lookup(-2076646569), (int)value);
				break;
			case 889:
				WriteBool(StringTable2.Lookup(-2076646537), (bool)value);
				break;
			case 890:
				WriteBool(StringTable2.Lookup(-2076646560), (bool)value);
				break;
			case 891:
				WriteBool(StringTable2.Lookup(-2076646520), (bool)value);
				break;
			case 892:
				WriteBool(StringTable2.Lookup(-2076646406), (bool)value);
				break;
			case 893:
				WriteBool(StringTable2.Lookup(-2076646419), (bool)value);
				break;
			case 894:
				WriteBool(StringTable2.Lookup(-2076646473), (bool)value);
				break;
			case 895:
				WriteBool(StringTable2.Lookup(-2076646440), (bool)value);
				break;
			case 896:
				WriteProperty(StringTable2.Lookup(-2076639493), (string)value);
				break;
			case 897:
				// The value is merged with shape.Title through ShapeBase.CombineAltText, with
				// Title as the first argument. Key 4157 writes under the same name only when this
				// key is absent.
				WriteProperty(StringTable2.Lookup(-2076639498), ShapeBase.CombineAltText(shape.Title, (string)value));
				break;
			case 899:
				WriteVertices(StringTable2.Lookup(-2076645626), (CoordinatePair[])value);
				break;
			case 900:
				// Keys 900 to 903, 911 to 914, 950 and 954 are dropped for shapes that are not top
				// level.
				if (shape.IsTopLevel)
				{
					WriteInt(StringTable2.Lookup(-2076643046), (int)value);
				}
				break;
			case 901:
				if (shape.IsTopLevel)
				{
					WriteInt(StringTable2.Lookup(-2076643017), (int)value);
				}
				break;
			case 902:
				if (shape.IsTopLevel)
				{
					WriteInt(StringTable2.Lookup(-2076643059), (int)value);
				}
				break;
			case 903:
				if (shape.IsTopLevel)
				{
					WriteInt(StringTable2.Lookup(-2076642981), (int)value);
				}
				break;
			case 909:
				WriteProperty(StringTable2.Lookup(-2076646073), (string)value);
				break;
			case 910:
				WriteProperty(StringTable2.Lookup(-2076643179), (string)value);
				break;
			case 911:
				if (shape.IsTopLevel)
				{
					WriteInt(StringTable2.Lookup(-2076638889), Convert.ToInt32(value));
				}
				break;
			case 912:
				if (shape.IsTopLevel)
				{
					WriteInt(StringTable2.Lookup(-2076638933), Convert.ToInt32(value));
				}
				break;
			case 913:
				if (shape.IsTopLevel)
				{
					WriteInt(StringTable2.Lookup(-2076638900), Convert.ToInt32(value));
				}
				break;
			case 914:
				if (shape.IsTopLevel)
				{
					WriteInt(StringTable2.Lookup(-2076638939), Convert.ToInt32(value));
				}
				break;
			case 915:
				WriteInt(StringTable2.Lookup(-2076646069), (int)value);
				break;
			case 916:
				WriteInt(StringTable2.Lookup(-2076646140), Convert.ToInt32(value));
				break;
			case 919:
				WriteProperty(StringTable2.Lookup(-2076643194), (string)value);
				break;
			case 920:
				WriteInt(StringTable2.Lookup(-2076643160), (int)value);
				break;
			case 922:
				WriteProperty(StringTable2.Lookup(-2076643105), (string)value);
				break;
			case 923:
				WriteColor(StringTable2.Lookup(-2076639660), (ColorValue2)value);
				break;
			case 924:
				WriteColor(StringTable2.Lookup(-2076639687), (ColorValue2)value);
				break;
			case 925:
				WriteColor(StringTable2.Lookup(-2076639617), (ColorValue2)value);
				break;
			case 926:
				WriteColor(StringTable2.Lookup(-2076639709), (ColorValue2)value);
				break;
			case 945:
				WriteBool(StringTable2.Lookup(-2076639541), (bool)value);
				break;
			case 946:
				WriteBool(StringTable2.Lookup(-2076646107), (bool)value);
				break;
			case 947:
				WriteBool(StringTable2.Lookup(-2076646090), (bool)value);
				break;
			case 948:
			{
				// When the flag is true, the shape's height and then its width follow, each
				// converted from points to twips by UnitConverter.PointToTwips.
				bool keepSize = (bool)value;
				WriteBool(StringTable2.Lookup(-2076646666), keepSize);
				if (keepSize)
				{
					WriteInt(StringTable2.Lookup(-2076646683), UnitConverter.PointToTwips(shape.Height));
					WriteInt(StringTable2.Lookup(-2076646124), UnitConverter.PointToTwips(shape.Width));
				}
				break;
			}
			case 950:
				if (shape.IsTopLevel)
				{
					WriteBool(StringTable2.Lookup(-2076639641), (bool)value);
				}
				break;
			case 952:
				WriteBool(StringTable2.Lookup(-2076643231), (bool)value);
				break;
			case 953:
				WriteBool(StringTable2.Lookup(-2076642912), (bool)value);
				break;
			case 954:
				if (shape.IsTopLevel)
				{
					WriteBool(StringTable2.Lookup(-2076642996), (bool)value);
				}
				break;
			case 955:
				WriteBool(StringTable2.Lookup(-2076643274), (bool)value);
				break;
			case 956:
				WriteBool(StringTable2.Lookup(-2076642954), (bool)value);
				break;
			case 957:
				WriteBool(StringTable2.Lookup(-2076643234), (bool)value);
				break;
			case 958:
				WriteBool(StringTable2.Lookup(-2076642970), (bool)value);
				break;
			case 959:
				WriteBool(StringTable2.Lookup(-2076643210), (bool)value);
				break;
			case 1280:
				// The value is viewed as CykKind and then as int, and only non-negative values are
				// written; a negative value drops this entry.
				if ((int)(CykKind)value >= 0)
				{
					WriteInt(StringTable2.Lookup(-2076625883), Convert.ToInt32(value));
				}
				break;
			case 1281:
				WriteInt(StringTable2.Lookup(-2076646896), (int)value);
				break;
			case 1284:
				WriteDimensions((DimensionSet[])value);
				break;
			case 1285:
				WriteInt(StringTable2.Lookup(-2076646912), (int)value);
				break;
			case 1286:
				WriteInt(StringTable2.Lookup(-2076646864), (int)value);
				break;
			case 1287:
				WriteInt(StringTable2.Lookup(-2076646880), (int)value);
				break;
			case 1288:
				// The int array is written as a counted list by WriteIntArray, which declares
				// element size 4.
				WriteIntArray(StringTable2.Lookup(-2076646833), (int[])value);
				break;
			case 1340:
				WriteBool(StringTable2.Lookup(-2076646810), (bool)value);
				break;
			case 1341:
				WriteBool(StringTable2.Lookup(-2076646732), (bool)value);
				break;
			case 1342:
				WriteBool(StringTable2.Lookup(-2076646794), (bool)value);
				break;
			case 1792:
				// The raw bytes go inside an extra named group within the property value. Two
				// flags follow: one taken from shape.GetPictureFlag() and one that is always true.
				StartProperty(StringTable2.Lookup(-2076645955));
				GetWriter().StartGroup(StringTable2.Lookup(-2076645970));
				GetWriter().Write((byte[])value);
				GetWriter().EndGroup();
				EndProperty();
				WriteBool(StringTable2.Lookup(-2076645927), shape.GetPictureFlag());
				WriteBool(StringTable2.Lookup(-2076645940), true);
				break;
			case 1921:
				WriteProperty(StringTable2.Lookup(-2076646394), (string)value);
				break;
			case 1922:
				WriteProperty(StringTable2.Lookup(-2076646308), (string)value);
				break;
			case 1923:
				WriteProperty(StringTable2.Lookup(-2076646224), (string)value);
				break;
			case 1924:
				WriteProperty(StringTable2.Lookup(-2076646179), (string)value);
				break;
			case 1925:
				WriteProperty(StringTable2.Lookup(-2076646151), (string)value);
				break;
			case 1926:
				WriteProperty(StringTable2.Lookup(-2076646303), (string)value);
				break;
			case 1927:
				WriteProperty(StringTable2.Lookup(-2076645901), (string)value);
				break;
			case 1928:
				WriteProperty(StringTable2.Lookup(-2076646264), (string)value);
				break;
			case 1980:
				WriteBool(StringTable2.Lookup(-2076646331), (bool)value);
				break;
			case 1981:
				WriteBool(StringTable2.Lookup(-2076646373), (bool)value);
				break;
			case 1982:
				WriteBool(StringTable2.Lookup(-2076645607), (bool)value);
				break;
			case 1983:
				WriteBool(StringTable2.Lookup(-2076646357), (bool)value);
				break;
			case 1984:
				WriteInt(StringTable2.Lookup(-2076639605), (int)value);
				break;
			case 1985:
				WriteInt(StringTable2.Lookup(-2076639612), (int)value);
				break;
			case 1986:
				WriteInt(StringTable2.Lookup(-2076639562), (int)value);
				break;
			case 1987:
				WriteInt(StringTable2.Lookup(-2076639580), (int)value);
				break;
			case 1988:
				WriteInt(StringTable2.Lookup(-2076638803), Convert.ToInt32(value));
				break;
			case 1989:
				WriteInt(StringTable2.Lookup(-2076638754), Convert.ToInt32(value));
				break;
			case 4096:
				// Flip is written as two booleans whose names depend on whether the shape is top
				// level; see WriteFlip.
				WriteFlip((FlipOrientation)value, shape.IsTopLevel);
				break;
			case 4110:
				// The image format is not stored with the bytes. It sits under a sibling key, 4122
				// for 4110 and 4121 for 4111, and is read with GetValueOrDefault regardless of
				// where that key falls in the loop.
				WriteImageProperty(StringTable2.Lookup(-2076645012), (byte[])value, (ImageFormat2)properties.GetValueOrDefault(4122));
				break;
			case 4111:
				WriteImageProperty(StringTable2.Lookup(-2076644430), (byte[])value, (ImageFormat2)properties.GetValueOrDefault(4121));
				break;
			case 4125:
				// Keys 4125 to 4128 are written only for shapes that are not groups.
				if (!shape.IsGroup)
				{
					WriteInt(StringTable2.Lookup(-2076646025), (int)value);
				}
				break;
			case 4126:
				if (!shape.IsGroup)
				{
					WriteInt(StringTable2.Lookup(-2076646047), (int)value);
				}
				break;
			case 4127:
				if (!shape.IsGroup)
				{
					// The stored value is shifted by the shape's left offset. For example, an
					// offset of 100 with a stored 20 writes 120; key 4128 does the same with the
					// top offset.
					WriteInt(StringTable2.Lookup(-2076645988), shape.GetLeftOffset() + (int)value);
				}
				break;
			case 4128:
				if (!shape.IsGroup)
				{
					WriteInt(StringTable2.Lookup(-2076646003), shape.GetTopOffset() + (int)value);
				}
				break;
			case 4157:
				// This writes under the same name as key 897, but with the arguments swapped: the
				// stored value comes first and shape.AlternativeText second. It is skipped
				// whenever key 897 exists, so the name is written once.
				if (!properties.HasKey(897))
				{
					WriteProperty(StringTable2.Lookup(-2076639498), ShapeBase.CombineAltText((string)value, shape.AlternativeText));
				}
				break;
			}
		}
		// A fixed tail follows the per-key properties: shape type, coordinate space and bounds,
		// then the standalone and hidden markers, then image data and hyperlink.
		WriteShapeType(shape.ShapeType);
		WriteCoordinates(shape);
		// This is set only inside WriteShape, so direct calls to WriteShapeCore or WriteShapeBody
		// skip this flag.
		if (isStandalone)
		{
			WriteBool(StringTable2.Lookup(-2076645597), true);
		}
		// The marker is written only as true; a visible shape omits it entirely rather than
		// writing false.
		if (isHidden)
		{
			WriteBool(StringTable2.Lookup(-2076645551), true);
		}
		WriteImageData(shape);
		// The hyperlink property is added only when the shape reports one, so HRef is not read
		// otherwise.
		if (shape.HasHyperlink())
		{
			WriteHyperlink(shape);
		}
	}

	/// <summary>
	/// Writes a minimal fixed description for an image: an opening token, the shape id, the image
	/// shape type and six constant booleans. The first two reuse the top-level flip names set to
	/// false, and the next two reuse the names of keys 119 and 121 set to true. The last two reuse
	/// the layout-in-cell and hidden names, set to true. No bounds, DrawingDefaults entries or
	/// image bytes are written.
	/// </summary>
	internal void WriteImageShape(ShapeBase shape)
	{
		GetWriter().Write(StringTable2.Lookup(-2076635207));
		GetWriter().Write(StringTable2.Lookup(-2076635293), shape.GetShapeId());
		WriteShapeType(ShapeType.Image);
		WriteBool(StringTable2.Lookup(-2076645563), false);
		WriteBool(StringTable2.Lookup(-2076645520), false);
		WriteBool(StringTable2.Lookup(-2076643086), true);
		WriteBool(StringTable2.Lookup(-2076643098), true);
		WriteBool(StringTable2.Lookup(-2076645533), true);
		WriteBool(StringTable2.Lookup(-2076645551), true);
	}

	/// <summary>
	/// True is written only when the shape is visible and the stored value is true; every other
	/// combination writes false.
	/// </summary>
	private void WriteVisibleBool(string name, bool value)
	{
		WriteBool(name, !isHidden && value);
	}

	/// <summary>
	/// Writes the image source name and, for embedded pictures, the image bytes. Only shapes with
	/// CanHaveImage get past the guard, and they are then cast to Shape, so such a shape must be a
	/// Shape or the cast throws.
	/// </summary>
	private void WriteImageData(ShapeBase shape)
	{
		if (!shape.CanHaveImage)
		{
			return;
		}
		Shape imageShape = (Shape)shape;
		ImageData imageData = imageShape.ImageData;
		// A linked image writes its source path and a link mode: 14 when IsLinkOnly is set,
		// otherwise 10. An unlinked image writes its Title under the same name.
		if (imageData.IsLink)
		{
			WriteProperty(StringTable2.Lookup(-2076645481), imageData.SourceFullName);
			WriteInt(StringTable2.Lookup(-2076645503), (!imageData.IsLinkOnly) ? 10 : 14);
		}
		else
		{
			WriteProperty(StringTable2.Lookup(-2076645481), imageData.Title);
		}
		// No picture bytes are written when the image data holds no image or when the shape is
		// inline.
		if (!imageData.HasImage() || shape.IsInline)
		{
			return;
		}
		StartProperty(StringTable2.Lookup(-2076630020));
		ShapeImageWriter imageWriter = new ShapeImageWriter(writer, imageShape);
		// The image is written from the shape itself, with both flags false and format 255 cast to
		// ImageFormat2. WriteImageProperty, by contrast, passes true and an explicit format.
		imageWriter.WriteImage(false, false, (ImageFormat2)255);
		EndProperty();
	}

	/// <summary>
	/// Wraps raw image bytes taken from a property entry in a named property; the caller supplies
	/// the format read from the sibling key.
	/// </summary>
	private void WriteImageProperty(string name, byte[] data, ImageFormat2 format)
	{
		StartProperty(name);
		ShapeImageWriter imageWriter = new ShapeImageWriter(writer, data);
		imageWriter.WriteImage(true, false, format);
		EndProperty();
	}

	/// <summary>
	/// The hyperlink is written as one property holding a named group with three entries: HRef
	/// without its fragment, the fragment alone, and the full HRef. The split is done by
	/// UriPathHelper.
	/// </summary>
	private void WriteHyperlink(ShapeBase shape)
	{
		string hRef = shape.HRef;
		StartProperty(StringTable2.Lookup(-2076645454));
		GetWriter().StartGroup(StringTable2.Lookup(-2076645470));
		GetWriter().WriteGroup(StringTable2.Lookup(-2076608271), UriPathHelper.StripFragment(hRef));
		GetWriter().WriteGroup(StringTable2.Lookup(-2076608314), UriPathHelper.GetFragment(hRef));
		GetWriter().WriteGroup(StringTable2.Lookup(-2076608276), hRef);
		GetWriter().EndGroup();
		EndProperty();
	}

	/// <summary>
	/// Horizontal and Both set the first flag, and Vertical and Both set the second; any other
	/// FlipOrientation writes false for both. Top-level shapes use one pair of names and nested
	/// shapes another.
	/// </summary>
	private void WriteFlip(FlipOrientation flip, bool isTopLevel)
	{
		WriteBool(isTopLevel ? StringTable2.Lookup(-2076645563) : StringTable2.Lookup(-2076645410), flip == FlipOrientation.Horizontal || flip == FlipOrientation.Both);
		WriteBool(isTopLevel ? StringTable2.Lookup(-2076645520) : StringTable2.Lookup(-2076645426), flip == FlipOrientation.Vertical || flip == FlipOrientation.Both);
	}

	/// <summary>
	/// Groups get no type entry at all. OleObject and OleControl are written with the numeric value
	/// of ShapeType.Image, and every other type writes its own enum value.
	/// </summary>
	private void WriteShapeType(ShapeType shapeType)
	{
		if (shapeType == ShapeType.Group)
		{
			return;
		}
		if (shapeType != ShapeType.OleObject && shapeType != ShapeType.OleControl)
		{
			WriteInt(StringTable2.Lookup(-2076645378), (int)shapeType);
		}
		else
		{
			WriteInt(StringTable2.Lookup(-2076645378), (int)ShapeType.Image);
		}
	}

	/// <summary>
	/// Top-level shapes that are not groups write nothing here. Groups write their internal
	/// coordinate space as origin and origin plus size; for example, origin (0, 0) and size 1000 by
	/// 500 write 0, 1000, 0 and 500. Nested shapes also write their bounds within the parent.
	/// </summary>
	private void WriteCoordinates(ShapeBase shape)
	{
		if (shape.IsTopLevel && !shape.IsGroup)
		{
			return;
		}
		int left;
		int right;
		int top;
		int bottom;
		if (shape.IsTopLevel)
		{
			Point coordOrigin = shape.CoordOrigin;
			left = coordOrigin.X;
			coordOrigin = shape.CoordOrigin;
			int originX = coordOrigin.X;
			Size coordSize = shape.CoordSize;
			right = originX + coordSize.Width;
			coordOrigin = shape.CoordOrigin;
			top = coordOrigin.Y;
			coordOrigin = shape.CoordOrigin;
			int originY = coordOrigin.Y;
			coordSize = shape.CoordSize;
			bottom = originY + coordSize.Height;
		}
		else
		{
			// Nested shapes take their edges from RotatedBounds, truncated toward zero by the int
			// casts. For example, PosX 10.7 with SpanX 20.6 gives left 10 and right 31.
			RotatedBounds bounds = RotatedBounds.ReadBounds(shape);
			left = (int)bounds.PosX;
			right = (int)(bounds.PosX + bounds.SpanX);
			top = (int)bounds.PosY;
			bottom = (int)(bounds.PosY + bounds.SpanY);
		}
		// Only groups write the coordinate-space names; a nested group writes both these and its
		// bounds.
		if (shape.IsGroup)
		{
			string leftName = StringTable2.Lookup(-2076645394);
			Point coordOrigin = shape.CoordOrigin;
			WriteInt(leftName, coordOrigin.X);
			string rightName = StringTable2.Lookup(-2076645858);
			coordOrigin = shape.CoordOrigin;
			int originX = coordOrigin.X;
			Size coordSize = shape.CoordSize;
			WriteInt(rightName, originX + coordSize.Width);
			string topName = StringTable2.Lookup(-2076645875);
			coordOrigin = shape.CoordOrigin;
			WriteInt(topName, coordOrigin.Y);
			string bottomName = StringTable2.Lookup(-2076645826);
			coordOrigin = shape.CoordOrigin;
			int originY = coordOrigin.Y;
			coordSize = shape.CoordSize;
			WriteInt(bottomName, originY + coordSize.Height);
		}
		if (!shape.IsTopLevel)
		{
			WriteInt(StringTable2.Lookup(-2076645844), left);
			WriteInt(StringTable2.Lookup(-2076645794), right);
			WriteInt(StringTable2.Lookup(-2076645809), top);
			WriteInt(StringTable2.Lookup(-2076645766), bottom);
		}
	}

	/// <summary>
	/// The shape id is always written. The positional block follows only for standalone writes or
	/// for top-level shapes that are floating.
	/// </summary>
	private void WriteShapeHeader(ShapeBase shape, bool flag)
	{
		GetWriter().Write(StringTable2.Lookup(-2076635293), shape.GetShapeId());
		// A shape flagged inline still counts as floating when it has an anchor position, and it
		// then gets the positional block.
		bool isInline = shape.IsInline && !shape.HasAnchorPosition();
		if (isStandalone || (shape.IsTopLevel && !isInline))
		{
			RotatedBounds bounds = RotatedBounds.ReadBounds(shape);
			// Bounds come from RotatedBounds in points and are written in twips as left, right,
			// top and bottom, where right and bottom add the span to the position.
			GetWriter().Write(StringTable2.Lookup(-2076635221), UnitConverter.PointToTwips(bounds.PosX));
			GetWriter().Write(StringTable2.Lookup(-2076635228), UnitConverter.PointToTwips(bounds.PosX + bounds.SpanX));
			GetWriter().Write(StringTable2.Lookup(-2076635235), UnitConverter.PointToTwips(bounds.PosY));
			GetWriter().Write(StringTable2.Lookup(-2076635180), UnitConverter.PointToTwips(bounds.PosY + bounds.SpanY));
			// The flag argument, and BehindText below, are written with the same two tokens that
			// WriteBool uses for true and false.
			GetWriter().Write(StringTable2.Lookup(-2076645782), flag ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721));
			// Z-order comes from the document context, so it depends on the shape's place in the
			// whole document rather than on this writer's fields.
			GetWriter().Write(StringTable2.Lookup(-2076635543), writer.GetDocumentContext().GetZOrder(shape));
			GetWriter().Write(StringTable2.Lookup(-2076635547), shape.BehindText ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721));
			// Each relative position is turned into a keyword by PositionConverter and followed by
			// a fixed token.
			GetWriter().Write(PositionConverter.ToKeyword(shape.RelativeHorizontalPosition));
			GetWriter().Write(StringTable2.Lookup(-2076635561));
			GetWriter().Write(PositionConverter.ToKeyword(shape.RelativeVerticalPosition));
			GetWriter().Write(StringTable2.Lookup(-2076635580));
			// WrapType.Inline is written as 3 instead of its own enum value; other wrap types
			// write their numeric value unchanged.
			GetWriter().Write(StringTable2.Lookup(-2076635509), (shape.WrapType == WrapType.Inline) ? 3 : (int)shape.WrapType);
			GetWriter().Write(StringTable2.Lookup(-2076635249), (int)shape.WrapSide);
			GetWriter().Write(StringTable2.Lookup(-2076635514), shape.AnchorLocked);
		}
		if (shape.IsTopLevel)
		{
			// This is written for every top-level shape, with or without the positional block, and
			// before any DrawingDefaults entry.
			WriteBool(StringTable2.Lookup(-2076645533), shape.IsLayoutInCell);
		}
	}

	/// <summary>
	/// Each stop becomes one pair, with the packed color first and the stop position second, under
	/// a header with element size 8. The separator is left out after the last pair.
	/// </summary>
	private void WriteGradientStops(GradientStopInfo[] stops)
	{
		StartProperty(StringTable2.Lookup(-2076645733));
		WriteArrayHeader(stops.Length, 8);
		for (int i = 0; i < stops.Length; i++)
		{
			GradientStopInfo stop = stops[i];
			WritePoint(ColorPalette.PackColor(stop.Color), stop.Position, i == stops.Length - 1);
		}
		EndProperty();
	}

	/// <summary>
	/// Each coordinate is passed through RecordTable.PackOffset before being written as a pair. For
	/// example, three vertices give a header with element size 8 and count 3, then three pairs
	/// joined by two separators.
	/// </summary>
	private void WriteVertices(string name, CoordinatePair[] vertices)
	{
		StartProperty(name);
		WriteArrayHeader(vertices.Length, 8);
		for (int i = 0; i < vertices.Length; i++)
		{
			CoordinatePair vertex = vertices[i];
			WritePoint(RecordTable.PackOffset(vertex.GetX()), RecordTable.PackOffset(vertex.GetY()), i == vertices.Length - 1);
		}
		EndProperty();
	}

	/// <summary>
	/// Adjust handles use the binary header, then raw values: the bitmask, position X and Y, and
	/// the X, Y and radius ranges. That is nine values per handle against a declared element size
	/// of 36.
	/// </summary>
	private void WriteAdjustHandles(StyleFlags[] handles)
	{
		StartProperty(StringTable2.Lookup(-2076645747));
		WriteBinaryArrayHeader(handles.Length, 36);
		for (int i = 0; i < handles.Length; i++)
		{
			StyleFlags handle = handles[i];
			GetWriter().WriteRaw(handle.ToBitmask());
			GetWriter().WriteRaw(handle.PositionX.GetValue());
			GetWriter().WriteRaw(handle.PositionY.GetValue());
			GetWriter().WriteRaw(handle.XRangeMin.GetValue());
			GetWriter().WriteRaw(handle.XRangeMax.GetValue());
			GetWriter().WriteRaw(handle.YRangeMin.GetValue());
			GetWriter().WriteRaw(handle.YRangeMax.GetValue());
			GetWriter().WriteRaw(handle.RadiusRangeMin.GetValue());
			GetWriter().WriteRaw(handle.RadiusRangeMax.GetValue());
		}
		EndProperty();
	}

	/// <summary>
	/// Packs each item into two integers. The first holds the low byte of Type in bits 0 to 7,
	/// Flags from bit 8 and Position from bit 16. The second holds Limit in the low bits and Length
	/// from bit 16. For Type 2, Flags 1, Position 3, Limit 5 and Length 4, the result is 196866 and
	/// 262149.
	/// </summary>
	private void WritePathInfo(FlagHolder[] items)
	{
		StartProperty(StringTable2.Lookup(-2076645712));
		WriteArrayHeader(items.Length, 8);
		for (int i = 0; i < items.Length; i++)
		{
			FlagHolder item = items[i];
			int first = 0;
			// The (byte) cast keeps only the low eight bits of Type.
			first |= (byte)(int)item.Type;
			first |= item.Flags << 8;
			first |= item.Position << 16;
			int second = 0;
			second |= item.Limit;
			second |= item.Length << 16;
			WritePoint(first, second, i == items.Length - 1);
		}
		EndProperty();
	}

	private void WriteProtectionKeys(ProtectionKey[] keys)
	{
		// Nothing is written for an empty array or for a single key that SameAs reports equal to
		// ProtectionKey.Default. Two or more keys are always written, even if every one of them is
		// the default.
		if (keys.Length != 0 && (keys.Length != 1 || !keys[0].SameAs(ProtectionKey.Default)))
		{
			StartProperty(StringTable2.Lookup(-2076645726));
			WriteBinaryArrayHeader(keys.Length, 16);
			for (int i = 0; i < keys.Length; i++)
			{
				ProtectionKey key = keys[i];
				// Four packed values are written per key (left, top, right, bottom), against the
				// declared element size of 16.
				GetWriter().WriteRaw(RecordTable.PackOffset(key.Left));
				GetWriter().WriteRaw(RecordTable.PackOffset(key.Top));
				GetWriter().WriteRaw(RecordTable.PackOffset(key.Right));
				GetWriter().WriteRaw(RecordTable.PackOffset(key.Bottom));
			}
			EndProperty();
		}
	}

	/// <summary>
	/// Three raw values are written per entry (width, height, depth), against a declared element
	/// size of 12.
	/// </summary>
	private void WriteDimensions(DimensionSet[] dimensions)
	{
		StartProperty(StringTable2.Lookup(-2076645678));
		WriteBinaryArrayHeader(dimensions.Length, 12);
		for (int i = 0; i < dimensions.Length; i++)
		{
			DimensionSet dimension = dimensions[i];
			GetWriter().WriteRaw(dimension.Width);
			GetWriter().WriteRaw(dimension.Height);
			GetWriter().WriteRaw(dimension.Depth);
		}
		EndProperty();
	}

	/// <summary>
	/// Booleans become one of two fixed tokens and then take the same path as strings, including
	/// the validity check in WriteProperty.
	/// </summary>
	private void WriteBool(string name, bool value)
	{
		WriteProperty(name, value ? StringTable2.Lookup(-2076898735) : StringTable2.Lookup(-2076847721));
	}

	/// <summary>
	/// InvariantCulture keeps the digits and the minus sign independent of the current thread
	/// culture.
	/// </summary>
	private void WriteInt(string name, int value)
	{
		WriteProperty(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Each segment is reduced to an index by ConnectorIndexer. After every index except the last,
	/// a 1 and a separator are written, and the header declares element size 2.
	/// </summary>
	private void WritePathSegments(PathSegment3[] segments)
	{
		StartProperty(StringTable2.Lookup(-2076645689));
		WriteArrayHeader(segments.Length, 2);
		for (int i = 0; i < segments.Length; i++)
		{
			int index = ConnectorIndexer.GetIndex(segments[i]);
			GetWriter().WriteNumber(index);
			if (i != segments.Length - 1)
			{
				GetWriter().Write(1);
				GetWriter().WriteSeparator();
			}
		}
		EndProperty();
	}

	/// <summary>
	/// This is a plain integer list: a header with element size 4 and the count, then the values
	/// joined by WriteArrayItem.
	/// </summary>
	private void WriteIntArray(string name, int[] values)
	{
		StartProperty(name);
		WriteArrayHeader(values.Length, 4);
		for (int i = 0; i < values.Length; i++)
		{
			WriteArrayItem(values[i], i == values.Length - 1);
		}
		EndProperty();
	}

	/// <summary>
	/// Colors are stored as the integer that ColorPalette.PackColor returns, written in decimal by
	/// WriteInt.
	/// </summary>
	private void WriteColor(string name, ColorValue2 color)
	{
		WriteInt(name, ColorPalette.PackColor(color));
	}

	/// <summary>
	/// This is the central scalar writer: one property group holding a name group and a value
	/// group. When StringHelper.IsValid rejects the value, nothing is written, not even the name,
	/// so a property can be missing from the output.
	/// </summary>
	private void WriteProperty(string name, string value)
	{
		if (StringHelper.IsValid(value))
		{
			GetWriter().StartGroup(StringTable2.Lookup(-2076608338));
			GetWriter().WriteGroup(StringTable2.Lookup(-2076608348), name);
			GetWriter().WriteGroup(StringTable2.Lookup(-2076608302), value);
			GetWriter().EndGroup();
		}
	}

	/// <summary>
	/// Opens the property group and its value group but leaves both open, so the caller can write
	/// arrays or blobs into the value. Every call must be matched by EndProperty, or the group
	/// nesting of the output breaks.
	/// </summary>
	private void StartProperty(string name)
	{
		GetWriter().StartGroup(StringTable2.Lookup(-2076608338));
		GetWriter().WriteGroup(StringTable2.Lookup(-2076608348), name);
		GetWriter().StartGroup(StringTable2.Lookup(-2076608302));
	}

	/// <summary>
	/// Closes the value group first and then the enclosing property group that StartProperty
	/// opened.
	/// </summary>
	private void EndProperty()
	{
		GetWriter().EndGroup();
		GetWriter().EndGroup();
	}

	/// <summary>
	/// The array header is WriteRaw with no arguments, then the element size and the count, each
	/// followed by a separator. The caller writes the elements after it.
	/// </summary>
	private void WriteArrayHeader(int count, int elementSize)
	{
		GetWriter().WriteRaw();
		GetWriter().WriteNumber(elementSize);
		GetWriter().WriteSeparator();
		GetWriter().WriteNumber(count);
		GetWriter().WriteSeparator();
	}

	/// <summary>
	/// After the text header, binary arrays repeat the count twice and the element size once as
	/// 16-bit values. The short casts wrap for counts above 32767.
	/// </summary>
	private void WriteBinaryArrayHeader(int count, int elementSize)
	{
		WriteArrayHeader(count, elementSize);
		GetWriter().Write((short)count);
		GetWriter().Write((short)count);
		GetWriter().Write((short)elementSize);
	}

	/// <summary>
	/// The separator is written after every value except the last, so n values produce n minus 1
	/// separators.
	/// </summary>
	private void WriteArrayItem(int value, bool isLast)
	{
		GetWriter().WriteNumber(value);
		if (!isLast)
		{
			GetWriter().WriteSeparator();
		}
	}

	/// <summary>
	/// A pair is written as two numbers framed by three fixed raw tokens, with a trailing separator
	/// unless it is the last element of its array.
	/// </summary>
	private void WritePoint(int first, int second, bool isLast)
	{
		GetWriter().WriteRaw(StringTable2.Lookup(-2076844192));
		GetWriter().WriteNumber(first);
		GetWriter().WriteRaw(StringTable2.Lookup(-2076897292));
		GetWriter().WriteNumber(second);
		GetWriter().WriteRaw(StringTable2.Lookup(-2076844136));
		if (!isLast)
		{
			GetWriter().WriteSeparator();
		}
	}

	/// <summary>
	/// The emitter is fetched from the document writer on every call rather than cached in a field.
	/// </summary>
	private Emitter GetWriter()
	{
		return writer.GetRtfWriter();
	}
}
