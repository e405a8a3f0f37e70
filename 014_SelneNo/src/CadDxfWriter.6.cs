/*
 * Writes parts of a CAD drawing to a StreamContainer as group-code/value pairs, and every pair
 * goes through WriteCodeValue with the same version and trailing arguments.
 * WriteObjectDictionaries and WriteObjectCollections frame sections. Each writes opening pairs,
 * hands every entry of a table held by the EldeTix image to a per-kind writer, and writes a
 * closing pair. WriteBlockRecord, WriteDimStyle and WriteGenericRecord each emit one record and
 * end by passing the record's header to WriteExtendedData, so that data comes last in the record.
 * WriteAttributeGroup and WriteTables write attribute maps and registries directly.
 */
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

internal sealed partial class CadDxfWriter : IFinalizable
{
	/// <summary>
	/// Emits the attributes stored under groupName. When lockedAttributes is given, only the listed
	/// attributes whose value reports IsLocked are kept; otherwise the whole group is used as is.
	/// The Dictionary indexer throws KeyNotFoundException if groupName, or any listed attribute, is
	/// missing from the map.
	/// </summary>
	private void WriteAttributeGroup(StreamContainer stream, Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>> attributes, string groupName, bool writeEmpty, IEnumerable<CadEntityAttribute> lockedAttributes, List<CadEntityAttribute> excludedAttributes, CadEntity8 entity)
	{
		Dictionary<CadEntityAttribute, CadObjectBase> selected = null;
		if (lockedAttributes != null)
		{
			selected = new Dictionary<CadEntityAttribute, CadObjectBase>();
			foreach (CadEntityAttribute attribute in lockedAttributes)
			{
				if (attributes[groupName][attribute].IsLocked())
				{
					selected.Add(attribute, attributes[groupName][attribute]);
				}
			}
		}
		else
		{
			selected = attributes[groupName];
		}
		{
			int code;
			int? secondaryIndex;
			foreach (KeyValuePair<CadEntityAttribute, CadObjectBase> pair in selected)
			{
				// The exclusion list is applied after selection, and a null list excludes nothing.
				if (excludedAttributes == null || !excludedAttributes.Contains(pair.Key))
				{
					string formatted = FormatValue(pair.Value);
					// A null or empty formatted value is skipped unless writeEmpty is true.
					if (!string.IsNullOrEmpty(formatted) | writeEmpty)
					{
						// Cad280, Cad270, Cad281 and Cad090 are dropped when their trimmed text
						// equals string-table entry 1522932355. That is the same entry the section
						// writers below use as the code of their framing pairs. Every other key
						// passes this test whatever its value.
						if (pair.Key != CadEntityAttribute.Cad280 && pair.Key != CadEntityAttribute.Cad270 && pair.Key != CadEntityAttribute.Cad281 && pair.Key != CadEntityAttribute.Cad090 || !(formatted.Trim() == StringTable.GetString(1522932355)))
						{
							// Cad271 with that same trimmed text is skipped only when the target
							// is an XRecordEntity; for any other entity it is still written.
							if (pair.Key != CadEntityAttribute.Cad271 || !(formatted.Trim() == StringTable.GetString(1522932355)) || !(entity is XRecordEntity))
							{
								// For an XRecordEntity, Cad070 does not write its formatted value.
								// It writes the key's code with the entity's secondary index as
								// the value, and it writes nothing at all when that index is null.
								if (pair.Key == CadEntityAttribute.Cad070 && entity is XRecordEntity)
								{
									secondaryIndex = entity.GetSecondaryIndex();
									if (secondaryIndex != null)
									{
										// Example: a key whose integer value is n, with a
										// secondary index of 5, writes code n.ToString() with
										// value "5". The variable code is reused to hold the
										// index.
										code = (int)pair.Key;
										string id = code.ToString();
										secondaryIndex = entity.GetSecondaryIndex();
										code = secondaryIndex.Value;
										WriteCodeValue(stream, id, code.ToString(), CadConsts.CadAcadVersion.NONE, 3, 1);
									}
								}
								else
								{
									// All remaining keys write the enum's integer value as the
									// code and the formatted text as the value.
									code = (int)pair.Key;
									WriteCodeValue(stream, code.ToString(), formatted, CadConsts.CadAcadVersion.NONE, 3, 1);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// For each registry, writes a code-101 pair with a fixed string-table value. It then writes
	/// every entity value of that registry, using the attribute's integer value as the code and the
	/// raw value as the value. A registry with no entities still gets its 101 pair.
	/// </summary>
	internal void WriteTables(StreamContainer stream, CadExtents extents)
	{
		if (extents.GetRegistries().Count > 0)
		{
			foreach (CadEntityRegistry registry in extents.GetRegistries())
			{
				WriteCodeValue(stream, 101.ToString(), StringTable.GetString(1522686664), CadConsts.CadAcadVersion.NONE, 3, 1);
				foreach (CadEntityValue value in registry.GetEntities())
				{
					WriteCodeValue(stream, ((int)value.GetEntityAttribute()).ToString(), value.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
				}
			}
		}
	}

	/// <summary>
	/// Writes every collection in the table as a 1001 pair that names it, followed by its values as
	/// code/raw-value pairs in enumeration order. A collection with a null or empty name gets
	/// string-table entry 1522678728 as its 1001 value, so each collection still opens with a 1001
	/// pair.
	/// </summary>
	internal void WriteExtendedData(StreamContainer stream, CadEntityTable table)
	{
		if (table.GetEntities().Count > 0)
		{
			CadEntityAttribute attribute;
			int code;
			foreach (CadObjectCollection collection in table.GetEntities())
			{
				if (!string.IsNullOrEmpty(collection.GetName()))
				{
					code = 1001;
					WriteCodeValue(stream, code.ToString(), collection.GetName(), CadConsts.CadAcadVersion.NONE, 3, 1);
				}
				else
				{
					code = 1001;
					WriteCodeValue(stream, code.ToString(), StringTable.GetString(1522678728), CadConsts.CadAcadVersion.NONE, 3, 1);
				}

				foreach (CadEntityValue value in collection.GetObjects())
				{
					attribute = value.GetEntityAttribute();
					// The attribute's enum integer value becomes the group code.
					code = (int)attribute;

					WriteCodeValue(stream, code.ToString(), value.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
				}
			}
		}
	}

	/// <summary>
	/// Writes nothing when the layer table reference is null or has no entries. Otherwise it writes
	/// two fixed opening pairs, passes every entry to WriteEntity in enumeration order, and writes
	/// one closing pair. The null test must come first because Count is read on the same reference.
	/// </summary>
	private void WriteObjectDictionaries(StreamContainer stream, EldeTix image)
	{
		if (image.GetLayerTableRef() != null && image.GetLayerTableRef().Count > 0)
		{
			WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522678455), CadConsts.CadAcadVersion.NONE, 3, 1);
			WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522686630), CadConsts.CadAcadVersion.NONE, 3, 1);
			foreach (DictionaryEntry entry in image.GetLayerTableRef())
			{
				WriteEntity(entry, stream);
			}

			// WriteObjectCollections ends with this same closing pair, so both sections close the
			// same way.
			WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677702), CadConsts.CadAcadVersion.NONE, 3, 1);
		}
	}

	/// <summary>
	/// Writes a single section holding up to nine tables from image, and only when at least one of
	/// them is non-null; if all are null, not even the opening pairs are written. Each non-null
	/// table becomes a block: a first pair that is the same for every table, a second pair with a
	/// table-specific value, a WritePolylineEntity call with the table's handle and entry count,
	/// one writer call per entry, and a shared closing pair. Tables appear in the order of the if
	/// blocks below. A non-null table with no entries still gets its opening and closing pairs.
	/// </summary>
	private void WriteObjectCollections(StreamContainer stream, EldeTix image)
	{
		if (image.GetUcsTable() != null || image.CloneDimStyleTable() != null || image.GetStyleFilterRef() != null || image.ClonePlotSettings() != null || image.GetVportTable() != null || image.GetAppIdTable() != null || image.GetObjectIdTable() != null || image.CloneLineTypeTable() != null || image.GetStyleTable() != null)
		{
			WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522678455), CadConsts.CadAcadVersion.NONE, 3, 1);
			WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522686613), CadConsts.CadAcadVersion.NONE, 3, 1);
			if (image.GetUcsTable() != null)
			{
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522686616), CadConsts.CadAcadVersion.NONE, 3, 1);
				WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522677275), CadConsts.CadAcadVersion.NONE, 3, 1);
				// The handle and count are written before the entries, so Count must match what
				// the following loop enumerates.
				WritePolylineEntity(image.GetUcsTable().GetTableHandle(), stream, image.GetUcsTable().Count);
				foreach (CadEntityWithHandles ucs in image.GetUcsTable())
				{
					WriteHeader(ucs, stream);
				}
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677656), CadConsts.CadAcadVersion.NONE, 3, 1);
			}
			if (image.CloneDimStyleTable() != null)
			{
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522686616), CadConsts.CadAcadVersion.NONE, 3, 1);
				WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522677301), CadConsts.CadAcadVersion.NONE, 3, 1);
				WritePolylineEntity(image.CloneDimStyleTable().GetTableHandle(), stream, image.CloneDimStyleTable().Count);
				foreach (DictionaryEntry dimStyle in image.CloneDimStyleTable())
				{
					// Dimension-style entries are written by WriteDimensionStyle. WriteDimStyle is
					// the writer used for the line-type table further down.
					WriteDimensionStyle(dimStyle, stream);
				}
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677656), CadConsts.CadAcadVersion.NONE, 3, 1);
			}
			if (image.GetStyleFilterRef() != null)
			{
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522686616), CadConsts.CadAcadVersion.NONE, 3, 1);
				WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522677313), CadConsts.CadAcadVersion.NONE, 3, 1);
				WritePolylineEntity(image.GetStyleFilterRef().GetTableHandle(), stream, image.GetStyleFilterRef().Count);
				foreach (IStyleSheetPart styleFilter in image.GetStyleFilterRef())
				{
					// Style-filter entries are IStyleSheetPart items written through
					// WriteLayerEntity.
					WriteLayerEntity(styleFilter, stream);
				}
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677656), CadConsts.CadAcadVersion.NONE, 3, 1);
			}
			if (image.ClonePlotSettings() != null)
			{
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522686616), CadConsts.CadAcadVersion.NONE, 3, 1);
				WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522677271), CadConsts.CadAcadVersion.NONE, 3, 1);
				WritePolylineEntity(image.ClonePlotSettings().GetTableHandle(), stream, image.ClonePlotSettings().Count);
				foreach (IStyleSheetPart plotSetting in image.ClonePlotSettings())
				{
					WriteTextEntity(plotSetting, stream);
				}
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677656), CadConsts.CadAcadVersion.NONE, 3, 1);
			}
			if (image.GetVportTable() != null)
			{
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522686616), CadConsts.CadAcadVersion.NONE, 3, 1);
				WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522677263), CadConsts.CadAcadVersion.NONE, 3, 1);
				WritePolylineEntity(image.GetVportTable().GetTableHandle(), stream, image.GetVportTable().Count);
				foreach (CadEntityWithHandles viewport in image.GetVportTable())
				{
					WriteSolidEntity(viewport, stream);
				}
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677656), CadConsts.CadAcadVersion.NONE, 3, 1);
			}
			if (image.GetAppIdTable() != null)
			{
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522686616), CadConsts.CadAcadVersion.NONE, 3, 1);
				WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522677488), CadConsts.CadAcadVersion.NONE, 3, 1);
				WritePolylineEntity(image.GetAppIdTable().GetTableHandle(), stream, image.GetAppIdTable().Count);
				foreach (CadEntityWithHandles appId in image.GetAppIdTable())
				{
					WritePointEntity(appId, stream);
				}
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677656), CadConsts.CadAcadVersion.NONE, 3, 1);
			}
			if (image.GetObjectIdTable() != null)
			{
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522686616), CadConsts.CadAcadVersion.NONE, 3, 1);
				WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522677652), CadConsts.CadAcadVersion.NONE, 3, 1);
				WritePolylineEntity(image.GetObjectIdTable().GetTableHandle(), stream, image.GetObjectIdTable().Count);
				foreach (DictionaryEntry objectId in image.GetObjectIdTable())
				{
					WriteGenericRecord(objectId, stream);
				}
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677656), CadConsts.CadAcadVersion.NONE, 3, 1);
			}
			if (image.CloneLineTypeTable() != null)
			{
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522686616), CadConsts.CadAcadVersion.NONE, 3, 1);
				WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522677328), CadConsts.CadAcadVersion.NONE, 3, 1);
				WritePolylineEntity(image.CloneLineTypeTable().GetTableHandle(), stream, image.CloneLineTypeTable().Count);
				foreach (DictionaryEntry lineType in image.CloneLineTypeTable())
				{
					// Line-type entries are DictionaryEntry items written by WriteDimStyle, which
					// casts each Value to CadEntity4.
					WriteDimStyle(lineType, stream);
				}
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677656), CadConsts.CadAcadVersion.NONE, 3, 1);
			}
			if (image.GetStyleTable() != null)
			{
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522686616), CadConsts.CadAcadVersion.NONE, 3, 1);
				WriteCodeValue(stream, StringTable.GetString(1522929846), StringTable.GetString(1522677647), CadConsts.CadAcadVersion.NONE, 3, 1);
				WritePolylineEntity(image.GetStyleTable().GetTableHandle(), stream, image.GetStyleTable().Count);
				foreach (CadEntityWithHandles style in image.GetStyleTable())
				{
					// WriteBlockRecord writes nothing for entries whose record name is null or
					// empty.
					WriteBlockRecord(style, stream);
				}
				WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677656), CadConsts.CadAcadVersion.NONE, 3, 1);
			}
			// Closes the whole section once, after every table block.
			WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677702), CadConsts.CadAcadVersion.NONE, 3, 1);
		}
	}

	/// <summary>
	/// Writes one record from an entity that must be a TableRecord. The as cast gives null for any
	/// other type, and the first method call then throws NullReferenceException. A record with a
	/// null or empty name produces no output.
	/// </summary>
	private void WriteBlockRecord(CadEntityWithHandles entity, StreamContainer stream)
	{
		TableRecord record = entity as TableRecord;
		if (string.IsNullOrEmpty(record.GetRecordName()))
		{
			return;
		}
		Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>> attributes = entity.EntityTable;
		WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677647), CadConsts.CadAcadVersion.NONE, 3, 1);
		// The pairs come in a fixed order: type pair, code 5 value, viewport data under an empty
		// group name, soft owner, two marker pairs, code 2 name, owner handle, optional binary
		// chunks, and viewport data again under a named group.
		WriteCodeValue(stream, 5.ToString(), record.GetLayerName(), CadConsts.CadAcadVersion.NONE, 3, 1);
		WriteExtendedData(record.GetViewport(), string.Empty, stream);
		WriteValue(stream, record.GetSoftOwnerObject());
		WriteCodeValue(stream, StringTable.GetString(1522881431), StringTable.GetString(1522686604), CadConsts.CadAcadVersion.NONE, 3, 1);
		WriteCodeValue(stream, StringTable.GetString(1522881431), StringTable.GetString(1522673311), CadConsts.CadAcadVersion.NONE, 3, 1);
		WriteCodeValue(stream, 2.ToString(), record.GetRecordName(), CadConsts.CadAcadVersion.NONE, 3, 1);
		WriteValue(stream, record.GetOwnerHandle());
		// Binary data is written in chunks tagged Cad310, but only when it is non-empty.
		// GetBinaryData must not return null, because Length is read directly.
		if (record.GetBinaryData().Length != 0)
		{
			WriteByteChunks(record.GetBinaryData(), stream, CadEntityAttribute.Cad310, 254);
		}
		WriteExtendedData(record.GetViewport(), StringTable.GetString(1522673311), stream);
		// Flags, locked flag and data version come from the record's getters. WriteAttribute
		// receives them together with the attributes table and the same string-table group entry
		// used by the second marker pair and the second viewport call.
		WriteAttribute(attributes, stream, CadEntityAttribute.Cad070, FormatValue(record.GetFlags()), StringTable.GetString(1522673311));
		WriteAttribute(attributes, stream, CadEntityAttribute.Cad280, FormatValue(record.GetLockedFlag()), StringTable.GetString(1522673311));
		WriteAttribute(attributes, stream, CadEntityAttribute.Cad281, FormatValue(record.GetDataVersion()), StringTable.GetString(1522673311));
		// The header's extended data is written last in the record.
		WriteExtendedData(stream, record.GetHeader());
	}

	/// <summary>
	/// Writes one record from entry.Value, cast to CadEntity4. After the type pair and the entity
	/// header, each attribute is taken from the group named by entry 1522671984 and written in the
	/// order of the calls below. Output order therefore follows these calls and not the order of
	/// the table.
	/// </summary>
	private void WriteDimStyle(DictionaryEntry entry, StreamContainer stream)
	{
		CadEntity4 dimStyle = entry.Value as CadEntity4;
		WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677328), CadConsts.CadAcadVersion.NONE, 3, 1);
		// The header receives the 002 and 070 values and a true final flag; WriteGenericRecord
		// passes false in that position.
		WriteEntityHeader(dimStyle, stream, dimStyle.GetAttr002(), StringTable.GetString(1522671984), dimStyle.GetAttr070(), true);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad003);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad004);
		// Attributes 005 to 007 come from getters, not from the table lookup, so they need not be
		// present in the group.
		WriteValue(stream, dimStyle.GetAttr005());
		WriteValue(stream, dimStyle.GetAttr006());
		WriteValue(stream, dimStyle.GetAttr007());
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad040);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad041);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad042);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad043);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad044);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad045);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad046);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad047);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad048);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad049);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad050);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad071);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad072);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad073);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad074);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad075);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad076);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad077);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad078);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad079);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad090);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad140);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad141);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad142);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad143);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad144);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad145);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad146);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad147);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad148);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad170);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad171);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad172);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad173);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad174);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad175);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad176);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad177);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad178);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad179);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad270);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad271);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad272);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad273);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad274);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad275);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad276);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad277);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad278);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad279);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad280);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad281);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad282);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad283);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad284);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad285);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad286);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad287);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad288);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad289);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad290);
		// Code 340 is written directly from GetAttr340 as a string value instead of going through
		// WriteDimStyleAttribute.
		WriteCodeValue(stream, 340.ToString(), dimStyle.GetAttr340(), CadConsts.CadAcadVersion.NONE, 3, 1);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad341);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad342);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad343);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad344);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad345);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad346);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad347);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad371);
		WriteDimStyleAttribute(dimStyle, stream, CadEntityAttribute.Cad372);
		WriteExtendedData(stream, dimStyle.GetHeader());
	}

	/// <summary>
	/// Looks the attribute up in the group named by string-table entry 1522671984, the same name
	/// WriteDimStyle passes to WriteEntityHeader. A missing group or attribute throws
	/// KeyNotFoundException, so every attribute listed in WriteDimStyle must exist in that group.
	/// </summary>
	private void WriteDimStyleAttribute(CadEntity4 dimStyle, StreamContainer stream, CadEntityAttribute attribute)
	{
		CadObjectBase value = dimStyle.EntityTable[StringTable.GetString(1522671984)][attribute];
		WriteValue(stream, value);
	}

	/// <summary>
	/// Writes one record from entry.Value, cast to CadLayerProperties. It writes a type pair whose
	/// value matches the object-id table's block header, then an entity header built from
	/// GetLayerName2 and GetColorIndex under group entry 1522673339, then the header's extended
	/// data.
	/// </summary>
	private void WriteGenericRecord(DictionaryEntry entry, StreamContainer stream)
	{
		CadLayerProperties layer = entry.Value as CadLayerProperties;
		WriteCodeValue(stream, StringTable.GetString(1522932355), StringTable.GetString(1522677652), CadConsts.CadAcadVersion.NONE, 3, 1);
		WriteEntityHeader(layer, stream, layer.GetLayerName2(), StringTable.GetString(1522673339), layer.GetColorIndex(), false);
		WriteExtendedData(stream, layer.GetHeader());
	}
}
