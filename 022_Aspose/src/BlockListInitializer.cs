/// <summary>
/// Creates, in hkb, one BlockLoader per item of akbl and stores each in akbn at the same index.
/// </summary>
internal sealed class BlockListInitializer : DirtyFlaggingBase {
	internal BlockListInitializer(RecordBase2 fixedPointMatrix, ItemOwner matrix) : base(fixedPointMatrix, matrix) {
	}

	protected override void hkb() {
		akbn = new IIterator[akbl.GetItems().Count];
		for (int i = 0; i < akbl.GetItems().Count; i++) {
			// An item whose tib() is not 1, or that is not a ResourceEntry, throws and leaves the
			// rest of akbn unfilled.
			if (akbl.GetItems()[i].tib() == 1) {
				ResourceEntry data = akbl.GetItems()[i] as ResourceEntry;
				if (data == null) {
					throw new DecodeException(string.Format(StringTable.DecodeString(2109590347), akbl.GetKind()));
				}

				akbn[i] = new BlockLoader(data, akbl);
			} else {
				throw new ChannelDataException(string.Format(StringTable.DecodeString(2109590167), akbl.GetKind(), akbl.GetItems()[i].tib()));
			}
		}
	}
}
