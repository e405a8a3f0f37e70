/*
 * Holds one redaction job: the source name, the loaded document format and the settings, which the
 * internal setters fill in. Redact applies the given redactions in order and returns a change log
 * with one entry for each redaction. Each entry is also written to the settings' logger when one
 * is set. SaveDocument writes the result either as-is or rasterized, and Dispose releases the
 * format instance.
 */
using System;
using System.IO;
using GalnoRas.Redaction;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Options;
using GalnoRas.Redaction.Redactions;

internal sealed class RedactionSession2 : IDisposable
{
    private string sourceName;
    private DocumentFormatInstance formatInstance;
    private RedactorSettings settings;

    public string GetSourceName()
    {
        return sourceName;
    }

    internal void SetSourceName(string value)
    {
        sourceName = value;
    }

    public DocumentFormatInstance GetFormatInstance()
    {
        return formatInstance;
    }

    internal void SetFormatInstance(DocumentFormatInstance value)
    {
        formatInstance = value;
    }

    internal RedactorSettings GetSettings()
    {
        return settings;
    }

    internal void SetSettings(RedactorSettings value)
    {
        settings = value;
    }

    public void Dispose()
    {
        // Only a format that implements IDisposable is released; a null format is ignored.
        IDisposable disposable = GetFormatInstance() as IDisposable;
        if (disposable != null)
        {
            disposable.Dispose();
        }
    }

    public RedactorChangeLog Redact(Redaction[] redactions)
    {
        RedactorChangeLog changeLog = new RedactorChangeLog();
        foreach (Redaction redaction in redactions)
        {
            // Each attempt takes one unit from the trial limiter; a refused redaction is logged as
            // skipped and the loop goes on to the next.
            if (TrialLimiter.GetPrimary().TryConsume(LicenseLevel2.Internal))
            {
                try
                {
                    TextRedaction textRedaction = redaction as TextRedaction;
                    // The OCR connector is copied only onto text redactions and only when the
                    // settings supply one; otherwise the redaction keeps its own.
                    if (textRedaction != null && GetSettings() != null && GetSettings().OcrConnector != null)
                    {
                        textRedaction.OcrConnector = GetSettings().OcrConnector;
                    }
                    RedactorLogEntry entry = redaction.ApplyTo(GetFormatInstance());
                    AddLogEntry(changeLog, entry);
                }
                catch (Exception ex)
                {
                    // A throwing redaction is recorded as failed with the full exception text and
                    // the loop continues; an empty source name shows as "[stream]".
                    RedactorLogEntry failedEntry = new RedactorLogEntry(redaction, RedactionResult.Failed(string.Format("Failed to apply redaction {0} to {1}: {2}", redaction, string.IsNullOrEmpty(GetSourceName()) ? "[stream]" : GetSourceName(), ex.ToString())));
                    AddLogEntry(changeLog, failedEntry);
                }
            }
            else
            {
                RedactorLogEntry skippedEntry = new RedactorLogEntry(redaction, RedactionResult.Skipped("Trial mode allows only 4 redactions to apply"));
                AddLogEntry(changeLog, skippedEntry);
            }
        }
        return changeLog;
    }

    private void AddLogEntry(RedactorChangeLog changeLog, RedactorLogEntry entry)
    {
        // Logging needs both settings and a logger, but the entry is added to the change log in
        // every case.
        if (GetSettings() != null && GetSettings().Logger != null)
        {
            string source = string.IsNullOrEmpty(GetSourceName()) ? "[stream]" : GetSourceName();
            string description = entry.Redaction != null ? entry.Redaction.Description : "Empty reference";
            string reason = !string.IsNullOrEmpty(entry.Result.ErrorMessage) ? string.Format(" Reason: {0}", entry.Result.ErrorMessage) : string.Empty;
            // E.g. a failed redaction on an unnamed stream logs "<description> was Failed,
            // [stream] Reason: <message>".
            string message = string.Format("{0} was {1}, {2}{3}", description, entry.Result.Status, source, reason);
            // Applied goes to Trace, Failed goes to Error, and any other status goes to Warning.
            switch (entry.Result.Status)
            {
                case RedactionStatus.Applied:
                    GetSettings().Logger.Trace(message);
                    break;
                case RedactionStatus.Failed:
                    GetSettings().Logger.Error(message);
                    break;
                default:
                    GetSettings().Logger.Warning(message);
                    break;
            }
        }
        changeLog.RedactionLog.Add(entry);
    }

    public void SaveDocument(Stream output, RasterizationOptions options)
    {
        // Rasterizing needs a format that implements IRasterizableDocument; the return keeps the
        // plain Save below from also writing to the stream.
        if (options.Enabled)
        {
            IRasterizableDocument rasterizable = GetFormatInstance() as IRasterizableDocument;
            if (rasterizable == null)
            {
                throw new InvalidOperationException("Given format does not support rasterization");
            }
            rasterizable.Rasterize(output, options);
            return;
        }
        GetFormatInstance().Save(output);
    }
}
