/*
 * Imports a parsed JSON tree into sheets and exports a cell block as JSON text. On import, the
 * string is parsed by bbx into nodes of kind object, attribute, array or other. The start row and
 * column go to the die or eyo importer chosen by the options, and their int array result is
 * returned. WriteKindMarkers can first record in a bez which paths were objects or arrays, while
 * CollectEntries and CopyHashtableEntries gather such entries and duplicate them by declared type
 * name. Export writes through cuf into memory and decodes the bytes from the first brace or
 * bracket.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;

internal sealed class TreeSerializer
{
  public static int[] ComputeSliceRange(string json, CellGrid grid, int row, int column, hiv options)
  {
    // A null or empty string imports nothing and returns the start position unchanged.
    if (string.IsNullOrEmpty(json))
      return new int[2] { row, column };
    bbx reader = new bbx(json, grid.aclj().wnn().boxo().azqa());
    XmlNode root = reader.ybx();
    // The marker table is rebuilt on each import, replacing the sheet's previous aqmd.
    if (options.bjtm)
    {
      ISheetData sheet = grid.acjh;
      sheet.aqmd = new bez();
      TreeSerializer.WriteKindMarkers(sheet.aqmd, null, JsonValueKind.IsObject, root);
    }
    if (options.bjtn())
    {
      eyo writer = new eyo(grid, row, column, options);
      return writer.avvu(root);
    }
    die importer = new die(grid, row, column, options);
    return importer.amgi(root, row, column);
  }

  internal static int[] ComputeSliceRangeFor(string json, HeaderOptions options, gsa settings)
  {
    // Negative start coordinates are clamped to 0.
    int row = settings.bfye < 0 ? 0 : settings.bfye;
    int column = settings.bfyf < 0 ? 0 : settings.bfyf;
    int[] range = new int[2] { row, column };
    if (string.IsNullOrEmpty(json))
      return range;
    bbx reader = new bbx(json, options.boxo().azqa());
    return TreeSerializer.ComputeSliceRangeNode(reader.ybx(), reader.ybt, reader.ybu, options, settings);
  }

  internal static int[] ComputeSliceRangeNode(XmlNode node, int depth, bool noSplit, HeaderOptions options, gsa settings)
  {
    int row = settings.bfye < 0 ? 0 : settings.bfye;
    int column = settings.bfyf < 0 ? 0 : settings.bfyf;
    int[] range = new int[2] { row, column };
    // For an object whose members are all arrays, each member goes to its own sheet, named from
    // the member name through aqme. The first member reuses sheet 0 and later ones take the sheet
    // at the index wnz returns. All members start at the same row and column, and the returned
    // range is the last member's. An empty object passes IsObjectOfArrays but the loop runs zero
    // times, so the start position is returned.
    if (settings.bfyj() && TreeSerializer.IsObjectOfArrays(node))
    {
      XmlElement element = (XmlElement) node;
      bool firstUsed = false;
      ISheetData sheet = null;
      foreach (egq entry in element.ahsj)
      {
        string name = entry.arrq;
        if (!firstUsed)
        {
          sheet = options.boxt()[0];
          string sheetName = options.boxt()[0].aqme(name, false);
          sheet.aqmr(sheetName);
          firstUsed = true;
        }
        else
        {
          int index = options.boxt().wnz();
          sheet = options.boxt()[index];
          string sheetName = sheet.aqme(name, false);
          sheet.aqmr(sheetName);
        }
        range = TreeSerializer.ComputeSliceRangeCore(sheet, row, column, settings.bfyi(), entry.arrp, depth, noSplit);
      }
    }
    else
    {
      range = TreeSerializer.ComputeSliceRangeCore(options.boxt()[0], row, column, settings.bfyi(), node, depth, noSplit);
    }
    return range;
  }

  private static JsonValueKind GetKindFromName(string name)
  {
    // Only these two names map to object and array; any other name maps to string.
    if (name == StringTable.buhs(-1669528379))
      return JsonValueKind.IsObject;
    if (name == StringTable.buhs(-1669748014))
      return JsonValueKind.IsArray;
    return JsonValueKind.IsString;
  }

  internal static void CopyHashtableEntries(bez target, string path, JsonValueKind kind, XmlNode node)
  {
    Hashtable prefixes = new Hashtable();
    TreeSerializer.CollectEntries(target, path, kind, node, prefixes);
    // prefixes maps each path to a type name declared under it. Every entry stored under that type
    // name's prefix is copied under the path, keeping the suffix that follows the separator.
    foreach (string key in (IEnumerable) prefixes.Keys)
    {
      string prefix = (string) prefixes[key] + StringTable.buhs(-1669527345);
      Hashtable copies = new Hashtable();
      foreach (string existing in (IEnumerable) target.yvf.Keys)
      {
        if (existing.StartsWith(prefix))
        {
          string copyKey = key + StringTable.buhs(-1669527345) + existing.Substring(prefix.Length);
          // Entries that already exist at the destination are never overwritten.
          if (target.yvf[copyKey] == null)
            copies[copyKey] = target.yvf[existing];
        }
      }
      // Copies are gathered first and written afterwards because a Hashtable cannot be changed
      // while its Keys are being enumerated.
      foreach (string copyKey in (IEnumerable) copies.Keys)
        target.yvf[copyKey] = copies[copyKey];
    }
  }

  internal static void CollectEntries(bez target, string path, JsonValueKind kind, XmlNode node, Hashtable prefixes)
  {
    switch (node.mpt())
    {
      case JsonValueKind.IsObject:
        foreach (egq entry in ((XmlElement) node).ahsj)
        {
          string name = entry.arrq;
          // This member sets the path's kind only once: from the first array item when its value
          // is an array, otherwise from the value itself. A member at root level, where the path
          // is null, is ignored.
          if (name == StringTable.buhs(-1669528419))
          {
            if (path == null || target.yvf[path] != null)
              continue;
            if (entry.arrp.mpt() == JsonValueKind.IsArray)
            {
              XmlNode first = ((XmlArray) entry.arrp).bqgq[0];
              target.yvf[path] = TreeSerializer.GetKindFromName(first.mpu().ToString());
            }
            else
              target.yvf[path] = TreeSerializer.GetKindFromName(entry.arrp.mpu().ToString());
          }
          else if (name == StringTable.buhs(-1669588920))
          {
            // These two member names are walked without extending the path, so their contents
            // count as part of the current path.
            TreeSerializer.CollectEntries(target, path, JsonValueKind.IsObject, entry, prefixes);
          }
          else if (name == StringTable.buhs(-1669752825))
          {
            TreeSerializer.CollectEntries(target, path, JsonValueKind.IsObject, entry, prefixes);
          }
          else if (name == StringTable.buhs(-1670008772))
          {
            continue;
          }
          else if (name == StringTable.buhs(-1670008755))
          {
            // Records the declared type name for the path and marks the path as an object if it
            // has no kind yet. The name loses its first 14 characters when it starts with the
            // given prefix, and slashes become dots.
            if (path == null)
              continue;
            if (target.yvf[path] == null)
              target.yvf[path] = JsonValueKind.IsObject;
            string typeName = entry.arrp.mpu().ToString();
            if (typeName.StartsWith(StringTable.buhs(-1670008746)))
              typeName = typeName.Substring(14);
            typeName = typeName.Replace('/', '.');
            prefixes[path] = typeName;
          }
          else
          {
            // Ordinary members extend the path with the separator; one particular combined path is
            // reset to null, so its contents are treated as root level.
            string childPath = path == null ? entry.arrq : path + StringTable.buhs(-1669527345) + entry.arrq;
            if (childPath == StringTable.buhs(-1669351515))
              childPath = null;
            TreeSerializer.CollectEntries(target, childPath, JsonValueKind.IsObject, entry, prefixes);
          }
        }
        break;
      // An attribute node passes straight through to its value with the same path.
      case JsonValueKind.IsObjectAttr:
        egq attribute = (egq) node;
        TreeSerializer.CollectEntries(target, path, JsonValueKind.IsObjectAttr, attribute.arrp, prefixes);
        break;
      case JsonValueKind.IsArray:
        foreach (XmlNode item in ((XmlArray) node).bqgq)
          TreeSerializer.CollectEntries(target, path, JsonValueKind.IsObject, item, prefixes);
        break;
    }
  }

  internal static void WriteKindMarkers(bez target, string path, JsonValueKind parentKind, XmlNode node)
  {
    switch (node.mpt())
    {
      case JsonValueKind.IsObject:
        // Items of an array are not marked as objects, so the array's path keeps its IsArray
        // marker; the root's null path is never recorded.
        if (parentKind != JsonValueKind.IsArray && path != null)
          target.yvf[path] = JsonValueKind.IsObject;
        foreach (egq entry in ((XmlElement) node).ahsj)
          TreeSerializer.WriteKindMarkers(target, path, JsonValueKind.IsObject, entry);
        break;
      case JsonValueKind.IsObjectAttr:
        egq attribute = (egq) node;
        // Example: member b inside member a gets the path a, then the separator, then b.
        TreeSerializer.WriteKindMarkers(target, path == null ? attribute.arrq : path + StringTable.buhs(-1669527345) + attribute.arrq, JsonValueKind.IsObjectAttr, attribute.arrp);
        break;
      case JsonValueKind.IsArray:
        if (path != null)
          target.yvf[path] = JsonValueKind.IsArray;
        foreach (XmlNode item in ((XmlArray) node).bqgq)
          TreeSerializer.WriteKindMarkers(target, path, JsonValueKind.IsArray, item);
        break;
    }
  }

  private static int[] ComputeSliceRangeCore(ISheetData sheet, int row, int column, hiv options, XmlNode node, int depth, bool noSplit)
  {
    // Special handling applies only at a depth of at most 1; every other case, including those
    // where no branch returns, falls through to the generic import at the end.
    if (depth <= 1)
    {
      if (node.mpt() == JsonValueKind.IsObject)
      {
        int arrayCount = 0;
        bool hasSliceable = false;
        XmlElement element = (XmlElement) node;
        foreach (egq entry in element.ahsj)
        {
          if (entry.arrp.mpt() != JsonValueKind.IsArray)
            continue;
          if (die.amgh((XmlArray) entry.mpu()))
            hasSliceable = true;
          ++arrayCount;
        }
        // amgh is used when any array member is sliceable, or when every member is an array and
        // splitting is allowed. When some members are not arrays, bjtd is also set.
        if (hasSliceable || arrayCount == element.ahsl() && !noSplit)
        {
          if (arrayCount != element.ahsl())
            options.bjtd = true;
          die importer = new die(sheet.aqml(), row, column, options);
          return importer.amgh(element, row, column);
        }
        // Objects with more than 16383 members are also imported by amgh, with bjtd set.
        if (element.ahsl() > 16383)
        {
          options.bjtd = true;
          die importer = new die(sheet.aqml(), row, column, options);
          return importer.amgh(element, row, column);
        }
      }
      else if (node.mpt() == JsonValueKind.IsArray)
      {
        die arrayImporter = new die(sheet.aqml(), row, column, options);
        XmlArray array = (XmlArray) node;
        // Arrays with more than 16383 items whose first item is not an object go through amgh, and
        // when that item is not an array, bjtk is set first. Smaller arrays and arrays of objects
        // use the generic path.
        if (array.bqgr() > 16383)
        {
          JsonValueKind itemKind = array.bqgq[0].mpt();
          if (itemKind != JsonValueKind.IsObject)
          {
            if (itemKind == JsonValueKind.IsArray)
              return arrayImporter.amgh(array, row, column);
            options.bjtk = true;
            return arrayImporter.amgh(array, row, column);
          }
        }
      }
    }
    if (options.bjtm)
    {
      sheet.aqmd = new bez();
      TreeSerializer.WriteKindMarkers(sheet.aqmd, null, JsonValueKind.IsObject, node);
    }
    if (options.bjtn())
    {
      eyo writer = new eyo(sheet.aqml(), row, column, options);
      return writer.avvu(node);
    }
    die fallback = new die(sheet.aqml(), row, column, options);
    return fallback.amgi(node, row, column);
  }

  private static bool IsObjectOfArrays(XmlNode node)
  {
    if (node.mpt() != JsonValueKind.IsObject)
      return false;
    foreach (egq entry in ((XmlElement) node).ahsj)
    {
      if (entry.arrp.mpt() != JsonValueKind.IsArray)
        return false;
    }
    return true;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  [bbr]
  public static string SerializeWithOptions(CellBlock block, axa settings)
  {
    // A null block yields null rather than an empty string.
    if (block == null)
      return null;
    ExportOptions options = new ExportOptions(settings);
    return TreeSerializer.SerializeToJson(block, options);
  }

  public static string SerializeToJson(CellBlock block, ExportOptions options)
  {
    cuf writer = new cuf(block, (eni) options);
    using (MemoryStream stream = new MemoryStream())
    {
      writer.mtb(stream);
      stream.Flush();
      // GetBuffer returns the stream's internal array, which can be longer than the written data,
      // so the decoded length comes from stream.Length.
      byte[] buffer = stream.GetBuffer();
      int start = 0;
      // Skips any leading bytes before the first '{' or '['; if neither appears in the first 10
      // bytes, decoding starts at byte 10.
      while (start < 10)
      {
        if (buffer[start] == '{' || buffer[start] == '[')
          break;
        ++start;
      }
      // Math.Max keeps the count from going negative when the stream is shorter than start.
      return Encoding.Default.GetString(stream.GetBuffer(), start, Math.Max(0, (int) stream.Length - start));
    }
  }
}
