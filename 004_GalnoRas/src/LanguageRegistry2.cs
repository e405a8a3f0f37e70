/*
 * Keeps language metadata sources keyed by their language key, in a dictionary taken from the
 * constructor as is, and guards reads and writes with a ReaderWriterLock. Readers get a snapshot,
 * and writers add or replace one entry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
internal sealed partial class LanguageRegistry2 : IItemCollection
{
        private readonly Dictionary<string, IMetadataSource> languages;
        private readonly ReaderWriterLock languageLock;
        public LanguageRegistry2(Dictionary<string, IMetadataSource> languages)
        {
            this.languages = languages;
            languageLock = new ReaderWriterLock();
        }
        [System.Runtime.CompilerServices.SpecialName]
        public IEnumerable<IMetadataSource> GetItems()
        {
            // Waits up to 5000 ms; on timeout ReaderWriterLock throws ApplicationException. The
            // values are copied into a new list so callers can enumerate them after the lock is
            // released.
            languageLock.AcquireReaderLock(5000);
            try
            {
                return (IEnumerable<IMetadataSource>)new List<IMetadataSource>(this.languages.Values);
            }
            finally
            {
                languageLock.ReleaseReaderLock();
            }
        }
        public void AddItem(IMetadataSource language)
        {
            Guard2.ThrowIfNull((object)language, "language");
            if (string.IsNullOrEmpty(language.GetLanguageKey()))
                throw new ArgumentException("The language identifier must not be null or empty.", "language");
            languageLock.AcquireWriterLock(5000);
            try
            {
                // An existing entry with the same key is replaced rather than rejected.
                languages[language.GetLanguageKey()] = language;
            }
            finally
            {
                languageLock.ReleaseWriterLock();
            }
        }
        private sealed class LanguageHolder
        {
            public string languageCode;
        }
}
