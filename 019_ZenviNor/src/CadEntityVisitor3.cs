/*
 * Sets up a parsing node whose child scanners each recognise one kind of token, and gathers what
 * they report into a name/value record plus a stack of numbers. The constructor fills two ASCII
 * byte tables from resource strings and registers the children in a fixed order, adding the
 * pipeline child only when usePipeline is set. When a child reports, Notify sets the current
 * writer's name (from the ASCII text decoder) or its value and kind (from the others), then hands
 * on to the base class. The writer and stack exist only after ResetState or the setters have run,
 * so one of these must come before Notify.
 */
using System;
using System.Collections;
using System.Text;
internal sealed class CadEntityVisitor3 :
  SafeInvoker,
  IStackHolder
{
  private NameValuePair writer;
  private Stack stack;

  public CadEntityVisitor3(BufferSettings settings, SafeInvoker parent, bool usePipeline, bool pipelineFlag)
    : base(settings, parent)
  {
    this.dkep = new byte[][]
    {
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923309299))
    };
    this.prefixes = new byte[][]
    {
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923331336)),
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923436450)),
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711521)),
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711650)),
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711704)),
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709938)),
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709932)),
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709902)),
      Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923709896))
    };
    // AsciiTextDecoder must stay first, because ResetState casts GetChildren()[0] to it; when
    // enabled, the pipeline child goes just before TextDecoder2.
    ArrayList arrayList = new ArrayList();
    arrayList.Add(new AsciiTextDecoder(this, settings.GetPayload()));
    arrayList.Add(new EncodingTableStream(settings, this));
    arrayList.Add(new BraceBlockScanner(this, settings.GetPayload()));
    arrayList.Add(new BracketedTextScanner(this, settings.GetPayload()));
    arrayList.Add(new BalancedParenthesesScanner(this, settings.GetPayload()));
    arrayList.Add(new RecordRegistryHandler(settings, this));
    arrayList.Add(new AsciiStringReader2(this, settings.GetPayload()));
    arrayList.Add(new ParsedNumberRecord(this, settings.GetPayload()));
    if (usePipeline)
      arrayList.Add(new PipelineComponent(settings, this, pipelineFlag));
    arrayList.Add(new TextDecoder2(this, settings.GetPayload()));
    // ToArray throws InvalidCastException if any child is not a PatternNode.
    this.SetChildren((PatternNode[]) arrayList.ToArray(typeof (PatternNode)));
  }

  public NameValuePair GetWriter()
  {
    return this.writer;
  }

  public void SetWriter(NameValuePair value) => this.writer = value;

  public Stack GetStack()
  {
    return this.stack;
  }

  public void SetStack(Stack value) => this.stack = value;

  /// <summary>
  /// Each reset replaces the writer and stack and re-enables the name decoder so the next name can
  /// be read.
  /// </summary>
  public override void ResetState()
  {
    this.writer = new NameValuePair();
    this.stack = new Stack();
    ((AsciiTextDecoder) this.GetChildren()[0]).SetEnabled(true);
    base.ResetState();
  }

  protected override void AdvanceIndex(int index) => base.AdvanceIndex(index);

  /// <summary>
  /// Dispatch is by the source's runtime type; a source that matches no branch still reaches
  /// base.Notify.
  /// </summary>
  public override void Notify(object source)
  {
    AsciiTextDecoder asciiTextDecoder;
    AsciiStringReader2 asciiStringReader;
    BalancedParenthesesScanner parenthesesScanner;
    TextDecoder2 textDecoder;
    BraceBlockScanner braceBlockScanner;
    BracketedTextScanner bracketedTextScanner;
    ParsedNumberRecord parsedNumber;
    RecordRegistryHandler recordRegistry;
    PipelineComponent pipeline;
    EncodingTableStream encodingTable;
    if ((asciiTextDecoder = source as AsciiTextDecoder) != null)
    {
      this.writer.SetName(asciiTextDecoder.GetText());
    }
    else if ((asciiStringReader = source as AsciiStringReader2) != null)
    {
      this.writer.SetValue(asciiStringReader.GetText());
      this.writer.SetKind(RecordKind6.String);
    }
    else if ((parenthesesScanner = source as BalancedParenthesesScanner) != null)
    {
      this.writer.SetValue(parenthesesScanner.GetCapturedText());
      this.writer.SetKind(RecordKind6.String);
    }
    else if ((textDecoder = source as TextDecoder2) != null)
    {
      this.writer.SetValue(textDecoder.GetText());
      this.writer.SetKind(RecordKind6.String);
    }
    else if ((braceBlockScanner = source as BraceBlockScanner) != null)
    {
      this.writer.SetValue(braceBlockScanner.GetText());
      this.writer.SetKind(RecordKind6.Block);
    }
    else if ((bracketedTextScanner = source as BracketedTextScanner) != null)
    {
      this.writer.SetValue(bracketedTextScanner.GetResult());
      this.writer.SetKind(RecordKind6.Block);
    }
    else if ((parsedNumber = source as ParsedNumberRecord) != null)
    {
      this.writer.SetValue(parsedNumber.GetValue());
      this.writer.SetKind(RecordKind6.Number);
      // Parsed numbers also pile up on the stack until ResetState replaces it.
      this.GetStack().Push(parsedNumber.GetValue());
      // When the current name equals this resource string, the number becomes the source's chunk
      // size, truncated to int by the cast.
      if (this.writer.GetName() == ResourceStrings2.GetString(-923711739))
        this.GetSource().SetChunkSize((int) parsedNumber.GetValue());
    }
    else if ((recordRegistry = source as RecordRegistryHandler) != null)
    {
      this.writer.SetValue(recordRegistry.GetRecordSet());
      this.writer.SetKind(RecordKind6.RecordSet);
    }
    else if ((pipeline = source as PipelineComponent) != null)
    {
      this.writer.SetValue(pipeline.GetPipeline());
      this.writer.SetKind(RecordKind6.Pipeline);
    }
    else if ((encodingTable = source as EncodingTableStream) != null)
    {
      this.writer.SetValue(encodingTable.EncodedBytes());
      this.writer.SetKind(RecordKind6.Encoding);
    }
    base.Notify(source);
  }
}
