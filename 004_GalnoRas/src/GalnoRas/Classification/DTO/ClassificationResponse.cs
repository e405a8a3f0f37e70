using System;

namespace GalnoRas.Classification.DTO
{
    /// <summary>
    /// Classification result
    /// </summary>
    public class ClassificationResponse
    {
        /// <summary>
        /// Best class name
        /// </summary>
        public string BestClassName { get; set; }

        /// <summary>
        /// Best class probability
        /// </summary>
        public float BestClassProbability { get; set; }

        /// <summary>
        /// List of best results
        /// </summary>
        public ClassificationResult[] BestResults { get; set; }
    }

    /// <summary>
    /// Classification result
    /// </summary>
    public class ClassificationResult
    {
        /// <summary>
        /// Probability of result
        /// </summary>
        public float Probability { get; set; }

        /// <summary>
        /// Name of result
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Sentiment classifier configuration
    /// </summary>
    public class SentimentConfig
    {
        /// <summary>
        /// Detect sentiment for multiple languages in single document. English and Chinese are supported
        /// </summary>
        public static readonly SentimentConfig AllLanguages = new SentimentConfig(Enums.Languages.All);

        /// <summary>
        /// Detect sentiment only for English language (Default)
        /// </summary>
        public static readonly SentimentConfig EnglishLanguage = new SentimentConfig(Enums.Languages.English);

        /// <summary>
        /// Detect sentiment only for Chinese language
        /// </summary>
        public static readonly SentimentConfig ChineseLanguage = new SentimentConfig(Enums.Languages.Chinese);

        internal SentimentConfig(params Enums.Languages[] languages)
        {
            // Enum.GetValues includes All itself, so the stored array holds every enum value, All
            // included.
            if (System.Linq.Enumerable.Contains(languages, Enums.Languages.All))
            {
                _languages = System.Linq.Enumerable
                    .ToArray(System.Linq.Enumerable.Cast<Enums.Languages>(Enum.GetValues(typeof(Enums.Languages))));
            }
            else
            {
                // Called with no arguments, languages is an empty array rather than null. The
                // English default applies only when null is passed explicitly.
                _languages = languages ?? new[] { Enums.Languages.English };
            }
        }

        private readonly Enums.Languages[] _languages;

        /// <summary>
        /// This returns the stored array itself, not a copy.
        /// </summary>
        internal Enums.Languages[] ReturnLanguages()
        {
            return _languages;
        }
    }
}
