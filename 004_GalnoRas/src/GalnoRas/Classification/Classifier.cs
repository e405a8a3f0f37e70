/*
 * Classifies plain text against the Iab2, Documents or Sentiment3 taxonomy by running it through a
 * pretrained extractor and turning the returned score row into a ranked ClassificationResponse.
 * The constructor builds the extractors once and initializes the three that Classify calls, so
 * every later call reuses them as shared state. The path and stream overloads only turn their
 * input into a string and pass it to the string overload. That overload picks the extractor by
 * taxonomy and takes the top score as the best class. The ranking helpers then append entries by
 * marking each top score and searching for the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using GalnoRas.Classification.DTO;
using GalnoRas.Classification.Domain.Extensions;
using GalnoRas.Classification.Exceptions;
using GalnoRas.Classification.Domain.ProcessingSettings;
using GalnoRas.Classification.Extractors.TF.Serving;
using GalnoRas.Classification.Internal.ImageHelpers;
using GalnoRas.Classification.Internal.MathHelpers;
using GalnoRas.Classification.Internal.Services;
using GalnoRas.Classification.Internal.TextCleaning;
using GalnoRas.Classification.Internal.TextHelpers;
using GalnoRas.Classification.Extractors.TF;
using GalnoRas.Classification.Extractors;
using GalnoRas.Classification.Extractors.Keras;
using Size = System.Drawing.Size;
using Stream = System.IO.Stream;

namespace GalnoRas.Classification
{
    /// <summary>
    /// Classifier of text
    /// </summary>
    public class Classifier
    {
        private readonly Vgg16 _vgg16Extractor;
        /// <summary>
        /// Serves the Documents taxonomy, while _swemExtractor serves Sentiment3; both are built
        /// from the same SWEM model and tokenizer names with the same size.
        /// </summary>
        private readonly TensorFlowExtractor _tensorFlowExtractor;
        private readonly TensorFlowExtractor _swemExtractor;
        /// <summary>
        /// Serves the Iab2 taxonomy.
        /// </summary>
        private readonly FastTextServingExtractor _fastTextExtractor;

        private string ModelTokenizer1()
        {
            return "GalnoRas.Classification.models.ABRNN_1.dat";
        }

        private string ModelTokenizer2()
        {
            return "GalnoRas.Classification.models.ABRNN_2.dat";
        }

        private string ModelTokenizerFasttext()
        {
            return "GalnoRas.Classification.models.FastText.dat";
        }

        private string Model()
        {
            return "GalnoRas.Classification.models.tokenizer_1.csv";
        }

        private string Model2()
        {
            return "GalnoRas.Classification.models.tokenizer_2.csv";
        }

        private string Model3()
        {
            return "GalnoRas.Classification.models.tokenizer_ft.csv";
        }

        private string ModelIVG16Part1()
        {
            return "GalnoRas.Classification.models.VGG16Part1.dat";
        }

        private string ModelIVG16Part2()
        {
            return "GalnoRas.Classification.models.VGG16Part2.dat";
        }

        private string ModelSWEM()
        {
            return "GalnoRas.Classification.models.SWEM.dat";
        }

        private string ModelTokenizerSWEM()
        {
            return "GalnoRas.Classification.models.tokenizer_SWEM.csv";
        }

        /// <summary>
        /// Inits classifier with text
        /// </summary>
        public Classifier(SentimentConfig sentimentConfig = null)
        {
            var checkResult = Service.CheckLicense();

            // The ModelTokenizer methods return the .dat names and Model, Model2 and Model3 return
            // the tokenizer .csv names, so the extractor receives three .dat names followed by
            // three .csv names.
            _fastTextExtractor = new FastTextServingExtractor(ModelTokenizer1(), ModelTokenizer2(), ModelTokenizerFasttext(), Model(), Model2(), Model3());
            _fastTextExtractor.InitExtractor();
            _vgg16Extractor = new Vgg16(ModelIVG16Part1(), ModelIVG16Part2(), new Size(224, 224));
            _tensorFlowExtractor = new TensorFlowExtractor(ModelSWEM(), ModelTokenizerSWEM(), new Size(30, 5000));
            _swemExtractor = new TensorFlowExtractor(ModelSWEM(), ModelTokenizerSWEM(), new Size(30, 5000));

            // Both text extractors are initialized here, as the FastText one is above, before any
            // Classify call reaches RunModel.
            _tensorFlowExtractor.InitExtractor();
            _swemExtractor.InitExtractor();
        }

        /// <summary>
        /// Classify text.
        /// </summary>
        /// <param name="text">Text to classify</param>
        /// <param name="bestClassesCount">Number of best classes to classify</param>
        /// <param name="taxonomy">Taxonomy used for classification</param>
        /// <param name="precisionRecallBalance">Balance between precision and recall in classification</param>
        public ClassificationResponse Classify(string text, int bestClassesCount = 1, Taxonomy taxonomy = Taxonomy.Iab2,
            PrecisionRecallBalance precisionRecallBalance = PrecisionRecallBalance.Default)
        {
            var classifyDTO = new ClassificationResponse();
            var classResult = new List<ClassificationResult>();
            // The three taxonomy checks are exclusive. Any other value, such as Sentiment, enters
            // none of them, so the response keeps a null BestClassName, zero BestClassProbability
            // and an empty BestResults.
            if (taxonomy == Taxonomy.Iab2)
            {
                // Carriage returns are stripped, so \r\n pairs reach the model as \n; a null text
                // throws here.
                text = text.Replace("\r", "");
                var docs = new List<string> { text };
                var results = _fastTextExtractor.RunModel(docs);
                // One document is sent, so each row holds one score per class. If several rows
                // came back, BestClassName and BestClassProbability would hold the last row, while
                // classResult gathers entries from all rows.
                foreach (var result in results)
                {
                    // IndexOf of the maximum gives its first position, so ties go to the lower
                    // index; for scores 0.1, 0.7, 0.2, max is 1.
                    var max = result.ToList().IndexOf(result.Max());
                    // ToArray gives the helper its own array, so its -1 marks leave result
                    // untouched. Because max is passed by value, it still indexes the top score on
                    // the next two lines.
                    PredictionClassificationResultDTO(TaxonomyClasses.Iab2Classes, result.ToArray(), max, classResult, bestClassesCount);

                    classifyDTO.BestClassName = TaxonomyClasses.Iab2Classes[max];
                    classifyDTO.BestClassProbability = result[max];
                }
            }

            if (taxonomy == Taxonomy.Documents)
            {
                text = Service.MakeString(text);
                var results = _tensorFlowExtractor.RunModel(new List<string> { text });
                foreach (var result in results)
                {
                    var max = result.ToList().IndexOf(result.Max());
                    PredictionClassificationResultDTO(TaxonomyClasses.DocumentsClasses, result.ToArray(), max, classResult, bestClassesCount);

                    classifyDTO.BestClassName = TaxonomyClasses.DocumentsClasses[max];
                    classifyDTO.BestClassProbability = result[max];
                }
            }

            if (taxonomy == Taxonomy.Sentiment3)
            {
                text = Service.MakeString(text);
                var results = _swemExtractor.RunModel(new List<string> { text });
                foreach (var result in results)
                {
                    var max = result.ToList().IndexOf(result.Max());
                    // totalScore sums all three scores; for 0.2, 0.5, 0.3 it is 1.0 and max is 1
                    // (Neutral).
                    var totalScore = result.Sum(p => p);
                    var maxScore = (float)0;
                    PredictionClassificationResultDTO(TaxonomyClasses.Sentiment3Classes, result.ToArray(), max, classResult, bestClassesCount);

                    // In that example, Precision drops the Neutral score from the total and gives
                    // 0.5 / 0.5 = 1.0. Recall divides the larger of the Negative and Positive
                    // scores by the total, giving 0.3 / 1.0 = 0.3. Default gives 0.5 / 1.0 = 0.5.
                    switch (precisionRecallBalance)
                    {
                        case PrecisionRecallBalance.Precision:
                            totalScore -= result[1];
                            classifyDTO.BestClassProbability = result[max] / totalScore;
                            break;
                        case PrecisionRecallBalance.Recall:
                            maxScore = Math.Max(result[0], result[2]);
                            classifyDTO.BestClassProbability = maxScore / totalScore;
                            break;
                        default:
                            classifyDTO.BestClassProbability = result[max] / totalScore;
                            break;
                    }

                    // The name comes from max alone, so in every mode it is the top-scoring class,
                    // even when Recall's probability came from a different score.
                    classifyDTO.BestClassName = TaxonomyClasses.Sentiment3Classes[max];
                }
            }

            // Entries are in descending score order, one per requested class and never more than
            // the model has scores. A zero or negative bestClassesCount leaves the list empty.
            classifyDTO.BestResults = classResult.ToArray();
            return classifyDTO;
        }
        /// <summary>
        /// Classify file.
        /// </summary>
        /// <param name="filename">Filename to classify</param>
        /// <param name="directory">Directory for file to classify</param>
        /// <param name="bestClassesCount">Number of best classes to classify</param>
        /// <param name="taxonomy">Taxonomy used for classification</param>
        /// <param name="password">File password</param>
        /// <param name="precisionRecallBalance">Balance between precision and recall in classification</param>
        public ClassificationResponse Classify(string filename, string directory,
            int bestClassesCount = 1, Taxonomy taxonomy = Taxonomy.Iab2,
            PrecisionRecallBalance precisionRecallBalance = PrecisionRecallBalance.Default, string password = null)
        {
            // Only the filename is checked; a null directory makes Path.Combine throw
            // ArgumentNullException.
            if (String.IsNullOrEmpty(filename))
            {
                throw new ApiException("filename is null");
            }

            // The whole file is read into memory as one string; ReadAllText detects the encoding
            // from a byte order mark and otherwise reads UTF-8.
            var text = File.ReadAllText(Path.Combine(directory, filename));
            var classifyDTO = Classify(text, bestClassesCount, taxonomy, precisionRecallBalance);
            if (text == null | text!.Length > 0)
            {
                return classifyDTO;
            }

            throw new ApiException($"Can't read file {filename}");
        }

        /// <summary>
        /// Classify stream.
        /// </summary>
        /// <param name="stream">Stream to classify</param>
        /// <param name="filename">Original file name</param>
        /// <param name="password">File password</param>
        /// <param name="bestClassesCount">Number of best classes to classify</param>
        /// <param name="taxonomy">Taxonomy used for classification</param>
        /// <param name="precisionRecallBalance">Balance between precision and recall in classification</param>
        public ClassificationResponse Classify(Stream stream, string filename = null,
            int bestClassesCount = 1, Taxonomy taxonomy = Taxonomy.Iab2,
            PrecisionRecallBalance precisionRecallBalance = PrecisionRecallBalance.Default, string password = null)
        {
            if (stream == null)
            {
                throw new ApiException("stream must not be null");
            }

            // The stream is read fully into bytes and decoded with the GetString extension before
            // classification.
            var inByteArray = Service.ReadStream(stream);
            var text = inByteArray.GetString();
            var response = Classify(text, bestClassesCount, taxonomy, precisionRecallBalance);
            return response;
        }

        /// <summary>
        /// This runs the single-pick helper bestClassesCount times, but at most once per score. Each
        /// pass moves max to the next highest remaining score.
        /// </summary>
        private void PredictionClassificationResultDTO(string[] classes, float[] result, int max,
            List<ClassificationResult> classResult, int bestClassesCount)
        {
            for (int i = 0; i < Math.Min(bestClassesCount, result.Length); i++)
            {
                PredictionClassificationResultDTO(classes, result, ref max, classResult);
            }
        }

        private void PredictionClassificationResultDTO(string[] classes, float[] result, ref int max,
            List<ClassificationResult> classResult)
        {
            // The score and name are taken before the slot is marked, because the marking below
            // overwrites the score.
            float temp = result[max];
            var name = classes[max];

            if (temp < 0)
            {
                temp = -temp;
            }

            // Negative scores are mirrored and then scaled by ten before Service.CreatePositive,
            // so 0.7 and -0.7 both pass 7.
            temp *= 10;
            var percent = Service.CreatePositive(temp);
            // Marking the taken slot with -1 lets the next search for the maximum find the
            // runner-up. For 0.1, 0.7, 0.2 the next max becomes 2, which the second pass scales to
            // 2.
            result[max] = -1;
            max = result.ToList().IndexOf(result.Max());

            var categoryDTO = new ClassificationResult
            {
                Name = name,
                Probability = percent,
            };
            classResult.Add(categoryDTO);
        }
    }
}
