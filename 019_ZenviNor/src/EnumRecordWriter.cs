/// <summary>
/// Applies a select-object record to the device context. Index 0 does nothing; an index defined in
/// HandleRange goes to boby, and any other index goes to bobx on the object table.
/// </summary>
internal sealed class EnumRecordWriter : ArrayWriterBase
	{
		internal override void Apply(FileCacheKey record, DeviceContext context)
		{
			uint objectIndex = ((EmfSelectObjectRecord)(object)record).GetObjectIndex();
			if (objectIndex != 0)
			{
				if (System.Enum.IsDefined(typeof(HandleRange), objectIndex))
				{
					context.GetObjectTable().boby((HandleRange)objectIndex, context);
				}
				else
				{
					context.GetObjectTable().bobx(objectIndex, context);
				}
			}
		}
	}
