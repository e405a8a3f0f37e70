using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Interprets PostScript programs.
/// </summary>
internal sealed class PostScriptParser
{
    private readonly PostScriptContext context;
    private readonly ExpressionEvaluator evaluator;
    private ColorProfileEntry currentFile;
    private SelneNo.DataRecoveryMode recoveryMode;
    // Parser's variable which is used if scope is exited.
    private readonly ScopeExitState scopeExitHandler;
    // Parser's variable which is used if a loop should be exited.
    private readonly LoopRunner loopHandler;
    private readonly RuntimeSettings systemParameters;

	/// <summary>
	/// Initializes a new instance of the <see cref="PostScriptParser"/> class.
	/// </summary>
	/// <param name="renderState">The render state.</param>
	public PostScriptParser(EpsRenderState renderState)
	{
		if (renderState == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312944785));
		}
		// The context is created first because the evaluator is built from it.
		context = new PostScriptContext(this, renderState);
		evaluator = new ExpressionEvaluator(context);
		scopeExitHandler = new ScopeExitState();
		// The handler is read through the property, so scopeExitHandler must already be assigned
		// here or the loop runner would get null.
		loopHandler = new LoopRunner(ScopeExitHandler);
		systemParameters = new RuntimeSettings();
	}

    public SelneNo.DataRecoveryMode RecoveryMode
    {
        get => recoveryMode;
        set => recoveryMode = value;
    }

	/// <summary>
	/// Gets the handler which manages scope exit.
	/// </summary>
	/// <value>
	/// The scope exit handler.
	/// </value>
	public ScopeExitState ScopeExitHandler
    {
        get => scopeExitHandler;
    }
	/// <summary>
	/// Gets the handler which manages loops.
	/// </summary>
	/// <value>
	/// The loop handler.
	/// </value>
	public LoopRunner LoopHandler
    {
        get => loopHandler;
    }

	/// <summary>
	/// Gets the system parameters.
	/// </summary>
	/// <value>
	/// The system parameters.
	/// </value>
	public RuntimeSettings SystemParameters
    {
        get => systemParameters;
    }
	/// <summary>
	/// Gets or sets the current file.
	/// </summary>
	/// <value>
	/// The current file.
	/// </value>
	public ColorProfileEntry CurrentFile
    {
        // Falls back to the top-level file from LoadStream whenever no nested file is being
        // processed.
        get => currentFile ?? context.PostScriptFile;
        set => currentFile = value;
    }
	/// <summary>
	/// Processes the PostScript program read from the stream.
	/// </summary>
	/// <param name="stream">The data stream.</param>
	public void LoadStream(Stream stream)
    {
        // Only one top-level program can run at a time. ResetState clears the slot when the run
        // finishes.
        if (context.PostScriptFile != null)
        {
            throw new ApplicationException(StringDecoder.DecodeString(312944804));
        }

        try
        {
            LoadFile(stream);
            // The whole token stream is executed before the state is reset.
            ProcessReader(context.PostScriptFile.TokenReader);
        }
        finally
        {
            ResetState();
        }
    }

    /// <summary>
    /// Runs already parsed objects in order. It returns early when a scope exit is pending and the
    /// current object does not end it.
    /// </summary>
    public void ProcessTokens(IEnumerable<object> objectsOnStack, bool silent)
    {
        object? key = default;
        foreach (var objectOnStack in objectsOnStack)
            {
                key = objectOnStack;
                evaluator.Execute(key, silent);
                if (CheckScopeExit(key))
                {
                    return;
                }
            }
    }

	/// <summary>
	/// Processes PostScript file.
	/// </summary>
	/// <param name="file">The PostScript file.</param>
	public void ProcessFile(ColorProfileEntry file)
    {
        if (file == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312944654));
        }
        // CurrentFile points at the nested file only while it runs. It is set back to its previous
        // value afterwards, so the outer file or the fallback to the top-level file resumes.
        ColorProfileEntry previousFile = currentFile;
        CurrentFile = file;
        try
        {
            ProcessReader(file.TokenReader);
        }
        finally
        {
            CurrentFile = previousFile;
        }
    }

    public void ProcessSource(ByteSegment2 program)
        {
            if (program == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312944645));
            }

            // The whole program is parsed into a list before any object is executed.
            ProcessTokens(ExpressionParser3.ReadList(new TokenReader(program)), false);
        }

	/// <summary>
	/// Loads the PS information from the data stream.
	/// </summary>
	/// <param name="stream">The data stream.</param>
	private void LoadFile(Stream stream)
    {
        // Rewinds so parsing always starts at the beginning. The stream must be seekable, or
        // setting Position throws NotSupportedException.
        stream.Position = 0;
        TokenReader tokenStream = new TokenReader(stream);
        context.PostScriptFile = new ColorProfileEntry(tokenStream, false);
    }

	private void ResetState()
    {
        // Clears a leftover exit so the next program does not start in the exiting state.
        if (ScopeExitHandler.IsExitingScope)
        {
            ScopeExitHandler.ResetExiting();
        }
        context.PostScriptFile = null;
    }

    /// <summary>
    /// Returns true only when the caller must stop. If ShouldStop accepts the key, the pending exit
    /// is consumed here and processing continues.
    /// </summary>
    private bool CheckScopeExit(object? key)
    {
        if (ScopeExitHandler.IsExitingScope)
        {
            if (ScopeExitHandler.ShouldStop(key))
            {
                ScopeExitHandler.ResetExiting();
                return false;
            }
            return true;
        }
        return false;
    }

    private void ProcessReader(TokenReader program)
        {
            string text;
            // The loop ends at end of input, when ReadValue returns null, or when an exit is
            // already pending before the next token is read.
            for (text = program.ReadValue(); text != null && !ScopeExitHandler.IsExitingScope; text = program.ReadValue())
            {
                object key = ExpressionParser3.ParseDatum(text);
                evaluator.Execute(key, false);
                if (CheckScopeExit(key))
                {
                    break;
                }
            }
        }
}
