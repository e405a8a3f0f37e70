/*
 * Holds one record made of a GUID and a batch of attribute changes, headed by a FileHeader of kind
 * AttributeBatch. One constructor builds it from values. The other reads the GUID and then the
 * batch from a stream whose header has already been read. Save writes the header, the GUID and
 * then the batch in that same order.
 */
using System;


using System.IO;

using GalnoRas.Search.Common;

internal sealed class AttributeBatchFile : ContentSerializer {
    private Guid id;
    private AttributeChangeBatch attributeBatch;
    public AttributeBatchFile(int pageNumber, int bookmarkLevel, int width, int height, Guid id, AttributeChangeBatch batch)
        : base(new FileHeader(pageNumber, bookmarkLevel, width, height, RecordKind2.AttributeBatch)) {
        SetId(id);
        SetAttributeBatch(batch);
    }

    public AttributeBatchFile(FileHeader info, Stream source) : base(info) {
        SetId(BinarySerializer.ReadGuid(source));
        SetAttributeBatch(new AttributeChangeBatch(source));
    }

    public Guid GetId() {
	    return id;
	}
	private void SetId (Guid id) {
	    this.id = id;
	}
	public AttributeChangeBatch GetAttributeBatch() {
	    return attributeBatch;
	}
	private void SetAttributeBatch (AttributeChangeBatch attributeBatch) {
	    this.attributeBatch = attributeBatch;
	}

    public override void Save(Stream destination) {
        GetHeader().Save(destination);

        BinarySerializer.Write(GetId(), destination);
        GetAttributeBatch().WriteChanges(destination);
    }
}
