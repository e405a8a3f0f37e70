/*
 * Gathers the outcomes of redaction steps for one Redaction and folds them into a single
 * RedactorLogEntry. LogResult ignores null and Applied results and records a formatted message for
 * any other status. BuildLogEntry reports Failed if any Failed status was logged, Successful when
 * no messages exist, and otherwise Skipped with the messages joined by ';'.
 */
using System.Collections.Generic;
using GalnoRas.Redaction;

internal sealed class RedactionLogger
{
    private Redaction redaction;
    private TrialLimiter context;
    private bool failed;
    private List<string> messages;

    public RedactionLogger(Redaction redaction)
    {
        this.context = TrialLimiter.CreateForCurrentMode();
        this.failed = false;
        this.messages = new List<string>();
        this.redaction = redaction;
    }

    public TrialLimiter GetContext()
    {
        return context;
    }

    public bool HasFailed()
    {
        return failed;
    }

    public List<string> GetMessages()
    {
        return messages;
    }

    public void LogResult(string description, RedactionResult result)
    {
        if (result != null && result.Status != RedactionStatus.Applied)
        {
            // The failed flag latches: once true it stays true, and a later Skipped result cannot
            // clear it.
            if (!HasFailed())
            {
                failed = result.Status == RedactionStatus.Failed;
            }
            GetMessages().Add(string.Format("{0} {1} for {2}: {3}", GetType().Name, result.Status, description, result.ErrorMessage));
        }
    }

    public RedactorLogEntry BuildLogEntry()
    {
        string message = string.Join(";", GetMessages().ToArray());
        RedactionResult result;
        if (HasFailed())
        {
            result = RedactionResult.Failed(message);
        }
        else
        {
            result = GetMessages().Count == 0 ? RedactionResult.Successful() : RedactionResult.Skipped(message);
        }
        return new RedactorLogEntry(redaction, result);
    }
}
