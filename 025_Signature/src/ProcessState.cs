/*
 * Tracks a signature-processing run and builds the start, progress and completion event args from
 * that state. Start must come first: it records the guid, start time and tick count, and computes
 * a per-item percentage step. Each Advance bumps the counter, recomputes the percentage and
 * elapsed ticks, and sets the status to InProgress. Complete pins progress to 100. Every setter
 * except SetStarted is private, so state otherwise changes only through these three methods.
 */
using System;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Handler;

internal sealed class ProcessState
{
    private string guid;
    private ProcessStatus status;
    private DateTime started;
    /// <summary>
    /// This holds milliseconds from Environment.TickCount, not DateTime ticks. The elapsed values
    /// reported are differences of these readings.
    /// </summary>
    private long startTicks;
    private DateTime completed;
    private long completedTicks;
    private long ticks;
    /// <summary>
    /// The percentage each processed item adds.
    /// </summary>
    private decimal step;
    /// <summary>
    /// The number of Advance calls, kept as a decimal so that counter times step keeps its fraction
    /// until the cast.
    /// </summary>
    private decimal counter;
    private int totalSignatures;
    private int processedSignatures;
    private int progress;

    internal string GetGuid()
    {
        return guid;
    }

    private void SetGuid(string value)
    {
        guid = value;
    }

    internal ProcessStatus GetStatus()
    {
        return status;
    }

    private void SetStatus(ProcessStatus value)
    {
        status = value;
    }

    internal DateTime GetStarted()
    {
        return started;
    }

    internal void SetStarted(DateTime value)
    {
        started = value;
    }

    internal long GetStartTicks()
    {
        return startTicks;
    }

    private void SetStartTicks(long value)
    {
        startTicks = value;
    }

    internal DateTime GetCompleted()
    {
        return completed;
    }

    private void SetCompleted(DateTime value)
    {
        completed = value;
    }

    internal long GetCompletedTicks()
    {
        return completedTicks;
    }

    private void SetCompletedTicks(long value)
    {
        completedTicks = value;
    }

    internal long GetTicks()
    {
        return ticks;
    }

    private void SetTicks(long value)
    {
        ticks = value;
    }

    internal decimal GetStep()
    {
        return step;
    }

    private void SetStep(decimal value)
    {
        step = value;
    }

    internal decimal GetCounter()
    {
        return counter;
    }

    private void SetCounter(decimal value)
    {
        counter = value;
    }

    internal int GetTotalSignatures()
    {
        return totalSignatures;
    }

    private void SetTotalSignatures(int value)
    {
        totalSignatures = value;
    }

    internal int GetProcessedSignatures()
    {
        return processedSignatures;
    }

    private void SetProcessedSignatures(int value)
    {
        processedSignatures = value;
    }

    internal int GetProgress()
    {
        return progress;
    }

    private void SetProgress(int value)
    {
        progress = value;
    }

    internal void Start(string processGuid, int total)
    {
        SetGuid(processGuid);
        SetStarted(DateTime.Now);
        SetStartTicks(Environment.TickCount);
        SetProgress(0);
        // The status stays None until the first Advance sets it to InProgress.
        SetStatus(ProcessStatus.None);
        // A zero total becomes 1 to avoid dividing by zero, so TotalSignatures then reports 1.
        // With a total of 3, the step is 33.33…
        total = total == 0 ? 1 : total;
        SetStep(100m / total);
        SetCounter(decimal.Zero);
        SetTotalSignatures(total);
        SetProcessedSignatures(0);
    }

    internal void Advance()
    {
        SetCounter(GetCounter() + decimal.One);
        decimal current = GetCounter() * GetStep();
        // The cast truncates. After 3 of 3 items, 99.99… becomes 99, and only Complete reports
        // 100.
        SetProgress((int)current);
        // This clamps the value when Advance is called more times than the total.
        if (GetProgress() > 100)
        {
            SetProgress(100);
        }
        SetProcessedSignatures(GetProcessedSignatures() + 1);
        SetTicks(Environment.TickCount - GetStartTicks());
        SetStatus(ProcessStatus.InProgress);
    }

    internal void Complete()
    {
        SetCompleted(DateTime.Now);
        SetCompletedTicks(Environment.TickCount);
        SetProgress(100);
        SetStatus(ProcessStatus.Completed);
    }

    internal ProcessStartEventArgs CreateStartEventArgs()
    {
        return new ProcessStartEventArgs
        {
            Guid = GetGuid(),
            Status = GetStatus(),
            Started = GetStarted(),
            TotalSignatures = GetTotalSignatures()
        };
    }

    internal ProcessProgressEventArgs CreateProgressEventArgs()
    {
        return new ProcessProgressEventArgs
        {
            Guid = GetGuid(),
            Status = GetStatus(),
            Progress = GetProgress(),
            Ticks = GetTicks(),
            ProcessedSignatures = GetProcessedSignatures()
        };
    }

    internal ProcessCompleteEventArgs CreateCompleteEventArgs()
    {
        return new ProcessCompleteEventArgs
        {
            Guid = GetGuid(),
            Status = GetStatus(),
            Completed = GetCompleted(),
            Ticks = GetCompletedTicks() - GetStartTicks(),
            TotalSignatures = GetTotalSignatures()
        };
    }
}
