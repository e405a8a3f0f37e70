/*
 * Tracks one process over a SignatureDocument: its timing, percentage progress and signature
 * counts, which it turns into start, progress and completion event arguments. Start must run
 * first, because it sets the label, the start stamp, the per-signature weight and the counters
 * that Advance and Complete build on. Each Advance adds one step, recomputes progress and elapsed
 * time, and marks the status InProgress. Complete stamps the end time, forces progress to 100 and
 * marks the status Completed. The Create methods only copy the current fields, so what they report
 * depends on which of these calls ran before.
 */
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using System;

internal sealed class ProcessTracker
{
  private ProcessType processType;
  private string label;
  private ProcessStatus status;
  private DateTime startTime;
  private long startTicks;
  private DateTime endTime;
  private long endTicks;
  private long elapsedTicks;
  /// <summary>
  /// The percentage one Advance step is worth, set by Start to 100 divided by the signature count.
  /// </summary>
  private Decimal weight;
  private Decimal stepCount;
  private int totalSignatures;
  private int processedSignatures;
  private int progress;
  private long lastTicks;
  private long resultTicks;

  internal ProcessTracker(ProcessType processType) => this.SetProcessType(processType);

  internal ProcessType GetProcessType() => this.processType;

  private void SetProcessType(ProcessType value) => this.processType = value;

  internal string GetLabel() => this.label;

  private void SetLabel(string value) => this.label = value;

  internal ProcessStatus GetStatus() => this.status;

  private void SetStatus(ProcessStatus value) => this.status = value;

  internal DateTime GetStartTime() => this.startTime;

  internal void SetStartTime(DateTime value) => this.startTime = value;

  internal long GetStartTicks() => this.startTicks;

  private void SetStartTicks(long value) => this.startTicks = value;

  internal DateTime GetEndTime() => this.endTime;

  private void SetEndTime(DateTime value) => this.endTime = value;

  internal long GetEndTicks() => this.endTicks;

  private void SetEndTicks(long value) => this.endTicks = value;

  internal long GetElapsedTicks() => this.elapsedTicks;

  private void SetElapsedTicks(long value) => this.elapsedTicks = value;

  internal Decimal GetWeight() => this.weight;

  private void SetWeight(Decimal value) => this.weight = value;

  internal Decimal GetStepCount() => this.stepCount;

  private void SetStepCount(Decimal value) => this.stepCount = value;

  internal int GetTotalSignatures() => this.totalSignatures;

  private void SetTotalSignatures(int value) => this.totalSignatures = value;

  internal int GetProcessedSignatures() => this.processedSignatures;

  private void SetProcessedSignatures(int value) => this.processedSignatures = value;

  internal int GetProgress() => this.progress;

  private void SetProgress(int value) => this.progress = value;

  internal long GetLastTicks() => this.lastTicks;

  private void SetLastTicks(long value) => this.lastTicks = value;

  internal long GetResultTicks() => this.resultTicks;

  internal void SetResultTicks(long value) => this.resultTicks = value;

  /// <summary>
  /// Uses the tick fields rather than the DateTime values, so it only makes sense after both Start
  /// and Complete have run.
  /// </summary>
  internal long GetDuration() => this.GetEndTicks() - this.GetStartTicks();

  internal void Start(SignatureDocument document, int signatureCount)
  {
    this.SetLabel(document.GetContent());
    this.SetStartTime(DateTime.UtcNow);
    DateTime started = this.GetStartTime();
    this.SetStartTicks(started.Ticks);
    this.SetProgress(0);
    this.SetStatus(ProcessStatus.None);
    // A zero count is treated as one so the weight division cannot divide by zero; progress then
    // reaches 100 on the first Advance.
    if (signatureCount == 0)
      signatureCount = 1;
    this.SetWeight(new Decimal(100) / (Decimal) signatureCount);
    this.SetStepCount(Decimal.Zero);
    this.SetTotalSignatures(signatureCount);
    this.SetProcessedSignatures(0);
    // Both lastTicks and resultTicks receive the document stream's length, not a time value.
    this.SetLastTicks(document.ReadSeekableStream().Length);
    this.SetResultTicks(this.GetLastTicks());
  }

  internal void Advance()
  {
    this.SetStepCount(this.GetStepCount() + Decimal.One);
    // Example with 3 signatures: the weight is 33.333…, so steps 1, 2 and 3 give 33, 66 and 99,
    // because the cast to int truncates; only Complete lifts progress to 100.
    Decimal num = this.GetStepCount() * this.GetWeight();
    this.SetProgress((int) num);
    // The cap matters when Advance runs more times than the signature count; processedSignatures
    // keeps counting past the total regardless.
    if (this.GetProgress() > 100)
      this.SetProgress(100);
    int processed = this.GetProcessedSignatures();
    this.SetProcessedSignatures(processed + 1);
    // Elapsed time is measured from the start stamp at every step, not from the previous step.
    this.SetElapsedTicks(DateTime.UtcNow.Ticks - this.GetStartTicks());
    this.SetStatus(ProcessStatus.InProgress);
  }

  internal void Complete()
  {
    this.SetEndTime(DateTime.UtcNow);
    DateTime ended = this.GetEndTime();
    // If the end lands on the same tick as the start, one tick is added so the reported duration
    // is not zero.
    if (ended.Ticks == this.GetStartTime().Ticks)
      ended = ended.AddTicks(1L);
    this.SetEndTime(ended);
    this.SetEndTicks(this.GetEndTime().Ticks);
    this.SetProgress(100);
    this.SetStatus(ProcessStatus.Completed);
  }

  internal ProcessStartEventArgs CreateStartEventArgs()
  {
    ProcessStartEventArgs processStartEventArgs = new ProcessStartEventArgs();
    processStartEventArgs.SetItemName(this.GetLabel());
    processStartEventArgs.Status = this.GetStatus();
    processStartEventArgs.Started = this.GetStartTime();
    processStartEventArgs.TotalSignatures = this.GetTotalSignatures();
    return processStartEventArgs;
  }

  internal ProcessProgressEventArgs CreateProgressEventArgs()
  {
    ProcessProgressEventArgs processProgressEventArgs = new ProcessProgressEventArgs();
    processProgressEventArgs.SetItemName(this.GetLabel());
    processProgressEventArgs.Status = this.GetStatus();
    processProgressEventArgs.Progress = this.GetProgress();
    processProgressEventArgs.Ticks = this.GetElapsedTicks();
    processProgressEventArgs.ProcessedSignatures = this.GetProcessedSignatures();
    return processProgressEventArgs;
  }

  internal ProcessCompleteEventArgs CreateCompleteEventArgs(bool success)
  {
    ProcessCompleteEventArgs completeEventArgs = new ProcessCompleteEventArgs(success);
    completeEventArgs.SetItemName(this.GetLabel());
    completeEventArgs.Status = this.GetStatus();
    completeEventArgs.Completed = this.GetEndTime();
    completeEventArgs.Ticks = this.GetDuration();
    completeEventArgs.TotalSignatures = this.GetTotalSignatures();
    return completeEventArgs;
  }
}
