/*
 * Abstract base that declares element, attribute, text, child and entry-lookup operations for
 * subclasses to implement. Each instance gets its own link collection and element cache. A regex
 * built from a decoded pattern, a sync root and a log sink are shared across all instances. The
 * static constructor sets the sync root and log sink once, before the type is first used.
 */
using System;
using System.Text.RegularExpressions;

internal abstract class LayerBase : IElementWriter, IGlyphLookup, ILoader, IProcessor
{
  LinkCollection links;
  private static Regex pattern = new Regex(StringTable.DecodeString(2109476331));
  /// <summary>
  /// A ThreadStatic initializer runs only on the first thread, but every other thread also starts
  /// at false because that is the default for bool.
  /// </summary>
  [ThreadStatic]
  private static bool threadFlag = false;
  SavedState savedState;
  private static SyncRoot2 syncRoot;
  private static ILogSink logSink;

  public abstract LayerBase AddElement(CellKind p0);

  public abstract void AddAttribute(string p0);

  public abstract void AddAttributeValue(string p0);

  public abstract string GetText();

  public abstract void SetText(string p0);

  internal abstract void AddChild(ChildItem p0);

  internal abstract void RemoveChild(ChildItem p0);

  public abstract Canvas FindEntry(EquatableKey p0);

  internal ElementCache elementCache = new ElementCache();

  /// <summary>Initializes a new instance of the LayerBase class.</summary>
  internal LayerBase() => this.links = new LinkCollection();

  /// <summary>
  /// If the ServiceLocator chain throws here, the type fails to initialize and every later use of
  /// LayerBase throws TypeInitializationException.
  /// </summary>
  static LayerBase()
  {
    LayerBase.syncRoot = new SyncRoot2();
    LayerBase.logSink = ServiceLocator.GetInstance().GetDefaultHandler().oix();
  }
}
