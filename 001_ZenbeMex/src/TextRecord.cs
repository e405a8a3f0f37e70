/*
 * Record filled from a token stream. ParseRecord reads names until dkem returns null and stores
 * the matching value through private setters, so other code can only read the fields. A name that
 * matches no branch reads nothing further here. A repeated name overwrites the earlier value, and
 * a repeated item section replaces the earlier list.
 */
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class TextRecord {
    private string firstName;
    private string alias;
    /// <summary>
    /// Stays 0 when the stream has no matching name.
    /// </summary>
    private long byteCount;
    private string title;
    /// <summary>
    /// Null unless an item section was parsed; an empty list means the section was present but held
    /// no items.
    /// </summary>
    private List<ImageHeader> items;
    private string code;
    private string owner;
    private ValueRecord2 header;
    /// <summary>
    /// Null when no body was parsed, which GetBodyContent checks for.
    /// </summary>
    private BodyContent body;

    public TextRecord() {
    }

    internal static TextRecord ParseRecord(TokenReader2 reader) {
        TextRecord record = new TextRecord();
        for (string name = reader.dkem(); name != null; name = reader.dkem()) {
            if (name == StringTable.cgza(1247139446)) {
                record.SetFirstName(reader.dken());
            } else if (name == StringTable.cgza(1247167683)) {
                record.SetItems(new List<ImageHeader>());
                // Items are read until ImageHeader.Read returns one for which IsEmpty is true;
                // that terminating item is not added.
                for (ImageHeader item = ImageHeader.Read(reader); !item.IsEmpty(); item = ImageHeader.Read(reader))
                    record.GetItems().Add(item);
            } else if (name == StringTable.cgza(1247107346)) {
                // Unlike the string fields, this value is read through dkeq as a long.
                record.SetByteCount(reader.dkeq());
            } else if (name == StringTable.cgza(1247172793)) {
                record.SetTitle(reader.dken());
            } else if (name == StringTable.cgza(1247167677)) {
                record.SetCode(reader.dken());
            } else if (name == StringTable.cgza(1247167650)) {
                record.SetOwner(reader.dken());
            } else if (name == StringTable.cgza(1247103741)) {
                record.SetAlias(reader.dken());
            } else if (name == StringTable.cgza(1247172789)) {
                record.SetHeader(ValueRecord2.eofw(reader));
            } else if (name == StringTable.cgza(1247178874)) {
                record.SetBody(BodyContent.aumc(reader));
            }
        }
        return record;
    }

    /// <summary>
    /// Returns an empty list, never null, when no items exist. Items without colors, or whose dbks
    /// is null, are skipped, so the result can be shorter than the item list.
    /// </summary>
    internal List<string> CollectNames() {
        List<string> names = new List<string>();
        if (this.GetItems() == null)
            return names;
        foreach (ImageHeader item in this.GetItems()) {
            if (item.GetColors() != null && item.GetColors().dbks() != null)
                names.Add(item.GetColors().dbks());
        }
        return names;
    }

    internal ContentValue GetBodyContent() {
        // Without a body, this yields default(ContentValue) instead of calling aumc.
        return this.GetBody() == null ? default(ContentValue) : this.GetBody().aumc();
    }

    internal string GetFirstName() {
        return this.firstName;
    }

    private void SetFirstName(string value) {
        this.firstName = value;
    }

    internal string GetAlias() {
        return this.alias;
    }

    private void SetAlias(string value) {
        this.alias = value;
    }

    internal long GetByteCount() {
        return this.byteCount;
    }

    private void SetByteCount(long value) {
        this.byteCount = value;
    }

    internal string GetTitle() {
        return this.title;
    }

    private void SetTitle(string value) {
        this.title = value;
    }

    internal List<ImageHeader> GetItems() {
        return this.items;
    }

    private void SetItems(List<ImageHeader> value) {
        this.items = value;
    }

    internal string GetCode() {
        return this.code;
    }

    private void SetCode(string value) {
        this.code = value;
    }

    internal string GetOwner() {
        return this.owner;
    }

    private void SetOwner(string value) {
        this.owner = value;
    }

    internal ValueRecord2 GetHeader() {
        return this.header;
    }

    private void SetHeader(ValueRecord2 value) {
        this.header = value;
    }

    internal BodyContent GetBody() {
        return this.body;
    }

    private void SetBody(BodyContent value) {
        this.body = value;
    }
}
