/*
 * Writes a proxy entity's group codes after the shared entity fields, in a fixed order. The order
 * is: subclass marker, class and format codes, graphics data sized under 92 or 160, the 162/311
 * block, entity data sizes and bytes, four lists of object references, and a closing 94 code.
 * Before writing, it overwrites two fields on the entity itself. It names the entity by either the
 * base type name or the entity's own TypeName.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadAcadProxyEntitySerializer : EntityWriterBase2
{
	protected override void WriteCommonFields(CadEntityBase tileTableEntity, CadFileWriter result)
	{
		string objId = null;
		CadAcadProxyEntity cadAcadProxyEntity = (CadAcadProxyEntity)tileTableEntity;
		// Runs before base.WriteCommonFields and overwrites the entity's class id and section end,
		// so values set by callers are lost on every write.
		ApplyDefaultIds(cadAcadProxyEntity);
		base.WriteCommonFields(tileTableEntity, result);
		// Falls back to a resource string when SubClassName is null or empty.
		result.WriteAttribute(100, (string.IsNullOrEmpty(cadAcadProxyEntity.SubClassName) ? ResourceStrings2.GetString(-923319298) : cadAcadProxyEntity.SubClassName));
		result.WriteAttribute(CadEntityAttribute.Cad090, cadAcadProxyEntity.ProxyEntityClassId);
		result.WriteAttribute(CadEntityAttribute.Cad091, cadAcadProxyEntity.ApplicationEntityClassId);
		result.WriteAttribute(CadEntityAttribute.Cad095, cadAcadProxyEntity.ObjectDrawingFormat);
		result.WriteAttribute(CadEntityAttribute.Cad070, cadAcadProxyEntity.CustomObjectDataFormat);
		if (cadAcadProxyEntity.BinaryGraphicsData.Length != 0)
		{
			// Versions below 8 take the size under group 92 and later ones under 160. Either way
			// the length is stored on the entity just before it is written, so the written size
			// always matches the bytes that follow.
			if ((int)result.acadVersion < 8)
			{
				cadAcadProxyEntity.GraphicsDataSizeAttribute92 = cadAcadProxyEntity.BinaryGraphicsData.Length;
				result.WriteAttribute(CadEntityAttribute.Cad092, cadAcadProxyEntity.GraphicsDataSizeAttribute92);
			}
			else
			{
				cadAcadProxyEntity.GraphicsDataSizeAttribute160 = cadAcadProxyEntity.BinaryGraphicsData.Length;
				result.WriteAttribute(CadEntityAttribute.Cad160, cadAcadProxyEntity.GraphicsDataSizeAttribute160);
			}
			result.WriteBinary(cadAcadProxyEntity.BinaryGraphicsData, CadEntityAttribute.Cad310);
		}
		result.WriteOptionalAttribute(CadEntityAttribute.Cad162, cadAcadProxyEntity.BinaryDataSize);
		// The 311 block is written only when it is non-empty.
		if (cadAcadProxyEntity.BinaryDataAttribute311.Length != 0)
		{
			result.WriteBinary(cadAcadProxyEntity.BinaryDataAttribute311, CadEntityAttribute.Cad311);
		}
		result.WriteOptionalAttribute(CadEntityAttribute.Cad093, cadAcadProxyEntity.EntityDataSizeAttribute93);
		result.WriteOptionalAttribute(CadEntityAttribute.Cad161, cadAcadProxyEntity.EntityDataSizeAttribute161);
		if (cadAcadProxyEntity.BinaryEntityData.Length != 0)
		{
			result.WriteBinary(cadAcadProxyEntity.BinaryEntityData, CadEntityAttribute.Cad310);
		}
		foreach (string item in cadAcadProxyEntity.ObjectId360)
		{
			objId = item;
			result.WriteAttribute(CadEntityAttribute.Cad360, objId);
		}
		foreach (string item2 in cadAcadProxyEntity.ObjectId330)
		{
			result.WriteAttribute(CadEntityAttribute.Cad330, item2);
		}
		foreach (string item3 in cadAcadProxyEntity.ObjectId340)
		{
			result.WriteAttribute(CadEntityAttribute.Cad340, item3);
		}
		foreach (string item4 in cadAcadProxyEntity.ObjectId350)
		{
			result.WriteAttribute(CadEntityAttribute.Cad350, item4);
		}
		result.WriteOptionalAttribute(CadEntityAttribute.Cad094, cadAcadProxyEntity.ObjectIdSectionEnd);
	}

	protected override string GetEntityTypeName(CadEntityBase tileTableEntity, CadFileWriter result)
	{
		CadAcadProxyEntity cadAcadProxyEntity = (CadAcadProxyEntity)tileTableEntity;
		// A non-empty fogw() result defers naming to the base writer; otherwise the entity's
		// TypeName is used.
		if (!string.IsNullOrEmpty(cadAcadProxyEntity.fogw()))
		{
			return base.GetEntityTypeName(tileTableEntity, result);
		}
		return cadAcadProxyEntity.TypeName.ToString();
	}

	/// <summary>
	/// Left empty so this hook writes nothing for proxy entities.
	/// </summary>
	protected override void WriteProxyData(CadEntityBase fileTableEntity, CadFileWriter result)
	{
	}

	private void ApplyDefaultIds(CadAcadProxyEntity proxy)
	{
		proxy.ProxyEntityClassId = 498;
		proxy.ObjectIdSectionEnd = 0;
	}
}
