/*
 * Gathers several independent internal types that share no state with each other. AsyncHelpers is
 * a static toolkit for tasks: it starts and completes tasks, ties cancellation registrations to
 * task lifetimes, and gathers, annotates or rethrows exceptions. ObserveCompletion, CompleteTask
 * and ContinueWithCompletion together route a task's outcome into an IAsyncOperation's Fail or
 * Complete. The drawing types evaluate a quadratic Bezier segment in polynomial form and set up a
 * TextureBrush's wrap mode and transform for tiled image fills. The rest covers math layout nodes,
 * a base for objects written out as bytes, an IOException subtype, and a 239-bit field element
 * whose arithmetic FieldArithmetic2 performs on ulong limb arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using ZenbeMex;
using ZenbeMex.Math;

internal static class AsyncHelpers
{
    internal static readonly ISubscriptionContext DefaultContext;

    internal static readonly Task<bool> TrueTask;

    internal static readonly Task<bool> FalseTask;

    internal static readonly TaskCompletionSource<ResultValue> PendingSource;

    internal static readonly TimeSpan DefaultTimeout;

    internal static readonly Action<Exception> ExceptionHandler;

    /// <summary>
    /// Because of Conditional("DEBUG"), calls to this method and the evaluation of their arguments
    /// are removed from builds that lack the DEBUG symbol; the body is empty in every build.
    /// </summary>
    [Conditional("DEBUG")]
    internal static void DebugCheck(object value, bool condition)
    {
    }

    /// <summary>
    /// Try-pattern delegate for SpinTry: the return value reports success and the out parameter
    /// carries the result produced from the input state.
    /// </summary>
    internal delegate bool StateTryHandler<T0, T1>(T0 state, out T1 result);

    internal static bool SpinTry<TStateIn, TStateOut>(StateTryHandler<TStateIn, TStateOut> handler, TStateIn state, [MaybeNullWhen(false)] out TStateOut result)
    {
        for (int attempts = 16; attempts > 0; attempts--)
        {
            // The handler runs on every attempt, and the thread yields between failed attempts;
            // after 16 failures the method returns false.
            if (handler(state, out result))
            {
                return true;
            }

            System.Threading.Thread.Yield();
        }

        // The out parameter must be assigned on the failure path, so it gets default;
        // MaybeNullWhen(false) tells callers to check the return value before using it.
        result = default(TStateOut);
        return false;
    }

    /// <summary>
    /// Returns null when TryGetTarget reports that the target has been collected. Callers must pass
    /// a WeakReference&lt;T&gt; of the same T.
    /// </summary>
    internal static T GetWeakTarget<T>(object reference) where T : class
    {
        if (!(reference as WeakReference<T>).TryGetTarget(out T target))
        {
            return null;
        }

        return target;
    }

    /// <summary>
    /// Returns 0 when GetTaskOrNull finds no task, so callers need no null check.
    /// </summary>
    internal static int GetTaskId(IAsyncOperation operation)
    {
        Task task = GetTaskOrNull(operation);
        if (task == null)
        {
            return 0;
        }

        return task.Id;
    }

    /// <summary>
    /// Yields an empty string for a null operation, or the bare type name when no format source is
    /// given; only when both are present does it look up the task id.
    /// </summary>
    internal static string DescribeTarget(IAsyncOperation operation, IFormatSource source)
    {
        if (operation == null)
        {
            return string.Empty;
        }

        string name = operation.GetType().Name;
        if (source == null)
        {
            return name;
        }

        int id = GetTaskId(operation);
        try
        {
            // The type name is format argument 0 and the task id is argument 1: with a format of
            // "{0} #{1}", type Foo and id 7, the result is "Foo #7". A malformed format throws
            // FormatException, and the catch returns its message as the text instead.
            return string.Format(source.emty(), name, id);
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    internal static bool IsCancellation(Exception exception)
    {
        // TaskCanceledException derives from OperationCanceledException, so cancelled tasks also
        // count.
        return exception is OperationCanceledException;
    }

    internal static void RegisterCancellation(CancellationToken token, Task task, Action<object> callback, object state)
    {
        // A token that is already cancelled runs the callback synchronously on the caller's
        // thread, and no registration is made.
        if (token.IsCancellationRequested)
        {
            callback(state);
        }
        else if (token.CanBeCanceled)
        {
            // A token that can never be cancelled reaches neither branch, so the callback is never
            // registered.
            CancellationTokenRegistration registration = token.Register(callback, state);
            // Disposing the registration when the task finishes keeps the callback and its state
            // from staying attached to a long-lived token. The continuation uses the same token,
            // so when the token fires the continuation is cancelled instead; the registration has
            // already run in that case.
            task.ContinueWith(delegate (Task completed, object regToken)
            {
                CancellationTokenRegistration cancellationTokenRegistration = (CancellationTokenRegistration)regToken;
                cancellationTokenRegistration.Dispose();
            }, registration, token, WithDenyChildAttach(TaskContinuationOptions.None), TaskScheduler.Default);
        }
    }

    /// <summary>
    /// Throwing the exception here replaces its stack trace with one that starts in this method.
    /// The same instance is returned, not a copy.
    /// </summary>
    internal static Exception CaptureException(Exception exception)
    {
        try
        {
            throw exception;
        }
        catch
        {
            return exception;
        }
    }

    internal static void AttachContext<T>(Exception exception, T context, bool includeInner)
    {
        // A string context is used as is. Any other non-null value goes through ToString, and if
        // ToString throws, requestData stays null and nothing is attached.
        string requestData = context as string;
        if (requestData == null && context != null)
        {
            try
            {
                requestData = context.ToString();
            }
            catch
            {
            }
        }

        if (requestData == null)
        {
            return;
        }

        // The key is a fixed table entry, so every call writes under the same Data key. Because
        // SetDataIfAbsent never overwrites, the first context attached to an exception wins.
        SetDataIfAbsent(exception, StringTable.cgza(1246173720), requestData);
        // With includeInner, an AggregateException tags each direct inner exception, and any other
        // exception tags only its single InnerException. Deeper levels are left untouched.
        if (includeInner)
        {
            if (exception is AggregateException ex)
            {
                foreach (Exception item in ex.InnerExceptions)
                {
                    SetDataIfAbsent(item, StringTable.cgza(1246173720), requestData);
                }
            }
            else if (exception.InnerException != null)
            {
                SetDataIfAbsent(exception.InnerException, StringTable.cgza(1246173720), requestData);
            }
        }
    }

    /// <summary>
    /// Skips Data dictionaries that are fixed-size or read-only, and swallows any error from
    /// reading or writing an entry, so attaching context can never throw.
    /// </summary>
    private static void SetDataIfAbsent(Exception exception, string key, string value)
    {
        try
        {
            System.Collections.IDictionary data = exception.Data;
            if (data != null && !data.IsFixedSize && !data.IsReadOnly && data[key] == null)
            {
                data[key] = value;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// ExceptionDispatchInfo keeps the original stack trace when Throw rethrows the exception on a
    /// pool thread. The exception therefore surfaces there as unhandled, outside any caller's try
    /// block.
    /// </summary>
    internal static void DispatchOnThreadPool(Exception exception)
    {
        ExceptionDispatchInfo state = ExceptionDispatchInfo.Capture(exception);
        ThreadPool.QueueUserWorkItem(delegate (object tup)
        {
            ((ExceptionDispatchInfo)tup).Throw();
        }, state);
    }

    /// <summary>
    /// The list is created only on the first call, so callers can pass a null list and allocate
    /// nothing when nothing fails. With unwrap, an AggregateException contributes its inner
    /// exceptions flattened by one level only, so nested aggregates stay whole.
    /// </summary>
    internal static void CollectException([NotNull] ref List<Exception> exceptions, Exception exception, bool unwrap)
    {
        if (exceptions == null)
        {
            exceptions = new List<Exception>();
        }

        if (unwrap)
        {
            if (exception is AggregateException ex)
            {
                exceptions.AddRange(ex.InnerExceptions);
            }
            else
            {
                // For a non-aggregate, only its inner exception is kept, added as is; when there
                // is none, the exception itself goes into the list.
                exceptions.Add(exception.InnerException ?? exception);
            }
        }
        else
        {
            exceptions.Add(exception);
        }
    }

    /// <summary>
    /// Returns a task that has already run to completion with value, without involving any thread
    /// or scheduler.
    /// </summary>
    private static Task<bool> CreateCompletedTask(bool value)
    {
        var asyncTaskMethodBuilder = AsyncTaskMethodBuilder<bool>.Create();
        asyncTaskMethodBuilder.SetResult(value);
        return asyncTaskMethodBuilder.Task;
    }

    /// <summary>
    /// The source's task is completed with default(T) before it is returned, so awaiting it never
    /// waits.
    /// </summary>
    private static TaskCompletionSource<T> CreateCompletedSource<T>()
    {
        TaskCompletionSource<T> result = new TaskCompletionSource<T>();
        result.SetResult(default(T));
        return result;
    }

    /// <summary>
    /// The builder returns a task that has already faulted with exception. If exception is an
    /// OperationCanceledException, AsyncTaskMethodBuilder marks the task Canceled instead.
    /// </summary>
    internal static Task<TResult> FromException<TResult>(Exception exception)
    {
        var asyncTaskMethodBuilder = AsyncTaskMethodBuilder<TResult>.Create();
        asyncTaskMethodBuilder.SetException(exception);
        return asyncTaskMethodBuilder.Task;
    }

    internal static Task<TResult> CreateCanceledTask<TResult>(CancellationToken token)
    {
        // The task is never started here. If token is already cancelled, the Task constructor
        // creates it in the Canceled state; otherwise it stays in Created.
        Task<TResult> task = new Task<TResult>(() => default(TResult), token);
        return task;
    }

    internal static Task GetTaskOrNull(IAsyncOperation operation)
    {
        // Operations that do not support GetCompletion signal it with NotImplementedException or
        // NotSupportedException, and those map to null. Any other exception propagates to the
        // caller.
        try
        {
            return operation.GetCompletion();
        }
        catch (NotImplementedException)
        {
        }
        catch (NotSupportedException)
        {
        }

        return null;
    }

    /// <summary>
    /// The delegate receives syncRoot, sink and subscription as arguments rather than capturing
    /// them. Whenever the scope runs it, it calls bzzo with false while holding syncRoot's monitor,
    /// and the finally block releases the lock even if bzzo throws.
    /// </summary>
    internal static IDisposable ScheduleLocked<TOutput>(object syncRoot, IOutputSink<TOutput> sink, ISubscription<TOutput> subscription)
    {
        return ScopeFactory.CreateScope3<object, IOutputSink<TOutput>, ISubscription<TOutput>>(delegate (object sync, IOutputSink<TOutput> taskStorage, ISubscription<TOutput> streamContext)
        {
            Monitor.Enter(sync);
            try
            {
                taskStorage.bzzo(streamContext, false);
            }
            finally
            {
                Monitor.Exit(sync);
            }
        }, syncRoot, sink, subscription);
    }

    internal static bool IsValidTimeout(TimeSpan timeout)
    {
        // The cast truncates fractional milliseconds, so -1.5 ms becomes -1 and passes. -1 ms
        // (infinite) passes, -2 ms fails, and 25 days (2,160,000,000 ms) fails because it exceeds
        // int.MaxValue (2,147,483,647).
        long num = (long)timeout.TotalMilliseconds;
        return num >= -1 && num <= int.MaxValue;
    }

    internal static TaskContinuationOptions WithDenyChildAttach(TaskContinuationOptions options)
    {
        // DenyChildAttach stops tasks created with AttachedToParent inside the continuation from
        // attaching to it.
        return options | TaskContinuationOptions.DenyChildAttach;
    }

    internal static TaskCreationOptions CreateOptions(bool preferFairness)
    {
        // DenyChildAttach is always included; PreferFairness is added only when requested.
        TaskCreationOptions taskCreationOptions = TaskCreationOptions.DenyChildAttach;
        if (preferFairness)
        {
            taskCreationOptions |= TaskCreationOptions.PreferFairness;
        }

        return taskCreationOptions;
    }

    /// <summary>
    /// On the default scheduler, Start is called directly and any exception from it reaches the
    /// caller. Every other scheduler goes through StartTaskCore, which returns the failure instead
    /// of throwing it.
    /// </summary>
    internal static Exception StartTask(Task task, TaskScheduler scheduler)
    {
        if (scheduler == TaskScheduler.Default)
        {
            task.Start(scheduler);
            return null;
        }

        return StartTaskCore(task, scheduler);
    }

    private static Exception StartTaskCore(Task task, TaskScheduler scheduler)
    {
        Exception result = null;
        try
        {
            task.Start(scheduler);
        }
        catch (Exception ex)
        {
            // Reading task.Exception marks the task's fault as observed, so the runtime does not
            // later report it as an unobserved task exception.
            _ = task.Exception;
            result = ex;
        }

        return result;
    }

    internal static void ProcessQueue<T>(ISubscription<T> subscription, IWorkQueue<IAsyncQueue<T>, ISubscriptionContext> queue, ref List<Exception> exceptions)
    {
        // ayjm is called once before draining. The loop then runs until ayjk reports that no more
        // entries remain.
        queue.ayjm();
        KeyValuePair<IAsyncQueue<T>, ISubscriptionContext> entry;
        while (queue.ayjk(out entry))
        {
            try
            {
                // When TryTake succeeds, the same context and subscription are handed back through
                // Put. An exception from either call is collected, and the loop continues with the
                // next entry.
                if (entry.Key.TryTake(entry.Value, subscription))
                {
                    entry.Key.Put(entry.Value, subscription);
                }
            }
            catch (Exception ex)
            {
                CollectException(ref exceptions, ex, false);
            }
        }
    }

    internal static void CompleteTask(Task task, IAsyncOperation callback, Action<Exception> exceptionHandler)
    {
        // Only a faulted task produces an AggregateException. A cancelled task, like a successful
        // one, ends in Complete.
        AggregateException a = (task.IsFaulted ? task.Exception : null);
        try
        {
            if (a != null)
            {
                callback.Fail(a);
            }
            else
            {
                callback.Complete();
            }
        }
        catch (Exception e)
        {
            // With a handler, an exception thrown by the callback is passed to it and goes no
            // further. Without one, it is rethrown to the caller.
            if (exceptionHandler != null)
            {
                exceptionHandler(e);
                return;
            }

            throw;
        }
    }

    private static void ContinueWithCompletion(Task task, IAsyncOperation callback)
    {
        // The callback is passed as continuation state rather than captured, and the continuation
        // runs on the default scheduler with no cancellation token, so it always runs.
        task.ContinueWith(delegate (Task t, object tupleCallback)
        {
            IAsyncOperation operation = (IAsyncOperation)tupleCallback;
            AggregateException a = (t.IsFaulted ? t.Exception : null);
            try
            {
                if (a != null)
                {
                    operation.Fail(a);
                }
                else
                {
                    operation.Complete();
                }
            }
            catch (Exception e)
            {
                // An exception thrown by the callback cannot reach any caller from here. It is
                // only given a stack trace by CaptureException and is then dropped.
                CaptureException(e);
            }
        }, callback, CancellationToken.None, WithDenyChildAttach(TaskContinuationOptions.None), TaskScheduler.Default);
    }

    internal static void ObserveCompletion(Task task, IAsyncOperation callback)
    {
        // An already completed task is handled synchronously with no handler, so a callback
        // exception reaches the caller. A pending task is handled by a continuation whose callback
        // exceptions are dropped.
        if (task.IsCompleted)
        {
            CompleteTask(task, callback, null);
        }
        else
        {
            ContinueWithCompletion(task, callback);
        }
    }
}

/// <summary>
/// A chained node that first runs the rest of its chain and then applies a color taken from a
/// ColorSource2 to the target.
/// </summary>
internal sealed class ShadingApplier : ChainedNode
{
    private readonly ColorSource2 colorSource;

    internal ShadingApplier(DualValueHolder holder, IBindingDetails details, string name)
        : base(holder, name)
    {
        colorSource = new ColorSource2(details);
    }

    protected override Execution.ExecutionStatus ApplyColor(CommandRequest request, DualValueHolder target, IDictionary values, ExecutionState state)
    {
        // The chain runs before the color is read, so the color is applied after the downstream
        // nodes have run.
        ApplyToChain(request, values, state);
        Color color = colorSource.dgqi();
        // An ARGB of 0 (transparent black, which is also what Color.Empty yields) means no
        // shading, so nothing is applied. Either way the node returns Continue.
        if (color.ToArgb() != 0)
        {
            request.cisv((ErrorSource)target, color);
        }

        return Execution.ExecutionStatus.Continue;
    }
}

internal sealed class PropertyWriter2 : NodeWalker
{
    protected override void ProcessNode(BindingContext context, int index)
    {
        PropertySet properties = context.brtn();
        // The two conditions together mean index < bdum(). For example, with bdum() at 3, index 3
        // is skipped and indices 0 to 2 copy their key and value into the context.
        if (index != properties.aort.bdum() && index <= properties.aort.bdum())
        {
            string key = properties.aort.bdum(index);
            string value = properties.aoru.eesl(index);
            context.clry().cuvs(key, value);
        }
    }
}

/// <summary>
/// Quadratic Bezier segment built from the three points at index in a TriangleList. It stores the
/// curve in polynomial form, a*t^2-term + b*t + start, so that each evaluation needs only one
/// multiply-add per axis.
/// </summary>
internal sealed class BezierCurve
{
    private readonly PointF start;

    private readonly PointF control;

    private readonly PointF end;

    private readonly PointF quadraticTerm;

    private readonly PointF linearTerm;

    internal BezierCurve(TriangleList points, int index)
    {
        start = points.GetFirstPoint(index);
        control = points.GetSecondPoint(index);
        end = points.GetThirdPoint(index);
        // The coefficients are computed once in the constructor and kept for later evaluations.
        // For start (0,0), control (1,2) and end (2,0), quadraticTerm is (0,-4) and linearTerm is
        // (2,4).
        quadraticTerm = new PointF(QuadraticCoefficient(isX: true), QuadraticCoefficient(isX: false));
        linearTerm = new PointF(LinearCoefficient(isX: true), LinearCoefficient(isX: false));
    }

    internal PointF PointAt(float t)
    {
        // A t outside [0,1] does not throw; it yields PointF.Empty, which is (0,0) and cannot be
        // told apart from a real point at the origin.
        if (t < 0f || t > 1f)
        {
            return PointF.Empty;
        }

        // The endpoints are returned exactly, with no floating-point rounding from the polynomial.
        if (t == 0f)
        {
            return start;
        }

        if (t == 1f)
        {
            return end;
        }

        float x = Coordinate(t, isX: true);
        float y = Coordinate(t, isX: false);
        return new PointF(x, y);
    }

    private float Coordinate(float t, bool isX)
    {
        float quadratic = (isX ? quadraticTerm.X : quadraticTerm.Y);
        float linear = ((!isX) ? linearTerm.Y : linearTerm.X);
        float constant = ((!isX) ? start.Y : start.X);
        // The result is quadratic term times MathUtil.adye(t), plus t times the linear term, plus
        // the start coordinate.
        return quadratic * MathUtil.adye(t) + t * linear + constant;
    }

    private float QuadraticCoefficient(bool isX)
    {
        float first = ((!isX) ? start.Y : start.X);
        float middle = ((!isX) ? control.Y : control.X);
        float last = ((!isX) ? end.Y : end.X);
        // This is P0 - 2*P1 + P2 from the expanded Bezier formula: 0 - 2*2 + 0 = -4 for Y in the
        // class example.
        return first - 2f * middle + last;
    }

    private float LinearCoefficient(bool isX)
    {
        float first = ((!isX) ? start.Y : start.X);
        float middle = ((!isX) ? control.Y : control.X);
        // This is 2*(P1 - P0): 2*(2 - 0) = 4 for Y in the class example.
        return -2f * first + 2f * middle;
    }

    internal PointF GetQuadraticTerm()
    {
        return quadraticTerm;
    }

    internal PointF GetLinearTerm()
    {
        return linearTerm;
    }

    internal PointF GetStart()
    {
        return start;
    }
}

/// <summary>
/// Tiled image fill settings that Build applies to a TextureBrush and that ApplyLineStyle writes
/// out as an element with attributes. Equality and hashing cover all six settings.
/// </summary>
internal sealed class TiledImageFill : IShapeBuilder
{
    private AlignmentCode alignment;

    private double offsetX;

    private ShapeFormat2 wrapMode;

    private double offsetY;

    /// <summary>
    /// The scale factors default to 1.0, so a new fill keeps the image's own size; the offsets
    /// start at 0.
    /// </summary>
    private double scaleX = 1.0;

    private double scaleY = 1.0;

    /// <summary>
    /// Copies all six settings through their accessors. The two fills share no state afterwards,
    /// because every field is a value type.
    /// </summary>
    public IShapeBuilder Copy()
    {
        TiledImageFill copy = new TiledImageFill();
        copy.SetAlignment(GetAlignment());
        copy.SetOffsetX(GetOffsetX());
        copy.SetScaleX(GetScaleX());
        copy.SetOffsetY(GetOffsetY());
        copy.SetScaleY(GetScaleY());
        copy.SetWrapMode(GetWrapMode());
        return copy;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }

        // ArgumentGuard.byjo decides whether obj may be compared at all; the cast below relies on
        // it to reject objects that are not TiledImageFill.
        if (!ArgumentGuard.byjo(this, obj))
        {
            return false;
        }

        TiledImageFill other = (TiledImageFill)obj;
        // The enums must match exactly, while each double is compared through MathUtil.adye.
        if (other.GetAlignment() == GetAlignment() && other.GetWrapMode() == GetWrapMode() && MathUtil.adye(other.GetOffsetX(), GetOffsetX()) && MathUtil.adye(other.GetScaleX(), GetScaleX()) && MathUtil.adye(other.GetOffsetY(), GetOffsetY()) && MathUtil.adye(other.GetScaleY(), GetScaleY()))
        {
            return true;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return 0 ^ GetAlignment().GetHashCode() ^ GetOffsetX().GetHashCode() ^ GetScaleX().GetHashCode() ^ GetOffsetY().GetHashCode() ^ GetScaleY().GetHashCode() ^ GetWrapMode().GetHashCode();
    }

    /// <summary>
    /// The order matters. Every step appends to the brush transform, so scaling happens before the
    /// alignment translation and the user offset is applied last, in unscaled units.
    /// </summary>
    public void Build(TextureBrush brush, IBoundsSource boundsSource, ImageData3 image)
    {
        ApplyWrapMode(brush);
        ApplyScale(brush, image);
        ApplyAlignment(brush, boundsSource, image);
        ApplyOffset(brush);
    }

    private void ApplyAlignment(TextureBrush brush, IBoundsSource boundsSource, ImageData3 image)
    {
        float dx = 0f;
        float dy = 0f;
        // Alignment is measured on the image scaled by scaleX/scaleY. The bounds are moved to the
        // origin, so only their size counts and not their position.
        RectangleF imageRect = new RectangleF(0f, 0f, (float)image.evvl(), (float)image.evvm());
        AffineMatrix matrix = new AffineMatrix();
        matrix.Scale((float)scaleX, (float)scaleY, MatrixOrder.Append);
        imageRect = matrix.TransformRectangle(imageRect);
        PointF imageCenter = GeometryHelper2.CenterOfRectangle(imageRect);
        RectangleF bounds = boundsSource.fbbk();
        bounds = new RectangleF(0f, 0f, bounds.Width, bounds.Height);
        PointF boundsCenter = GeometryHelper2.CenterOfRectangle(bounds);
        AlignmentCode currentAlignment = GetAlignment();
        // Example: Center with bounds of 100x50 and an image of 20x10 at scale 1 gives
        // boundsCenter (50,25) and imageCenter (10,5), so dx is 40 and dy is 20. For TopRight, dx
        // is 100 - 20 = 80 and dy stays 0.
        switch (currentAlignment)
        {
        case AlignmentCode.TopLeft:
            break;
        case AlignmentCode.Top:
            dx = boundsCenter.X - imageCenter.X;
            break;
        case AlignmentCode.TopRight:
            dx = bounds.Right - imageRect.Right;
            break;
        case AlignmentCode.Left:
            dy = boundsCenter.Y - imageCenter.Y;
            break;
        case AlignmentCode.Center:
            dx = boundsCenter.X - imageCenter.X;
            dy = boundsCenter.Y - imageCenter.Y;
            break;
        case AlignmentCode.Right:
            dy = boundsCenter.Y - imageCenter.Y;
            dx = bounds.Right - imageRect.Right;
            break;
        case AlignmentCode.BottomLeft:
            dy = bounds.Bottom - imageRect.Bottom;
            break;
        case AlignmentCode.Bottom:
            dy = bounds.Bottom - imageRect.Bottom;
            dx = boundsCenter.X - imageCenter.X;
            break;
        case AlignmentCode.BottomRight:
            dy = bounds.Bottom - imageRect.Bottom;
            dx = bounds.Right - imageRect.Right;
            break;
        default:
            // Any alignment value that is not one of the nine listed ones throws instead of being
            // left unaligned.
            throw new ArgumentOutOfRangeException();
        }

        brush.ecdp().Translate(dx, dy, MatrixOrder.Append);
    }

    private void ApplyScale(TextureBrush brush, ImageData3 image)
    {
        AffineMatrix matrix = new AffineMatrix();
        matrix.Scale((float)scaleX, (float)scaleY, MatrixOrder.Append);
        // After the user scale, a second factor taken from UnitConverter4.dorv(1.0, …) of the
        // image's evvg and evvh values is applied per axis.
        matrix.Scale((float)UnitConverter4.dorv(1.0, image.evvg()), (float)UnitConverter4.dorv(1.0, image.evvh()), MatrixOrder.Append);
        brush.ecdp().Multiply(matrix, MatrixOrder.Append);
    }

    private void ApplyWrapMode(TextureBrush brush)
    {
        // Each ShapeFormat2 value maps one-to-one to a GDI+ WrapMode. Any other value throws, so
        // Build fails before changing the transform.
        switch (GetWrapMode())
        {
        case ShapeFormat2.Tile:
            brush.ecdp(WrapMode.Tile);
            break;
        case ShapeFormat2.FlipX:
            brush.ecdp(WrapMode.TileFlipX);
            break;
        case ShapeFormat2.FlipY:
            brush.ecdp(WrapMode.TileFlipY);
            break;
        case ShapeFormat2.FlipXY:
            brush.ecdp(WrapMode.TileFlipXY);
            break;
        default:
            throw new ArgumentOutOfRangeException();
        }
    }

    private void ApplyOffset(TextureBrush brush)
    {
        AffineMatrix matrix = new AffineMatrix();
        matrix.Translate((float)GetOffsetX(), (float)GetOffsetY(), MatrixOrder.Append);
        brush.ecdp().Multiply(matrix, MatrixOrder.Append);
    }

    public void ApplyLineStyle(AttributeWriter2 attributeWriter)
    {
        ElementWriter4 writer = attributeWriter.GetSettings();
        // Strict export mode is passed to AngleConverter.bjrd when the scale values are formatted.
        bool flag = attributeWriter.GetWarningInfo() == ExportMode3.Strict;
        // The start and end calls use the same key, and the attributes between them belong to that
        // element.
        writer.brdo(StringTable.cgza(1247250686));
        writer.eycm(StringTable.cgza(1247158656), GetOffsetX());
        writer.eycm(StringTable.cgza(1247250665), GetOffsetY());
        writer.eycp(StringTable.cgza(1247250656), AngleConverter.bjrd(GetScaleX(), flag));
        writer.eycp(StringTable.cgza(1247250655), AngleConverter.bjrd(GetScaleY(), flag));
        writer.eycp(StringTable.cgza(1247250646), DrawingEnumConverter.FormatShapeFormat(GetWrapMode()));
        writer.eycp(StringTable.cgza(1247250627), DrawingEnumConverter.FormatShapeOutline(GetAlignment()));
        writer.brdp(StringTable.cgza(1247250686));
    }

    [SpecialName]
    public ToneKind GetOptions()
    {
        return ToneKind.Tile;
    }

    internal AlignmentCode GetAlignment()
    {
        return alignment;
    }

    internal void SetAlignment(AlignmentCode value)
    {
        alignment = value;
    }

    internal ShapeFormat2 GetWrapMode()
    {
        return wrapMode;
    }

    internal void SetWrapMode(ShapeFormat2 value)
    {
        wrapMode = value;
    }

    internal double GetScaleX()
    {
        return scaleX;
    }

    internal void SetScaleX(double value)
    {
        scaleX = value;
    }

    internal double GetScaleY()
    {
        return scaleY;
    }

    internal void SetScaleY(double value)
    {
        scaleY = value;
    }

    internal double GetOffsetX()
    {
        return offsetX;
    }

    internal void SetOffsetX(double value)
    {
        offsetX = value;
    }

    internal double GetOffsetY()
    {
        return offsetY;
    }

    internal void SetOffsetY(double value)
    {
        offsetY = value;
    }

    bool IShapeBuilder.IsReady()
    {
        // Always reports false.
        return false;
    }
}

[Serializable]
internal sealed class DocumentIOException : IOException
{
    /// <summary>
    /// IOException subtype with the usual set of constructors. The protected SerializationInfo
    /// constructor lets formatter-based deserialization rebuild [Serializable] instances.
    /// </summary>
    public DocumentIOException()
    {
    }

    public DocumentIOException(string message)
        : base(message)
    {
    }

    public DocumentIOException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected DocumentIOException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        : base(info, context)
    {
    }
}

internal sealed class MathObjectFilter : NodeFilter
{
    private readonly MathObjectType objectType;

    private int level;

    internal MathObjectFilter(MathObjectType type)
    {
        // Only the eight listed object types are accepted. Any other type throws
        // InvalidOperationException, so every instance has one of these eight.
        switch (type)
        {
        case MathObjectType.Degree:
        case MathObjectType.Argument:
        case MathObjectType.Denominator:
        case MathObjectType.Numerator:
        case MathObjectType.FunctionName:
        case MathObjectType.Limit:
        case MathObjectType.SubscriptPart:
        case MathObjectType.SuperscriptPart:
            objectType = type;
            return;
        }

        throw new InvalidOperationException(StringTable.cgza(1246933367));
    }

    internal override bool Accepts(Node node)
    {
        return NodeFilter.aqfx(node);
    }

    internal int GetLevel()
    {
        return level;
    }

    internal void SetLevel(int value)
    {
        // The value is clamped to [-2, 2], so 5 becomes 2 and -7 becomes -2. A value of 0, after
        // clamping, leaves the current level unchanged.
        int clamped = ((value >= -2) ? ((value <= 2) ? value : 2) : (-2));
        if (clamped != 0)
        {
            level = clamped;
        }
    }

    [SpecialName]
    internal override bool IsInline()
    {
        return false;
    }

    [SpecialName]
    internal override bool IsBlock()
    {
        return false;
    }

    [SpecialName]
    internal override MathObjectType GetObjectType()
    {
        return objectType;
    }
}

internal abstract class DocumentOperationBase : OperationBase
{
    protected DocumentOperationBase(Document document, string name)
        : base(document, name)
    {
    }
}

/// <summary>
/// A deferred action that, when run, splits the group holding target so that target's chain of
/// wrappers ends up as a separate sibling between copies of the parent.
/// </summary>
internal sealed class MathGroupMerger : DeferredAction
{
    private readonly ElementBase4 target;

    internal MathGroupMerger(ElementBase4 element)
    {
        target = element;
    }

    internal override void MergeSiblings()
    {
        ElementBase4 element;
        // Climbs from target while the parent's ejhi matches a fixed table string. element ends as
        // the highest such ancestor, or target itself.
        for (element = target; element.Frame() != null && element.Frame().ejhi() == StringTable.cgza(1247037694); element = element.Frame())
        {
        }

        ElementBase4 parent = element.Frame();
        // The split only happens when a parent exists and CharClass.camq accepts its ejhi value;
        // otherwise the action does nothing.
        if (parent == null || !CharClass.camq(parent.ejhi()))
        {
            return;
        }

        List<ElementBase4> parts = new List<ElementBase4>();
        int index = parent.ejhj().aqos(element);
        int leadingCount = index;
        // With aqor() at 4 and element at index 1, leadingCount is 1 and trailingCount is 2.
        int trailingCount = parent.ejhj().aqor() - index - 1;
        ElementBase4 copy;
        int i;
        LayoutNode9 child;
        // A shallow copy of the parent is made only when there are children to move, so no empty
        // copies are created.
        if (trailingCount > 0)
        {
            copy = (ElementBase4)parent.ShallowCopy();
            for (i = 0; i < trailingCount; i++)
            {
                // Position index + 1 is read on every pass rather than index + 1 + i. The loop
                // relies on each aqor call on the parent's list bringing the next trailing child
                // into that slot.
                child = parent.ejhj()[index + 1];
                parent.ejhj().aqor(child);
                copy.ejhj().aqoq(child);
            }

            parts.Add(copy);
        }

        parent.ejhj().aqor((LayoutNode9)element);
        parts.Add(element);
        if (leadingCount > 0)
        {
            copy = (ElementBase4)parent.ShallowCopy();
            for (int j = 0; j < leadingCount; j++)
            {
                // Position 0 is read on every pass, in the same way as the trailing loop above.
                child = parent.ejhj()[0];
                parent.ejhj().aqor(child);
                copy.ejhj().aqoq(child);
            }

            parts.Add(copy);
        }

        // parts holds the trailing copy, then element, then the leading copy. Each is given to
        // aqoq at the same parentIndex, after aqor has been called on the grandparent's list with
        // the parent.
        ElementBase4 grandParent = parent.Frame();
        int parentIndex = grandParent.ejhj().aqos(parent);
        grandParent.ejhj().aqor((LayoutNode9)parent);
        foreach (ElementBase4 item in parts)
        {
            grandParent.ejhj().aqoq(parentIndex, (LayoutNode9)item);
        }
    }

    internal override bool SameOperand(DeferredAction action)
    {
        if (action is MathGroupMerger other)
        {
            // Two mergers count as the same only when they refer to the same element instance; any
            // other action type never matches.
            return (object)target == (object)other.target;
        }

        return false;
    }
}

/// <summary>
/// Base for objects that write themselves through a ByteWriter. It also holds a tag, a size, flags
/// and an item list, which are all fixed at construction.
/// </summary>
internal abstract class EncodableObject2
{
    private readonly int tag;

    private readonly int size;

    /// <summary>
    /// Stored as passed; the list is not copied.
    /// </summary>
    private readonly IndexedList<int> items;

    private readonly int flags;

    public abstract void WriteContent(ByteWriter writer);

    protected EncodableObject2(int tag, int size, int flags, IndexedList<int> items)
    {
        this.tag = tag;
        this.size = size;
        this.items = items;
        this.flags = flags;
    }

    public byte[] ToBytes()
    {
        // Each call writes the content again into a fresh MemoryStream and returns a new array.
        using (MemoryStream memoryStream = new MemoryStream())
        {
            ByteWriter writer = new ByteWriter(memoryStream);
            WriteContent(writer);
            return memoryStream.ToArray();
        }
    }

    public int GetSize()
    {
        return size;
    }

    public int GetTag()
    {
        return tag;
    }

    public int GetFlags()
    {
        return flags;
    }

    public IndexedList<int> GetItems()
    {
        return items;
    }
}

/// <summary>
/// A field element of bit length 239, held as ulong limbs. Every operation writes into a new array
/// from ArrayCopier.aqbm and wraps it in a new element. Operands are cast to Field239Element, so
/// mixing element types throws InvalidCastException.
/// </summary>
internal sealed class Field239Element : PowerBase
{
    protected internal readonly ulong[] Limbs;

    public Field239Element(BigNumber2 value)
    {
        // Rejects null and any value whose eugz() is negative or whose eugp() is above 239, the
        // field bit length.
        if (value == null || value.eugz() < 0 || value.eugp() > 239)
        {
            throw new ArgumentException(StringTable.cgza(1246137515), StringTable.cgza(1246137479));
        }

        Limbs = FieldArithmetic2.dqjg(value);
    }

    public Field239Element()
    {
        Limbs = ArrayCopier.aqbm();
    }

    /// <summary>
    /// Keeps the given array as is, so the caller must not change it afterwards.
    /// </summary>
    protected internal Field239Element(ulong[] limbs)
    {
        Limbs = limbs;
    }

    [SpecialName]
    public override bool IsZero()
    {
        return ArrayCopier.aqbk(Limbs);
    }

    [SpecialName]
    public override bool IsOne()
    {
        return ArrayCopier.aqbl(Limbs);
    }

    public override bool IsOdd()
    {
        // Odd means that the lowest bit of the first limb is set.
        return (Limbs[0] & 1) != 0;
    }

    public override BigNumber2 ToBigInteger()
    {
        return ArrayCopier.aqbm(Limbs);
    }

    [SpecialName]
    public override string FieldName()
    {
        return StringTable.cgza(1246137468);
    }

    [SpecialName]
    public override int FieldBitLength()
    {
        return 239;
    }

    public override IFieldElement Multiply(IFieldElement other)
    {
        ulong[] result = ArrayCopier.aqbm();
        // The operands are only read; the product goes into the new result array.
        FieldArithmetic2.dqjg(Limbs, ((Field239Element)other).Limbs, result);
        return new Field239Element(result);
    }

    public override IFieldElement Square()
    {
        ulong[] result = ArrayCopier.aqbm();
        FieldArithmetic2.dqjg(Limbs, result);
        return new Field239Element(result);
    }

    public override IFieldElement Times(IFieldElement other)
    {
        // Times and Multiply give the same result.
        return Multiply(other);
    }

    public override IFieldElement Divide(IFieldElement other)
    {
        ulong[] result = ArrayCopier.aqbm();
        FieldArithmetic2.dqjj(Limbs, ((Field239Element)other).Limbs, result);
        return new Field239Element(result);
    }

    public override IFieldElement MultiplyAdd(IFieldElement b, IFieldElement x, IFieldElement y)
    {
        return MultiplyAddCore(b, x, y);
    }

    public override IFieldElement MultiplyAddCore(IFieldElement b, IFieldElement x, IFieldElement y)
    {
        ulong[] ax = Limbs;
        ulong[] bx = ((Field239Element)b).Limbs;
        ulong[] xx = ((Field239Element)x).Limbs;
        ulong[] yx = ((Field239Element)y).Limbs;
        ulong[] accumulator = ArrayCopier.aqbn();
        // Both dqjk calls with three arguments write into the same accumulator from aqbn. Only the
        // final two-argument dqjk produces the result array, so the two pairs are combined before
        // that step.
        FieldArithmetic2.dqjk(ax, bx, accumulator);
        FieldArithmetic2.dqjk(xx, yx, accumulator);
        ulong[] result = ArrayCopier.aqbm();
        FieldArithmetic2.dqjk(accumulator, result);
        return new Field239Element(result);
    }

    public override IFieldElement DivideBy(IFieldElement other)
    {
        // The other element is first passed through Inverse, and the result then goes to Divide.
        return Divide(other.Inverse());
    }

    public override IFieldElement Identity()
    {
        return this;
    }

    public override IFieldElement Halve()
    {
        ulong[] result = ArrayCopier.aqbm();
        FieldArithmetic2.dqjm(Limbs, result);
        return new Field239Element(result);
    }

    public override IFieldElement MultiplyPair(IFieldElement x, IFieldElement y)
    {
        return MultiplyPairCore(x, y);
    }

    public override IFieldElement MultiplyPairCore(IFieldElement x, IFieldElement y)
    {
        ulong[] ax = Limbs;
        ulong[] xx = ((Field239Element)x).Limbs;
        ulong[] yx = ((Field239Element)y).Limbs;
        ulong[] accumulator = ArrayCopier.aqbn();
        // Like MultiplyAddCore, except that the first contribution comes from dqjo on this element
        // alone rather than from a pair.
        FieldArithmetic2.dqjo(ax, accumulator);
        FieldArithmetic2.dqjk(xx, yx, accumulator);
        ulong[] result = ArrayCopier.aqbm();
        FieldArithmetic2.dqjk(accumulator, result);
        return new Field239Element(result);
    }

    public override IFieldElement MultiplyByScalar(int count)
    {
        // Counts below 1, zero and negatives included, return this element itself rather than a
        // copy.
        if (count < 1)
        {
            return this;
        }

        ulong[] result = ArrayCopier.aqbm();
        FieldArithmetic2.dqjg(Limbs, count, result);
        return new Field239Element(result);
    }

    public override IFieldElement Power()
    {
        ulong[] result = ArrayCopier.aqbm();
        FieldArithmetic2.dqji(Limbs, result);
        return new Field239Element(result);
    }

    [SpecialName]
    public override bool IsIdentity()
    {
        return true;
    }

    public override int DiscreteLogBit()
    {
        // The value from FieldArithmetic2.dqjg is narrowed to int.
        return (int)FieldArithmetic2.dqjg(Limbs);
    }

    public override IFieldElement Inverse()
    {
        ulong[] result = ArrayCopier.aqbm();
        FieldArithmetic2.dqjj(Limbs, result);
        return new Field239Element(result);
    }

    public override IFieldElement Cube()
    {
        ulong[] result = ArrayCopier.aqbm();
        FieldArithmetic2.dqjl(Limbs, result);
        return new Field239Element(result);
    }

    public int GetDimension()
    {
        // These accessors return fixed values; GetM matches FieldBitLength.
        return 2;
    }

    public int GetM()
    {
        return 239;
    }

    public int GetK1()
    {
        return 158;
    }

    public int GetK2()
    {
        return 0;
    }

    public int GetK3()
    {
        return 0;
    }

    public override bool Equals(object obj)
    {
        // Objects that are not a Field239Element become null through the as cast, and so compare
        // unequal.
        return EqualsField(obj as Field239Element);
    }

    public override bool IsEqualTo(IFieldElement other)
    {
        return EqualsField(other as Field239Element);
    }

    public bool EqualsField(Field239Element other)
    {
        // The same instance is equal without comparing limbs. Otherwise ArrayCopier.aqbl compares
        // the two limb arrays.
        if ((object)this == (object)other)
        {
            return true;
        }

        if ((object)other == null)
        {
            return false;
        }

        return ArrayCopier.aqbl(Limbs, other.Limbs);
    }

    public override int GetHashCode()
    {
        // The constant is combined with ByteUtil.bxfu over the limbs starting at 0, with 4 as its
        // third argument. Equal elements have equal limbs, so their hashes match.
        return 23900158 ^ ByteUtil.bxfu(Limbs, 0, 4);
    }
}
