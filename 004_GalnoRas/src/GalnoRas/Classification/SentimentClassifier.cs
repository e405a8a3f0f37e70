/*
 * Scores text for two-class sentiment with a FastText extractor built once in the constructor, and
 * reports each class as a percentage. Classify sets DotHelper's language state on every call,
 * Chinese when Service.DetectLanguage returns true and English otherwise, and reruns its
 * serialization setup before predicting. Chinese text is word-segmented first. Each prediction
 * value is read as the Positive probability, and the helpers derive Negative as its complement.
 * PositiveProbability asks Classify for both classes and returns the Positive entry.
 */
using GalnoRas.Classification.DTO;
using GalnoRas.Classification.Exceptions;
using GalnoRas.Classification.Internal.Services;
using GalnoRas.Classification.Internal.TextHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Classification.Extractors.TF.Serving;

namespace GalnoRas.Classification;

/// <summary>
/// Sentiment classifier
/// </summary>
public partial class SentimentClassifier
{
    private readonly FastTextServingExtractor _ftse;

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

    /// <summary>
    /// Inits Sentiment Classifier with text
    /// </summary>
    public SentimentClassifier(SentimentConfig config = null)
    {
        _ftse = new FastTextServingExtractor(ModelTokenizer1(), ModelTokenizer2(), ModelTokenizerFasttext(), Model(), Model2(), Model3());
        // The extractor is initialized here and DotHelper gets the sentiment class list, so both
        // are ready before the first Classify call.
        _ftse.InitExtractor();

        DotHelper.InitSerialization(TaxonomyClasses.GetClassesForTaxonomy(Taxonomy.Sentiment));
    }

    /// <summary>
    /// Query sentiment single value
    /// </summary>
    public float PositiveProbability(string text)
    {
        // Asking for as many classes as SentimentClasses has (two) ensures the Positive entry is
        // in BestResults. If Prediction yields no values, the list is empty and First throws
        // InvalidOperationException.
        var classifyDTO = Classify(text, bestClassesCount: TaxonomyClasses.SentimentClasses.Length);

        return classifyDTO.BestResults.First(c => c.Name == TaxonomyClasses.SentimentClasses[1]).Probability;
    }

    /// <summary>
    /// Classify text.
    /// </summary>
    /// <param name="text">Text to classify</param>
    /// <param name="bestClassesCount">Number of best classes to classify</param>
    /// <param name="taxonomy">The taxonomy of sentiment</param>
    /// <exception cref="ApiException">If taxonomy is not Sentiment</exception>
    public ClassificationResponse Classify(string text, int bestClassesCount = 1, Taxonomy taxonomy = Taxonomy.Sentiment)
    {
        if (taxonomy != Taxonomy.Sentiment)
        {
            throw new ApiException($"Taxonomy other than Sentiment is not supported in {nameof(SentimentClassifier)}");
        }

        var classifyDTO = new ClassificationResponse();
        var classResult = new List<ClassificationResult>();
        text = text.Replace("\r", "");

        // The language is switched and serialization re-initialized on every call, because a
        // previous call may have left DotHelper set to the other language.
        if (Service.DetectLanguage(text))
        {
            DotHelper.SwitchToChinese();
            DotHelper.InitSerialization(TaxonomyClasses.GetClassesForTaxonomy(taxonomy));
            text = DotHelper.WordSegmention(text);

            foreach (var result in Prediction(text))
            {
                var percent = Convert.ToSingle(result * 100);
                // Index 1 is passed so the first entry is Positive. BestClassName is Positive
                // whatever the value, so a prediction of 0.3 reports Positive with 30.
                PredictionClassificationResultDTO(TaxonomyClasses.SentimentClasses, result, 1, classResult, bestClassesCount);
                classifyDTO.BestClassName = TaxonomyClasses.SentimentClasses[1];
                classifyDTO.BestClassProbability = percent;
            }
        }
        else
        {
            DotHelper.SwitchToEnglish();
            DotHelper.InitSerialization(TaxonomyClasses.GetClassesForTaxonomy(taxonomy));

            foreach (var result in Prediction(text))
            {

                PredictionClassificationResultDTO(TaxonomyClasses.SentimentClasses, result, 1, classResult, bestClassesCount);
                var percent = Convert.ToSingle(result * 100);

                classifyDTO.BestClassProbability = percent;
                classifyDTO.BestClassName = TaxonomyClasses.SentimentClasses[1];
            }
        }
        classifyDTO.BestResults = classResult.ToArray();
        return classifyDTO;
    }

    /// <summary>
    /// Each pass appends an entry for one class, classes[1] first and then classes[0], so the
    /// list holds at most one entry per class.
    /// </summary>
    private void PredictionClassificationResultDTO(string[] classes, double result, int result2, List<ClassificationResult> classResult, int bestClassesCount)
    {
        for(int i = 0; i < bestClassesCount && i < classes.Length; i++)
        {
            PredictionClassificationResultDTO(classes, result, i == 0 ? result2 : 1 - result2, classResult);
        }
    }

    private void PredictionClassificationResultDTO(string[] classes, double result, int result22, List<ClassificationResult> classResult)
    {
        // Index 1 uses the value as is and index 0 uses its complement, so a prediction of 0.8
        // gives Positive 80 and Negative about 20, within float rounding.
        var percent = Convert.ToSingle((result22 == 1 ? result : 1 - result) * 100);

        classResult.Add(new ClassificationResult { Name = classes[result22], Probability = percent });
    }
}
