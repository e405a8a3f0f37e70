/*
 * Record holding one stream-name element. WriteValue keeps the last holder whose payload is
 * StreamName, WriteMarker writes that element followed by marker byte 91, and GetName reports the
 * same code 91 in hex form.
 */
using System.Collections.Generic;

internal sealed class StreamNameAttribute : RecordBase4
	{
		private ElementHolder2 streamNameRecord;
		public override IList<IBinaryRecord> AsList()
		{
			return null;
		}
		public override string GetName()
		{
			return RecordBase4.ToHexString(91);
		}
		public override void WriteMarker(ExtendedBinaryWriter writer)
		{
			RecordBase4.WriteObject(streamNameRecord, writer);
			writer.WriteByte(91);
		}
		protected internal override void WriteValue(ElementHolder2 holder)
		{
			if (holder.GetPayload() == PrintCommand.StreamName)
			{
				streamNameRecord = holder;
			}
		}
		public ElementHolder2 GetStreamName()
		{
			return streamNameRecord;
		}
		public void SetStreamName(ElementHolder2 value)
		{
			streamNameRecord = value;
		}
	}
