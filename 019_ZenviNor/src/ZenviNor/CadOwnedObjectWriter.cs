/*
 * Writes a table of owned CAD objects as group-code/value pairs. The output is a start marker,
 * group 2 with the subclass's type name, and a table header. Each item then gets a record made of
 * a group-0 type name, the subclass's own fields and the item's extended data, and a closing
 * marker ends the table. Subclasses supply the type name and the per-object writer, and use
 * WriteOwnedHeader for the shared handle, owner and count fields. The handle and the entity
 * attribute used in that header can be overridden per subclass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
namespace ZenviNor
{
	internal abstract class CadOwnedObjectWriter : CadObjectWriterBase
	{
		protected abstract void WriteObject(CadOwnedObjectBase ownedObject, CadFileWriter writer);
		protected abstract string GetTypeName();
		protected virtual CadEntityAttribute GetEntityAttribute()
		{
			return CadEntityAttribute.Cad005;
		}
		public void WriteItems(IEnumerable items, CadFileWriter writer)
		{
			writer.WriteAttribute(0, ResourceStrings2.GetString(-923315522));
			writer.WriteAttribute(2, GetTypeName());
			// The items argument must be both a SymbolTableGroup and an ICollection, or the casts
			// throw InvalidCastException. The collection count serves as the fallback entry count
			// in the header.
			WriteTableHeader(((SymbolTableGroup)items).CadSymbolTableGroupCodes, ((ICollection)items).Count, writer);
			foreach (object item in items)
			{
				CadOwnedObjectBase cadOwnedObjectBase = GetOwnedObject(item);
				writer.WriteAttribute(0, GetTypeName());
				WriteObject(cadOwnedObjectBase, writer);
				writer.WriteXdata(cadOwnedObjectBase.XdataContainer);
			}
			writer.WriteAttribute(0, ResourceStrings2.GetString(-923315582));
		}
		protected void WriteOwnedHeader(CadOwnedObjectBase cadOwnedObjectBase, string parentHandle, string subclassName, short actualReactorsCount, CadFileWriter streamWriter)
		{
			// The handle, application codes, soft owner and both subclass markers are written only
			// when the writer's version value is at least 3. The parent handle and the reactor
			// count follow in every version.
			if ((int)streamWriter.acadVersion >= 3)
			{
				streamWriter.WriteAttribute(GetEntityAttribute(), GetObjectHandle(cadOwnedObjectBase));
				streamWriter.WriteApplicationCodes(cadOwnedObjectBase.ApplicationCodesContainer, string.Empty);
				streamWriter.WriteOptionalAttribute(CadEntityAttribute.Cad330, cadOwnedObjectBase.SoftOwner);
				streamWriter.WriteAttribute(100, ResourceStrings2.GetString(-923315563));
				streamWriter.WriteAttribute(100, subclassName);
			}
			streamWriter.WriteAttribute(CadEntityAttribute.Cad002, parentHandle);
			streamWriter.WriteAttribute(CadEntityAttribute.Cad070, actualReactorsCount);
		}
		protected virtual string GetObjectHandle(CadOwnedObjectBase ownedObject)
		{
			return ownedObject.ObjectHandle;
		}
		/// <summary>
		/// Accepts either an owned object or a DictionaryEntry whose Value is one. Any other item
		/// yields null, which WriteItems passes on without a check.
		/// </summary>
		private CadOwnedObjectBase GetOwnedObject(object reader)
		{
			if (reader is CadOwnedObjectBase)
			{
				return (CadOwnedObjectBase)reader;
			}
			if (reader is DictionaryEntry)
			{
				return (CadOwnedObjectBase)((DictionaryEntry)reader).Value;
			}
			return null;
		}
		private void WriteTableHeader(CadSymbolTableGroupCodes capturedSymbolTable, int itemsCount, CadFileWriter streamWriter)
		{
			// A table that captured its own header (IsInit) replays it, subclass parameters
			// included. Otherwise only the entry count is written.
			if (capturedSymbolTable.IsInit)
			{
				streamWriter.WriteAttribute(CadEntityAttribute.Cad005, capturedSymbolTable.ObjectHandle);
				streamWriter.WriteApplicationCodes(capturedSymbolTable.ApplicationCodesContainer, string.Empty);
				streamWriter.WriteOptionalAttribute(CadEntityAttribute.Cad330, capturedSymbolTable.SoftOwner);
				streamWriter.WriteAttribute(100, ResourceStrings2.GetString(-923315607));
				short? maxTableEntriesCount = capturedSymbolTable.MaxTableEntriesCount;
				// A captured maximum wins over the real count. With MaxTableEntriesCount null and
				// 7 items, 7 is written.
				if (maxTableEntriesCount.HasValue)
				{
					CadFileWriter writer = streamWriter;
					CadEntityAttribute entityAttribute = CadEntityAttribute.Cad070;
					short? maxTableEntriesCount2 = capturedSymbolTable.MaxTableEntriesCount;
					writer.WriteAttribute(entityAttribute, maxTableEntriesCount2.Value);
				}
				else
				{
					streamWriter.WriteAttribute(CadEntityAttribute.Cad070, itemsCount);
				}
				if (capturedSymbolTable.HasSubClass())
				{
					streamWriter.WriteAttribute(100, capturedSymbolTable.SubClass);
					foreach (CadCodeValue symbolTableParameter in capturedSymbolTable.SymbolTableParameters)
					{
						streamWriter.WriteCodeValue(symbolTableParameter);
					}
				}
			}
			else
			{
				streamWriter.WriteAttribute(CadEntityAttribute.Cad070, itemsCount);
			}
		}
	}
}
