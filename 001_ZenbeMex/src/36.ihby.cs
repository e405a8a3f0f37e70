/*
 * Exposes a document part as state queries: count, offset, length, codes, indexes, EffectFormat
 * items and flags such as dirty, valid, empty, read-only, locked and enabled. Update, Refresh,
 * Commit and Reset change it. Header returns an IRecordCollection, and two Update overloads take a
 * short ID and argument, one of them adding a string and an Exception.
 */
using System;

internal interface IDocumentPart2
{
    IBitSetReader Update();

    void Update(IFlushable value);

    void Refresh();

    EffectFormat[] Items();

    int[] Indexes();

    void Commit();

    int Count();

    bool IsDirty();

    int Offset();

    int Length();

    short[] Codes();

    bool IsValid();

    bool IsEmpty();

    bool IsReadOnly();

    bool IsLocked();

    bool IsEnabled();

    void Update(bool value);

    IRecordCollection Header();

    void Update(short errorID, short errorArg, string errorArg2, Exception e);

    void Update(short errorID, short errorArg);

    void Reset();

    IChunkSource GetData();

    short Kind();

    bool HasData();
}
