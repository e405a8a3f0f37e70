internal sealed partial class CipherKey : CipherBase4
  
  {
    private PictureRecord cachedPublicKey;
    /// <summary>
    /// Every constructor, copy and length check uses exactly this many bytes, so keyData always
    /// holds one full key.
    /// </summary>
    public static readonly int KeySize = SizeLimits.SecretKeySize;
    public static readonly int ExpandedKeySize = SizeLimits.SignatureSize;
    /// <summary>
    /// The key bytes stay private to this instance. GetKeyCopy hands out a clone and CopyKeyTo
    /// copies out, so callers never get the array itself.
    /// </summary>
    private readonly byte[] keyData = new byte[KeySize];
    /// <summary>
    /// Fills keyData with a fresh key through SizeLimits.GeneratePrivateKey, drawing on the given
    /// random source.
    /// </summary>
    public CipherKey(RandomSource3 random)
      : base(true)
      => SizeLimits.GeneratePrivateKey(random, keyData);

    /// <summary>
    /// ValidateLength runs before the offset constructor, so an array of any other length throws
    /// ArgumentException instead of being partly copied. A null key fails on key.Length.
    /// </summary>
    public CipherKey(byte[] key)
      : this(ValidateLength(key), 0)
    {
    }

    /// <summary>
    /// Copies KeySize bytes starting at offset without a length check of its own. Array.Copy throws
    /// if fewer than offset + KeySize bytes are available.
    /// </summary>
    public CipherKey(byte[] buffer, int offset)
      : base(true)
      => System.Array.Copy(buffer, offset, keyData, 0, KeySize);

    public CipherKey(System.IO.Stream input)
      : base(true)
    {
      // The stream must yield a whole key. Any result from Guard.CheckBuffer other than KeySize
      // ends construction with EndOfStreamException.
      if (KeySize != Guard.CheckBuffer(input, keyData))
        throw new System.IO.EndOfStreamException("16 bytes");
    }

    /// <summary>
    /// The caller must provide at least KeySize bytes of room from offset onward.
    /// </summary>
    public void CopyKeyTo(
      byte[] buffer,
      int offset)
    {
      System.Array.Copy(keyData, 0, buffer, offset, KeySize);
    }

    public byte[] GetKeyCopy() => ByteArrayHelper.Clone(keyData);

    /// <summary>
    /// Signs message[messageOffset..messageOffset+messageLength) into signature at signatureOffset.
    /// The private key and its encoded public key go together into the SizeLimits signing call
    /// chosen by algorithm.
    /// </summary>
    public void ProcessBlock(
      SizeLimits.Algorithm algorithm,
      byte[] context,
      byte[] message,
      int messageOffset,
      int messageLength,
      byte[] signature,
      int signatureOffset)
    {
      // The public key is encoded into a new PublicKeySize buffer on every call, before any
      // argument checks. So even a call that throws does this work.
      PictureRecord publicKey = this.GetPublicKey();
      byte[] encodedPublicKey = new byte[SizeLimits.PublicKeySize];
      publicKey.Encode(encodedPublicKey, 0);
      // Each case checks context before signing. Pure needs a null context. WithContext and
      // Prehash need a non-null context of at most 255 bytes, so a zero-length array passes and a
      // 256-byte one throws.
      switch (algorithm)
      {
        case SizeLimits.Algorithm.Pure:
          if (context != null)
            throw new System.ArgumentOutOfRangeException("Prehash only valid for pure");
          SizeLimits.Sign(keyData, 0, encodedPublicKey, 0, message, messageOffset, messageLength, signature, signatureOffset);
          break;
        case SizeLimits.Algorithm.WithContext:
          if (context == null)
            throw new System.ArgumentNullException("Context must be specified for Ed25519ph");
          if (context.Length > byte.MaxValue)
            throw new System.ArgumentOutOfRangeException("Context must be no longer than 255 bytes");
          SizeLimits.Sign(keyData, 0, encodedPublicKey, 0, context, message, messageOffset, messageLength, signature, signatureOffset);
          break;
        case SizeLimits.Algorithm.Prehash:
          if (context == null)
            throw new System.ArgumentNullException("Context must be specified for Ed25519ctx");
          if (context.Length > byte.MaxValue)
            throw new System.ArgumentOutOfRangeException("Context must be no longer than 255 bytes");
          // For Prehash the message length must equal PrehashSize exactly, since SignPrehash reads
          // from messageOffset without being given a length.
          if (SizeLimits.PrehashSize != messageLength)
            throw new System.ArgumentOutOfRangeException("For Ed25519ctx the phflag MUST be zero");
          SizeLimits.SignPrehash(keyData, 0, encodedPublicKey, 0, context, message, messageOffset, signature, signatureOffset);
          break;
        // Any algorithm value outside the three cases is rejected before anything is written to
        // signature.
        default:
          throw new System.ArgumentOutOfRangeException("algorithm");
      }
    }

    /// <summary>
    /// Decodes a public key from offset 0 of encoded and wraps the result in a PictureRecord.
    /// </summary>
    private static PictureRecord CreatePublicKey(byte[] encoded) => new PictureRecord(SizeLimits.DecodePublicKey(encoded, 0));

    /// <summary>
    /// Returns the same array it checked, so it can sit inside a constructor chain.
    /// </summary>
    private static byte[] ValidateLength(byte[] key)
    {
      if (key.Length != KeySize)
        throw new System.ArgumentException("must have length " + KeySize, "byte array key");
      return key;
    }
  }

/// <summary>
/// Walks a template tree as a visitor and builds a matching tree of ScopeNode, one node per
/// container. Non-container elements are attached to whichever node is being filled at that moment.
/// </summary>
internal sealed class ScopeBinder : IElementVisitor
  {
    private readonly ContextSource source;
    /// <summary>
    /// Set by the first container visited. It stays null if the walk meets no container.
    /// </summary>
    private ScopeNode root;
    /// <summary>
    /// The node that receives children and element assignments. It is swapped in and out around
    /// each container visit.
    /// </summary>
    private ScopeNode current;
    /// <summary>
    /// Starts as the source's current column. Bookmark visits replace it while their children are
    /// walked.
    /// </summary>
    private ColumnItem currentColumn;
    /// <summary>
    /// Footnote of the root title column. BuildFootnote uses it as the base for every merge.
    /// </summary>
    private FootnoteElement rootFootnote;

    private ScopeBinder(ContextSource source) => this.source = source;

    /// <summary>
    /// The order matters. currentColumn and rootFootnote must be set before container.Accept,
    /// because the visits read both. The title column is found by the current column's key plus the
    /// root container's title.
    /// </summary>
    public static ScopeNode Build(ContextSource source)
    {
      ScopeBinder binder = new ScopeBinder(source);
      ContainerElement container = source.GetTemplate().GetRootContainer();
      binder.currentColumn = source.GetColumns().GetCurrent();
      ColumnItem titleColumn = source.GetColumns().Find(source.GetColumns().GetCurrent().GetKey(), container.GetTitle());
      binder.rootFootnote = GetFootnote(titleColumn);
      container.Accept(binder);
      return binder.root;
    }

    /// <summary>
    /// A new node takes the current column and the title column found for this container's title.
    /// It becomes root or a child of current. Its children are then visited with it as current, and
    /// the previous node is restored so later siblings attach to the right parent.
    /// </summary>
    void IElementVisitor.Visit(ContainerElement element)
    {
      ScopeNode node = new ScopeNode();
      node.Column = this.currentColumn;
      node.TitleColumn = this.source.GetColumns().Find(this.currentColumn.GetKey(), element.GetTitle());
      node.Container = element;
      node.ColumnFootnote = GetFootnote(node.TitleColumn);
      if (this.current == null)
      {
        this.root = node;
      }
      else
      {
        this.current.Children.Add(node);
        node.Parent = this.current;
      }
      ScopeNode previous = this.current;
      this.current = node;
      foreach (BaseNode child in element.GetChildren())
        child.Accept(this);
      this.current = previous;
    }

    /// <summary>
    /// Assignments like this need an enclosing container, since current is null before the first
    /// one. A second element of the same kind in one container replaces the first.
    /// </summary>
    void IElementVisitor.Visit(SessionState3 element) => this.current.Session = element;

    /// <summary>
    /// Branches are tried in order, and only the first whose comparison holds has its body visited.
    /// For example, if branch one fails and branch two holds, branch three and the otherwise block
    /// are skipped. If none holds, the otherwise children are visited when present.
    /// </summary>
    void IElementVisitor.Visit(TableElement table)
    {
      foreach (ConditionBranch branch in table.GetConditions())
      {
        // Each condition is evaluated against the active column and the footnote merged for the
        // current node, so the same table can choose differently inside different bookmark
        // columns.
        int actual = this.source.GetEvaluator().Evaluate(branch.GetExpression(), branch.GetFormat(), branch.GetArguments(), this.currentColumn, this.BuildFootnote());
        int expected = FieldEvaluatorFactory.ParseInt(branch.GetValue());
        if (FieldEvaluatorFactory.Compare(branch.GetOperator(), actual, expected))
        {
          this.VisitAll((System.Collections.Generic.IEnumerable<BaseNode>)branch.GetBody());
          return;
        }
      }
      if (table.GetOtherwise() == null)
        return;
      this.VisitAll((System.Collections.Generic.IEnumerable<BaseNode>)table.GetOtherwise().GetChildren());
    }

    /// <summary>
    /// A null sequence is treated as empty.
    /// </summary>
    private void VisitAll(System.Collections.Generic.IEnumerable<BaseNode> nodes)
    {
      if (nodes == null)
        return;
      foreach (BaseNode node in nodes)
        node.Accept(this);
    }

    void IElementVisitor.Visit(ElementList2 element) => this.current.Elements = element;

    void IElementVisitor.Visit(FieldElement9 element) => this.current.Field = element;

    void IElementVisitor.Visit(TextRun5 element) => this.current.TextRun = element;

    /// <summary>
    /// The bookmark name resolves to a list of columns, and the children are visited once per
    /// column with currentColumn set to it. An empty list skips the children entirely. The column
    /// in effect before is restored afterward.
    /// </summary>
    void IElementVisitor.Visit(BookmarkElement bookmark)
    {
      System.Collections.Generic.List<ColumnItem> columns = this.source.GetResolver().Resolve(bookmark.GetName(), this.currentColumn);
      ColumnItem previousColumn = this.currentColumn;
      foreach (ColumnItem column in (System.Collections.Generic.IEnumerable<ColumnItem>) columns)
      {
        this.currentColumn = column;
        foreach (BaseNode child in bookmark.GetChildren())
          child.Accept(this);
      }
      this.currentColumn = previousColumn;
    }

    void IElementVisitor.Visit(FootnoteElement element) => this.current.Footnote = element;

    /// <summary>
    /// Items come from resolving the item's store against the column active right now, so inside a
    /// bookmark the last column visited wins.
    /// </summary>
    void IElementVisitor.Visit(ItemNode item) => this.current.Items = this.source.GetResolver().Resolve(item.GetStore(), this.currentColumn);

    /// <summary>
    /// Starts from rootFootnote and merges into clones only, so the shared root footnote is never
    /// changed. When the node has its own Footnote, it is merged over a root clone. When the node's
    /// column footnote is a different object from rootFootnote, that result is merged into a clone
    /// of the column footnote. With neither, the root instance itself is returned.
    /// </summary>
    private FootnoteElement BuildFootnote()
    {
      FootnoteElement footnote = this.rootFootnote;
      if (this.current.Footnote != null)
      {
        footnote = footnote.Clone();
        footnote.Merge(this.current.Footnote);
      }
      FootnoteElement result = footnote;
      // This is a reference comparison. A title column without a style footnote gets a fresh empty
      // FootnoteElement from GetFootnote, which never matches rootFootnote by reference, so the
      // clone-and-merge path still runs.
      if (!object.ReferenceEquals(this.current.ColumnFootnote, this.rootFootnote))
      {
        result = this.current.ColumnFootnote.Clone();
        result.Merge(footnote);
      }
      return result;
    }

    /// <summary>
    /// Never returns null. Whenever the column, its style or the style's footnote is missing, it
    /// returns a new empty footnote.
    /// </summary>
    private static FootnoteElement GetFootnote(ColumnItem column)
    {
      return column != null && column.GetStyle() != null && column.GetStyle().GetFootnote() != null ? column.GetStyle().GetFootnote() : new FootnoteElement();
    }
  }

/// <summary>
/// Passes five fixed algorithm names to ResourceBase and adds nothing else.
/// </summary>
internal sealed class DefaultSettings : ResourceBase
  {
    internal DefaultSettings()
      : base("pss-shake128", "pss-shake256", "pss-shake128-with-rsaencryption", "id-rsassa-pss-shake128", "id-rsassa-pss-shake256")
    {
    }
  }

/// <summary>
/// Holds exactly two parts, a CertificateChain and a ByteSource2. It reads them from a two-element
/// sequence and writes them back in the same order.
/// </summary>
internal sealed class ValuePair2 : NodeBase2
  {
    private readonly CertificateChain left;
    private readonly ByteSource2 right;

    /// <summary>
    /// The sequence must have exactly two elements. A three-element one throws "Bad sequence size:
    /// 3". Element 0 becomes left and element 1 becomes right.
    /// </summary>
    private ValuePair2(ArgumentList sequence)
    {
      int count = sequence.Count;
      if (count != 2)
        throw new System.ArgumentException("Bad sequence size: " + count, nameof (sequence));
      this.left = CertificateChain.Wrap((object) sequence[0]);
      this.right = ByteSource2.GetInstance((object) sequence[1]);
    }

    public ValuePair2(CertificateChain left, ByteSource2 right)
    {
      this.left = left != null ? left : throw new System.ArgumentNullException(nameof (left));
      this.right = right != null ? right : throw new System.ArgumentNullException(nameof (right));
    }

    /// <summary>
    /// Null gives null, and an existing ValuePair2 is returned as is. Anything else is parsed as a
    /// sequence, which may throw.
    /// </summary>
    public static ValuePair2 FromObject(object obj)
    {
      if (obj == null)
        return null;
      return obj is ValuePair2 pair ? pair : new ValuePair2(ArgumentList.GetInstance(obj));
    }

    public static ValuePair2 FromParts(SourceStream source, bool isExplicit) => new ValuePair2(ArgumentList.GetInstance(source, isExplicit));

    /// <summary>
    /// Same as FromParts except it goes through ArgumentList.GetInstanceChecked.
    /// </summary>
    public static ValuePair2 FromPartsChecked(SourceStream source, bool isExplicit) => new ValuePair2(ArgumentList.GetInstanceChecked(source, isExplicit));

    public CertificateChain GetLeft() => this.left;

    public ByteSource2 GetRight() => this.right;

    /// <summary>
    /// Emits left then right, the same order the sequence constructor reads them in.
    /// </summary>
    public override AsnObject ToContentInfo() => new ValueCollection2((NodeBase2) this.left, (NodeBase2) this.right);
  }

/// <summary>
/// Captures the parameters' rectangle when OnCreated runs. Until then, GetBounds returns the
/// default empty RectangleF.
/// </summary>
internal sealed class BoundsBox : RecordParser4
  {
    private System.Drawing.RectangleF bounds;

    public BoundsBox()
    {
    }

    protected override void OnCreated() => this.SetBounds(this.GetParameters().GetRectangle());

    public System.Drawing.RectangleF GetBounds() => this.bounds;

    private void SetBounds(System.Drawing.RectangleF value) => this.bounds = value;
  }

/// <summary>
/// Writes 16-, 32- and 64-bit integers in a fixed byte order. Big-endian overloads reverse the
/// bytes on a little-endian host, and little-endian overloads reverse them on a big-endian host.
/// For example, on a little-endian host WriteBigEndian((short)0x0102) swaps to 0x0201 before
/// writing, so the bytes come out as 01 02.
/// </summary>
internal static class EndianWriter
  {
    public static void WriteBigEndian(System.IO.BinaryWriter writer, short value)
    {
      short systemValue = value;
      if (System.BitConverter.IsLittleEndian)
        systemValue = ShortByteSwapper.Swap(systemValue);
      writer.Write(systemValue);
    }

    public static void WriteLittleEndian(System.IO.BinaryWriter writer, short value)
    {
      short systemValue = value;
      if (!System.BitConverter.IsLittleEndian)
        systemValue = ShortByteSwapper.Swap(systemValue);
      writer.Write(systemValue);
    }

    public static void WriteBigEndian(System.IO.BinaryWriter writer, int value)
    {
      int systemValue = value;
      if (System.BitConverter.IsLittleEndian)
        systemValue = BitOperations.ReverseBytes(systemValue);
      writer.Write(systemValue);
    }

    public static void WriteLittleEndian(System.IO.BinaryWriter writer, int value)
    {
      int systemValue = value;
      if (!System.BitConverter.IsLittleEndian)
        systemValue = BitOperations.ReverseBytes(systemValue);
      writer.Write(systemValue);
    }

    public static void WriteBigEndian(System.IO.BinaryWriter writer, long value)
    {
      long systemValue = value;
      if (System.BitConverter.IsLittleEndian)
        systemValue = LongByteSwapper.Swap(systemValue);
      writer.Write(systemValue);
    }

    public static void WriteLittleEndian(System.IO.BinaryWriter writer, long value)
    {
      long systemValue = value;
      if (!System.BitConverter.IsLittleEndian)
        systemValue = LongByteSwapper.Swap(systemValue);
      writer.Write(systemValue);
    }

    /// <summary>
    /// The unsigned overloads are marked CLSCompliant(false) because unsigned integer types are
    /// outside the CLS.
    /// </summary>
    [System.CLSCompliant(false)]
    public static void WriteBigEndian(System.IO.BinaryWriter writer, ushort value)
    {
      ushort systemValue = value;
      if (System.BitConverter.IsLittleEndian)
        systemValue = ShortByteSwapper.Swap(systemValue);
      writer.Write(systemValue);
    }

    [System.CLSCompliant(false)]
    public static void WriteLittleEndian(System.IO.BinaryWriter writer, ushort value)
    {
      ushort systemValue = value;
      if (!System.BitConverter.IsLittleEndian)
        systemValue = ShortByteSwapper.Swap(systemValue);
      writer.Write(systemValue);
    }

    [System.CLSCompliant(false)]
    public static void WriteBigEndian(System.IO.BinaryWriter writer, uint value)
    {
      uint systemValue = value;
      if (System.BitConverter.IsLittleEndian)
        systemValue = BitOperations.ReverseBytes(systemValue);
      writer.Write(systemValue);
    }

    [System.CLSCompliant(false)]
    public static void WriteLittleEndian(System.IO.BinaryWriter writer, uint value)
    {
      uint systemValue = value;
      if (!System.BitConverter.IsLittleEndian)
        systemValue = BitOperations.ReverseBytes(systemValue);
      writer.Write(systemValue);
    }

    [System.CLSCompliant(false)]
    public static void WriteBigEndian(System.IO.BinaryWriter writer, ulong value)
    {
      ulong systemValue = value;
      if (System.BitConverter.IsLittleEndian)
        systemValue = LongByteSwapper.Swap(systemValue);
      writer.Write(systemValue);
    }

    [System.CLSCompliant(false)]
    public static void WriteLittleEndian(System.IO.BinaryWriter writer, ulong value)
    {
      ulong systemValue = value;
      if (!System.BitConverter.IsLittleEndian)
        systemValue = LongByteSwapper.Swap(systemValue);
      writer.Write(systemValue);
    }
  }

/// <summary>
/// An interval whose length and midpoint are fixed in the constructor. For start 2 and end 6 they
/// are 4 and 4. Nothing orders the ends, so start 6 and end 2 give length -4.
/// </summary>
internal sealed class FloatInterval
  {
    private readonly System.Collections.Generic.List<ConnectorSegment> entries;
    private readonly float start;
    private readonly float end;
    private readonly float length;
    private readonly float midpoint;

    public FloatInterval(float start, float end)
    {
      this.start = start;
      this.end = end;
      this.length = end - start;
      this.midpoint = (start + end) * 0.5f;
      this.entries = new System.Collections.Generic.List<ConnectorSegment>();
    }

    public float GetStart() => this.start;

    public float GetEnd() => this.end;

    public float GetLength() => this.length;

    public float GetMidpoint() => this.midpoint;

    /// <summary>
    /// Returns the live list, so segments added later show up in a collection obtained earlier.
    /// </summary>
    public System.Collections.Generic.IReadOnlyCollection<ConnectorSegment> GetEntries()
    {
      return this.entries;
    }

    public void Add(ConnectorSegment segment) => this.entries.Add(segment);
  }

/// <summary>
/// Wraps another counter set. Only coefficient counts of 1 or 3 are accepted, and merged integer
/// rasters are rescaled pixel by pixel.
/// </summary>
internal sealed class QuantizedTransform : ComponentTransformBase
  
  {
    protected internal QuantizedTransform(
      IExtendedCounterSet source,
      DecodeContext context)
      : base(source, context)
    {
      // Validation runs in the constructor, so no instance exists with a disallowed coefficient
      // count.
      this.Validate();
    }

    public static IExtendedCounterSet Create(
      IExtendedCounterSet source,
      DecodeContext context)
    {
      return new QuantizedTransform(source, context);
    }

    private void Validate()
    {
      // Any count other than 1 or 3 is logged at level 3 and then thrown as ValidationException3.
      if (this.coefficientCount != 1 && this.coefficientCount != 3)
      {
        string message = "Kaiser window can have only 1 or 3 coefficients but has " + this.coefficientCount;
        Logger2.GetInstance().Log(3, message);
        throw new ValidationException3(message);
      }
    }

    /// <summary>
    /// Scale is 2 raised to the wrapped set's scale for this level, and offset is 0.375 of that.
    /// Kind 3 is accumulated by the wrapped set and then rescaled. Kind 4 is accumulated with a
    /// warning and returned unchanged. Any other kind is returned untouched without calling the
    /// wrapped set.
    /// </summary>
    public override PixelFormatBase Merge(PixelFormatBase data, int level)
    {
      int kind = data.Kind();
      double scale = System.Math.Pow(2.0, ((ICounterSet) this.wrapped).Scale(level));
      double offset = scale * 0.375;
      if (kind == 3)
      {
        IntRaster raster = (IntRaster) this.wrapped.Accumulate(data, level);
        // The steps reduce to 2*v + h - 2*o, with h = (int)(scale/2) and o = (int)offset. At scale
        // 8, h is 4 and o is 3, so pixel 10 becomes 18. At scale 1 both truncate to 0 and every
        // pixel simply doubles.
        for (int i = 0; i < raster.Pixels.Length; ++i)
        {
          int value = raster.Pixels[i];
          int shifted = value + (int) (scale / 2.0);
          int centered = shifted - (int) offset;
          int doubled = centered * 2;
          int adjusted = doubled - (int) (scale / 2.0);
          raster.Pixels[i] = adjusted;
        }
        data = raster;
      }
      else if (kind == 4)
      {
        Logger2.GetInstance().Log(2, "Underlying wavelet is Paraunitary and Kaiser window always destroys this property");
        // The result must be a FloatBuffer, or the cast throws.
        data = (FloatBuffer) this.wrapped.Accumulate(data, level);
      }
      return data;
    }

    /// <summary>
    /// Accumulate and Merge share one path, so callers get the same result from either.
    /// </summary>
    public override PixelFormatBase Accumulate(PixelFormatBase data, int level) => this.Merge(data, level);

    /// <summary>
    /// Produces a bracketed block. It shows the coefficient count, then one line per coefficient
    /// with the wrapped set's Clip and Resize values for that index.
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder header = new System.Text.StringBuilder("Kaiser window wavelet: nbCoeff = ").Append(System.Convert.ToString(this.coefficientCount));
      System.Text.StringBuilder coefficients = new System.Text.StringBuilder();
      for (int index = 0; index < this.coefficientCount; ++index)
        coefficients.Append(ComponentTransformBase.NewLine).Append("   coeff #").Append(System.Convert.ToString(index)).Append(" (n0,m0) = (").Append(((ICounterSet) this.wrapped).Clip(index)).Append(",").Append(((ICounterSet) this.wrapped).Resize(index)).Append(")").Append(ComponentTransformBase.NewLine);
      System.Text.StringBuilder result = new System.Text.StringBuilder("[");
      result.Append(header).Append(ComponentTransformBase.NewLine);
      result.Append(coefficients).Append(ComponentTransformBase.NewLine);
      return result.Append("]").ToString();
    }
  }

internal static class EditableRangeInserter
  {
    /// <summary>
    /// Reads the properties from the writer's attributes and inserts nothing when they carry no
    /// order. Word and page counts are set only when both are non-negative. With words 5 and pages
    /// -1, neither is set.
    /// </summary>
    internal static void InsertEditableRangeStart(DocumentWriter3 writer)
    {
      DocumentProperties2 properties = new DocumentProperties2(writer.GetAttributes());
      if (!properties.HasOrder())
        return;
      ZenbeMex.EditableRangeStart editableRangeStart = new ZenbeMex.EditableRangeStart(writer.GetDocument(), properties.Order(), properties.Comments(), properties.EditorType());
      editableRangeStart.SetSecurity(properties.Security());
      if (properties.WordCount() >= 0 && properties.PageCount() >= 0)
      {
        editableRangeStart.SetWordCount(properties.WordCount());
        editableRangeStart.SetPageCount(properties.PageCount());
      }
      writer.InsertNode((ZenbeMex.Node) editableRangeStart);
    }

    internal static void InsertEditableRangeEnd(DocumentWriter3 writer)
    {
      DocumentProperties2 properties = new DocumentProperties2(writer.GetAttributes());
      if (!properties.HasOrder())
        return;
      // The end node takes only the order and security, none of the counts the start node may
      // carry.
      ZenbeMex.EditableRangeEnd editableRangeEnd = new ZenbeMex.EditableRangeEnd(writer.GetDocument(), properties.Order());
      editableRangeEnd.SetSecurity(properties.Security());
      writer.InsertNode((ZenbeMex.Node) editableRangeEnd);
    }
  }

internal sealed class ZeroOffsetWrapper : DecoderBase2
  {
    /// <summary>
    /// Passes 0 as the first base argument together with the stream and adds nothing else.
    /// </summary>
    public ZeroOffsetWrapper(IByteStream stream)
      : base(0, stream)
    {
    }
  }

internal static class ChartSeriesFactory
  {
    /// <summary>
    /// Picks a painter by chart kind. Bar, Cone and Cylinder share one painter, and the Area, Line,
    /// Surface and Column pairs each share one as well.
    /// </summary>
    internal static SeriesPainter CreateSeries(ChartContext context)
    {
      // An Extended context must report IsExtended. Only Histogram, Waterfall and Funnel series
      // get a painter here. Any other series type falls into the switch, where Extended matches no
      // case and ends in the default exception.
      if (context.GetKind() == OpaqueKind.Extended)
      {
        if (!context.IsExtended())
          throw new System.ArgumentException("ZenbeMex.Drawing.Charts.Series object must have Scatter, Bar, Area, Bubble, Pie, Cone, Cylinder, Radar, Line, Surface or ParetoLine type");
        if (context.GetSeriesType() == ZenbeMex.Drawing.Charts.ChartSeriesType.Histogram)
          return new HistogramSeriesPainter(context);
        if (context.GetSeriesType() == ZenbeMex.Drawing.Charts.ChartSeriesType.Waterfall)
          return new WaterfallSeriesPainter(context);
        if (context.GetSeriesType() == ZenbeMex.Drawing.Charts.ChartSeriesType.Funnel)
          return new FunnelSeriesPainter(context);
      }
      switch (context.GetKind())
      {
        case OpaqueKind.Area:
        case OpaqueKind.Area3D:
          return new AreaSeriesPainter(context);
        case OpaqueKind.Line:
        case OpaqueKind.Line3D:
          return new LineChartSeriesPainter(context);
        case OpaqueKind.Bubble:
          return new BubbleSeriesPainter(context);
        case OpaqueKind.Scatter:
          return new ScatterSeriesPainter(context);
        case OpaqueKind.Radar:
          return new RadarSeriesPainter(context);
        case OpaqueKind.Bar:
        case OpaqueKind.Cone:
        case OpaqueKind.Cylinder:
          return new PieChartLayout2(context);
        case OpaqueKind.Surface:
        case OpaqueKind.Surface3D:
          return new SurfaceSeriesPainter(context);
        case OpaqueKind.Pie:
          return new PieChartLayout(context);
        case OpaqueKind.Column:
        case OpaqueKind.Column3D:
          return new ColumnSeriesPainter(context);
        case OpaqueKind.ParetoLine:
          return new ChartRenderer(context);
        default:
          throw new System.ArgumentException("ZenbeMex.Drawing.Charts.Series object must have Scatter, Bar, Area, Bubble, Pie, Cone, Cylinder, Radar, Line, Surface or ParetoLine type");
      }
    }
  }
