/*
 * Holds signature settings and save options and creates output file streams from them. OpenStream
 * passes the requested path, together with whether the save options allow overwriting, to
 * FileHelper3.GetUniqueFileName and creates the file at the path it returns. Any failure is
 * reported through ErrorReporter2 and produces a null stream. The open flag starts true and
 * changes only through SetOpen; OpenStream does not read it.
 */
using System;

internal sealed class FileOutputHandler : IStreamHolder
{
    #region Fields

    private GalnoRas.Signature.SignatureSettings _settings;
    private GalnoRas.Signature.Options.SaveOptions _saveOptions;

    #endregion

    public FileOutputHandler(GalnoRas.Signature.SignatureSettings settings, GalnoRas.Signature.Options.SaveOptions saveOptions)
    {
        SetSignatureSettings(settings);
        SetSaveOptions(saveOptions);
    }

    #region Properies

    internal GalnoRas.Signature.SignatureSettings GetSignatureSettings()
    {
        return _settings;
    }

    internal void SetSignatureSettings(GalnoRas.Signature.SignatureSettings value)
    {
        _settings = value;
    }
    
    internal GalnoRas.Signature.Options.SaveOptions GetSaveOptions()
    {
        return _saveOptions;
    }

    internal void SetSaveOptions(GalnoRas.Signature.Options.SaveOptions value)
    {
        _saveOptions = value;
    }

    private bool _open = true;

	#endregion

    public bool IsOpen()
    {
        return _open;
    }

    public void SetOpen(bool value)
    {
        _open = value;
    }

		public System.IO.Stream OpenStream(string path)
        {
            System.IO.Stream output = null;
            try
            {
                string outputFile = path;

                // Missing save options count as no overwriting.
                bool filesOverwrite = (GetSaveOptions() != null) && GetSaveOptions().OverwriteExistingFiles;
                // The caller owns the returned stream and must dispose it.
                output = System.IO.File.Create(FileHelper3.GetUniqueFileName(outputFile, filesOverwrite));
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so callers must check for a null result.
                ErrorReporter2.Report(ex, "Output handler error");
            }

            return output;
        }
}
