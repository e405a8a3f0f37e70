/*
 * Copies a SetMapperFlags record's MapperValues into the context style through bpbf().cbuq. Any
 * other record type throws ArgumentException naming this handler and the record's type.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfSetMapperFlagsRecordHandler : WmfObjectHandler {
	public WmfSetMapperFlagsRecordHandler() {
	}

	public override void ProcessObject(WmfObject record, bool flag, IBorderSettings context) {
		WmfSetMapperFlags setMapperFlags = record as WmfSetMapperFlags;
		if (setMapperFlags == null) {
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + record.GetType().Name);
		}

		context.GetStyle().bpbf().cbuq(setMapperFlags.MapperValues);
	}
}
