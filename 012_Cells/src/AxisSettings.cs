/*
 * Holds the settings for one chart axis as fields, each read and written through a get/set method
 * pair. Several setters also change a second field: assigning a clip turns off auto-scroll,
 * assigning a start position switches the loop mode to Custom, and a positive total length clears
 * the frozen flag. The Adjusted getters read the same values but pass them through
 * ComputeLogarithm while the axis is locked. The virtual Default and template getters return null
 * here. GetSegmentCount and ComputeScale call them, so they work only once a subclass returns real
 * objects.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;

/// <summary>
/// Base class for axis settings. Subclasses override the null-returning virtual getters to supply
/// borders, the handler, the source and the binding.
/// </summary>
internal class AxisSettings : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsFinished;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ArrayList Entries;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string[] Names;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int FrameIndex;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal float ScaleX;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal float ScaleY;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal float Rotation;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal float Opacity;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal float Speed;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal float Weight;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double StartTime;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double EndTime;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double Position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double Duration;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsPaused;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsLooping;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsMuted;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsVisible;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected LabelPlacement Host;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsReady;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsActive;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AxisKind PlayState;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DateUnit CurrentClip;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AxisKind3 TargetTransform;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected double StartPosition;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ScaleMode LoopMode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ScaleMode FallbackMode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsLocked;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsCentered;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsHidden;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TickMode Easing;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected double TotalLength;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DateUnit PreviousClip;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected double LastValue;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected TickMode SecondaryEasing;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected double Delay;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DateUnit NextClip;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected double Rate;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AxisKind2 Options;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected int Capacity;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsDirty;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected int RepeatCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsPending;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsSelected;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsFrozen;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsEnabled;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool IsTracked;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected int ColumnCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected int RowCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool IsNew = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ArrayList Listeners = new ArrayList();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Side RenderMode = Side.Bottom;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected double LogBase = 10d;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool AutoScroll = true;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected string Text = string.Empty;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PointF Origin = PointF.Empty;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PointF Offset = PointF.Empty;

    public AxisSettings()
    {
    }

    internal LabelPlacement GetHost()
    {
        return Host;
    }

    internal void SetHost(LabelPlacement value)
    {
        Host = value;
    }

    /// <summary>
    /// True only when the play state is Category or SecondaryCategory. No other state, including
    /// the default enum value, qualifies unless it is one of these two.
    /// </summary>
    internal bool CanStart()
    {
        return GetPlayState() == AxisKind.Category || GetPlayState() == AxisKind.SecondaryCategory;
    }

    /// <summary>
    /// True only for the Value and SecondaryValue play states. A given state can never satisfy both
    /// CanStart and CanStop.
    /// </summary>
    internal bool CanStop()
    {
        return GetPlayState() == AxisKind.Value || GetPlayState() == AxisKind.SecondaryValue;
    }

    internal bool IsReady2()
    {
        return IsReady;
    }

    internal void SetReady(bool value)
    {
        IsReady = value;
    }

    internal Side GetRenderMode()
    {
        return RenderMode;
    }

    internal void SetRenderMode(Side value)
    {
        RenderMode = value;
    }

    public bool IsActive2()
    {
        return IsActive;
    }

    public void SetActive(bool value)
    {
        IsActive = value;
    }

    /// <summary>
    /// Base default is null. A subclass overrides this when it has a template to supply.
    /// </summary>
    public virtual CellBorder GetDefaultTemplate()
    {
        return null;
    }

    public virtual CellFormat5 GetDefaultEffect()
    {
        return null;
    }

    public virtual DocumentHost GetDefaultSource()
    {
        return null;
    }

    internal AxisKind GetPlayState()
    {
        return PlayState;
    }

    public DateUnit GetCurrentClip()
    {
        return CurrentClip;
    }

    /// <summary>
    /// Storing a clip also turns off AutoScroll. To get auto-scroll back, call SetAutoScroll(true)
    /// after this method, not before.
    /// </summary>
    public void SetCurrentClip(DateUnit value)
    {
        CurrentClip = value;
        SetAutoScroll(false);
    }

    public AxisKind3 GetTargetTransform()
    {
        return TargetTransform;
    }

    public void SetTargetTransform(AxisKind3 value)
    {
        TargetTransform = value;
    }

    public double GetStartPosition()
    {
        return StartPosition;
    }

    /// <summary>
    /// Also forces LoopMode to Custom. If you call SetLoopMode after this, that call replaces the
    /// Custom mode.
    /// </summary>
    public void SetStartPosition(double value)
    {
        StartPosition = value;
        LoopMode = ScaleMode.Custom;
    }

    public ScaleMode GetLoopMode()
    {
        return LoopMode;
    }

    /// <summary>
    /// Choosing Maximum also sets IsFinished. Choosing any other mode leaves IsFinished as it was,
    /// so an earlier Maximum stays recorded.
    /// </summary>
    public void SetLoopMode(ScaleMode value)
    {
        LoopMode = value;
        if (value == ScaleMode.Maximum)
        {
            IsFinished = true;
        }
    }

    public ScaleMode GetFallbackMode()
    {
        return FallbackMode;
    }

    public void SetFallbackMode(ScaleMode value)
    {
        FallbackMode = value;
    }

    public bool IsLocked2()
    {
        return IsLocked;
    }

    public void SetLocked(bool value)
    {
        IsLocked = value;
    }

    /// <summary>
    /// Virtual, so a subclass can supply a different base. Every Adjusted getter and RaisePower go
    /// through this method rather than reading the field.
    /// </summary>
    public virtual double GetLogBase()
    {
        return LogBase;
    }

    public virtual void SetLogBase(double value)
    {
        LogBase = value;
    }

    public bool IsCentered2()
    {
        return IsCentered;
    }

    public void SetCentered(bool value)
    {
        IsCentered = value;
    }

    public bool IsHidden2()
    {
        return IsHidden;
    }

    public void SetHidden(bool value)
    {
        IsHidden = value;
    }

    public bool IsAutoScroll()
    {
        return AutoScroll;
    }

    public void SetAutoScroll(bool value)
    {
        AutoScroll = value;
    }

    public virtual CellBorder GetPrimaryTemplate()
    {
        return null;
    }

    public virtual CellBorder GetSecondaryTemplate()
    {
        return null;
    }

    public TickMode GetEasing()
    {
        return Easing;
    }

    public void SetEasing(TickMode value)
    {
        Easing = value;
    }

    public double GetTotalLength()
    {
        return TotalLength;
    }

    /// <summary>
    /// Values of zero or below are ignored entirely. For example, SetTotalLength(-5) leaves both
    /// TotalLength and IsFrozen unchanged, while SetTotalLength(40) stores 40 and clears IsFrozen.
    /// </summary>
    public void SetTotalLength(double value)
    {
        if (value > 0d)
        {
            TotalLength = value;
            IsFrozen = false;
        }
    }

    public DateUnit GetPreviousClip()
    {
        return PreviousClip;
    }

    public void SetPreviousClip(DateUnit value)
    {
        PreviousClip = value;
    }

    public double GetLastValue()
    {
        return LastValue;
    }

    /// <summary>
    /// Storing a value also clears IsPending. SetRawLastValue stores the same field without
    /// touching that flag.
    /// </summary>
    public void SetLastValue(double value)
    {
        LastValue = value;
        IsPending = false;
    }

    public TickMode GetSecondaryEasing()
    {
        return SecondaryEasing;
    }

    public void SetSecondaryEasing(TickMode value)
    {
        SecondaryEasing = value;
    }

    public double GetDelay()
    {
        return Delay;
    }

    /// <summary>
    /// Assigning a delay always disables the settings through SetEnabled(false), even when the
    /// value is unchanged.
    /// </summary>
    public void SetDelay(double value)
    {
        Delay = value;
        SetEnabled(false);
    }

    public DateUnit GetNextClip()
    {
        return NextClip;
    }

    public void SetNextClip(DateUnit value)
    {
        NextClip = value;
    }

    public double GetRate()
    {
        return Rate;
    }

    /// <summary>
    /// Assigning a rate also clears IsSelected. SetRawRate writes the field without that side
    /// effect.
    /// </summary>
    public void SetRate(double value)
    {
        Rate = value;
        SetSelected(false);
    }

    /// <summary>
    /// Writes Rate without clearing IsSelected, unlike SetRate.
    /// </summary>
    internal void SetRawRate(double value)
    {
        Rate = value;
    }

    /// <summary>
    /// Writes LastValue but leaves IsPending as it is, unlike SetLastValue.
    /// </summary>
    internal void SetRawLastValue(double value)
    {
        LastValue = value;
    }

    public AxisKind2 GetOptions()
    {
        return Options;
    }

    public void SetOptions(AxisKind2 value)
    {
        Options = value;
    }

    public virtual HandlerBase GetDefaultHandler()
    {
        return null;
    }

    public int GetCapacity()
    {
        return Capacity;
    }

    /// <summary>
    /// Zero and negative capacities are ignored, so the previous capacity stays.
    /// </summary>
    public void SetCapacity(int value)
    {
        if (value > 0)
        {
            Capacity = value;
        }
    }

    public bool IsDirty2()
    {
        return IsDirty;
    }

    public void SetDirty(bool value)
    {
        IsDirty = value;
    }

    public int GetRepeatCount()
    {
        return RepeatCount;
    }

    /// <summary>
    /// A count below 1 is ignored and the previous count is kept.
    /// </summary>
    public void SetRepeatCount(int value)
    {
        if (value > 0)
        {
            RepeatCount = value;
        }
    }

    public virtual ShapeBase GetDefaultFilter()
    {
        return null;
    }

    public bool IsPending2()
    {
        return IsPending;
    }

    public void SetPending(bool value)
    {
        IsPending = value;
    }

    public bool IsSelected2()
    {
        return IsSelected;
    }

    public void SetSelected(bool value)
    {
        IsSelected = value;
    }

    public bool IsFrozen2()
    {
        return IsFrozen;
    }

    public void SetFrozen(bool value)
    {
        IsFrozen = value;
    }

    public bool IsEnabled2()
    {
        return IsEnabled;
    }

    public void SetEnabled(bool value)
    {
        IsEnabled = value;
    }

    public virtual IStyleSettings GetDefaultBinding()
    {
        return null;
    }

    /// <summary>
    /// While locked, returns the logarithm of TotalLength in the current log base. For example, a
    /// length of 1000 with base 10 gives 3. While unlocked, returns the raw value. The four
    /// Adjusted getters below follow the same rule.
    /// </summary>
    internal double GetAdjustedTotalLength()
    {
        return IsLocked2() ? ComputeLogarithm(GetTotalLength()) : GetTotalLength();
    }

    internal double GetAdjustedDelay()
    {
        return IsLocked2() ? ComputeLogarithm(GetDelay()) : GetDelay();
    }

    internal double GetAdjustedLastValue()
    {
        return IsLocked2() ? ComputeLogarithm(GetLastValue()) : GetLastValue();
    }

    internal double GetAdjustedRate()
    {
        return IsLocked2() ? ComputeLogarithm(GetRate()) : GetRate();
    }

    internal double GetAdjustedStartPosition()
    {
        return IsLocked2() ? ComputeLogarithm(GetStartPosition()) : GetStartPosition();
    }

    public string GetText()
    {
        return Text;
    }

    public void SetText(string value)
    {
        Text = value;
    }

    public bool IsTracked2()
    {
        return IsTracked;
    }

    public void SetTracked(bool value)
    {
        IsTracked = value;
    }

    internal int GetColumnCount()
    {
        return ColumnCount;
    }

    internal void SetColumnCount(int value)
    {
        ColumnCount = value;
    }

    internal int GetRowCount()
    {
        return RowCount;
    }

    internal void SetRowCount(int value)
    {
        RowCount = value;
    }

    /// <summary>
    /// Needs GetDefaultHandler to return a non-null handler. It returns 0 when that handler has no
    /// font. Otherwise it takes one fifth of the font height from ComputeScale and never returns
    /// less than 2.
    /// </summary>
    internal int GetSegmentCount()
    {
        if (GetDefaultHandler().GetFont() == null)
        {
            return 0;
        }
        // For example, a scale of 5 gives 1.0, which rounds to 1. The check below then raises it
        // to 2.
        int count = ExportHelper.RoundToInt(ComputeScale() * 0.2f);
        if (count < 2)
        {
            return 2;
        }
        return count;
    }

    /// <summary>
    /// Casts the default source to ChangeObserver. A source of any other type throws
    /// InvalidCastException here. Through that source's handler it measures the height of the
    /// default handler's font and rounds it up to a whole number.
    /// </summary>
    internal float ComputeScale()
    {
        FontMetrics2 metrics = ((ChangeObserver)GetDefaultSource()).Handler().GetMetrics();
        return ExportHelper.CeilingToInt(metrics.GetHeight(GetDefaultHandler().GetFont()));
    }

    /// <summary>
    /// Empty in the base class. Subclasses override it to do their per-tick work.
    /// </summary>
    [Toggle(true)]
    internal virtual void Tick()
    {
    }

    internal PointF GetOrigin()
    {
        return Origin;
    }

    internal void SetOrigin(PointF value)
    {
        Origin = value;
    }

    internal PointF GetOffset()
    {
        return Offset;
    }

    internal void SetOffset(PointF value)
    {
        Offset = value;
    }

    /// <summary>
    /// Inverse of ComputeLogarithm for the same base. For example, with base 10 a value of 2 gives
    /// 100.
    /// </summary>
    internal double RaisePower(double value)
    {
        return Math.Pow(GetLogBase(), value);
    }

    /// <summary>
    /// Negative inputs are clamped to 0 before the logarithm is taken. Math.Log of 0 yields
    /// negative infinity, so any value at or below zero maps to negative infinity. With base 10, an
    /// input of 100 gives 2.
    /// </summary>
    internal double ComputeLogarithm(double value)
    {
        if (value < 0d)
        {
            value = 0d;
        }
        return Math.Log(value, GetLogBase());
    }

    /// <summary>
    /// Releases nothing itself; it only suppresses finalization. Overrides that hold resources can
    /// free them and then call this base method.
    /// </summary>
    public virtual void Dispose()
    {
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Replaces Names with a new array of nulls, discarding any earlier names. A negative count
    /// makes the array creation throw OverflowException.
    /// </summary>
    internal void AllocateNames(int count)
    {
        Names = new string[count];
    }
}
