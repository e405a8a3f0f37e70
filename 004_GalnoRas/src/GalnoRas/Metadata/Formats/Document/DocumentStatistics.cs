/*
 * Holds three integer counts (characters, words, pages) under fixed keys. Internal setters let the
 * producing code fill them, and the public getters read them back, passing 0 to ToStruct as the
 * fallback. The three descriptors declare each key with the Measure property type and the
 * Statistic document tag.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a Document Statistics package.
    /// </summary>
    public class DocumentStatistics : CustomPackage
    {
        /// <summary>
        /// Gets the number of characters.
        /// </summary>
        public int CharacterCount
        {
            get
            {
                // The 0 given to ToStruct is returned when no count was set, so callers cannot
                // tell an absent count from a real zero.
                return this.GetValue("CharacterCount").ToStruct<int>(0);
            }
        }

        internal void SetCharacterCount(int count)
        {
            this.SetValue("CharacterCount", (object)count);
        }

        /// <summary>
        /// Gets the number of words.
        /// </summary>
        public int WordCount
        {
            get
            {
                return this.GetValue("WordCount").ToStruct<int>(0);
            }
        }

        internal void SetWordCount(int count)
        {
            this.SetValue("WordCount", (object)count);
        }

        /// <summary>
        /// Gets the number of pages.
        /// </summary>
        public int PageCount
        {
            get
            {
                return this.GetValue("PageCount").ToStruct<int>(0);
            }
        }

        internal void SetPageCount(int count)
        {
            this.SetValue("PageCount", (object)count);
        }

        #region Overrides of CustomMetadataPackage

        /// <summary>
        /// Each name here must be the same string as the key used by the matching getter and
        /// setter.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("CharacterCount", Tags.PropertyType.Measure, Tags.Document.Statistic);
            yield return new PropertyDescriptor("WordCount", Tags.PropertyType.Measure, Tags.Document.Statistic);
            yield return new PropertyDescriptor("PageCount", Tags.PropertyType.Measure, Tags.Document.Statistic);
        }

        #endregion
    }
}
