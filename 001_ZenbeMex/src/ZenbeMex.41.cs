/*
 * Converts keyed values into a small property block for an element writer, works with five-limb
 * unsigned integer arrays, merges matching structured document tags, and holds an immutable list
 * of certificates. PropertyBlockWriter collects values through repeated OnValueReceived calls, and
 * WriteProperties emits them afterwards, so all values must arrive before writing. LimbArrays
 * treats index 0 as the lowest limb and can serialize the limbs to a 40-byte buffer.
 * StructuredTagMerger compares a source and target tag and either inserts a copy or adjusts runs.
 * CertificateCollection copies its array on the way in and on the way out.
 */
using System;
using ZenbeMex.Markup;

 internal sealed class PropertyBlockWriter
 {
    private readonly ElementWriter4 writer;
    /// <summary>
    /// Counts the values stored so far; WriteProperties uses it only to decide whether anything is
    /// written, and a key received twice is counted twice.
    /// </summary>
    private int valueCount;
    private string firstValue;
    private string secondValue;
    private string thirdValue;
    private string fourthValue;
    internal PropertyBlockWriter(ElementWriter4 elementWriter)
    {
      writer = elementWriter;
    }
    /// <summary>
    /// Key 120 is always stored and counted; keys 828, 125 and 124 are stored only when the value
    /// is true, so a false value leaves the slot null. The listed ignored keys and any unlisted key
    /// change nothing. Unboxing a null or non-bool value for the three flag keys throws before any
    /// state changes.
    /// </summary>
    internal void OnValueReceived(int key, object value)
    {
      switch (key)
      {
        case 120:
        firstValue = ValueFormatter.FormatNullableBool(value);
        valueCount = valueCount + 1;
        break;
        case 828:
        if (!(bool)value)
        {
          return;
        }
        fourthValue = ValueFormatter.FormatBoolIfChanged(value, false);
        valueCount = valueCount + 1;
        break;
        case 125:
        if (!(bool)value)
        {
          return;
        }
        thirdValue = ValueFormatter.FormatBoolIfChanged(value, false);
        valueCount = valueCount + 1;
        break;
        case 124:
        if (!(bool)value)
        {
          return;
        }
        secondValue = ValueFormatter.FormatBoolIfChanged(value, false);
        valueCount = valueCount + 1;
        break;
        case 119:
        case 121:
        case 122:
        case 123:
        case 126:
        case 127:
        return;
      }
    }
    internal void WriteProperties()
    {
      // With no received values nothing is emitted, not even the opening call.
      if (valueCount <= 0)
        return;
      writer.brdo(StringTable.cgza(1247387438));
      writer.eycp(StringTable.cgza(1247390265), StringTable.cgza(1247646084));
      // Slots that never received a value are passed as null.
      writer.eycp(StringTable.cgza(1247387417), firstValue);
      writer.eycp(StringTable.cgza(1247387407), secondValue);
      writer.eycp(StringTable.cgza(1247207609), thirdValue);
      writer.eycp(StringTable.cgza(1247290635), fourthValue);
      writer.brdo();
    }
 }
 internal static class LimbArrays
 {
    /// <summary>
    /// Copies exactly five limbs; both arrays need at least five elements or an
    /// IndexOutOfRangeException is thrown after a partial copy.
    /// </summary>
    public static void Copy(ulong[] source, ulong[] target)
    {
      target[0] = source[0];
      target[1] = source[1];
      target[2] = source[2];
      target[3] = source[3];
      target[4] = source[4];
    }
    /// <summary>
    /// Same five-limb copy with offsets, for example sourceOffset 5 reads the upper half of a
    /// ten-element array from CreateWide.
    /// </summary>
    public static void CopyAt(ulong[] source, int sourceOffset, ulong[] target, int targetOffset)
    {
      target[targetOffset] = source[sourceOffset];
      target[targetOffset + 1] = source[sourceOffset + 1];
      target[targetOffset + 2] = source[sourceOffset + 2];
      target[targetOffset + 3] = source[sourceOffset + 3];
      target[targetOffset + 4] = source[sourceOffset + 4];
    }
    public static ulong[] Create()
    {
      return new ulong[5];
    }
    public static ulong[] CreateWide()
    {
      // Ten limbs, twice the normal width, which is enough to hold the product of two five-limb
      // values.
      return new ulong[10];
    }
    public static bool AreEqual(ulong[] left, ulong[] right)
    {
      // Scans from the highest limb down and stops at the first difference; only the first five
      // elements are compared.
      for (int i = 4; i >= 0; i--)
      {
        if (left[i] != right[i])
        {
          return false;
        }
      }
      return true;
    }
    public static bool IsOne(ulong[] value)
    {
      // One means the lowest limb is 1 and limbs 1 to 4 are all zero.
      if (value[0] != 1uL)
      {
        return false;
      }
      for (int i = 1; i < 5; i++)
      {
        if (value[i] != 0uL)
        {
          return false;
        }
      }
      return true;
    }
    public static bool IsZero(ulong[] value)
    {
      for (int i = 0; i < 5; i++)
      {
        if (value[i] != 0uL)
        {
          return false;
        }
      }
      return true;
    }
    public static BigNumber2 Encode(ulong[] value)
    {
      byte[] array = new byte[40];
      // Limb i goes to byte offset (4 - i) * 8, so limb 4 lands at offset 0 and limb 0 at offset
      // 32, putting the highest limb first. Zero limbs are skipped because the new buffer is
      // already zeroed.
      for (int i = 0; i < 5; i++)
      {
        ulong num = value[i];
        if (num != 0uL)
        {
          ByteWordConverter.bxnh(num, array, 4 - i << 3);
        }
      }
      return new BigNumber2(1, array);
    }
 }
 internal sealed class StructuredTagMerger : FieldComparerBase
 {
    internal StructuredTagMerger(ComparisonOptions options) : base(options)
    {
    }
    protected override void MergeNodes(ZenbeMex.Node sourceNode, ZenbeMex.Node targetNode)
    {
      DebugTrace.TraceLine(string.Format(StringTable.cgza(1247274955), sourceNode, targetNode));
      StructuredDocumentTag olsrc = (StructuredDocumentTag)sourceNode;
      StructuredDocumentTag olditem = (StructuredDocumentTag)targetNode;
      // Tags with a different SdtType or Level are left untouched.
      if (HaveSameTypeAndLevel(olsrc, olditem))
      {
        NodeCursor4 srcTagWrapper = new NodeCursor4(olsrc, eyqq());
        StructuredDocumentTag sdt;
        NodeCursor4 dstTagWrapper = new NodeCursor4(olditem, eyqq());
        // A store item id difference counts only when the advanced options do not ignore it.
        bool isStoreItemIdChanged = !eyqr().AdvancedOptions.IgnoreStoreItemId && olsrc.XmlMapping.StoreItemId != olditem.XmlMapping.StoreItemId;
        if ((srcTagWrapper.bxvb().avie() != dstTagWrapper.bxvb().avie() || olsrc.GetText() != olditem.GetText()) | isStoreItemIdChanged)
        {
          // A copy of the source is inserted after the target; only when that copy is XML-mapped
          // is the mapping synced from the old tag before returning.
          sdt = (StructuredDocumentTag)DocumentNodeCopier.InsertAfter(olsrc, olditem, eyqq());
          bool xx = sdt.XmlMapping.IsMapped;
          if (xx)
          {
            DocumentNodeCopier.SyncXmlMapping(sdt, olditem, eyqq());
            return;
          }
        }
        else if (olsrc.SdtType == ZenbeMex.Markup.SdtType.PlainText)
        {
          foreach (ZenbeMex.Run run in olsrc.GetChildNodes(ZenbeMex.NodeType.Run, true))
          {
            run.fgfg().bedj();
            (eyqs() ? olditem : olsrc).fhbn().eeky((BorderStyleTarget)run.fgfg());
          }
        }
      }
    }
    private static bool HaveSameTypeAndLevel(StructuredDocumentTag first, StructuredDocumentTag second)
    {
      if (first.SdtType != second.SdtType)
      {
        return false;
      }
      if (first.Level != second.Level)
      {
        return false;
      }
      return true;
    }
 }
 internal sealed class StructuredTagProfile : NamedFormat
 {
    /// <summary>
    /// TextSymbol176 is passed both on its own and as the first of the three values given to
    /// ArrayBuilder.alaj.
    /// </summary>
    internal StructuredTagProfile() : base(StringTable.cgza(1247207859), true, Value2.TextSymbol176, ArrayBuilder.alaj(new Value2[] { Value2.TextSymbol176, Value2.TextSymbol175, Value2.TextSymbol177 }))
    {
    }
 }
 internal sealed class CertificateCollection : DocumentHandleBase
 {
    private readonly Certificate[] items;
    public CertificateCollection(Certificate certificate)
    {
      // A null certificate throws ArgumentNullException instead of being stored.
      items = new Certificate[1] { certificate ?? throw new ArgumentNullException(StringTable.cgza(1246089447)) };
    }
    public CertificateCollection(Certificate[] certificates)
    {
      object[] array = certificates;
      if (ByteUtil.bxfw(array))
      {
        throw new NullReferenceException(StringTable.cgza(1246089436));
      }
      // The array is cloned so later changes to the caller's array do not reach this collection;
      // the clone is shallow, so the certificates themselves are shared.
      items = CloneItems(certificates);
    }
    public CertificateCollection(ItemKey2 key, GeneralName name)
      : this(new Certificate(key, name))
    {
    }
    public static CertificateCollection FromObject(object value)
    {
      // Null input gives null, an existing collection is returned as is, and any other value is
      // parsed through ValueList2.brye.
      if (value == null)
      {
        return null;
      }
      CertificateCollection result;
      if ((result = value as CertificateCollection) == null)
      {
        return new CertificateCollection(ValueList2.brye(value));
      }
      return result;
    }
    public static CertificateCollection FromSource(ValueSource2 source, bool isExplicit)
    {
      return new CertificateCollection(ValueList2.brye(source, isExplicit));
    }
    public static CertificateCollection FromSourceRaw(ValueSource2 source, bool isExplicit)
    {
      return new CertificateCollection(ValueList2.bryf(source, isExplicit));
    }
    public static CertificateCollection FromValueHandle(Annotation2 annotation)
    {
      return FromObject(Annotation2.dtxd(annotation, Annotation2.dtwn));
    }
    public Certificate[] GetItems()
    {
      // Returns a shallow copy so callers cannot replace entries in the internal array.
      return CloneItems(items);
    }
    public override Asn1Object GetDataHandle()
    {
      // Array covariance lets the Certificate array be passed as its base type without copying.
      DocumentHandleBase[] handles = items;
      return new ItemList2(handles);
    }
    public override string ToString()
    {
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable.cgza(1246089383));
      stringBuilder.AppendLine();
      // Each certificate is written on its own line after a fixed prefix, following the header
      // line.
      foreach (Certificate value in items)
      {
        stringBuilder.Append(StringTable.cgza(1247374018)).Append((object)value).AppendLine();
      }
      return stringBuilder.ToString();
    }
    private static Certificate[] CloneItems(Certificate[] source)
    {
      return (Certificate[])source.Clone();
    }
 }
