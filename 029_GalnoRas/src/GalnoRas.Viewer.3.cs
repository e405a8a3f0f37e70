/*
 * Defines element nodes for a document tree. Every concrete type reports a tag name from
 * StringTable, and most also report their content categories. The ElementNode2 subclasses add a
 * ChildCount category and a ValidateChild rule that returns OptionalText2.Null to accept a child
 * or a formatted message to reject it. Types with typed state mostly share one pattern:
 * FromAttributes reads the typed keys into fields and copies the other attributes, Clone copies
 * the fields plus the other attributes, and Reset2 writes the fields back into the attribute list.
 * Setters touch only fields, so their changes reach the attributes only when Reset2 (or
 * ApplyAttributes for MediaElement) runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed partial class AnchorElement : ElementNode2, IResettable
{
  public AnchorElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678620017);

  /// <summary>
  /// Interactive is added only when the attribute list is non-empty and holds the key tested here.
  /// The empty check comes first, so Contains is never called on an empty list. Example: with no
  /// attributes the result is Flow, Phrasing, Embedded and FormAssociated.
  /// </summary>
  public override ContentCategory ContentCategories()
  {
    if (EnumerableExtensions.IsEmptySequence<ICssNode>(attributes) ? false : attributes.Contains(StringTable.Lookup(678598576)))
      return ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Embedded | ContentCategory.Interactive | ContentCategory.FormAssociated;
    return ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Embedded | ContentCategory.FormAssociated;
  }

  protected internal override ContentCategory ChildCount() => ContentCategory.None;

  /// <summary>
  /// A null child throws ArgumentNullException. A child is accepted when its tag matches one of the
  /// two names tested, one of which is the name ImageElement.TagName returns. It is also accepted
  /// when its runtime type derives directly from DateTimeElement2; BaseType matches a direct
  /// subclass such as DateTimeElement but not one further down. Any other child gets a message
  /// naming its tag and categories.
  /// </summary>
  public override OptionalText2 ValidateChild<T>(T a)
  {
    if (Validation.IsNull((object) a))
      throw new ArgumentNullException(StringTable.Lookup(678619980));
    if (a.TagName() == StringTable.Lookup(678619993) || a.GetType().BaseType == typeof (DateTimeElement2) || a.TagName() == StringTable.Lookup(678597495))
      return OptionalText2.Null;
    return new OptionalText2(string.Format(StringTable.Lookup(678619989), (object) a.TagName(), (object) a.ContentCategories()));
  }

  /// <summary>
  /// Pushes href and target back into the attribute list. A null href removes its key if present,
  /// and a non-null href overwrites it. Target is written whenever it is set or its key already
  /// exists, so an existing entry always takes the current field value.
  /// </summary>
  public void Reset2()
  {
    if (this.href == null && this.attributes.Contains(StringTable.Lookup(678439812)))
      this.attributes.Remove(StringTable.Lookup(678439812));
    else if (this.href != null)
      this.attributes.SetValue(StringTable.Lookup(678439812), this.href);
    if (this.target != null || this.attributes.Contains(StringTable.Lookup(678465886)))
      this.attributes.SetValue(StringTable.Lookup(678465886), this.target);
  }

  /// <summary>
  /// The fields are copied directly, and the two keys they own are left out of the attribute copy.
  /// The clone's attribute list therefore lacks those entries until Reset2 runs on it.
  /// </summary>
  protected internal override Node2 Clone()
  {
    AnchorElement clone = new AnchorElement()
    {
      target = this.target,
      href = this.href
    };
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678439812), StringTable.Lookup(678465886) });
    return clone;
  }

  internal string GetHref() => this.href;

  /// <summary>
  /// Blank or null input is stored as null, which Reset2 treats as absent and removes.
  /// </summary>
  internal void SetHref(string a) => this.href = TextFlow.IsNullOrBlank(a) ? (string) null : a;

  internal string GetTarget() => this.target;

  /// <summary>
  /// Uses the same normalization as SetHref, so a blank target is held as null.
  /// </summary>
  internal void SetTarget(string a) => this.target = TextFlow.IsNullOrBlank(a) ? (string) null : a;

  /// <summary>
  /// An empty list returns a bare element. A missing key leaves its field null, and a blank value
  /// becomes null through the setters. The remaining attributes are copied, while the two typed
  /// keys live only in the fields, matching Clone.
  /// </summary>
  public static AnchorElement FromAttributes(DeclarationList a)
  {
    AnchorElement x = new AnchorElement();
    if (EnumerableExtensions.IsEmptySequence<ICssNode>(a))
      return x;
    string y;
    if ((y = a.GetValueOf(StringTable.Lookup(678439812))) != null)
      x.SetHref(y);
    string s;
    if ((s = a.GetValueOf(StringTable.Lookup(678465886))) != null)
      x.SetTarget(s);
    DeclarationList.CopyExcept(a, x.Attributes(), new string[] { StringTable.Lookup(678439812), StringTable.Lookup(678465886) });
    return x;
  }
}
/// <summary>
/// A Flow and Phrasing element with no typed fields. Its clone copies the attribute list with no
/// key excluded, since no field mirrors an attribute.
/// </summary>
internal sealed class PhrasingFlowElement : AttributedNodeBase
{
  public PhrasingFlowElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678599087);

  public override ContentCategory ContentCategories() => ContentCategory.Flow | ContentCategory.Phrasing;

  protected internal override Node2 Clone()
  {
    PhrasingFlowElement clone = new PhrasingFlowElement();
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }
}
internal sealed class ChildCountElement : ElementNode2
{
  public ChildCountElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678599104);

  public override ContentCategory ContentCategories() => ContentCategory.Flow;

  protected internal override ContentCategory ChildCount() => ContentCategory.None;

  /// <summary>
  /// A null child throws. An exact IdentifiedElement, or a child with the tag tested here, is
  /// accepted with no further check. Otherwise the child must be exactly a BlockElement (flag1) or
  /// exactly a FlowElement or MarkerNode (flag2); any other type is rejected.
  /// </summary>
  public override OptionalText2 ValidateChild<T>(T a)
  {
    if (Validation.IsNull((object) a))
      throw new ArgumentNullException(StringTable.Lookup(678599135));
    if (a.GetType() == typeof (IdentifiedElement) || a.TagName() == StringTable.Lookup(678599124))
      return OptionalText2.Null;
    bool flag1 = a.GetType() == typeof (BlockElement);
    bool flag2 = a.GetType() == typeof (FlowElement) || a.GetType() == typeof (MarkerNode);
    if (!flag1 && !flag2)
      return new OptionalText2(string.Format(StringTable.Lookup(678598949), (object) a.TagName(), (object) a.ContentCategories()));
    // With no existing children, any block or flow-kind child is accepted.
    if (!this.HasChildren())
      return OptionalText2.Null;
    // Existing children are counted with is, so subclasses count too. This differs from the exact
    // type test applied to the new child.
    int num1 = 0;
    int num2 = 0;
    foreach (Node2 child in this.Children())
    {
      if (child is BlockElement)
        ++num1;
      else if (child is FlowElement || child is MarkerNode)
        ++num2;
    }
    // If the existing children already mix both kinds, any further block or flow-kind child is
    // rejected, and the message reports both counts.
    if (num1 > 0 && num2 > 0)
      return new OptionalText2(string.Format(StringTable.Lookup(678598979), (object) num1, (object) num2));
    // Otherwise the new child must match the kind already present. Example: with two BlockElement
    // children, adding a FlowElement gives num1 = 2, num2 = 0 and flag2 true, so a message with
    // its tag and 2 is returned. Adding a third BlockElement returns Null.
    if (num1 > 0 & flag2)
      return new OptionalText2(string.Format(StringTable.Lookup(678598724), (object) a.TagName(), (object) num1));
    return num2 > 0 & flag1 ? new OptionalText2(string.Format(StringTable.Lookup(678600694), (object) a.TagName(), (object) num2)) : OptionalText2.Null;
  }

  protected internal override Node2 Clone()
  {
    ChildCountElement clone = new ChildCountElement();
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }
}
internal sealed class TextElement2 : ComponentText
{
  public TextElement2()
  {
  }

  public TextElement2(string a) : base(a)
  {
  }

  public override string TagName() => StringTable.Lookup(678621090);

  public override ContentCategory ContentCategories() => ContentCategory.None;

  /// <summary>
  /// The text field is carried over along with the attribute list.
  /// </summary>
  protected internal override Node2 Clone()
  {
    TextElement2 clone = new TextElement2()
    {
      text = this.text
    };
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }
}
/// <summary>
/// Reports only Flow, and its clone copies attributes with nothing excluded.
/// </summary>
internal sealed class FlowElement2 : SectioningNodeBase
{
  public FlowElement2()
  {
  }

  public override string TagName() => StringTable.Lookup(678620345);

  public override ContentCategory ContentCategories() => ContentCategory.Flow;

  protected internal override Node2 Clone()
  {
    FlowElement2 clone = new FlowElement2();
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }
}
internal sealed partial class MediaElement : ElementNode2
{
  public MediaElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678596128);

  /// <summary>
  /// The controls field, not an attribute, decides Interactive. A SetControls call therefore shows
  /// here at once, even before ApplyAttributes writes it out.
  /// </summary>
  public override ContentCategory ContentCategories()
  {
    ContentCategory categories = ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Embedded;
    if (this.controls)
      categories |= ContentCategory.Interactive;
    return categories;
  }

  protected internal override ContentCategory ChildCount() => ContentCategory.None;

  /// <summary>
  /// A null child throws. A child whose tag equals this element's own tag, or the second name
  /// tested, is rejected with a fixed message, so one media element cannot hold another. Anything
  /// else is accepted.
  /// </summary>
  public override OptionalText2 ValidateChild<T>(T a)
  {
    if (Validation.IsNull((object) a))
      throw new ArgumentNullException(StringTable.Lookup(678593940));
    return a.TagName() == StringTable.Lookup(678596128) || a.TagName() == StringTable.Lookup(678594017) ? new OptionalText2(StringTable.Lookup(678594045)) : OptionalText2.Null;
  }

  /// <summary>
  /// Copies the four flags and both source fields. The five keys that ApplyAttributes regenerates
  /// from them are excluded, so the clone lacks those attributes until ApplyAttributes is called.
  /// </summary>
  protected internal override Node2 Clone()
  {
    MediaElement clone = new MediaElement()
    {
      loop = this.loop,
      controls = this.controls,
      muted = this.muted,
      autoplay = this.autoplay,
      sourceText = this.sourceText,
      sourceData = this.sourceData
    };
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678540669), StringTable.Lookup(678593807), StringTable.Lookup(678593816), StringTable.Lookup(678593897), StringTable.Lookup(678593894) });
    return clone;
  }

  /// <summary>
  /// Writes the fields into the attribute list. When sourceData is set, the source value is a's
  /// description of it, or its file name if a is null. Without sourceData the value is sourceText,
  /// or the empty string when that is blank. x may be null, in which case describe failures go
  /// unrecorded.
  /// </summary>
  public void ApplyAttributes(IDescriber a, RuleCollection x)
  {
    string s;
    if (this.sourceData == null)
    {
      s = TextFlow.IsNullOrBlank(this.sourceText) ? string.Empty : this.sourceText;
    }
    else if (a != null)
    {
      try
      {
        s = a.Describe(this.sourceData);
      }
      catch (Exception ex)
      {
        // A failing Describe does not propagate. When x is given, the error is logged with the
        // exception type, describer type, file name and image format, and the file name is used as
        // the source value.
        if (x != null)
          x.Add((INamed2) new ResourceErrorInfo(string.Format(StringTable.Lookup(678593906), (object) (ex == null ? StringTable.Lookup(678593756) : ex.GetType().Name), (object) a.GetType().Name, (object) this.sourceData.GetFileName(), (object) this.sourceData.GetImageInfo().GetFormat()), ex));
        s = this.sourceData.GetFileName();
      }
    }
    else
      s = this.sourceData.GetFileName();
    this.attributes.SetValue(StringTable.Lookup(678540669), s);
    // Each flag is written only when its attribute already exists or the flag is true. Example:
    // loop false with no attribute adds nothing, but loop false with an existing attribute
    // replaces it with a false setting.
    if (this.attributes.Contains(StringTable.Lookup(678593807)) || this.loop)
      this.attributes.ReplaceOrAdd((ICssNode) new OptionalSetting(StringTable.Lookup(678593807), this.loop));
    if (this.attributes.Contains(StringTable.Lookup(678593816)) || this.controls)
      this.attributes.ReplaceOrAdd((ICssNode) new OptionalSetting(StringTable.Lookup(678593816), this.controls));
    if (this.attributes.Contains(StringTable.Lookup(678593897)) || this.muted)
      this.attributes.ReplaceOrAdd((ICssNode) new OptionalSetting(StringTable.Lookup(678593897), this.muted));
    if (!this.attributes.Contains(StringTable.Lookup(678593894)) && !this.autoplay)
      return;
    this.attributes.ReplaceOrAdd((ICssNode) new OptionalSetting(StringTable.Lookup(678593894), this.autoplay));
  }

  public bool GetLoop() => this.loop;

  public void SetLoop(bool a) => this.loop = a;

  public bool GetControls() => this.controls;

  public void SetControls(bool a) => this.controls = a;

  public bool GetMuted() => this.muted;

  public void SetMuted(bool a) => this.muted = a;

  public bool GetAutoplay() => this.autoplay;

  public void SetAutoplay(bool a) => this.autoplay = a;

  public string GetSourceText() => this.sourceText;

  /// <summary>
  /// Blank text is stored as null.
  /// </summary>
  public void SetSourceText(string a) => this.sourceText = !TextFlow.IsNullOrBlank(a) ? a : (string) null;

  public StreamImageSource GetSourceData() => this.sourceData;

  public void SetSourceData(StreamImageSource a) => this.sourceData = a;

  /// <summary>
  /// An empty list returns a bare element. A non-blank source value that starts with the prefix
  /// tested here goes through DataUriHelper; when no payload comes back, the raw value is kept as
  /// sourceText. Values without the prefix also become sourceText.
  /// </summary>
  internal static MediaElement FromAttributes(DeclarationList a)
  {
    MediaElement x = new MediaElement();
    if (EnumerableExtensions.IsEmptySequence<ICssNode>(a))
      return x;
    string y;
    if (!TextFlow.IsNullOrBlank(y = a.GetValueOf(StringTable.Lookup(678540669))))
    {
      if (y.StartsWith(StringTable.Lookup(678475617), StringComparison.OrdinalIgnoreCase))
      {
        string s = DataUriHelper.ExtractDataUriPayload(y);
        if (s == null)
        {
          x.sourceText = y;
        }
        else
        {
          // The payload is base64-written into a new MemoryStream and wrapped in a
          // StreamImageSource named by a fresh Guid, so each parse gets a distinct name and
          // sourceText stays null.
          MemoryStream stream = new MemoryStream();
          DataUriHelper.WriteBase64(s, (Stream) stream, true);
          Guid guid = Guid.NewGuid();
          StreamImageSource source = new StreamImageSource(guid.ToString(), (Stream) stream, false);
          x.sourceData = source;
        }
      }
      else
        x.sourceText = y;
    }
    // The flags depend only on whether a key is present, not on its value. An attribute present
    // with any value, even an empty one, sets its flag to true.
    x.loop = a.Contains(StringTable.Lookup(678593807));
    x.controls = a.Contains(StringTable.Lookup(678593816));
    x.muted = a.Contains(StringTable.Lookup(678593897));
    x.autoplay = a.Contains(StringTable.Lookup(678593894));
    // The five typed keys are excluded from the copy because ApplyAttributes regenerates them from
    // the fields.
    DeclarationList.CopyExcept(a, x.Attributes(), new string[] { StringTable.Lookup(678540669), StringTable.Lookup(678593807), StringTable.Lookup(678593816), StringTable.Lookup(678593897), StringTable.Lookup(678593894) });
    return x;
  }
}
internal sealed partial class NamedElement : ElementNode2, IResettable
{
  public NamedElement()
    : this((string) null)
  {
  }

  /// <summary>
  /// Blank or null names are stored as null, so HasName reports false for them.
  /// </summary>
  public NamedElement(string a) => this.name = !TextFlow.IsNullOrBlank(a) ? a : (string) null;

  public string GetName() => this.name;

  public void SetName(string a) => this.name = !TextFlow.IsNullOrBlank(a) ? a : (string) null;

  public bool HasName() => this.name != null;

  public override string TagName() => StringTable.Lookup(678624241);

  public override ContentCategory ContentCategories() => ContentCategory.Flow | ContentCategory.Phrasing;

  protected internal override ContentCategory ChildCount() => ContentCategory.Phrasing;

  /// <summary>
  /// Without a name, every child is rejected with a message built from the child's upper-cased tag
  /// and categories. With a name, the base rule decides.
  /// </summary>
  public override OptionalText2 ValidateChild<T>(T a) => !this.HasName() ? new OptionalText2(string.Format(StringTable.Lookup(678624206), (object) a.TagName().ToUpperInvariant(), (object) a.ContentCategories())) : base.ValidateChild<T>(a);

  /// <summary>
  /// A null name removes its attribute; otherwise the attribute is overwritten with the name.
  /// </summary>
  public void Reset2()
  {
    if (this.name == null)
      this.attributes.Remove(StringTable.Lookup(678624089));
    else
      this.attributes.SetValue(StringTable.Lookup(678624089), this.name);
  }

  protected internal override Node2 Clone()
  {
    // The name passes through the constructor and is normalized again, and its key stays out of
    // the copied attributes.
    NamedElement clone = new NamedElement(this.name);
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678624089) });
    return clone;
  }

  /// <summary>
  /// A missing or blank name key ends up null through SetName. That leaves HasName false, so
  /// ValidateChild rejects every child until a name is set.
  /// </summary>
  internal static NamedElement FromAttributes(DeclarationList a)
  {
    NamedElement x = new NamedElement();
    if (EnumerableExtensions.IsEmptySequence<ICssNode>(a))
      return x;
    string a1 = a.GetValueOf(StringTable.Lookup(678624089));
    x.SetName(a1);
    DeclarationList.CopyExcept(a, x.Attributes(), new string[] { StringTable.Lookup(678624089) });
    return x;
  }
}
internal sealed class ContentElement : ElementNode2
{
  public ContentElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678597304);

  public override ContentCategory ContentCategories() => ContentCategory.Flow;

  protected internal override ContentCategory ChildCount() => ContentCategory.Flow;

  /// <summary>
  /// PlainNode children, including subclasses because the test uses is, are accepted outright. Null
  /// and all other children fall through to the base rule.
  /// </summary>
  public override OptionalText2 ValidateChild<T>(T a) => a != null && a is PlainNode ? OptionalText2.Null : base.ValidateChild<T>(a);

  protected internal override Node2 Clone()
  {
    ContentElement clone = new ContentElement();
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }
}
/// <summary>
/// Adds only a tag name to DateTimeElement2 and derives from it directly, which is what lets
/// AnchorElement.ValidateChild accept it. Its clone starts from the attribute list alone.
/// </summary>
internal sealed class DateTimeElement : DateTimeElement2
{
  public DateTimeElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678598222);

  protected internal override Node2 Clone()
  {
    DateTimeElement clone = new DateTimeElement();
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }
}
internal sealed partial class ImageElement : AttributedNodeBase, IResettable
{
  public ImageElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678597495);

  public override ContentCategory ContentCategories() => ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Embedded | ContentCategory.Interactive;

  /// <summary>
  /// Source is written when set or when its key already exists. A blank alt removes its key, and a
  /// non-blank alt overwrites it. Width and height are written as decimal text when positive or
  /// when their key already exists, so a zero with an existing key writes 0.
  /// </summary>
  public void Reset2()
  {
    if (this.source != null || this.attributes.Contains(StringTable.Lookup(678540669)))
      this.attributes.SetValue(StringTable.Lookup(678540669), this.source);
    if (TextFlow.IsNullOrBlank(this.alt) && this.attributes.Contains(StringTable.Lookup(678465886)))
      this.attributes.Remove(StringTable.Lookup(678465886));
    else if (!TextFlow.IsNullOrBlank(this.alt))
      this.attributes.SetValue(StringTable.Lookup(678465886), this.alt);
    if (this.width > (ushort) 0 || this.attributes.Contains(StringTable.Lookup(678504276)))
      this.attributes.SetValue(StringTable.Lookup(678504276), this.width.ToString());
    if (this.height <= (ushort) 0 && !this.attributes.Contains(StringTable.Lookup(678502550)))
      return;
    this.attributes.SetValue(StringTable.Lookup(678502550), this.height.ToString());
  }

  protected internal override Node2 Clone()
  {
    ImageElement clone = new ImageElement();
    clone.source = this.source;
    clone.alt = this.alt;
    clone.height = this.height;
    clone.width = this.width;
    // The four keys backed by fields are excluded, so Reset2 must run before the clone's attribute
    // list shows them.
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678540669), StringTable.Lookup(678465886), StringTable.Lookup(678504276), StringTable.Lookup(678502550) });
    return clone;
  }

  internal string GetSource() => this.source;

  internal void SetSource(string a) => this.source = TextFlow.IsNullOrBlank(a) ? (string) null : a;

  internal string GetAlt() => this.alt;

  internal void SetAlt(string a) => this.alt = TextFlow.IsNullOrBlank(a) ? (string) null : a;

  internal ushort GetWidth() => this.width;

  internal void SetWidth(ushort a) => this.width = a;

  internal ushort GetHeight() => this.height;

  internal void SetHeight(ushort a) => this.height = a;

  /// <summary>
  /// Width and height accept only an invariant-culture ushort above zero, with optional surrounding
  /// whitespace. Example: " 120 " gives 120, while "0", "-5", "70000" or a missing key leave the
  /// field at 0.
  /// </summary>
  internal static ImageElement FromAttributes(DeclarationList a)
  {
    ImageElement x = new ImageElement();
    if (EnumerableExtensions.IsEmptySequence<ICssNode>(a))
      return x;
    string a1;
    if ((a1 = a.GetValueOf(StringTable.Lookup(678540669))) != null)
      x.SetSource(a1);
    string a2;
    if ((a2 = a.GetValueOf(StringTable.Lookup(678465886))) != null)
      x.SetAlt(a2);
    ushort result1;
    if (ushort.TryParse(a.GetValueOf(StringTable.Lookup(678504276)), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, (IFormatProvider) CultureInfo.InvariantCulture, out result1) && result1 > (ushort) 0)
      x.SetWidth(result1);
    ushort result2;
    if (ushort.TryParse(a.GetValueOf(StringTable.Lookup(678502550)), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, (IFormatProvider) CultureInfo.InvariantCulture, out result2) && result2 > (ushort) 0)
      x.SetHeight(result2);
    DeclarationList.CopyExcept(a, x.Attributes(), new string[] { StringTable.Lookup(678540669), StringTable.Lookup(678465886), StringTable.Lookup(678504276), StringTable.Lookup(678502550) });
    return x;
  }
}
internal sealed class HeadingElement2 : ElementNode2
{
  public HeadingElement2()
  {
  }

  public override string TagName() => StringTable.Lookup(678620801);

  public override ContentCategory ContentCategories() => ContentCategory.Flow | ContentCategory.Heading;

  protected internal override ContentCategory ChildCount() => ContentCategory.Heading;

  /// <summary>
  /// Only exact HeadingNode or CaptionElement children pass; their subclasses do not. The rejection
  /// message uses the CLR type name rather than the tag.
  /// </summary>
  public override OptionalText2 ValidateChild<T>(T a)
  {
    if ((object) a == null)
      throw new ArgumentNullException(StringTable.Lookup(678620828));
    return !(a.GetType() == typeof (HeadingNode)) && !(a.GetType() == typeof (CaptionElement)) ? new OptionalText2(string.Format(StringTable.Lookup(678620905), (object) a.GetType().Name, (object) a.ContentCategories())) : OptionalText2.Null;
  }

  protected internal override Node2 Clone()
  {
    HeadingElement2 clone = new HeadingElement2();
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }
}
internal sealed class SectionContentElement : TableCellElementBase
{
  internal SectionContentElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678618771);

  /// <summary>
  /// The checks run in order. The child must carry Flow and must carry neither Sectioning nor
  /// Heading, which share one message. It also must not be exactly SelfNestingElement or
  /// FlowContentNode. Example: BaseElement reports Flow and Sectioning, so it fails the second
  /// check; HeadingElement2 reports Flow and Heading, so it fails the third.
  /// </summary>
  public override OptionalText2 ValidateChild<T>(T a)
  {
    if (Validation.IsNull((object) a))
      throw new ArgumentNullException(StringTable.Lookup(678618858));
    if ((a.ContentCategories() & ContentCategory.Flow) != ContentCategory.Flow)
      return new OptionalText2(string.Format(StringTable.Lookup(678618855), (object) a.TagName(), (object) a.ContentCategories()));
    if ((a.ContentCategories() & ContentCategory.Sectioning) == ContentCategory.Sectioning)
      return new OptionalText2(string.Format(StringTable.Lookup(678618736), (object) a.TagName(), (object) a.ContentCategories()));
    if ((a.ContentCategories() & ContentCategory.Heading) == ContentCategory.Heading)
      return new OptionalText2(string.Format(StringTable.Lookup(678618736), (object) a.TagName(), (object) a.ContentCategories()));
    if (a.GetType() == typeof (SelfNestingElement))
      return new OptionalText2(StringTable.Lookup(678618577));
    return a.GetType() == typeof (FlowContentNode) ? new OptionalText2(StringTable.Lookup(678618475)) : OptionalText2.Null;
  }

  /// <summary>
  /// Both spans are copied as fields, and the keys in TableCellElementBase.SpanAttributeNames are
  /// left out of the attribute copy.
  /// </summary>
  protected internal override Node2 Clone()
  {
    SectionContentElement clone = new SectionContentElement()
    {
      rowSpan = this.rowSpan,
      columnSpan = this.columnSpan
    };
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), TableCellElementBase.SpanAttributeNames);
    return clone;
  }

  /// <summary>
  /// Span parsing, including what happens on an empty list, is done by
  /// TableCellElementBase.ParseSpans.
  /// </summary>
  internal static SectionContentElement FromAttributes(DeclarationList a)
  {
    SectionContentElement x = new SectionContentElement();
    TableCellElementBase.ParseSpans((TableCellElementBase) x, a);
    return x;
  }
}
internal sealed partial class TableCellElement : AttributedNodeBase, IResettable
{
  /// <summary>
  /// span starts at 1, the smallest value SetSpan allows.
  /// </summary>
  public TableCellElement()
  {
    this.span = (byte) 1;
  }

  public CssLength2 GetScope() => this.scope;

  public void SetScope(CssLength2 a) => this.scope = a;

  public byte GetSpan() => this.span;

  /// <summary>
  /// Zero throws ArgumentOutOfRangeException; any byte from 1 to 255 is stored.
  /// </summary>
  public void SetSpan(byte a)
  {
    if ((int) a == 0)
      throw new ArgumentOutOfRangeException(StringTable.Lookup(678617864), (object) a, StringTable.Lookup(678617861));
    this.span = a;
  }

  public override string TagName() => StringTable.Lookup(678617972);

  public override ContentCategory ContentCategories() => ContentCategory.None;

  /// <summary>
  /// Span is written only when above 1 or already present, and scope only when non-empty or already
  /// present. A cell left at its defaults therefore adds no attributes.
  /// </summary>
  public void Reset2()
  {
    if ((int) this.span > 1 || this.attributes.Contains(StringTable.Lookup(678447870)))
      this.attributes.SetValue(StringTable.Lookup(678447870), this.span.ToString());
    if (this.scope.IsEmpty() && !this.attributes.Contains(StringTable.Lookup(678504276)))
      return;
    this.attributes.SetValue(StringTable.Lookup(678504276), this.scope.ToString());
  }

  protected internal override Node2 Clone()
  {
    TableCellElement clone = new TableCellElement();
    clone.scope = this.scope;
    clone.span = this.span;
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678447870), StringTable.Lookup(678504276) });
    return clone;
  }

  /// <summary>
  /// Span accepts an invariant-culture byte above zero, so "0", "300" or a missing key keep the
  /// default 1. Scope is set only when CssLength2.TryParse succeeds.
  /// </summary>
  internal static TableCellElement FromAttributes(DeclarationList a)
  {
    TableCellElement x = new TableCellElement();
    if (EnumerableExtensions.IsEmptySequence<ICssNode>(a))
      return x;
    byte result;
    if (byte.TryParse(a.GetValueOf(StringTable.Lookup(678447870)), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, (IFormatProvider) CultureInfo.InvariantCulture, out result) && (int) result > 0)
      x.span = result;
    CssLength2 a1;
    if (CssLength2.TryParse(a.GetValueOf(StringTable.Lookup(678504276)), out a1))
      x.scope = a1;
    DeclarationList.CopyExcept(a, x.Attributes(), new string[] { StringTable.Lookup(678447870), StringTable.Lookup(678504276) });
    return x;
  }
}
internal sealed class CaptionElement : ElementNode2
{
  public CaptionElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678619218);

  public override ContentCategory ContentCategories() => ContentCategory.Flow;

  protected internal override ContentCategory ChildCount() => ContentCategory.Phrasing;

  protected internal override Node2 Clone()
  {
    CaptionElement clone = new CaptionElement();
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }
}
internal abstract partial class DateTimeElement2 : ElementNode2, IResettable
{
  protected DateTimeElement2()
  {
  }

  /// <summary>
  /// The time part is appended unless the time is exactly midnight. Example: a value at 00:30 is
  /// written with its time.
  /// </summary>
  private static string FormatDateTime(DateTime a)
  {
    string str = a.ToString(StringTable.Lookup(678652487));
    if (a.TimeOfDay != TimeSpan.Zero)
      str = str + StringTable.Lookup(678437205) + a.ToString(StringTable.Lookup(678652502)) + StringTable.Lookup(678652327);
    return str;
  }

  public string GetDateText() => this.dateText;

  public void SetDateText(string a) => this.dateText = a;

  public DateTime GetDateTime() => this.dateTime;

  public void SetDateTime(DateTime a) => this.dateTime = a;

  public override ContentCategory ContentCategories() => ContentCategory.Flow | ContentCategory.Phrasing;

  protected internal override ContentCategory ChildCount() => ContentCategory.None;

  /// <summary>
  /// Every child is accepted here, with no null check, while ChildCount reports None.
  /// </summary>
  public override OptionalText2 ValidateChild<T>(T a) => OptionalText2.Null;

  /// <summary>
  /// A dateTime equal to DateTime.MinValue counts as unset and is not written, and a null dateText
  /// is skipped. This method only writes; it removes nothing.
  /// </summary>
  public void Reset2()
  {
    if (this.dateTime != DateTime.MinValue)
      this.attributes.SetValue(StringTable.Lookup(678624089), DateTimeElement2.FormatDateTime(this.dateTime));
    if (this.dateText == null)
      return;
    this.attributes.SetValue(StringTable.Lookup(678599265), this.dateText);
  }
}
internal sealed class ScriptElement : ElementNode2
{
  public ScriptElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678600033);

  public override ContentCategory ContentCategories() => ContentCategory.None;

  protected internal override ContentCategory ChildCount() => ContentCategory.Metadata;

  /// <summary>
  /// Children are refused outright: AllowsChildren is false, and the add and clear overrides throw
  /// NotSupportedException.
  /// </summary>
  public override bool AllowsChildren() => false;

  public override ElementNode2 AddChild(string a) => throw new NotSupportedException(StringTable.Lookup(678599810));

  public override ElementNode2 AddChildNode(string a) => throw new NotSupportedException(StringTable.Lookup(678599810));

  public override void ClearChildren() => throw new NotSupportedException(StringTable.Lookup(678599893));

  protected internal override Node2 Clone()
  {
    ScriptElement clone = new ScriptElement();
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }

  /// <summary>
  /// Looks up nodes by the tag tested and reads only the first match. Text is returned only when
  /// that node is a MetaElement2; null is returned when nothing matches or the node is another
  /// type.
  /// </summary>
  public string GetSourceType()
  {
    List<Node2> a;
    if (EnumerableExtensions.IsEmptySequence<Node2>(a = this.FindByTagName(StringTable.Lookup(678604873))))
      return (string) null;
    return a[0] is MetaElement2 meta ? meta.GetText() : (string) null;
  }

  /// <summary>
  /// Uses the same first-match lookup as GetSourceType, returning an Encoding only from an
  /// EncodedSourceNode.
  /// </summary>
  public Encoding GetEncoding()
  {
    List<Node2> a;
    if (EnumerableExtensions.IsEmptySequence<Node2>(a = this.FindByTagName(StringTable.Lookup(678597561))))
      return (Encoding) null;
    return a[0] is EncodedSourceNode source ? source.Encoding() : (Encoding) null;
  }
}
internal sealed class EmbeddedElement : ElementNode2
{
  public EmbeddedElement()
  {
  }

  public override string TagName() => StringTable.Lookup(678621165);

  public override ContentCategory ContentCategories() => ContentCategory.Flow | ContentCategory.Phrasing;

  protected internal override ContentCategory ChildCount() => ContentCategory.Phrasing;

  protected internal override Node2 Clone()
  {
    EmbeddedElement clone = new EmbeddedElement();
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), (string[]) null);
    return clone;
  }
}
internal sealed partial class FormElement : AttributedNodeBase, IResettable
{
  public FormElement()
  {
  }

  public string GetMethod() => this.method;

  /// <summary>
  /// Blank input clears the field to null.
  /// </summary>
  public void SetMethod(string a)
  {
    if (TextFlow.IsNullOrBlank(a))
      this.method = (string) null;
    else
      this.method = a;
  }

  public string GetAction() => this.action;

  public void SetAction(string a)
  {
    if (TextFlow.IsNullOrBlank(a))
      this.action = (string) null;
    else
      this.action = a;
  }

  public override string TagName() => StringTable.Lookup(678618033);

  public override ContentCategory ContentCategories() => ContentCategory.None;

  /// <summary>
  /// Method is written when it is set or its key already exists, and action follows the same rule
  /// under its own key.
  /// </summary>
  public void Reset2()
  {
    if (this.attributes.Contains(StringTable.Lookup(678540669)) || this.method != null)
      this.attributes.SetValue(StringTable.Lookup(678540669), this.method);
    else if (this.method == null && this.attributes.Contains(StringTable.Lookup(678540669)))
      this.attributes.Remove(StringTable.Lookup(678540669));
    if (this.attributes.Contains(StringTable.Lookup(678465886)) || this.action != null)
      this.attributes.SetValue(StringTable.Lookup(678465886), this.action);
    else
    {
      if (this.action != null || !this.attributes.Contains(StringTable.Lookup(678465886)))
        return;
      this.attributes.Remove(StringTable.Lookup(678465886));
    }
  }

  protected internal override Node2 Clone()
  {
    FormElement clone = new FormElement()
    {
      method = this.method,
      action = this.action
    };
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678540669), StringTable.Lookup(678465886) });
    return clone;
  }

  /// <summary>
  /// Fields are read straight from the list, so a missing key leaves them null. The two keys they
  /// own are excluded from the attribute copy.
  /// </summary>
  internal static FormElement FromAttributes(DeclarationList a)
  {
    FormElement x = new FormElement();
    if (EnumerableExtensions.IsEmptySequence<ICssNode>(a))
      return x;
    x.method = a.GetValueOf(StringTable.Lookup(678540669));
    x.action = a.GetValueOf(StringTable.Lookup(678465886));
    DeclarationList.CopyExcept(a, x.Attributes(), new string[] { StringTable.Lookup(678540669), StringTable.Lookup(678465886) });
    return x;
  }
}
internal sealed partial class BaseElement : ElementNode2, IResettable
{
  public BaseElement()
  {
  }

  public string GetHref() => this.href;

  /// <summary>
  /// null clears href. Any other value must be accepted by Uri.TryCreate as a relative or absolute
  /// URI, or ArgumentException is thrown. The parsed Uri is discarded and the original string is
  /// stored.
  /// </summary>
  public void SetHref(string a)
  {
    if (a == null)
    {
      this.href = (string) null;
    }
    else
    {
      Uri result;
      if (!Uri.TryCreate(a, UriKind.RelativeOrAbsolute, out result))
        throw new ArgumentException(StringTable.Lookup(678599204), StringTable.Lookup(678599173));
      this.href = a;
    }
  }

  public override string TagName() => StringTable.Lookup(678599186);

  /// <summary>
  /// Because it reports Sectioning, SectionContentElement.ValidateChild rejects this element as a
  /// child.
  /// </summary>
  public override ContentCategory ContentCategories() => ContentCategory.Flow | ContentCategory.Sectioning;

  protected internal override ContentCategory ChildCount() => ContentCategory.Flow;

  /// <summary>
  /// A null href removes its attribute; otherwise the attribute is overwritten with href.
  /// </summary>
  public void Reset2()
  {
    if (this.href == null)
      this.attributes.Remove(StringTable.Lookup(678599265));
    else
      this.attributes.SetValue(StringTable.Lookup(678599265), this.href);
  }

  protected internal override Node2 Clone()
  {
    BaseElement clone = new BaseElement()
    {
      href = this.href
    };
    DeclarationList.CopyExcept(this.Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678599265) });
    return clone;
  }

  /// <summary>
  /// A value that Uri.TryCreate rejects is dropped without an exception. Its key is still excluded
  /// from the copy, so that value ends up in neither href nor the attribute list.
  /// </summary>
  internal static BaseElement FromAttributes(DeclarationList a)
  {
    BaseElement x = new BaseElement();
    if (EnumerableExtensions.IsEmptySequence<ICssNode>(a))
      return x;
    string s = a.GetValueOf(StringTable.Lookup(678599265));
    Uri result;
    if (s != null && Uri.TryCreate(s, UriKind.RelativeOrAbsolute, out result))
      x.href = s;
    DeclarationList.CopyExcept(a, x.Attributes(), new string[] { StringTable.Lookup(678599265) });
    return x;
  }
}
