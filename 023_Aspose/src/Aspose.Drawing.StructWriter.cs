/// <summary>
/// Casts the context to r6 and passes its d() value to the sink.
/// </summary>
internal sealed class StructWriter : WriterBase
	{
		public StructWriter()
		{
		}

		protected override void WriteValue(ReadContext context, ValueSink sink)
		{
			r6 record = (r6)(object)context;
			sink.d(record.d());
		}
	}
