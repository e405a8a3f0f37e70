/*
 * Runs image masking over one raster image in two stages: a single decomposition, then any number
 * of improvement passes with extra masking arguments. An int state moves from 0 (new) to 1
 * (decomposing) to 2 (decomposed). Decompose is allowed only from 0 and improvements only from 2.
 * The masking task is created lazily and guarded by locks. Save writes the options, the task's
 * type name and the state, which the stream constructor reads back in that order.
 */
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Masking;
using SelneNo.Masking.Exceptions;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;
using SelneNo.ProgressManagement;
using System.Threading;
using System.IO;

internal sealed class MaskingSession : DisposableObject, IMaskingSession
{
    private readonly RasterImage rasterImage;
    private readonly MaskingOptions maskingOptions;
    private MaskingTask maskingTask;
    /// <summary>
    /// A decomposition that throws leaves this at 1, after which neither Decompose nor
    /// ImproveDecomposition is accepted.
    /// </summary>
    private int state;
    private readonly object syncRoot = new object();

    /// <summary>
    /// The static constructor runs before the first instance is created, so registration precedes
    /// every session.
    /// </summary>
    static MaskingSession()
    {
        MaskingOptionsRegistrar.RegisterOnce();
    }

    public MaskingSession(RasterImage rasterImage, MaskingOptions options)
    {
        this.rasterImage = rasterImage;
        this.maskingOptions = options;
        this.state = 0;
    }

    /// <summary>
    /// Restores a saved session, reading the fields in the order Save writes them. A restored state
    /// of 2 allows ImproveDecomposition right away.
    /// </summary>
    public MaskingSession(RasterImage rasterImage, Stream stream)
    {
        this.rasterImage = rasterImage;
        var reader = new BinaryReader(stream);
        this.maskingOptions = (MaskingOptions)ObjectSerializer.ReadObject(typeof(MaskingOptions), reader);
        this.maskingTask = MaskingFactory.ReadMasker(rasterImage, this.maskingOptions, reader);
        this.state = reader.ReadInt32();
    }

    public MaskingResult Decompose()
    {
        return this.DecomposeCore(new NullAsyncTaskState());
    }

    /// <summary>
    /// The state is checked here so the caller gets the exception at once. The task repeats the
    /// atomic check through MarkDecomposing when it runs.
    /// </summary>
    public IMaskingAsyncTask DecomposeAsync()
    {
        this.VerifyNotDisposed();
        if (this.state != 0)
        {
            throw new ImageMaskingException(StringDecoder.DecodeString(312911350));
        }

        return new DecomposeTask(this);
    }

    public MaskingResult ImproveDecomposition(IMaskingArgs maskAddings)
    {
        return this.ImproveDecompositionCore(maskAddings, new NullAsyncTaskState());
    }

    /// <summary>
    /// Fails at once unless decomposition has finished.
    /// </summary>
    public IMaskingAsyncTask ImproveDecompositionAsync(IMaskingArgs maskAddings)
    {
        this.VerifyNotDisposed();
        this.EnsureDecomposed();
        return new ImproveDecompositionTask(this, maskAddings);
    }

    /// <summary>
    /// The task is created first so WriteTypeName has an instance to write.
    /// </summary>
    public void Save(Stream stream)
    {
        this.VerifyNotDisposed();
        this.EnsureMaskingTask();
        var binaryWriter = new BinaryWriter(stream);
        ObjectSerializer.WriteObject(this.maskingOptions, typeof(MaskingOptions), binaryWriter);
        this.maskingTask.WriteTypeName(binaryWriter);
        binaryWriter.Write(this.state);
    }

    public void Save(string fileName)
    {
        using (Stream fs = File.OpenWrite(fileName))
        {
            this.Save(fs);
        }
    }

    protected override void ReleaseManagedResources()
    {
        // Exchange takes the task out atomically, so it is disposed at most once even if release
        // runs on two threads.
        var temp = Interlocked.Exchange(ref this.maskingTask, null);
        if (temp != null)
        {
            temp.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private void MarkDecomposing()
    {
        // Only the first caller moves the state from 0 to 1. A second or concurrent Decompose, or
        // one after completion, throws.
        if (Interlocked.CompareExchange(ref this.state, 1, 0) != 0)
        {
            throw new ImageMaskingException(StringDecoder.DecodeString(312911350));
        }
    }

    private void EnsureDecomposed()
    {
        if (this.state != 2)
        {
            throw new ImageMaskingException(StringDecoder.DecodeString(312911284));
        }
    }

    private MaskingResult DecomposeCore(IAsyncTaskState asyncTaskState)
    {
        this.VerifyNotDisposed();
        this.MarkDecomposing();
        this.EnsureMaskingTask();
        // Locking on the task serializes decomposition and improvement passes on it.
        lock (this.maskingTask)
        {
            this.maskingTask.Prepare();
            this.maskingTask.RunAsync(asyncTaskState, true);
            MaskingResult result = this.maskingTask.CreateResult();
            // Set only after the result exists, so a failure anywhere above leaves the state at 1.
            this.state = 2;
            return result;
        }
    }

    private MaskingResult ImproveDecompositionCore(IMaskingArgs maskAddings, IAsyncTaskState asyncTaskState)
    {
        this.VerifyNotDisposed();
        this.EnsureDecomposed();
        this.EnsureMaskingTask();
        lock (this.maskingTask)
        {
            this.maskingTask.SetMaskingArgs(maskAddings);
            this.maskingTask.RunAsync(asyncTaskState, false);
            return this.maskingTask.CreateResult();
        }
    }

    private void EnsureMaskingTask()
    {
        // Double-checked creation under syncRoot builds the task once, and only when both image
        // and options are present; otherwise it stays null.
        if (this.maskingTask == null && this.rasterImage != null && this.maskingOptions != null)
        {
            lock (this.syncRoot)
            {
                if (this.maskingTask == null && this.rasterImage != null && this.maskingOptions != null)
                {
                    // The image must implement IProgressSource, or this cast throws.
                    ProgressTracker.TryRaiseProgressEvent((IProgressSource)this.rasterImage, EventType.PreProcessing);
                    var options = (this.maskingOptions as AutoMaskingGraphCutOptions);
                    // Graph-cut auto options build their masking args from the image before the
                    // masker is created from them.
                    if (options != null)
                    {
                        options.BuildMaskingArgs(this.rasterImage);
                    }

                    this.maskingTask = MaskingFactory.CreateMasker(this.rasterImage, this.maskingOptions);
                }
            }
        }
    }

    private sealed class ImproveDecompositionTask : MaskingAsyncTaskBase
    {
        private readonly IMaskingArgs maskAddings;

        public ImproveDecompositionTask(MaskingSession session, IMaskingArgs maskAddings) : base(session)
        {
            this.maskAddings = maskAddings;
        }

        /// <summary>
        /// Runs the improvement with this task's own async state, and the stored result is what
        /// ComputeResult returns.
        /// </summary>
        protected override void ExecuteTask(IAsyncTaskState asyncTaskState)
        {
            this.SetResult(this.session.ImproveDecompositionCore(this.maskAddings, asyncTaskState));
        }
    }

    private sealed class DecomposeTask : MaskingAsyncTaskBase
    {
        public DecomposeTask(MaskingSession session) : base(session)
        {
        }

        protected override void ExecuteTask(IAsyncTaskState asyncTaskState)
        {
            this.SetResult(this.session.DecomposeCore(asyncTaskState));
        }
    }

    /// <summary>
    /// Keeps the result set by ExecuteTask. GetMaskingResult casts the base Result, and GetError
    /// expects Error to be set.
    /// </summary>
    private abstract class MaskingAsyncTaskBase : AsyncTaskBase, IMaskingAsyncTask
    {
        protected readonly MaskingSession session;
        private object result;

        protected MaskingAsyncTaskBase(MaskingSession session)
        {
            this.session = session;
        }

        protected object GetResult() => this.result;

        protected void SetResult(object result)
        {
            this.result = result;
        }

        protected override object ComputeResult() => this.GetResult();

        public MaskingResult GetMaskingResult() => (MaskingResult)this.Result;

        public string GetError() => this.Error.ToString();
    }
}
