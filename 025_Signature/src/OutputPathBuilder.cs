/*
 * Builds the full path for a signed output file. The name comes from the save options'
 * OutputFileName when set, otherwise from the input file name. The directory comes from the input
 * path or from config.OutputPath, depending on whether the name is a remote URI, a local path or
 * empty. The method creates the target directory if needed. Unless overwriting is allowed, it then
 * appends a numeric suffix until the path does not exist.
 */
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Options;

using System;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>Helper class for generating output files.</summary>
internal sealed class OutputPathBuilder : IProcessingContext
{
    /// <summary>Gets output file name.</summary>
    /// <param name="inputFileName">Input file name.</param>
    /// <param name="inputFileExt">Input file extension.</param>
    /// <param name="config">Signature config object.</param>
    /// <param name="signOptionsCollection">Sign option collection.</param>
    /// <param name="loadOptions">Load option.</param>
    /// <param name="saveOptions">Save option.</param>
    /// <returns>Output path.</returns>
    public string BuildOutputFileName(
        string inputFileName, 
        string inputFileExt, 
        SignatureConfig config, 
        SignatureOptionsCollection signOptionsCollection, 
        LoadOptions loadOptions, 
        SaveOptions saveOptions)
    {
        string outputDirectory = string.Empty;
        string fileName;

        // A non-empty OutputFileName in the save options takes priority over the input file name.
        string outputFileName =
            saveOptions != null && !string.IsNullOrEmpty(saveOptions.OutputFileName)
                ? saveOptions.OutputFileName
                : inputFileName;

        if (!string.IsNullOrEmpty(outputFileName))
        {
            // For remote URIs the file name is taken from the URL, and config.OutputPath is
            // required; without it the method throws.
            if (PathUtility.IsRemoteUri(outputFileName))
            {
                fileName = PathUtility.GetFileNameFromUrl(outputFileName);

                if (config != null && !string.IsNullOrEmpty(config.OutputPath))
                {
                    outputDirectory = config.OutputPath;
                }
                else
                {
                    SignatureErrors.ThrowFormatted(Messages.MSG_OutputDirectoryNotSpecified, new object[0]);
                }
            }
            else
            {
                // For local paths the directory defaults to the input's own folder, but
                // config.OutputPath replaces it when set.
                fileName = Path.GetFileNameWithoutExtension(outputFileName);
                outputDirectory = Path.GetDirectoryName(outputFileName);

                if (config != null && !string.IsNullOrEmpty(config.OutputPath))
                {
                    outputDirectory = config.OutputPath;
                }
                else
                {
                    // When no config path is set, a seven-digit fraction of the current second is
                    // appended, e.g. "report" becomes "report_1234567".
                    fileName = $"{fileName}_{DateTime.Now:fffffff}";
                }
            }
        }
        else
        {
            // With no name at all, a local-time stamp in the pattern yyyyMMddTHHmmssZ becomes the
            // name, and any ':', '-' or '.' characters are stripped from it.
            fileName = DateTime.Now.ToString("yyyyMMdd'T'HHmmss'Z'");
            Regex rgtime = new Regex("[:\\-\\.]");
            fileName = rgtime.Replace(fileName, "");
            
            if (config != null && !string.IsNullOrEmpty(config.OutputPath))
            {
                outputDirectory = config.OutputPath;
            }
            else
            {
                SignatureErrors.ThrowFormatted(Messages.MSG_OutputDirectoryNotSpecified, new object[0]);
            }
        }

        // An empty directory, e.g. a bare "a.pdf" with no config path, skips creation, and
        // Path.Combine then yields a name relative to the current directory.
        if (!string.IsNullOrEmpty(outputDirectory) && !Directory.Exists(outputDirectory))
        {
            Directory.CreateDirectory(outputDirectory);
        }

        // inputFileExt must come without a leading dot, because the dot is inserted here: "pdf"
        // gives "name.pdf".
        string outputPath = Path.Combine(outputDirectory, $"{fileName}.{inputFileExt}");
        
        if (File.Exists(outputPath))
        {
            // The loop tries name_1.ext, name_2.ext and so on; if report.pdf and report_1.pdf both
            // exist, the result is report_2.pdf.
            if (!(saveOptions != null && saveOptions.OverwriteExistingFiles))
            {
                outputDirectory = Path.GetDirectoryName(outputPath);
                fileName = Path.GetFileNameWithoutExtension(outputPath);
                int fileIndex = 1;
                
                while (File.Exists(outputPath))
                {
                    string x = $"{fileName}_{fileIndex}.{inputFileExt}";
                    outputPath = Path.Combine(outputDirectory, x);
                    fileIndex++;
                }
            }
        }

        return outputPath;
    }
}
