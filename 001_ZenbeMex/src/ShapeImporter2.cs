/*
 * Turns a list of option records into typed properties on a target shape. ImportShape keeps the
 * target, its source shape and the record writer in fields. It masks each record's id down to its
 * 64-aligned group and hands the record to that group's handler. Most handlers call fekm with the
 * id and the value, either raw, cast to an enum, decoded as a color, or read as a table or a
 * string. Packed flag words are split by SetBoolProperty, and anything unhandled is reported as a
 * context warning. After the loop, a signature-line flag and a default array for custom shapes are
 * filled in.
 */
using ZenbeMex.Drawing;

/// <summary>
/// Encapsulates the logic for converting MSO properties of a Shape object to ZenbeMex approach.
/// </summary>
internal sealed class ShapeImporter2
{
	/// <summary>
	/// Supplies the warning and notice sinks, the blob store read by GetBlob, and the anpg
	/// dictionary, which is shared by every shape imported through the same context.
	/// </summary>
	private readonly DocumentContext4 context;

	/// <summary>
	/// These three fields are overwritten at the start of each ImportShape call and read by every
	/// handler. They keep the last shape's objects between calls, so one instance cannot import two
	/// shapes at once.
	/// </summary>
	private ShapeBase shape;

	private EscherShape escherShape;

	private IAttributeWriter attributes;

	internal ShapeImporter2(DocumentContext4 documentContext)
	{
		context = documentContext;
	}

	internal void ImportShape(IAttributeWriter writer, ShapeBase target, EscherShape source)
	{
		shape = target;
		escherShape = source;
		attributes = writer;
		// Records are applied in writer order. A later record with the same id overwrites an
		// earlier one through fekm.
		for (int i = 0; i < writer.adjq(); i++)
		{
			IOptionRecord record = writer.adjo(i);
			// Masking with -64 clears the low six bits, so each id maps to the multiple of 64 at
			// or below it. For example, id 391 (384 + 7) goes to the fill group 384, and ids 0–63
			// go to group 0.
			int group = record.dzuc() & -64;
			switch (group)
			{
			case 64:
				ImportProtection(record);
				break;
			case 128:
				ImportText(record);
				break;
			case 192:
				ImportTextPath(record);
				break;
			case 256:
				ImportPicture(record);
				break;
			case 320:
				ImportGeometry(record);
				break;
			case 384:
				ImportFill(record);
				break;
			case 512:
				ImportShadow(record);
				break;
			case 576:
				ImportPerspective(record);
				break;
			case 640:
				ImportThreeDObject(record);
				break;
			case 704:
				ImportThreeDStyle(record);
				break;
			case 768:
				ImportShapeGroup(record);
				break;
			case 832:
				ImportCallout(record);
				break;
			case 896:
				ImportGroupShape(record);
				break;
			case 1024:
				ImportGroup1024(record);
				break;
			case 1280:
				ImportWrapping(record);
				break;
			case 1728:
				ImportGroup1728(record);
				break;
			case 1792:
				ImportGroup1792(record);
				break;
			case 1920:
				ImportGroup1920(record);
				break;
			case 1984:
				ImportGroup1984(record);
				break;
			// Records in group 4096 are skipped without any warning.
			case 4096:
				break;
			case 0:
				ImportTransform(record);
				break;
			case 448:
				ImportLine(record, group);
				break;
			// ImportLine returns at once unless the group is 448. Records in these five groups are
			// therefore dropped silently, unlike the default branch, which warns.
			case 1344:
			case 1408:
			case 1472:
			case 1536:
			case 1600:
				ImportLine(record, group);
				break;
			case 1664:
				// Group 1664 is reported with a different message from the unsupported-id warning
				// used below.
				context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), record.dzuc()));
				break;
			case 1856:
			case 2048:
			case 2112:
			case 2176:
			case 8192:
			case 8384:
				context.ReportWarning(string.Format(StringTable2.Lookup(-2076328595), record.dzuc()));
				break;
			default:
				ReportUnsupported(record.dzuc());
				break;
			}
		}
		// This runs after the loop, so an explicit 1980 value from a packed 1983 record takes
		// precedence. Otherwise a signature line gets 1980 set to true.
		if (shape.IsSignatureLine && !shape.fepd().bfvz(1980))
		{
			shape.fekm(1980, true);
		}
		ConnectorIndexer.dfxv(shape.fepd());
		// The default 343 array is added only for custom shapes whose source reports cntm() as
		// true, and only when no 343 record supplied one.
		if (shape.ShapeType == ShapeType.CustomShape && escherShape.cntm())
		{
			EnsureDefaultStrokeArray(shape);
		}
	}

	private void ImportTransform(IOptionRecord value)
	{
		int valueInt = value.dzue();
		// Within group 0 only id 4 is accepted. Ids 0–3 and 5–63 are reported as unsupported.
		if (value.dzuc() == 4)
		{
			shape.fekm(value.dzuc(), valueInt);
		}
		else
		{
			ReportUnsupported(value.dzuc());
		}
	}

	private void ImportProtection(IOptionRecord value)
	{
		int valueInt = value.dzue();
		// Id 127 is a packed flag word that covers ids 119–127. Each flag is written only when its
		// mask bit is set.
		if (value.dzuc() == 127)
		{
			SetBoolProperty(shape, 119, valueInt);
			SetBoolProperty(shape, 120, valueInt);
			SetBoolProperty(shape, 121, valueInt);
			SetBoolProperty(shape, 122, valueInt);
			SetBoolProperty(shape, 123, valueInt);
			SetBoolProperty(shape, 124, valueInt);
			SetBoolProperty(shape, 125, valueInt);
			SetBoolProperty(shape, 126, valueInt);
			SetBoolProperty(shape, 127, valueInt);
		}
		else
		{
			ReportUnsupported(value.dzuc());
		}
	}

	private void ImportText(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 128:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 129:
		case 130:
		case 131:
		case 132:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 133:
			shape.fekm(value.dzuc(), (TextBoxWrapMode)valueInt);
			break;
		case 134:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 135:
			shape.fekm(value.dzuc(), (TextBoxAnchor)valueInt);
			break;
		case 136:
			shape.fekm(value.dzuc(), (LayoutFlow)valueInt);
			break;
		case 137:
			shape.fekm(value.dzuc(), (EnumCode)valueInt);
			break;
		case 138:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 139:
		case 140:
		case 141:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 142:
			ReportIgnored(value.dzuc());
			break;
		// Packed word 191 covers flags 187–191.
		case 191:
			SetBoolProperty(shape, 187, valueInt);
			SetBoolProperty(shape, 188, valueInt);
			SetBoolProperty(shape, 189, valueInt);
			SetBoolProperty(shape, 190, valueInt);
			SetBoolProperty(shape, 191, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportTextPath(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 192:
		case 193:
		case 197:
		{
			// A record that is not a ComplexAttribute is skipped here with no warning.
			ComplexAttribute complex = value as ComplexAttribute;
			if (complex != null)
			{
				shape.fekm(value.dzuc(), complex.crvn());
			}
			break;
		}
		case 194:
			shape.fekm(value.dzuc(), (TextPathAlignment)valueInt);
			break;
		case 195:
		case 196:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 198:
			ReportIgnored(value.dzuc());
			break;
		// Packed word 255 expands into sixteen flags, ids 240 to 255.
		case 255:
			SetBoolProperty(shape, 240, valueInt);
			SetBoolProperty(shape, 241, valueInt);
			SetBoolProperty(shape, 242, valueInt);
			SetBoolProperty(shape, 243, valueInt);
			SetBoolProperty(shape, 244, valueInt);
			SetBoolProperty(shape, 245, valueInt);
			SetBoolProperty(shape, 246, valueInt);
			SetBoolProperty(shape, 247, valueInt);
			SetBoolProperty(shape, 248, valueInt);
			SetBoolProperty(shape, 249, valueInt);
			SetBoolProperty(shape, 250, valueInt);
			SetBoolProperty(shape, 251, valueInt);
			SetBoolProperty(shape, 252, valueInt);
			SetBoolProperty(shape, 253, valueInt);
			SetBoolProperty(shape, 254, valueInt);
			SetBoolProperty(shape, 255, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportPicture(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 256:
		case 257:
		case 258:
		case 259:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 260:
		{
			// GetBlob already warns when the blob is missing, and the fallback bytes from
			// LoadProfileBytes are then used. The cast below requires the target to be a Shape.
			BlobData blob = GetBlob(valueInt);
			byte[] imageBytes = blob != null ? blob.fkfv : ImageCodecHelper.LoadProfileBytes();
			((Shape)shape).ImageData.feav(imageBytes);
			break;
		}
		case 261:
		{
			string link = ((ComplexAttribute)value).crvn();
			// Bit 8 of record 262's value decides how the link is stored. For example, flags 0x0A
			// give 0x0A & 8 = 8, so the link is checked for being absolute. Flags 0x02 give 0, so
			// the link goes to 4103. A missing 262 record counts as 0.
			AttributeItem flagsItem = (AttributeItem)attributes[262];
			int id;
			if (((flagsItem != null ? flagsItem.dzue() : 0) & 8) != 0)
			{
				if (IsAbsoluteLink(link))
				{
					id = 4104;
				}
				else
				{
					Warn(StringTable2.Lookup(-2076327993));
					// A relative link under the bit-8 flag triggers a warning and is stored under
					// id 897 instead of 4104.
					id = 897;
				}
			}
			else
			{
				id = 4103;
			}
			shape.fekm(id, link);
			break;
		}
		case 263:
			shape.fekm(value.dzuc(), ColorPalette.UnpackColor(valueInt));
			break;
		case 264:
		case 265:
		case 266:
			shape.fekm(value.dzuc(), valueInt);
			break;
		// 262 is only read by the 261 branch above, and 267 is consumed without effect.
		case 262:
		case 267:
			break;
		case 268:
		case 269:
		case 270:
			shape.fekm(value.dzuc(), ColorPalette.UnpackColor(valueInt));
			break;
		// Ids 271–281 are reported, while 284, 286 and 287 below are dropped without a warning.
		case 271:
		case 272:
		case 273:
		case 274:
		case 275:
		case 276:
		case 277:
		case 278:
		case 279:
		case 280:
		case 281:
			ReportUnsupported(value.dzuc());
			break;
		case 282:
		case 283:
		case 285:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 284:
			break;
		case 286:
			break;
		case 287:
			break;
		// This packed word sets 316–319 and also 313, so it writes an id outside its own 316–319
		// run.
		case 319:
			SetBoolProperty(shape, 316, valueInt);
			SetBoolProperty(shape, 317, valueInt);
			SetBoolProperty(shape, 318, valueInt);
			SetBoolProperty(shape, 319, valueInt);
			SetBoolProperty(shape, 313, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportGeometry(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		// Ids 320–323 are ignored for group shapes.
		case 320:
			if (!shape.IsGroup)
			{
				shape.feoe(valueInt);
			}
			break;
		case 321:
			if (!shape.IsGroup)
			{
				shape.feof(valueInt);
			}
			break;
		case 322:
			if (!shape.IsGroup)
			{
				// Both subtractions use the shape's current values, so the result depends on
				// record order. For example, value 500 with feno() at 100 passes 400. Record 323
				// writes feno, so if it comes before 322, the 322 subtraction sees the value 323
				// just stored.
				shape.fenn(valueInt - shape.feno());
			}
			break;
		case 323:
			if (!shape.IsGroup)
			{
				shape.feno(valueInt - shape.fenx());
			}
			break;
		case 324:
			shape.fekm(value.dzuc(), (PathKind)valueInt);
			break;
		case 325:
		{
			// This is a hard cast, so a record that is not a RecordTable throws. A null array
			// simply leaves the property unset.
			CoordinatePair[] array = ((RecordTable)value).ReadIndexPairs();
			if (array != null)
			{
				shape.fekm(value.dzuc(), array);
			}
			break;
		}
		case 326:
		{
			PathSegment3[] array = ((RecordTable)value).ReadShortIndices();
			if (array != null)
			{
				shape.fekm(value.dzuc(), array);
			}
			break;
		}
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
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 337:
		{
			CoordinatePair[] array = ((RecordTable)value).ReadIndexPairs();
			if (array != null)
			{
				shape.fekm(value.dzuc(), array);
			}
			break;
		}
		case 338:
		{
			int[] array = ((RecordTable)value).ReadIntArray();
			if (array != null)
			{
				shape.fekm(value.dzuc(), array);
			}
			break;
		}
		case 339:
		case 340:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 341:
		{
			// Unlike the hard casts in the neighbouring cases, 341 and 342 use `as`, so a record
			// of another type is skipped silently.
			RecordTable table = value as RecordTable;
			if (table != null)
			{
				StyleFlags[] array = table.ReadFlagRecords();
				if (array != null)
				{
					shape.fekm(value.dzuc(), array);
				}
			}
			break;
		}
		case 342:
		{
			RecordTable table2 = value as RecordTable;
			if (table2 != null)
			{
				FlagHolder[] array = table2.ReadMetricRecords();
				if (array != null)
				{
					shape.fekm(value.dzuc(), array);
				}
			}
			break;
		}
		case 343:
		{
			ProtectionKey[] array = ((RecordTable)value).ReadQuadRecords();
			if (array != null)
			{
				shape.fekm(value.dzuc(), array);
			}
			break;
		}
		case 344:
			shape.fekm(value.dzuc(), (OpaqueBucket)valueInt);
			break;
		case 377:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		// Packed word 383 covers flags 378–383.
		case 383:
			SetBoolProperty(shape, 378, valueInt);
			SetBoolProperty(shape, 379, valueInt);
			SetBoolProperty(shape, 380, valueInt);
			SetBoolProperty(shape, 381, valueInt);
			SetBoolProperty(shape, 382, valueInt);
			SetBoolProperty(shape, 383, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportFill(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 384:
			shape.fekm(value.dzuc(), (ChoiceSetFourteen)valueInt);
			break;
		case 385:
		case 387:
			shape.fekm(value.dzuc(), ColorPalette.UnpackColor(valueInt));
			break;
		case 386:
		case 388:
		case 389:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 390:
		{
			// The fill blob is stored under 4110 (the bytes) and 4122 (camq()) rather than under
			// 390. Nothing is stored when the blob is missing.
			BlobData blob = GetBlob(valueInt);
			if (blob != null)
			{
				shape.fekm(4110, blob.fkfv);
				shape.fekm(4122, blob.camq());
			}
			break;
		}
		case 391:
			shape.fekm(391, ((ComplexAttribute)value).crvn());
			break;
		case 392:
			shape.fekm(value.dzuc(), valueInt);
			break;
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
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 405:
			shape.fekm(value.dzuc(), (ChoiceSetTwo)valueInt);
			break;
		case 406:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		case 407:
		{
			GradientStopInfo[] array = ((RecordTable)value).ReadRangeRecords();
			if (array != null)
			{
				shape.fekm(value.dzuc(), array);
			}
			break;
		}
		case 408:
		case 409:
		case 410:
		case 411:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 412:
			shape.fekm(value.dzuc(), (FillStyle4)valueInt);
			break;
		case 414:
		case 418:
			// A value of -1 leaves these two colors unset instead of decoding it.
			if (valueInt != -1)
			{
				shape.fekm(value.dzuc(), ColorPalette.UnpackColor(valueInt));
			}
			break;
		case 416:
		case 420:
			// 416 and 420 are decoded with DecodeMarker, not UnpackColor.
			shape.fekm(value.dzuc(), ColorPalette.DecodeMarker(valueInt));
			break;
		case 415:
		case 419:
		case 421:
		case 422:
		case 423:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 417:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		case 442:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		// Packed word 447 sets 443–447 and then 441 and 442.
		case 447:
			SetBoolProperty(shape, 443, valueInt);
			SetBoolProperty(shape, 444, valueInt);
			SetBoolProperty(shape, 445, valueInt);
			SetBoolProperty(shape, 446, valueInt);
			SetBoolProperty(shape, 447, valueInt);
			SetBoolProperty(shape, 441, valueInt);
			SetBoolProperty(shape, 442, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportLine(IOptionRecord value, int group)
	{
		// Only group 448 is converted. ImportShape also routes groups 1344–1600 here, and this
		// guard discards them.
		if (group != 448)
		{
			return;
		}
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 448:
		case 450:
			shape.fekm(value.dzuc(), ColorPalette.UnpackColor(valueInt));
			break;
		case 449:
		case 451:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 452:
			shape.fekm(value.dzuc(), (OpaqueTier)valueInt);
			break;
		case 453:
		{
			// The line blob is stored under 4111 and 4121, mirroring the fill pair 4110/4122.
			BlobData blob = GetBlob(valueInt);
			if (blob != null)
			{
				shape.fekm(4111, blob.fkfv);
				shape.fekm(4121, blob.camq());
			}
			break;
		}
		case 454:
			shape.fekm(value.dzuc(), ((ComplexAttribute)value).crvn());
			break;
		case 455:
		case 456:
		case 457:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 458:
			shape.fekm(value.dzuc(), (ChoiceSetTwo)valueInt);
			break;
		case 459:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 460:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 461:
			shape.fekm(value.dzuc(), (ShapeLineStyle)valueInt);
			break;
		case 462:
			shape.fekm(value.dzuc(), (DashStyle)valueInt);
			break;
		case 463:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		case 464:
			shape.fekm(value.dzuc(), (ArrowType)valueInt);
			break;
		case 465:
			shape.fekm(value.dzuc(), (ArrowType)valueInt);
			break;
		case 466:
			shape.fekm(value.dzuc(), (ArrowWidth)valueInt);
			break;
		case 467:
			shape.fekm(value.dzuc(), (ArrowLength)valueInt);
			break;
		case 468:
			shape.fekm(value.dzuc(), (ArrowWidth)valueInt);
			break;
		case 469:
			shape.fekm(value.dzuc(), (ArrowLength)valueInt);
			break;
		case 470:
			shape.fekm(value.dzuc(), (JoinStyle)valueInt);
			break;
		case 471:
			shape.fekm(value.dzuc(), (EndCap)valueInt);
			break;
		case 473:
		case 477:
			// A value of -1 leaves these colors unset, as in the fill handler.
			if (valueInt != -1)
			{
				shape.fekm(value.dzuc(), ColorPalette.UnpackColor(valueInt));
			}
			break;
		case 475:
		case 479:
			shape.fekm(value.dzuc(), ColorPalette.DecodeMarker(valueInt));
			break;
		case 474:
		case 476:
		case 478:
		case 481:
		case 482:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 480:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328595), value.dzuc()));
			break;
		// Packed word 511 sets 505–511 and then 503 and 504. A standalone 504 or 505 record is
		// only warned about below.
		case 511:
			SetBoolProperty(shape, 505, valueInt);
			SetBoolProperty(shape, 506, valueInt);
			SetBoolProperty(shape, 507, valueInt);
			SetBoolProperty(shape, 508, valueInt);
			SetBoolProperty(shape, 509, valueInt);
			SetBoolProperty(shape, 510, valueInt);
			SetBoolProperty(shape, 511, valueInt);
			SetBoolProperty(shape, 503, valueInt);
			SetBoolProperty(shape, 504, valueInt);
			break;
		case 504:
		case 505:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328595), value.dzuc()));
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportShadow(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 512:
			shape.fekm(value.dzuc(), (ChoiceSetSeven)valueInt);
			break;
		case 513:
		case 514:
			shape.fekm(value.dzuc(), ColorPalette.UnpackColor(valueInt));
			break;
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
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 530:
		case 531:
		case 532:
		case 534:
		case 535:
		case 536:
		case 538:
		case 539:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 533:
		case 537:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328595), value.dzuc()));
			break;
		case 540:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		// Packed word 575 covers only 574 and 575.
		case 575:
			SetBoolProperty(shape, 574, valueInt);
			SetBoolProperty(shape, 575, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportPerspective(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 576:
			shape.fekm(value.dzuc(), (CharStyle)valueInt);
			break;
		case 577:
		case 578:
		case 579:
		case 580:
		case 581:
		case 582:
		case 583:
		case 584:
		case 585:
		case 586:
		case 587:
			shape.fekm(value.dzuc(), valueInt);
			break;
		// Packed word 639 carries just its own flag.
		case 639:
			SetBoolProperty(shape, 639, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportThreeDObject(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 640:
		case 641:
		case 642:
		case 643:
		case 644:
		case 645:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 646:
			shape.fekm(value.dzuc(), (OpaqueMode)valueInt);
			break;
		case 647:
			shape.fekm(value.dzuc(), ColorPalette.UnpackColor(valueInt));
			break;
		case 648:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 649:
		case 650:
		case 651:
		case 653:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 652:
		case 663:
		case 666:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328595), value.dzuc()));
			break;
		// Packed word 703 covers 700–703.
		case 703:
			SetBoolProperty(shape, 700, valueInt);
			SetBoolProperty(shape, 701, valueInt);
			SetBoolProperty(shape, 702, valueInt);
			SetBoolProperty(shape, 703, valueInt);
			break;
		// These ids are consumed with the ignored-id warning and store nothing.
		case 654:
		case 655:
		case 656:
		case 657:
		case 658:
		case 659:
		case 660:
		case 661:
		case 662:
		case 664:
		case 665:
			ReportIgnored(value.dzuc());
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportThreeDStyle(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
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
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 713:
			shape.fekm(value.dzuc(), (ChoiceSetNineteen)valueInt);
			break;
		// Packed word 767 covers 763–767.
		case 767:
			SetBoolProperty(shape, 763, valueInt);
			SetBoolProperty(shape, 764, valueInt);
			SetBoolProperty(shape, 765, valueInt);
			SetBoolProperty(shape, 766, valueInt);
			SetBoolProperty(shape, 767, valueInt);
			break;
		case 731:
			ReportIgnored(value.dzuc());
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportShapeGroup(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 769:
			// A zero value does nothing. A nonzero value raises a notice. For a custom shape whose
			// source reports cntm() as false, the value is also recorded in context.anpg under
			// feoe(). The ContainsKey check keeps the first value seen for that key.
			if (valueInt != 0)
			{
				context.ReportNotice(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
				if (shape.ShapeType == ShapeType.CustomShape && !escherShape.cntm() && !context.anpg.ContainsKey(shape.feoe()))
				{
					context.anpg.Add(shape.feoe(), valueInt);
				}
			}
			break;
		case 770:
		case 775:
			ReportIgnored(value.dzuc());
			break;
		case 771:
			shape.fekm(value.dzuc(), (ImageKind)valueInt);
			break;
		case 772:
		case 773:
		case 774:
			shape.fekm(value.dzuc(), (ChoiceSetThirteen)valueInt);
			break;
		case 777:
			shape.fekm(value.dzuc(), (ChoiceSetFifteen)valueInt);
			break;
		case 778:
			shape.fekm(value.dzuc(), (ChoiceSetThree)valueInt);
			break;
		case 779:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 780:
		{
			// This hard cast requires the 780 record to be a ShapeColorRef.
			ShapeColorRef colorRef = (ShapeColorRef)value;
			shape.fekm(value.dzuc(), colorRef.ajhk());
			break;
		}
		case 831:
			SetBoolProperty(shape, 826, valueInt);
			SetBoolProperty(shape, 827, valueInt);
			SetBoolProperty(shape, 828, valueInt);
			SetBoolProperty(shape, 830, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportCallout(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 832:
			shape.fekm(value.dzuc(), (OpaqueLevel)valueInt);
			break;
		case 834:
			shape.fekm(value.dzuc(), (AnchorKind)valueInt);
			break;
		case 835:
			shape.fekm(value.dzuc(), (ImageWrap)valueInt);
			break;
		case 833:
		case 836:
		case 837:
			shape.fekm(value.dzuc(), valueInt);
			break;
		// Packed word 895 covers 889–895.
		case 895:
			SetBoolProperty(shape, 889, valueInt);
			SetBoolProperty(shape, 890, valueInt);
			SetBoolProperty(shape, 891, valueInt);
			SetBoolProperty(shape, 892, valueInt);
			SetBoolProperty(shape, 893, valueInt);
			SetBoolProperty(shape, 894, valueInt);
			SetBoolProperty(shape, 895, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportGroupShape(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 896:
		case 897:
		case 909:
		case 910:
		case 919:
		case 922:
			shape.fekm(value.dzuc(), ((ComplexAttribute)value).crvn());
			break;
		case 898:
		{
			LinkAttribute link = (LinkAttribute)value;
			// The href is built from cpbk() with cpbl() appended. Target is assigned only when
			// cpbm() passes StringHelper.IsValid.
			shape.HRef = UriPathHelper.AppendSegment(link.cpbk(), link.cpbl());
			if (StringHelper.IsValid(link.cpbm()))
			{
				shape.Target = link.cpbm();
			}
			break;
		}
		case 899:
		{
			CoordinatePair[] array = ((RecordTable)value).ReadIndexPairs();
			if (array != null)
			{
				shape.fekm(value.dzuc(), array);
			}
			break;
		}
		case 900:
		case 901:
		case 902:
		case 903:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 904:
			break;
		// Ids 911–914 set typed shape properties directly rather than going through fekm.
		case 911:
			shape.HorizontalAlignment = (HorizontalAlignment)valueInt;
			break;
		case 912:
			shape.RelativeHorizontalPosition = (RelativeHorizontalPosition)valueInt;
			break;
		case 913:
			shape.VerticalAlignment = (VerticalAlignment)valueInt;
			break;
		case 914:
			shape.RelativeVerticalPosition = (RelativeVerticalPosition)valueInt;
			break;
		case 915:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 916:
			shape.fekm(value.dzuc(), (HorizontalRuleAlignment)valueInt);
			break;
		case 917:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 918:
			break;
		case 920:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 923:
		case 924:
		case 925:
		case 926:
			shape.fekm(value.dzuc(), ColorPalette.UnpackColor(valueInt));
			break;
		case 927:
		case 928:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		case 933:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		case 937:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		case 938:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		case 939:
			// This is the same message ReportIgnored produces, with 939 supplied directly.
			Warn(StringTable2.Lookup(-2076328595), 939);
			break;
		// Packed word 959 sets fifteen flags: 953–959 and 944–952, leaving out 949.
		case 959:
			SetBoolProperty(shape, 953, valueInt);
			SetBoolProperty(shape, 954, valueInt);
			SetBoolProperty(shape, 955, valueInt);
			SetBoolProperty(shape, 956, valueInt);
			SetBoolProperty(shape, 957, valueInt);
			SetBoolProperty(shape, 958, valueInt);
			SetBoolProperty(shape, 959, valueInt);
			SetBoolProperty(shape, 944, valueInt);
			SetBoolProperty(shape, 945, valueInt);
			SetBoolProperty(shape, 946, valueInt);
			SetBoolProperty(shape, 947, valueInt);
			SetBoolProperty(shape, 948, valueInt);
			SetBoolProperty(shape, 950, valueInt);
			SetBoolProperty(shape, 951, valueInt);
			SetBoolProperty(shape, 952, valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportGroup1024(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		// In group 1024 only the packed word 1087 is kept, and it is stored whole rather than
		// split into flags.
		case 1087:
			shape.fekm(value.dzuc(), valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportWrapping(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		case 1280:
			shape.fekm(value.dzuc(), (CykKind)valueInt);
			break;
		case 1281:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 1284:
		{
			DimensionSet[] array = ((RecordTable)value).ReadTripleRecords();
			if (array != null)
			{
				shape.fekm(value.dzuc(), array);
			}
			break;
		}
		case 1285:
		case 1286:
		case 1287:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 1288:
		{
			int[] array = ((RecordTable)value).ReadIntArray();
			if (array != null)
			{
				shape.fekm(value.dzuc(), array);
			}
			break;
		}
		case 1289:
			shape.fekm(value.dzuc(), valueInt);
			break;
		case 1343:
			SetBoolProperty(shape, 1340, valueInt);
			SetBoolProperty(shape, 1341, valueInt);
			SetBoolProperty(shape, 1342, valueInt);
			SetBoolProperty(shape, 1343, valueInt);
			// Bit 0 of the word forces an inline wrap whether or not its mask bit is set. For
			// example, a value of 1 makes the shape inline while SetBoolProperty writes nothing,
			// since no high bits are set.
			if ((valueInt & 1) != 0)
			{
				shape.WrapType = WrapType.Inline;
			}
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportGroup1728(IOptionRecord value)
	{
		int valueInt = value.dzue();
		switch (value.dzuc())
		{
		// Group 1728 keeps only 1791, stored as a raw integer. 1728 itself is warned about.
		case 1728:
			context.ReportWarning(string.Format(StringTable2.Lookup(-2076328001), value.dzuc()));
			break;
		case 1791:
			shape.fekm(value.dzuc(), valueInt);
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportGroup1792(IOptionRecord value)
	{
		int id = value.dzuc();
		switch (id)
		{
		case 1792:
		{
			ShapeBounds3 bounds = (ShapeBounds3)value;
			shape.fekm(value.dzuc(), bounds.dycj());
			break;
		}
		case 1855:
		{
			FlagSet2 flags = (FlagSet2)value.dzue();
			// Bit 19 (524288) acts as the presence flag, and bit 3 (8) is the value. For example,
			// 0x80008 stores true, 0x80000 stores false, and 0x8 stores nothing.
			if ((flags & (FlagSet2)524288) != 0)
			{
				shape.fekm(1855, (flags & (FlagSet2)8) != 0);
			}
			break;
		}
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportGroup1920(IOptionRecord value)
	{
		int id = value.dzuc();
		switch (id)
		{
		// This packed word writes 1981, 1980, 1982 and 1983. A 1980 value written here is what the
		// signature-line check in ImportShape finds.
		case 1983:
			SetBoolProperty(shape, 1981, value.dzue());
			SetBoolProperty(shape, 1980, value.dzue());
			SetBoolProperty(shape, 1982, value.dzue());
			SetBoolProperty(shape, 1983, value.dzue());
			break;
		case 1921:
		case 1922:
		case 1923:
		case 1924:
		case 1925:
		case 1926:
		case 1927:
		case 1928:
			shape.fekm(value.dzuc(), ((ComplexAttribute)value).crvn());
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	private void ImportGroup1984(IOptionRecord value)
	{
		int id = value.dzuc();
		switch (id)
		{
		// Group 1984 keeps ids 1984–1989 as raw integers. Other ids in the group are reported.
		case 1984:
		case 1985:
		case 1986:
		case 1987:
		case 1988:
		case 1989:
			shape.fekm(value.dzuc(), value.dzue());
			break;
		default:
			ReportUnsupported(value.dzuc());
			break;
		}
	}

	/// <summary>
	/// Resolves a blob index through the context's store. Both a missing store and an unknown index
	/// produce the same warning and return null, so callers only check for null.
	/// </summary>
	private BlobData GetBlob(int handle)
	{
		if (context.anpd == null)
		{
			context.ReportWarning(StringTable2.Lookup(-2076328433));
			return null;
		}
		EscherBse entry = context.anpd.eemt(handle);
		if (entry != null)
		{
			return entry.abvf();
		}
		context.ReportWarning(StringTable2.Lookup(-2076328433));
		return null;
	}

	/// <summary>
	/// Rooted or UNC paths count as absolute. Any other string counts as absolute only when it
	/// carries a URI scheme.
	/// </summary>
	private static bool IsAbsoluteLink(string url)
	{
		if (!UriPathHelper.IsRooted(url) && !UriPathHelper.IsUncPath(url))
		{
			return UriPathHelper.HasUriScheme(url);
		}
		return true;
	}

	/// <summary>
	/// The low 16 bits of a packed word carry flag values, and the high 16 bits mark which flags
	/// are present. For example, if BitValueFor gives 4, the mask is 0x40000. Then 0x40004 writes
	/// true, 0x40000 writes false, and 0x4 writes nothing.
	/// </summary>
	private static void SetBoolProperty(ShapeBase target, int id, int bits)
	{
		int bit = BitValueTable.BitValueFor(id);
		int mask = bit << 16;
		if ((bits & mask) != 0)
		{
			bool value = (bits & bit) != 0;
			target.fekm(id, value);
		}
	}

	/// <summary>
	/// This delegates to ReportIgnored, so unsupported and ignored ids produce identical warnings.
	/// </summary>
	private void ReportUnsupported(int id)
	{
		ReportIgnored(id);
	}

	private void ReportIgnored(int id)
	{
		context.ReportWarning(string.Format(StringTable2.Lookup(-2076328595), id));
	}

	private void Warn(string format, params object[] args)
	{
		context.ReportWarning(string.Format(format, args));
	}

	/// <summary>
	/// Being internal and static, this can run outside ImportShape. It writes 343 only when the
	/// property is absent, so an explicit 343 record is never replaced.
	/// </summary>
	internal static void EnsureDefaultStrokeArray(ShapeBase target)
	{
		if (!target.fepd().bfvz(343))
		{
			ProtectionKey[] keys = new ProtectionKey[1];
			keys[0] = ProtectionKey.Default.Duplicate();
			target.fekm(343, keys);
		}
	}
}
