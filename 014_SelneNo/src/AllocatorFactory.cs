/*
 * Maps each MatchMode2 value to an ArrayAllocatorBase implementation in two ways. CreateAllocator
 * builds a new instance on every call. GetSharedAllocator returns one of four static instances
 * created when the class is first used, so every caller asking for the same mode gets the same
 * object. Both throw NotSupportedException for any value outside the four listed modes.
 */
using System;

internal sealed class AllocatorFactory
{
  /// <summary>
  /// There is one static instance per mode, and these are what GetSharedAllocator returns, so any
  /// state they hold is shared by all callers.
  /// </summary>
  private static ArrayAllocator standardAllocator = new ArrayAllocator();
  private static ImageBufferFactory exactAllocator = new ImageBufferFactory();
  private static ExactMaxAllocator exactMaxAllocator = new ExactMaxAllocator();
  private static ResourceSizer smallObjectAllocator = new ResourceSizer();

  public AllocatorFactory()
  {
  }

  /// <summary>
  /// Returns a separate object on each call, unlike GetSharedAllocator below.
  /// </summary>
  public static ArrayAllocatorBase CreateAllocator(MatchMode2 a)
  {
    switch (a)
    {
      case MatchMode2.Standard:
        return (ArrayAllocatorBase) new ArrayAllocator();
      case MatchMode2.Exact:
        return (ArrayAllocatorBase) new ImageBufferFactory();
      case MatchMode2.ExactMaxAllowed:
        return (ArrayAllocatorBase) new ExactMaxAllocator();
      case MatchMode2.SmallObject:
        return (ArrayAllocatorBase) new ResourceSizer();
      default:
        throw new NotSupportedException(StringTable.GetString(1522788804) + a.ToString() + StringTable.GetString(1522901024));
    }
  }

  public static ArrayAllocatorBase GetSharedAllocator(MatchMode2 a)
  {
    switch (a)
    {
      case MatchMode2.Standard:
        return (ArrayAllocatorBase) AllocatorFactory.standardAllocator;
      case MatchMode2.Exact:
        return (ArrayAllocatorBase) AllocatorFactory.exactAllocator;
      case MatchMode2.ExactMaxAllowed:
        return (ArrayAllocatorBase) AllocatorFactory.exactMaxAllocator;
      case MatchMode2.SmallObject:
        return (ArrayAllocatorBase) AllocatorFactory.smallObjectAllocator;
      default:
        throw new NotSupportedException(StringTable.GetString(1522788804) + a.ToString() + StringTable.GetString(1522901024));
    }
  }
}
