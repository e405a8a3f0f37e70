/*
 * PaletteBitMaps converts between a palette's entry count and a bit code and back, accepting only
 * the eight powers of two from 2 to 256. CadEntityReader3 reads group values one at a time from
 * the container's GetHeader and fills a CadEntityProperties object in two passes. The first pass
 * reads properties and nested entities until a raw value matches one string-table marker. The
 * second pass reads a further set of groups into secondary properties until a second marker or a
 * code-0 group appears. currentValue is shared by every method and always holds the next group
 * still to be handled.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

internal static class PaletteBitMaps {
	/// <summary>
	/// Keys are entry counts and values are their base-2 logarithms. For example, 16 entries map to
	/// code 4. entryCountsByBitCode holds the same pairs reversed.
	/// </summary>
	private static readonly Dictionary<int, int> bitCodesByEntryCount;
	private static readonly Dictionary<int, int> entryCountsByBitCode;
	static PaletteBitMaps() {
		bitCodesByEntryCount = new Dictionary<int, int>();
		bitCodesByEntryCount.Add(0x02, 0x1);
		bitCodesByEntryCount.Add(0x04, 0x2);
		bitCodesByEntryCount.Add(0x08, 0x3);
		bitCodesByEntryCount.Add(0x10, 0x4);
		bitCodesByEntryCount.Add(0x20, 0x5);
		bitCodesByEntryCount.Add(0x40, 0x6);
		bitCodesByEntryCount.Add(0x80, 0x7);
		bitCodesByEntryCount.Add(0x100, 0x8);

		entryCountsByBitCode = new Dictionary<int, int>();
		entryCountsByBitCode.Add(1, 2);
		entryCountsByBitCode.Add(2, 4);
		entryCountsByBitCode.Add(3, 8);
		entryCountsByBitCode.Add(4, 0x10);
		entryCountsByBitCode.Add(5, 0x20);
		entryCountsByBitCode.Add(6, 0x40);
		entryCountsByBitCode.Add(7, 0x80);
		entryCountsByBitCode.Add(8, 0x100);
	}

	/// <summary>
	/// A null palette gives 0. Any other entry count not among the eight keys makes the dictionary
	/// indexer throw KeyNotFoundException.
	/// </summary>
	public static int GetPaletteBitCode(IColorPalette palette) {
		if (palette != null)
			return PaletteBitMaps.bitCodesByEntryCount[palette.EntriesCount];

		return 0;
	}

	/// <summary>
	/// This is the inverse lookup. Only codes 1 to 8 are accepted, and any other code throws
	/// KeyNotFoundException.
	/// </summary>
	public static int GetPaletteEntryCount(int bitCode) {
		return PaletteBitMaps.entryCountsByBitCode[bitCode];
	}
}

[Label]
internal sealed class CadEntityReader3 : CadEntityVisitor {
	/// <summary>
	/// Starts as the group passed to the constructor. After ReadEntities it holds the first group
	/// not consumed, which callers read back through GetCurrentItem.
	/// </summary>
	private CadEntityValue currentValue;
	private IPageContainer container;

	public CadEntityReader3(IPageContainer container, CadEntityValue currentValue) {
		this.container = container;
		this.currentValue = currentValue;
	}

	public CadEntityValue GetCurrentItem() {
		return currentValue;
	}

	public override void ReadEntities(CadEntityProperties properties, bool isBlock) {

		// True means the case used only currentValue, so the bottom of the loop fetches the next
		// group. Cases that have already advanced the container set it to false so that no group
		// is skipped.
		Boolean readNext = true;
		CadEntityAttribute tagId;
		while (currentValue.GetRawValue() != StringTable.GetString(1522685401)) {
			readNext = true;
			tagId = currentValue.GetEntityAttribute();
			switch (tagId) {
				case CadEntityAttribute.Cad005: // Handle, or unique identifier for every database object
					properties.SetHandle(currentValue.AsString());
					break;
				case CadEntityAttribute.Cad002:
					properties.SetName(currentValue.AsString());
					break;
				case CadEntityAttribute.Cad001:
					properties.GetPrimaryText().diqg(currentValue.AsString());
					break;
				case CadEntityAttribute.Cad004:
					properties.GetDescription().twa(currentValue);
					break;
				case CadEntityAttribute.Cad008:
					properties.SetLayerName(currentValue.AsString());
					break;
				case CadEntityAttribute.Cad048:
					properties.GetLinetypeScale().twa(currentValue);
					break;
				case CadEntityAttribute.Cad370:
					properties.GetLineWeightDefault().twa(currentValue);
					// This case reads ahead one group here, so the loop must not advance again.
					currentValue = container.GetHeader();
					readNext = false;
					break;
				case CadEntityAttribute.Cad006: // Linetype name
					properties.GetLinetype().twa(currentValue);
					break;
				case CadEntityAttribute.Cad062:
					properties.GetColorIndex().twa(currentValue);
					break;
				case CadEntityAttribute.Cad420:
					properties.GetTrueColor().twa(currentValue);
					break;
				case CadEntityAttribute.Cad070:
					properties.SetFlags(currentValue.AsShort());
					break;
				case CadEntityAttribute.Cad071:
					properties.GetThickness().twa(currentValue);
					break;
				case CadEntityAttribute.Cad067:
					properties.SetIsFrozen(currentValue.AsBool());
					break;
				// Codes 10, 20 and 30 go to three separate setters on the same position object, so
				// their order in the input does not matter.
				case CadEntityAttribute.Cad010:
					properties.GetPosition().cdaw(currentValue.AsDouble());
					break;
				case CadEntityAttribute.Cad020:
					properties.GetPosition().cday(currentValue.AsDouble());
					break;
				case CadEntityAttribute.Cad030:
					properties.GetPosition().cdon(currentValue.AsDouble());
					break;
				case CadEntityAttribute.Cad330:
					properties.GetOwner().twa(currentValue);
					break;
				// ReadEntity consumes the whole nested entity and leaves currentValue on the group
				// after it. readNext is false so the next iteration examines that group instead of
				// discarding it.
				case CadEntityAttribute.Cad000:
					CadEntity5 entity = ReadEntity(isBlock);

					// In block mode each entity passes through UnwrapDimension before it is added.
					// A null from ReadEntity then reaches AddEntity, which ignores it.
					if (isBlock)
						entity = CadEntityFactory5.UnwrapDimension(entity);

					AddEntity(properties, entity);
					readNext = false;
					break;
				default:
					// Codes 1000 to 1071 inclusive start a run that the extension-data reader
					// consumes as a whole, returning the next group. Any other unmatched code is
					// skipped by the normal advance.
					if ((int)currentValue.GetEntityAttribute() >= 1000 && (int)currentValue.GetEntityAttribute() <= 1071) {
						currentValue = properties.GetExtensionDataValue().abav(container, currentValue);
						readNext = false;
					}
					break;
			}

			if (readNext)
				currentValue = container.GetHeader();
		}

		// Steps past the end-marker group that stopped the first loop.
		currentValue = container.GetHeader();
		// The same codes as above map to different targets here. For example, code 5 sets the
		// owner handle, not the handle. Every case fetches its own next group, and unknown codes
		// are skipped.
		while (currentValue.GetRawValue() != StringTable.GetString(1522685388) && currentValue.GetEntityAttribute() != CadEntityAttribute.Cad000) {
			tagId = currentValue.GetEntityAttribute();
			switch (tagId) {
				case CadEntityAttribute.Cad005:
					properties.SetOwnerHandle(currentValue.AsString());
					currentValue = container.GetHeader();
					break;
				case CadEntityAttribute.Cad067:
					properties.SetIsVisible(currentValue.AsBool());
					currentValue = container.GetHeader();
					break;
				case CadEntityAttribute.Cad048:
					properties.GetSecondaryScale().twa(currentValue);
					currentValue = container.GetHeader();
					break;
				case CadEntityAttribute.Cad370:
					properties.GetLineWeight().twa(currentValue);
					currentValue = container.GetHeader();
					break;
				case CadEntityAttribute.Cad420:
					properties.GetSecondaryTrueColor().twa(currentValue);
					currentValue = container.GetHeader();
					break;
				case CadEntityAttribute.Cad062:
					properties.GetSecondaryColorIndex().twa(currentValue);
					currentValue = container.GetHeader();
					break;
				case CadEntityAttribute.Cad006:
					properties.GetLinetypeHandle().twa(currentValue);
					currentValue = container.GetHeader();
					break;
				case CadEntityAttribute.Cad008:
					properties.GetLayer().twa(currentValue);
					currentValue = container.GetHeader();
					break;
				default:
					currentValue = container.GetHeader();//skip tags
					break;
			}
		}
	}

	/// <summary>
	/// An unresolved type skips ahead to the next code-0 group and returns null. Otherwise
	/// CadEntityReader2 fills the base entity, and a following code-100 group can swap in a
	/// registered handler that copies the base and reads its own subclass body. Every path stores
	/// the nested reader's current group back into currentValue.
	/// </summary>
	private CadEntity5 ReadEntity(bool isBlock) {
		CadEntityReader2 crt;
		CadEntity5 crtElement;
		CadEntity5 entity;
		string value;
		CadEntityTypeName entityTypeName;

		entity = ReaderFactory.ResolveEntityType(currentValue.AsString(), isBlock, out entityTypeName);

		// read till next entity ("0")
		if (entity == null) {
			// The do-while always fetches at least once, so the type-name group is consumed even
			// when it is not code 0.
			do {
				currentValue = container.GetHeader();
			} while (currentValue.GetCode() != 0);

			return null;
		}

		crt = new CadEntityReader2(container, String.Empty, CadEntityAttribute.Cad000);

		if (isBlock)
			entity.AcceptSecondary(crt);
		else
			entity.AcceptPrimary(crt);

		currentValue = crt.CurrentGroup();

		// Gets next entity or subclass
		if (currentValue.GetCode() != 100) {
			return entity;
		}

		value = currentValue.GetRawValue();
		crtElement = CadTypeRegistry.GetNamedEntityHandler(value);

		// With no handler registered, currentValue stays on the code-100 group. The caller's loop
		// then reaches its default case and skips that group.
		if (crtElement == null) {
			return entity;
		}
		else {
			crtElement.CopyFrom(entity);
		}

		// Read subclass body
		crt = new CadEntityReader2(container, value, CadEntityAttribute.Cad000);

		if (isBlock) {
			crtElement.AcceptSecondary(crt);
		}
		else {
			crtElement.AcceptPrimary(crt);
		}

		currentValue = crt.CurrentGroup();

		// Only the subclass named by this string-table entry gets the extra step below. Every
		// other subclass returns its handler right away.
		if (value != StringTable.GetString(1522677044)) {
			return crtElement;
		}

		// If the current group is not the second marker, a fresh handler for the same name
		// receives a copy and is returned. Otherwise the same handler and reader read one more
		// body.
		if (currentValue.GetRawValue() != StringTable.GetString(1522677033)) {
			CadEntity5 subEntity = CadTypeRegistry.GetNamedEntityHandler(StringTable.GetString(1522677044));
			subEntity.CopyFrom(crtElement);

			return subEntity;
		}

		if (isBlock) {
			crtElement.AcceptSecondary(crt);
		}
		else {
			crtElement.AcceptPrimary(crt);
		}

		currentValue = crt.CurrentGroup();

		return crtElement;
	}

	/// <summary>
	/// VERTEX and SEQEND entities become children of the last entity when that entity is a
	/// PolylineEntry. Otherwise they fall through and are added at top level.
	/// </summary>
	private void AddEntity(CadEntityProperties properties, CadEntity5 entity) {
		if (entity == null) {
			return;
		}

		if (entity.GetEntityType() == CadEntityTypeName.VERTEX || entity.GetEntityType() == CadEntityTypeName.SEQEND) {
			if (properties.Entities.Count > 0) {
				PolylineEntry polyline = (object)properties.Entities[properties.Entities.Count - 1] as PolylineEntry;
				if (polyline != null) {
					polyline.GetChildren().Add((INodeBase)entity);
					return;
				}
			}
		}
		else if (entity.GetEntityType() == CadEntityTypeName.ATTDEF) {
			AttributeDefinitionEntity attributeDefinition = (AttributeDefinitionEntity)(object)entity;
			// Only the first ATTDEF for a tag is registered; later duplicates keep the earlier
			// one. Every ATTDEF is still added to the entity list below.
			if (!properties.GetBlocks().ContainsKey(attributeDefinition.GetTagName())) {
				properties.GetBlocks().Add(attributeDefinition.GetTagName(), attributeDefinition);
			}
		}

		properties.AddEntity(entity);
	}
}
