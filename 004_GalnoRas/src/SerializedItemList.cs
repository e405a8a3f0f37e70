/*
 * Deserializes a list of TelraraDescriptor2 items for the TelraraObject identified by ClassId2. A
 * 16-bit item count is read first, then that many descriptors in sequence.
 */
using System;


internal sealed class SerializedItemList : TelraraObject {
    private ushort itemCount;
    private TelraraDescriptor2[] items;

    public static readonly Guid ClassId2 = new Guid("44231C94-9498-49D1-A141-1D134E457054");
	
	[System.Runtime.CompilerServices.SpecialName]
	public override Guid ClassId() {
		return ClassId2;
	}
	public ushort GetItemCount() {
	    return itemCount;
	}
	private void SetItemCount (ushort itemCount) {
	    this.itemCount = itemCount;
	}
	public TelraraDescriptor2[] GetItems() {
	    return items;
	}
	private void SetItems (TelraraDescriptor2[] items) {
	    this.items = items;
	}

    protected override void Deserialize(BinaryStreamReader stream) {
        SetItemCount(stream.ReadUInt16());
        // The ushort count caps the list at 65535 items. A count of 0 gives an empty array, not
        // null.
        TelraraDescriptor2[] parts = new TelraraDescriptor2[GetItemCount()];
        for (int i = 0; i < parts.Length; i++) {
            parts[i] = TelraraDescriptor2.ReadDescriptor(stream);
        }
        SetItems(parts);
    }
}
