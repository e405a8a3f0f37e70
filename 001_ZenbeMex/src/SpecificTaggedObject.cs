/*
 * Converts objects into SpecificTaggedObject instances. FromObject tries three routes in order:
 * reuse an existing instance, wrap an mFg built from the object, then rebuild from a UCX view
 * whose M() and T() both hold. The GetInstance and GetTagged overloads hand pCX helpers a
 * converter that ends in FromObject.
 */
using System;

internal sealed class SpecificTaggedObject : tC6
{
  /// <summary>
  /// Casts the GC9 argument to WC9 before passing it to the base.
  /// </summary>
  [Obsolete("Use 'GetInstance' from tagged object instead")]
  public SpecificTaggedObject(int tagNo, GC9 obj)
    : base(tagNo, (WC9) obj)
  {
  }

  private SpecificTaggedObject(int tagNo, WC9 obj)
    : base(tagNo, obj)
  {
  }

  internal SpecificTaggedObject(tC6 other)
    : base(other)
  {
  }

  public SpecificTaggedObject(mFg source)
    : base(source)
  {
  }

  public static SpecificTaggedObject GetInstance(object obj)
  {
    return pCX.y<SpecificTaggedObject>(obj, new Func<WC9, SpecificTaggedObject>(FromObject));
  }

  public static SpecificTaggedObject GetInstance(UCX tagged, bool declaredExplicit)
  {
    // The converter binds to GetInstance(object), the only overload taking one argument.
    return pCX.s<SpecificTaggedObject>(tagged, declaredExplicit, new Func<WC9, SpecificTaggedObject>(SpecificTaggedObject.GetInstance));
  }

  public static SpecificTaggedObject FromObject(WC9 obj)
  {
    if (obj == null)
      throw new ArgumentNullException(nameof (obj));
    SpecificTaggedObject existing = obj as SpecificTaggedObject;
    if (existing != null)
      return existing;
    mFg source = mFg.b(obj);
    if (source != null)
      return new SpecificTaggedObject(source);
    UCX tagged = UCX.Y(obj);
    // Returns null, not throwing, when no route applies.
    return tagged != null && tagged.M() && tagged.T() ? new SpecificTaggedObject(tagged.VCXiFv(), tagged.U()) : null;
  }

  public static SpecificTaggedObject GetTagged(UCX tagged, bool declaredExplicit)
  {
    return pCX.A<SpecificTaggedObject>(tagged, declaredExplicit, new Func<WC9, SpecificTaggedObject>(SpecificTaggedObject.GetInstance));
  }
}
