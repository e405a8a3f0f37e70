/*
 * Base for processors that turn a byte cursor into a sequence reader and apply each item it
 * yields. Each instance builds its own working components, takes its item bag from the caller and
 * gets a logger from the service locator. Reporting suppresses repeated messages across all
 * instances through one static dictionary guarded by a lock.
 */
using System;
using System.Collections.Generic;

internal abstract class PipelineProcessorBase : IDocumentParts
{
    private static Dictionary<string, string> _reportedTokens = new Dictionary<string, string>();

    protected ProcessingOptions _options;
    protected PipelineStage _stage;
    protected RenderEngine _renderEngine;
    protected OperandStack _operands;
    protected FrameBuffer _frameBuffer;
    protected ItemBag _items;
    protected ILogger _logger;
    private DescriptorWrapperBase _pendingTask;
    private static readonly object _syncRoot = new object();

    #region Accessors
    /// <summary>
    /// Each getter returns the field in its body, not the one its name suggests: GetHeader gives
    /// the options, GetTables the stage, GetBlocks the render engine, and so on.
    /// </summary>
    public ProcessingOptions GetHeader() { return _options; }
    public PipelineStage GetTables() { return _stage; }
    public RenderEngine GetBlocks() { return _renderEngine; }
    public OperandStack GetObjects() { return _operands; }
    public FrameBuffer GetEntities() { return _frameBuffer; }
    public ILogger GetLogger() { return _logger; }
    public ItemBag GetSummary() { return _items; }
    public DescriptorWrapperBase GetPendingTask() { return _pendingTask; }
    public void SetPendingTask(DescriptorWrapperBase value) { _pendingTask = value; }
    #endregion

    public PipelineProcessorBase(ItemBag items)
    {
        _operands = new OperandStack();
        _options = new ProcessingOptions();
        _stage = new PipelineStage();
        _renderEngine = new RenderEngine();
        _frameBuffer = new FrameBuffer();
        _items = items;
        _logger = ServiceLocator.GetInstance().GetFirstProvider().CreateLogger();
    }

    #region Methods

    protected abstract SequenceReader2 CreateResult(ByteSegmentCursor cursor);

    protected abstract void ApplyResult(SequenceReader2 reader);

    public void Apply(ByteSegmentCursor cursor)
    {
        // Both CreateResult and every ApplyResult call run inside the try, so any failure,
        // including an earlier ProcessingException, surfaces wrapped in a new ProcessingException.
        try
        {
            SequenceReader2 reader = CreateResult(cursor);
            while (reader.MoveNext())
            {
                ApplyResult(reader);
            }
        }
        catch (Exception ex)
        {
            throw new ProcessingException(StringDecoder.DecodeString(312507031), ex);
        }
    }

    protected void ReportOnce(string token)
    {
        // Keys combine the runtime type's full name with the token, so each subclass logs a given
        // token once per process; entries are never removed.
        string completeToken = this.GetType().FullName + token;

        lock (_syncRoot)
        {
            if (!_reportedTokens.ContainsKey(completeToken))
            {
                _reportedTokens.Add(completeToken, token);
                _logger.LogMessage(string.Format(StringDecoder.DecodeString(312507060), token));
            }
        }
    }

    public delegate void CompletionCallback();
    #endregion
}
