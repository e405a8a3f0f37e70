/*
 * Picks the most plausible set of corner marks on a page and converts results and templates to and
 * from JSON or XML. CandidateSelector sorts mark candidates into page quadrants around the matrix
 * centre and lazily builds every combination that takes one mark per quadrant plus an extra mark.
 * It scores each combination as a weighted sum of five scorers and keeps the highest.
 * ResultsSerializer uses the .NET data-contract serializers for results, and Newtonsoft.Json with
 * a plugin-aware element converter for templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Aspose.OMR.Generation;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Model.Elementary;
using Aspose.OMR.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace Aspose.OMR
{
    sealed class CandidateSelector
    {
        /// <summary>
        /// Holds the highest-scoring combination. It is not reset between SelectBest calls, so a
        /// later call starts by comparing against the earlier result.
        /// </summary>
        ElementCorners bestCorners;
        ScoreCalculatorBase[] scorers;
        /// <summary>
        /// Weights are read by the same index as scorers, so both arrays must have the same length.
        /// </summary>
        float[] weights;
        PooledByteMatrix sourceMatrix;
        Aspose.OMR.Generation.RotationPointPosition rotationPosition;
        internal CandidateSelector(PooledByteMatrix matrix, Aspose.OMR.Generation.RotationPointPosition position)
        {
            // The matrix must be stored before the scorers are built, because three of them
            // receive it through GetMatrix.
            SetMatrix(matrix);
            InitializeScorers(matrix);
            SetRotationPointPosition(position);
        }
        ElementCorners GetBest()
        {
            return bestCorners;
        }
        void SetBest(ElementCorners corners)
        {
            bestCorners = corners;
        }
        ScoreCalculatorBase[] GetScorers()
        {
            return scorers;
        }
        void SetScorers(ScoreCalculatorBase[] value)
        {
            scorers = value;
        }
        float[] GetWeights()
        {
            return weights;
        }
        void SetWeights(float[] value)
        {
            weights = value;
        }
        PooledByteMatrix GetMatrix()
        {
            return sourceMatrix;
        }
        void SetMatrix(PooledByteMatrix matrix)
        {
            sourceMatrix = matrix;
        }
        Aspose.OMR.Generation.RotationPointPosition GetRotationPointPosition()
        {
            return rotationPosition;
        }
        void SetRotationPointPosition(Aspose.OMR.Generation.RotationPointPosition position)
        {
            rotationPosition = position;
        }
        /// <summary>
        /// The first combination is taken as the best. After that, a combination replaces it only
        /// when its score is strictly higher, so on a tie the earlier one stays. The score is read
        /// back through GetAngle because ScoreCandidate stores the total there. An empty
        /// enumeration returns the previous best, which is null the first time.
        /// </summary>
        internal ElementCorners SelectBest(System.Collections.Generic.List<MarkCandidate> candidates)
        {
            System.Collections.Generic.IEnumerable<ElementCorners> combinations = EnumerateCandidates(candidates);
            foreach (ElementCorners corners in combinations)
            {
                float score = ScoreCandidate(corners);
                if (GetBest() == null)
                {
                    SetBest(corners);
                }
                else
                {
                    if (!(score <= GetBest().GetAngle()))
                    {
                        SetBest(corners);
                    }
                }
            }
            return GetBest();
        }
        /// <summary>
        /// Each scorer's result is multiplied by its weight and added to the total. For example, a
        /// first scorer result of 0.6 adds 0.9 because of its 1.5 weight. The total is also written
        /// onto the combination so it can be compared later.
        /// </summary>
        float ScoreCandidate(ElementCorners corners)
        {
            float total = 0f;
            for (int i = 0; i < GetScorers().Length; i++)
            {
                float score = GetScorers()[i].Evaluate(corners);
                score *= GetWeights()[i];
                total += score;
            }
            corners.SetAngle(total);
            return total;
        }
        System.Collections.Generic.IEnumerable<ElementCorners> EnumerateCandidates(System.Collections.Generic.List<MarkCandidate> candidates)
        {
            System.Collections.Generic.List<MarkCandidate> topLeft = new System.Collections.Generic.List<MarkCandidate>(candidates.Count);
            System.Collections.Generic.List<MarkCandidate> topRight = new System.Collections.Generic.List<MarkCandidate>(candidates.Count);
            System.Collections.Generic.List<MarkCandidate> bottomLeft = new System.Collections.Generic.List<MarkCandidate>(candidates.Count);
            System.Collections.Generic.List<MarkCandidate> bottomRight = new System.Collections.Generic.List<MarkCandidate>(candidates.Count);
            // Integer halving, so a 1001×801 matrix gives a centre of (500, 400).
            System.Drawing.Point center = new System.Drawing.Point(GetMatrix().Width / 2, GetMatrix().Height / 2);
            // Candidates are sorted by Right × pixel count ÷ Width, largest first, so each
            // quadrant list keeps that order.
            System.Collections.Generic.List<MarkCandidate> ordered = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderByDescending<MarkCandidate, double>(candidates, item => item.GetRight() * item.GetPixels().Count / item.GetWidth()));
            foreach (MarkCandidate candidate in ordered)
            {
                System.Collections.Generic.List<MarkCandidate> quadrant = null;
                Aspose.OMR.Model.Elementary.Point origin = candidate.GetOrigin();
                // The tests that follow are not exclusive and the last match wins. A point on the
                // vertical centre line above the centre ends in topLeft, and one on the horizontal
                // line ends in bottomLeft or bottomRight. The centre point itself ends in
                // bottomLeft. Every point matches at least one test, so quadrant is never null at
                // the Add.
                if (center.Equals(origin))
                {
                    quadrant = topLeft;
                }
                if (origin.X >= center.X && origin.Y <= center.Y)
                {
                    quadrant = topRight;
                }
                if (origin.X <= center.X && origin.Y <= center.Y)
                {
                    quadrant = topLeft;
                }
                if (origin.X >= center.X && origin.Y >= center.Y)
                {
                    quadrant = bottomRight;
                }
                if (origin.X <= center.X && origin.Y >= center.Y)
                {
                    quadrant = bottomLeft;
                }
                quadrant.Add(candidate);
            }
            System.Collections.Generic.List<System.Collections.Generic.List<MarkCandidate>> groups = new System.Collections.Generic.List<System.Collections.Generic.List<MarkCandidate>>(4);
            // Only quadrants holding at least two marks can supply the extra mark, because it must
            // differ from that quadrant's own chosen mark.
            if (topLeft.Count > 1)
            {
                groups.Add(topLeft);
            }
            if (topRight.Count > 1)
            {
                groups.Add(topRight);
            }
            if (bottomLeft.Count > 1)
            {
                groups.Add(bottomLeft);
            }
            if (bottomRight.Count > 1)
            {
                groups.Add(bottomRight);
            }
            // Yields one combination for each extra mark and each choice of one mark per quadrant,
            // so nothing is produced when any quadrant is empty. Example: topLeft holds 2 marks
            // and each other quadrant holds 1. Of the 2×2 pairings in topLeft, the 2 that reuse
            // the same object are skipped, leaving 2 combinations.
            foreach (System.Collections.Generic.List<MarkCandidate> group in groups)
            {
                foreach (MarkCandidate first in group)
                {
                    foreach (MarkCandidate second in topLeft)
                    {
                        foreach (MarkCandidate third in topRight)
                        {
                            foreach (MarkCandidate fourth in bottomLeft)
                            {
                                foreach (MarkCandidate fifth in bottomRight)
                                {
                                    if (object.ReferenceEquals(first, third) || object.ReferenceEquals(first, second) || object.ReferenceEquals(first, fourth) || object.ReferenceEquals(first, fifth))
                                    {
                                        continue;
                                    }
                                    ElementCorners corners = new ElementCorners();
                                    // Point A is the extra mark, B comes from topLeft, C from
                                    // topRight, E from bottomLeft and D from bottomRight.
                                    corners.SetPointA(first);
                                    corners.SetPointB(second);
                                    corners.SetPointC(third);
                                    corners.SetPointE(fourth);
                                    corners.SetPointD(fifth);
                                    yield return corners;
                                }
                            }
                        }
                    }
                }
            }
        }
        void InitializeScorers(PooledByteMatrix matrix)
        {
            SetScorers(new ScoreCalculatorBase[5]);
            SetWeights(new float[5]);
            GetScorers()[0] = new ScoreAverager();
            // The first scorer counts one and a half times as much as each of the other four.
            GetWeights()[0] = 1.5f;
            GetScorers()[1] = new SpacingScorer();
            GetWeights()[1] = 1.0f;
            GetScorers()[2] = new PositionScorer(GetMatrix());
            GetWeights()[2] = 1.0f;
            GetScorers()[3] = new CornerScoreCalculator(GetMatrix());
            GetWeights()[3] = 1.0f;
            GetScorers()[4] = new RotationEvaluator(GetMatrix());
            GetWeights()[4] = 1.0f;
        }
    }

    static class ResultsSerializer
    {
        /// <summary>
        /// The serializer writes UTF-8 bytes into the memory stream, which are then decoded into
        /// the returned string.
        /// </summary>
        internal static string ToJsonContract(ResultsContainer results)
        {
            string json;
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(ResultsContainer));
                serializer.WriteObject(stream, results);
                byte[] bytes = stream.ToArray();
                json = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            return json;
        }
        /// <summary>
        /// Same path as ToJsonContract but producing XML through DataContractSerializer.
        /// </summary>
        internal static string ToXmlContract(ResultsContainer results)
        {
            string xml;
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(ResultsContainer));
                serializer.WriteObject(stream, results);
                byte[] bytes = stream.ToArray();
                xml = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            return xml;
        }
        /// <summary>
        /// Writes the template as indented JSON with one tab per level. The element converter built
        /// from the plugins decides how each element is written. The formatting is set to indented
        /// on the settings, the serializer and the writer, so all three agree.
        /// </summary>
        internal static string ToIndentedJson(TemplateDocument template, System.Collections.Generic.List<Aspose.OMR.Api.Plugins.PluginContent> plugins)
        {
            Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings()
            {
                Converters = new System.Collections.Generic.List<Newtonsoft.Json.JsonConverter>(){new OmrElementConverter(plugins)}
                    , Formatting = Newtonsoft.Json.Formatting.Indented
            };
            Newtonsoft.Json.JsonSerializer serializer = Newtonsoft.Json.JsonSerializer.CreateDefault(settings);
            serializer.Formatting = Newtonsoft.Json.Formatting.Indented;
            var builder = new System.Text.StringBuilder(256);
            // The invariant culture keeps numbers and dates written the same way whatever the
            // current thread culture is.
            System.IO.StringWriter sw = new System.IO.StringWriter(builder, System.Globalization.CultureInfo.InvariantCulture);
            using (var jtw = new Newtonsoft.Json.JsonTextWriter(sw)
            {
                Formatting = serializer.Formatting
                    , Indentation = 1
                    , IndentChar = '\t'
            })
            {
                // Serializing against the declared TemplateDocument type, and disposing the
                // writer, flushes all text into the builder before it is read.
                serializer.Serialize(jtw, template, typeof(TemplateDocument));
            }
            return sw.ToString();
        }

        /// <summary>
        /// The same plugin-aware converter is needed here so that elements written by ToJson or
        /// ToIndentedJson are read back as the right types.
        /// </summary>
        internal static TemplateDocument FromJson(string json, System.Collections.Generic.List<Aspose.OMR.Api.Plugins.PluginContent> plugins)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TemplateDocument>(json, new
                Newtonsoft.Json.JsonSerializerSettings()
            {
                Converters = new System.Collections.Generic.List<Newtonsoft.Json.JsonConverter>(){new OmrElementConverter(plugins)}
            });
        }

        /// <summary>
        /// Same as ToIndentedJson but with no indentation, which gives a single-line string.
        /// </summary>
        internal static string ToJson(TemplateDocument template, System.Collections.Generic.List<Aspose.OMR.Api.Plugins.PluginContent> plugins)
        {
            Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings()
            {
                Converters = new System.Collections.Generic.List<Newtonsoft.Json.JsonConverter>(){new OmrElementConverter(plugins)}
                    , Formatting = Newtonsoft.Json.Formatting.None
            };
            Newtonsoft.Json.JsonSerializer serializer = Newtonsoft.Json.JsonSerializer.CreateDefault(settings);
            serializer.Formatting = Newtonsoft.Json.Formatting.None;
            var builder = new System.Text.StringBuilder(256);
            System.IO.StringWriter sw = new System.IO.StringWriter(builder, System.Globalization.CultureInfo.InvariantCulture);
            using (var jtw = new Newtonsoft.Json.JsonTextWriter(sw)
            {
                Formatting = Newtonsoft.Json.Formatting.None
            })
            {
                serializer.Serialize(jtw, template, typeof(TemplateDocument));
            }
            return sw.ToString();
        }
    }
}
