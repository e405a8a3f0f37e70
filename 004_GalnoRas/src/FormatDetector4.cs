/*
 * Identifies the format of a document stream by running four detectors on the same stream and
 * counting how many of them agree on each DocumentFormat3 value. Aspose.Email, Aspose.Cells,
 * ZenbeMex and Aspose.Slides are probed in that order. Each probe saves the stream position first
 * and seeks back afterwards when the position moved and the stream can seek, so the next probe
 * reads from the same place. Only the Cells and Slides probes receive the password. DetectFormat
 * counts one vote per probe, drops Unknown, groups the formats by vote count with the highest
 * count first using ByteDescendingComparer, and sorts each group. The grouped tally and the four
 * per-library results are then passed to a DetectionResult through its Set overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static partial class FormatDetector4
{
    /// <summary>
    /// Runs the four probes in a fixed order, then builds the vote tally from their stored values.
    /// The log may be null, because every logging call below uses the null-conditional operator. A
    /// DetectionResult is returned even when every probe reports Unknown. In that case the grouped
    /// tally is an empty map rather than null, because Unknown is filtered out before any group is
    /// created.
    /// </summary>
    internal static DetectionResult DetectFormat(Stream stream, string password, ILogger2 log)
    {
        // Email runs first. Its probe catches every exception and returns Unknown, so a stream it
        // cannot read does not stop the other three probes from running.
        EmailDetection email2 = DetectEmailFormat(stream, log);
        // The password goes to the Cells and Slides probes only. An exception thrown by the Cells
        // or ZenbeMex library call is not caught anywhere in this class and ends DetectFormat.
        EnabledFlag cells2 = DetectCellsFormat(stream, password);
        TextEncodingOptions words2 = DetectWordsFormat(stream);
        // Slides catches only PptUnsupportedFormatException. Any other exception from
        // GetPresentationInfo leaves DetectFormat, after the finally in DetectSlidesFormat has
        // restored the position.
        SlidesDetection slides2 = DetectSlidesFormat(stream, password, log);
        // Maps each reported format to the number of probes that reported it. A byte is wide
        // enough because at most four votes are ever cast, so no count can exceed 4.
        Dictionary<DocumentFormat3, byte> dictionary = new Dictionary<DocumentFormat3, byte>();
        // Cells always casts a vote, even for Unknown; that Unknown entry is dropped later when
        // the groups are built. The dictionary is still empty at this point, so this first vote
        // always takes the Add branch with a count of 1.
        if (dictionary.ContainsKey(cells2.GetStoredValue()))
        {
            byte value = dictionary[cells2.GetStoredValue()];
            dictionary[cells2.GetStoredValue()] = (byte)(value + 1);
        }
        else
        {
            dictionary.Add(cells2.GetStoredValue(), 1);
        }
        // Email's vote counts only when it is a known format. Cells, Words and Slides are counted
        // unconditionally, but their Unknown votes are filtered out in the grouping loop below. So
        // Unknown never appears in the grouped result, whichever probe produced it.
        if (email2.GetStoredValue() != DocumentFormat3.Unknown)
        {
            // The Email probe maps only to mail, calendar and contact values. The other probes can
            // match it only where they report the same value, such as MapiMessage from Cells,
            // which is a different value from Msg.
            if (dictionary.ContainsKey(email2.GetStoredValue()))
            {
                byte value = dictionary[email2.GetStoredValue()];
                dictionary[email2.GetStoredValue()] = (byte)(value + 1);
            }
            else
            {
                dictionary.Add(email2.GetStoredValue(), 1);
            }
        }
        // Example: Cells reports Docx and Words reports Docx, so the Docx count goes from 1 to 2
        // here. Had Words reported Unknown, Unknown would be added with a count of 1 instead.
        if (dictionary.ContainsKey(words2.GetStoredValue()))
        {
            byte value = dictionary[words2.GetStoredValue()];
            dictionary[words2.GetStoredValue()] = (byte)(value + 1);
        }
        else
        {
            dictionary.Add(words2.GetStoredValue(), 1);
        }
        // Slides casts the last vote. Continuing the example with Email and Slides both reporting
        // Unknown, the tally ends as Docx=2 and Unknown=1. The Email Unknown was never counted,
        // and the Slides Unknown is the only Unknown entry.
        if (dictionary.ContainsKey(slides2.GetStoredValue()))
        {
            byte value = dictionary[slides2.GetStoredValue()];
            dictionary[slides2.GetStoredValue()] = (byte)(value + 1);
        }
        else
        {
            dictionary.Add(slides2.GetStoredValue(), 1);
        }
        // Turns the tally around: each key is a vote count, and its value lists every format that
        // received that count. ByteDescendingComparer makes enumeration start at the highest
        // count, so the first entry holds the best-supported formats. Each list is created with
        // the format that first produced its key.
        SortedDictionary<byte, NonEmptyList<DocumentFormat3>> sortedDictionary = new SortedDictionary<byte, NonEmptyList<DocumentFormat3>>(new ByteDescendingComparer());
        foreach (KeyValuePair<DocumentFormat3, byte> item in dictionary)
        {
            // Filtering Unknown here is what leaves the map empty when no probe recognises the
            // stream. In the running example, only Docx under key 2 survives.
            if (item.Key != DocumentFormat3.Unknown)
            {
                // Formats tied on the same count share one list. For example, Cells reporting Xlsx
                // and Slides reporting Odp gives Xlsx=1 and Odp=1, and both end up under key 1.
                if (sortedDictionary.ContainsKey(item.Value))
                {
                    sortedDictionary[item.Value].Append(item.Key);
                    continue;
                }
                sortedDictionary.Add(item.Value, new NonEmptyList<DocumentFormat3>(item.Key));
            }
        }
        // Each group is put in order with the enum's default comparer, which compares the
        // underlying numeric values. Ties therefore come out in a fixed order that does not depend
        // on the Dictionary's enumeration order.
        foreach (KeyValuePair<byte, NonEmptyList<DocumentFormat3>> item2 in sortedDictionary)
        {
            item2.Value.RemoveDuplicates(null);
            item2.Value.Sort(Comparer<DocumentFormat3>.Default);
        }
        // The Set overloads are chosen by argument type. The grouped tally and each probe's result
        // are passed on exactly as they were returned, so per-library flags such as encryption,
        // signature, encoding and password checks stay available next to the votes.
        DetectionResult detectionResult = new DetectionResult();
        detectionResult.Set(sortedDictionary);
        detectionResult.Set(cells2);
        detectionResult.Set(words2);
        detectionResult.Set(slides2);
        detectionResult.Set(email2);
        return detectionResult;
    }

    /// <summary>
    /// Probes with Aspose.Cells using the password and converts its answer to an EnabledFlag. Every
    /// return path, Unknown included, sets the stored DocumentFormat3 and an active flag carrying
    /// the library's IsEncrypted. The mapping covers more than spreadsheets: word-processing,
    /// presentation, image, diagram and mail types are mapped too. This probe can therefore add a
    /// second vote to what the Words or Slides probe reports.
    /// </summary>
    internal static EnabledFlag DetectCellsFormat(Stream stream, string password)
    {
        // Saved before probing, so the position can be put back for the ZenbeMex and Slides probes
        // that follow.
        long position = stream.Position;
        Aspose.Cells.FileFormatInfo fileFormatInfo = Aspose.Cells.FileFormatUtil.DetectFileFormat(stream, password);
        // The position is reset only when the probe actually moved it and the stream reports
        // CanSeek. Nothing catches an exception from the library call, so a throwing probe returns
        // before this point.
        if (stream.Position != position && stream.CanSeek)
        {
            stream.Position = position;
        }
        // FileFormatType is the main answer. This first switch runs only as a fallback, when
        // FileFormatType is Unknown but LoadFormat names something. Example: a stream reported
        // with FileFormatType Unknown and LoadFormat Csv returns Csv here. A LoadFormat not listed
        // falls to default and leaves the switch; the second switch then sees FileFormatType
        // Unknown and returns Unknown.
        if (fileFormatInfo.FileFormatType == Aspose.Cells.FileFormatType.Unknown && fileFormatInfo.LoadFormat != Aspose.Cells.LoadFormat.Unknown)
        {
            switch (fileFormatInfo.LoadFormat)
            {
                case Aspose.Cells.LoadFormat.Csv:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Csv);
                        // In every branch of both switches, the active flag holds IsEncrypted, not
                        // whether detection succeeded.
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.Excel97To2003:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Xls);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.Xlsx:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Xlsx);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                // TabDelimited maps to Garvira, the same value the FileFormatType switch uses for
                // TabDelimited, so both routes give the same vote.
                case Aspose.Cells.LoadFormat.TabDelimited:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Garvira);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.Html:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Html);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.MHtml:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Mhtml);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.Ods:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Ods);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.SpreadsheetML:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.SpreadsheetMl);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.Xlsb:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Xlsb);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.Xml:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Xml);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                // LoadFormat Numbers09 maps to Numbers, matching the Numbers09 case of the second
                // switch.
                case Aspose.Cells.LoadFormat.Numbers09:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Numbers);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.Fods:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Fods);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.Sxc:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Sxc);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                case Aspose.Cells.LoadFormat.Json:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.Json);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                // LoadFormat Image maps to the general RasterImage value. The second switch
                // instead gives Bmp, Tiff, Jpg, Png and Gif their own values, so these never
                // combine with RasterImage in the tally.
                case Aspose.Cells.LoadFormat.Image:
                    {
                        EnabledFlag result = new EnabledFlag();
                        result.SetStoredValue(DocumentFormat3.RasterImage);
                        result.SetIsActive(fileFormatInfo.IsEncrypted);
                        return result;
                    }
                // An unlisted load format does not return here. It falls through to the
                // FileFormatType switch, which reports Unknown for it because FileFormatType is
                // Unknown on this path.
                default:
                    break;
            }
        }
        // Reached when FileFormatType is known, when LoadFormat is Unknown, or when LoadFormat had
        // no case above.
        switch (fileFormatInfo.FileFormatType)
        {
            case Aspose.Cells.FileFormatType.Csv:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Csv);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Excel97To2003:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xls);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Xlsx:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xlsx);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Xlsm:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xlsm);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Xltx:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xltx);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Xltm:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xltm);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Xlam:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xlam);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.TabDelimited:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Garvira);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Html:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Html);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            // Non-spreadsheet types are mapped as well. A Pdf reported here adds to a Pdf vote
            // from the ZenbeMex probe, giving Pdf two votes.
            case Aspose.Cells.FileFormatType.Pdf:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Pdf);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Ods:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Ods);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.SpreadsheetML:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.SpreadsheetMl);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Xlsb:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xlsb);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.MHtml:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Mhtml);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Xps:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xps);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Tiff:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Tiff);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Excel95:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Excel95);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Excel4:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Excel4);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Excel3:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Excel3);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Excel2:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Excel2);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            // Pptx and Docx from this probe can agree with the Slides and Words probes
            // respectively, raising those formats to two votes.
            case Aspose.Cells.FileFormatType.Pptx:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Pptx);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Docx:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Docx);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Svg:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Svg);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Dif:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Dif);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            // Doc and Ppt here match the Doc value from the Words probe and the Ppt value from the
            // Slides probe, which also covers Slides' Pps.
            case Aspose.Cells.FileFormatType.Doc:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Doc);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Ppt:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Ppt);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            // MapiMessage is a different value from the Msg the Email probe reports, so the two
            // are tallied separately.
            case Aspose.Cells.FileFormatType.MapiMessage:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.MapiMessage);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.MsEquation:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.MsEquation);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Ole10Native:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Ole10Native);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Vsd:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Vsd);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Vsdx:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Vsdx);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Docm:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Docm);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            // Dotx becomes DocxAlias, the same value the Words probe uses for its Dotx, so both
            // votes land on one tally entry.
            case Aspose.Cells.FileFormatType.Dotx:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.DocxAlias);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Dotm:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Dotm);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Pptm:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Pptm);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Potx:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Potx);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Potm:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Potm);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Ppsx:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Ppsx);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Ppsm:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Ppsm);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            // Ooxml is a value that only this probe produces, so it can collect at most one vote.
            case Aspose.Cells.FileFormatType.Ooxml:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Ooxml);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Odt:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Odt);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Odp:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Odp);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Odf:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Odf);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Odg:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Odg);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Xml:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xml);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Xlt:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Xlt);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Ott:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Ott);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Bmp:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Bmp);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Ots:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Ots);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            // Numbers09 maps to Numbers while Numbers35 keeps its own value, so the two versions
            // are tallied apart.
            case Aspose.Cells.FileFormatType.Numbers09:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Numbers);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Markdown:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Markdown);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.GraphChart:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.GraphChart);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Fods:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Fods);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Sxc:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Sxc);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Otp:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Otp);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Numbers35:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Numbers35);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Emf:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Emf);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Wmf:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Wmf);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            // Jpg is stored under the Jpeg value.
            case Aspose.Cells.FileFormatType.Jpg:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Jpeg);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Png:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Png);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Gif:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Gif);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.Json:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Json);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            case Aspose.Cells.FileFormatType.SqlScript:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.SqlScript);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
            // Any FileFormatType without its own case, Unknown included, yields Unknown, which
            // DetectFormat later drops from the groups. The encryption flag is still recorded on
            // this path.
            default:
                {
                    EnabledFlag result = new EnabledFlag();
                    result.SetStoredValue(DocumentFormat3.Unknown);
                    result.SetIsActive(fileFormatInfo.IsEncrypted);
                    return result;
                }
        }
    }

    /// <summary>
    /// Asks ZenbeMex for the format and maps its LoadFormat onto DocumentFormat3. Encryption,
    /// digital signature and text encoding are recorded in every branch, including Unknown. No
    /// password is taken here.
    /// </summary>
    internal static TextEncodingOptions DetectWordsFormat(Stream stream)
    {
        // Uses the same save, probe and restore pattern as DetectCellsFormat, with the ZenbeMex
        // detector and no password.
        long position = stream.Position;
        ZenbeMex.FileFormatInfo fileFormatInfo = ZenbeMex.FileFormatUtil.DetectFileFormat(stream);
        if (stream.Position != position && stream.CanSeek)
        {
            stream.Position = position;
        }
        // The three properties are read once, after the position has been restored, and then
        // copied into whichever branch runs.
        bool isEncrypted = fileFormatInfo.IsEncrypted;
        bool hasDigitalSignature = fileFormatInfo.HasDigitalSignature;
        System.Text.Encoding encoding = fileFormatInfo.Encoding;
        switch (fileFormatInfo.LoadFormat)
        {
            case ZenbeMex.LoadFormat.DocPreWord60:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.DocPreWord60);
                    result.SetIsActive(isEncrypted);
                    // IsTextMode receives HasDigitalSignature, and Encoding receives the detected
                    // encoding. The same four setters run in every branch.
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Doc:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Doc);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            // Dot maps to DocLegacy, a value no other probe here produces, so a stream reported as
            // Dot can get at most one vote.
            case ZenbeMex.LoadFormat.Dot:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.DocLegacy);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            // Docx, Docm and Doc are also produced by the Cells probe, so agreement between the
            // two gives these formats two votes.
            case ZenbeMex.LoadFormat.Docx:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Docx);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Docm:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Docm);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            // Dotx becomes DocxAlias, matching the Cells probe's Dotx, so both votes combine into
            // one tally entry.
            case ZenbeMex.LoadFormat.Dotx:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.DocxAlias);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Dotm:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Dotm);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            // The four FlatOpc variants have no counterpart in the other probes, so each one can
            // get only this probe's vote.
            case ZenbeMex.LoadFormat.FlatOpc:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.FlatOpc);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.FlatOpcMacroEnabled:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.FlatOpcMacroEnabled);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.FlatOpcTemplate:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.FlatOpcTemplate);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.FlatOpcTemplateMacroEnabled:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.FlatOpcTemplateMacroEnabled);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Rtf:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Rtf);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.WordML:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.WordMl);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            // Html, Mhtml, Odt, Ott, Markdown, Pdf and Xml are also produced by the Cells probe,
            // so each of these can reach two votes.
            case ZenbeMex.LoadFormat.Html:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Html);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Mhtml:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Mhtml);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            // Mobi, Chm, Azw3 and Epub come only from this probe.
            case ZenbeMex.LoadFormat.Mobi:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Mobi);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Chm:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Chm);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Azw3:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Azw3);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Epub:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Epub);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Odt:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Odt);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Ott:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Ott);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            // Text becomes PlainText, a value the Cells probe never produces.
            case ZenbeMex.LoadFormat.Text:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.PlainText);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Markdown:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Markdown);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Pdf:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Pdf);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            case ZenbeMex.LoadFormat.Xml:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Xml);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            // An explicit Unknown and any load format without a case both produce Unknown, with
            // the same flags recorded.
            case ZenbeMex.LoadFormat.Unknown:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Unknown);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
            default:
                {
                    TextEncodingOptions result = new TextEncodingOptions();
                    result.SetStoredValue(DocumentFormat3.Unknown);
                    result.SetIsActive(isEncrypted);
                    result.IsTextMode(hasDigitalSignature);
                    result.Encoding(encoding);
                    return result;
                }
        }
    }

    /// <summary>
    /// Probes with Aspose.Slides. Unlike the Cells probe, the active flag here holds
    /// IsPasswordProtected, and encryption goes to a separate setter. A supplied password is also
    /// tested against the presentation. The stream position is restored in a finally, so it is put
    /// back whether the probe succeeds or throws.
    /// </summary>
    internal static SlidesDetection DetectSlidesFormat(Stream stream, string password, ILogger2 log)
    {
        long position = stream.Position;
        // Set only by GetPresentationInfo. The one caught exception returns early, so the code
        // after the try runs only once that call has returned.
        Aspose.Slides.IPresentationInfo presentationInfo = null;
        SlidesDetection slidesDetection = new SlidesDetection();
        try
        {
            presentationInfo = Aspose.Slides.PresentationFactory.Instance.GetPresentationInfo(stream);
        }
        catch (Aspose.Slides.PptUnsupportedFormatException ex)
        {
            // A stream Slides cannot read is logged as a warning and reported as Unknown. No
            // protection or password flags are set on this path.
            log?.LogWarning($"Aspose.Slides.PptUnsupportedFormatException: {ex.Message}");
            slidesDetection.SetStoredValue(DocumentFormat3.Unknown);
            return slidesDetection;
        }
        finally
        {
            // The finally runs on the normal path and on the early return above, so the position
            // is back in place before the checks below.
            if (stream.Position != position && stream.CanSeek)
            {
                stream.Position = position;
            }
        }
        // The password-protected state is stored through SetIsActive, and GetIsActive below reads
        // it back.
        slidesDetection.SetIsActive(presentationInfo.IsPasswordProtected);
        slidesDetection.SetIsEncrypted(presentationInfo.IsEncrypted);
        // The password is checked only when one was given and the presentation reports protection.
        // Example: a null password skips the check, and so does the password "x" on an unprotected
        // file. In both cases the validity flag keeps whatever a new SlidesDetection holds.
        if (!string.IsNullOrEmpty(password) && slidesDetection.GetIsActive())
        {
            try
            {
                slidesDetection.SetIsPasswordValid(presentationInfo.CheckPassword(password));
            }
            catch (Exception ex2)
            {
                // A failing check is logged and swallowed, so detection still finishes and the
                // validity flag is left unset.
                log?.LogWarning($"Aspose.Slides.PresentationInfo.CheckPassword() has thrown an exception: {ex2.GetType().Name} - {ex2.Message}");
            }
        }
        switch (presentationInfo.LoadFormat)
        {
            // Ppt95 keeps its own value, which no other probe produces.
            case Aspose.Slides.LoadFormat.Ppt95:
                slidesDetection.SetStoredValue(DocumentFormat3.Ppt95);
                break;
            case Aspose.Slides.LoadFormat.Ppt:
                slidesDetection.SetStoredValue(DocumentFormat3.Ppt);
                break;
            case Aspose.Slides.LoadFormat.Pot:
                slidesDetection.SetStoredValue(DocumentFormat3.Pot);
                break;
            // Pps is reported as Ppt, so a slide-show file shares a tally entry with a Ppt vote
            // from the Cells probe.
            case Aspose.Slides.LoadFormat.Pps:
                slidesDetection.SetStoredValue(DocumentFormat3.Ppt);
                break;
            case Aspose.Slides.LoadFormat.Pptx:
                slidesDetection.SetStoredValue(DocumentFormat3.Pptx);
                break;
            case Aspose.Slides.LoadFormat.Pptm:
                slidesDetection.SetStoredValue(DocumentFormat3.Pptm);
                break;
            case Aspose.Slides.LoadFormat.Potx:
                slidesDetection.SetStoredValue(DocumentFormat3.Potx);
                break;
            case Aspose.Slides.LoadFormat.Potm:
                slidesDetection.SetStoredValue(DocumentFormat3.Potm);
                break;
            case Aspose.Slides.LoadFormat.Ppsx:
                slidesDetection.SetStoredValue(DocumentFormat3.Ppsx);
                break;
            case Aspose.Slides.LoadFormat.Ppsm:
                slidesDetection.SetStoredValue(DocumentFormat3.Ppsm);
                break;
            case Aspose.Slides.LoadFormat.Odp:
                slidesDetection.SetStoredValue(DocumentFormat3.Odp);
                break;
            case Aspose.Slides.LoadFormat.Otp:
                slidesDetection.SetStoredValue(DocumentFormat3.Otp);
                break;
            // Fodp comes only from this probe, while Odp and Otp can match values from the Cells
            // probe.
            case Aspose.Slides.LoadFormat.Fodp:
                slidesDetection.SetStoredValue(DocumentFormat3.Fodp);
                break;
            // Any other load format, including the library's Unknown, becomes Unknown. The
            // protection and password flags set above are kept.
            default:
                slidesDetection.SetStoredValue(DocumentFormat3.Unknown);
                break;
        }
        return slidesDetection;
    }

    /// <summary>
    /// Probes with Aspose.Email and never lets an exception escape: any failure is logged at info
    /// level and reported as Unknown. The active flag is false on every path, because no protection
    /// property is read here.
    /// </summary>
    internal static EmailDetection DetectEmailFormat(Stream stream, ILogger2 log)
    {
        long position = stream.Position;
        try
        {
            Aspose.Email.FileFormatInfo fileFormatInfo = Aspose.Email.Tools.FileFormatUtil.DetectFileFormat(stream);
            // Each recognised mail, calendar or contact type maps to the value of the same name.
            // Only these eleven cases give a known result; anything else falls to default.
            switch (fileFormatInfo.FileFormatType)
            {
                case Aspose.Email.FileFormatType.Eml:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Eml);
                        result.SetIsActive(false);
                        return result;
                    }
                case Aspose.Email.FileFormatType.Emlx:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Emlx);
                        result.SetIsActive(false);
                        return result;
                    }
                case Aspose.Email.FileFormatType.Msg:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Msg);
                        result.SetIsActive(false);
                        return result;
                    }
                case Aspose.Email.FileFormatType.Mbox:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Mbox);
                        result.SetIsActive(false);
                        return result;
                    }
                // Mht is a separate value from the Mhtml that the Cells and ZenbeMex probes
                // produce, so they do not combine in the tally.
                case Aspose.Email.FileFormatType.Mht:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Mht);
                        result.SetIsActive(false);
                        return result;
                    }
                case Aspose.Email.FileFormatType.Pst:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Pst);
                        result.SetIsActive(false);
                        return result;
                    }
                case Aspose.Email.FileFormatType.Oft:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Oft);
                        result.SetIsActive(false);
                        return result;
                    }
                case Aspose.Email.FileFormatType.Ost:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Ost);
                        result.SetIsActive(false);
                        return result;
                    }
                case Aspose.Email.FileFormatType.Tnef:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Tnef);
                        result.SetIsActive(false);
                        return result;
                    }
                case Aspose.Email.FileFormatType.Vcf:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Vcf);
                        result.SetIsActive(false);
                        return result;
                    }
                case Aspose.Email.FileFormatType.Ics:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Ics);
                        result.SetIsActive(false);
                        return result;
                    }
                default:
                    {
                        EmailDetection result = new EmailDetection();
                        result.SetStoredValue(DocumentFormat3.Unknown);
                        result.SetIsActive(false);
                        return result;
                    }
            }
        }
        catch (Exception ex)
        {
            // Logged at info level, not as a warning, and turned into an Unknown result so that
            // DetectFormat carries on with the other probes.
            log?.LogInfo(ex.Message);
            EmailDetection result = new EmailDetection();
            result.SetStoredValue(DocumentFormat3.Unknown);
            result.SetIsActive(false);
            return result;
        }
        finally
        {
            // Runs after detection succeeds or fails, so the next detector gets the caller's
            // position back on a seekable stream.
            if (stream.Position != position && stream.CanSeek)
            {
                stream.Position = position;
            }
        }
    }

    /// <summary>
    /// Reverses the natural byte order so that a SortedDictionary using it lists the largest vote
    /// count first.
    /// </summary>
    internal sealed class ByteDescendingComparer : IComparer<byte>
    {
        public int Compare(byte x, byte y)
        {
            // Example: Compare(3, 1) returns 1.CompareTo(3), which is negative, so 3 is ordered
            // before 1. Equal counts return 0, so the SortedDictionary holds at most one key for
            // each count.
            return y.CompareTo(x);
        }
    }

    internal sealed partial class DetectionResult
    {
        /// <summary>
        /// Has the same type as the grouped tally that DetectFormat builds: a vote count mapped to
        /// its formats, highest count first, with Unknown excluded.
        /// </summary>
        private SortedDictionary<byte, NonEmptyList<DocumentFormat3>> formatsByVotes;

        /// <summary>
        /// Has the type DetectCellsFormat returns, whose active flag carries the library's
        /// encryption state.
        /// </summary>
        private EnabledFlag cellsResult;

        /// <summary>
        /// Has the type DetectWordsFormat returns, which also carries the signature flag and the
        /// detected encoding.
        /// </summary>
        private TextEncodingOptions wordsResult;

        /// <summary>
        /// Has the type DetectSlidesFormat returns, with separate password-protection, encryption
        /// and password-validity flags.
        /// </summary>
        private SlidesDetection slidesResult;

        /// <summary>
        /// Has the type DetectEmailFormat returns, whose active flag is always false.
        /// </summary>
        private EmailDetection emailResult;
    }
}
