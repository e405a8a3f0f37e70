/*
 * Table state extended into a document store: header, digest and cipher factories, raw bytes,
 * character class, compression flag, ids and int-keyed byte chunks that can be set, read or
 * merged, an item list, an encryption source, and getters for styles, theme, media, fonts,
 * numbering, headers, footnotes and comments.
 */
using System.Collections.Generic;

internal interface IDocumentStore : ITableState
{
    void SetHeader(StoreHeader header);

    IDigestSource CreateDigest(byte[] data);

    byte[] GetBytes();

    KeyedCipherBase2 CreateCipher(IList<DataRecord> records);

    void SetDigest(IDigestSource digest);

    void SetCharacterClass(CharacterClass characterClass);

    void SetCompressed(bool compressed);

    void SetIds(int[] ids);

    void SetChunks(IDictionary<int, byte[]> chunks);

    CharacterClass GetCharacterClass();

    int[] GetIds();

    int GetVersion();

    IDictionary<int, byte[]> GetChunks();

    void MergeChunks(IDictionary<int, byte[]> chunks);

    IList<StoreItem> GetItems();

    CipherSuiteResult GetStyles();

    Rightward GetTheme();

    KeyBlob GetMedia();

    FontTable2 GetFonts();

    KeyMaterial4 GetNumbering();

    SeriesRef GetHeaders();

    Identifier GetFootnotes();

    void SetItems(IList<StoreItem> items);

    void SetEncryptionSource(EncryptionSource source);

    CommentTable GetComments();
}
