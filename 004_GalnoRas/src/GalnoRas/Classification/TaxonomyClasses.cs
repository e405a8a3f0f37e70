/*
 * Holds the fixed class-name lists for the four taxonomies and maps a Taxonomy value to its list.
 * The classifiers report the model score at position i under the name at index i of the matching
 * array. Reordering, adding or removing names therefore changes which name each score is reported
 * under.
 */
using GalnoRas.Classification.Domain.Configurations;
using GalnoRas.Classification.Domain.Extensions;
using GalnoRas.Classification.Exceptions;

namespace GalnoRas.Classification
{
    /// <summary>
    /// Classes of common taxonomies
    /// </summary>
    public class TaxonomyClasses
    {
        /// <summary>
        /// Classes of IAB2 taxonomy
        /// </summary>
        public static readonly string[] Iab2Classes = new []
            {
                "Automotive",
                "Books_and_Literature",
                "Business_and_Finance",
                "Careers",
                "Education",
                "Events_and_Attractions",
                "Family_and_Relationships",
                "Fine_Art",
                "Food_&_Drink",
                "Healthy_Living",
                "Hobbies_&_Interests",
                "Home_&_Garden",
                "Medical_Health",
                "Movies",
                "Music_and_Audio",
                "News_and_Politics",
                "Personal_Finance",
                "Pets",
                "Pop_Culture",
                "Real_Estate",
                "Religion_&_Spirituality",
                "Science",
                "Shopping",
                "Sports",
                "Style_&_Fashion",
                "Technology_&_Computing",
                "Television",
                "Travel",
                "Video_Gaming"
            };

        /// <summary>
        /// Classes of Documents taxonomy
        /// </summary>
        public static readonly string[] DocumentsClasses = new[]
            {
                "ADVE",
                "Email",
                "Form",
                "Letter",
                "Memo",
                "News",
                "Invoice",
                "Report",
                "Resume",
                "Scientific",
                "Other"
            };

        /// <summary>
        /// Classes of sentiment taxonomy
        /// </summary>
        public static readonly string[] SentimentClasses = new[]
            {
                "Negative",
                "Positive"
            };

        /// <summary>
        /// Classes of Sentiment3 taxonomy
        /// </summary>
        public static readonly string[] Sentiment3Classes = new[]
            {
                "Negative",
                "Neutral",
                "Positive"
            };

        /// <summary>
        /// Gets classes for specified taxonomy
        /// </summary>
        /// <param name="taxonomy">Taxonomy to get classes for</param>
        public static string[] GetClassesForTaxonomy(Taxonomy taxonomy)
        {
            // Returns the shared static array itself rather than a copy; Iab2, Documents,
            // Sentiment and Sentiment3 are the only values mapped.
            switch (taxonomy)
            {
                case Taxonomy.Iab2:
                    return Iab2Classes;
                case Taxonomy.Documents:
                    return DocumentsClasses;
                // SentimentClassifier relies on this order: index 1 is Positive and index 0 is
                // Negative.
                case Taxonomy.Sentiment:
                    return SentimentClasses;
                // Classifier treats index 1 here as Neutral in its Precision mode and compares
                // indices 0 and 2 in its Recall mode.
                case Taxonomy.Sentiment3:
                    return Sentiment3Classes;
                default:
                    // Any other value throws ApiException naming the taxonomy.
                    throw new ApiException($"Not implemented taxonomy {taxonomy}");
            }
        }
    }
}
