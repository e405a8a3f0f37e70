/*
 * Turns values into data sources for a workbook and rewrites cell reference text.
 * CreateResultItems picks a source by the value's runtime type and sends collections to
 * CreateDataView. CreateDataView chooses an iterator by inspecting the first item, and CountItems
 * counts rows in the sources it makes. The other methods take apart range text, fill placeholders
 * with row numbers and column names, and convert lengths with a unit suffix to pixels. All methods
 * are static and keep no state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// General purpose data helper class.
/// </summary>
internal sealed class FormatHelper2
{
    /// <summary>
    /// Creates a data source for the given value.
    /// </summary>
    public static IArgumentSource CreateResultItems(Workbook workbook, string name, object value)
    {
        // Checks run in order and the first match wins. string[] is passed on as object[] through
        // array covariance, and byte[] is wrapped as one item so its bytes are not spread into
        // rows.
        if (value is ContextBase)
            return new QuerySource((ContextBase)value, name);

        if (value is int[])
            return workbook.SyncLock.CreateSource((int[])value, new string[] { name });

        if (value is double[])
            return workbook.SyncLock.CreateSource((double[])value, new string[] { name });

        if (value is string[])
            return workbook.SyncLock.CreateSource((object[])value, new string[] { name });

        if (value is byte[])
            return workbook.SyncLock.CreateSource(new object[] { value }, new string[] { name });

        if (value is ICollection)
        {
            // The single name is passed as the paths array, so plain-valued items take that name.
            // A null result, which CreateDataView gives for an empty non-generic collection, falls
            // back to CreateSource only for object[].
            IArgumentSource source = CreateDataView((ICollection)value, new List<string>(), true, new string[] { name });
            if (source == null && value is object[])
                return workbook.SyncLock.CreateSource((object[])value, new string[] { name });
            return source;
        }

        // Any other value, including null or a single string, is wrapped in a one-item list.
        // ArrayList is an ICollection, so the recursive call ends in the branch above. For null,
        // CreateDataView sees a null first item and builds a one-item value source.
        ArrayList list = new ArrayList();
        list.Add(value);
        return CreateResultItems(workbook, name, list);
    }

    internal static bool IsNullOrEmpty(object o)
    {
        // True for null, DBNull and the empty string; a whitespace string or any other value
        // counts as present.
        if (o == null) return true;
        if (o is System.DBNull) return true;
        if (o as string == string.Empty) return true;
        return false;
    }

    /// <summary>
    ///  Decompose Range string (eg. (Table1[col], Table2[col]))
    /// </summary>
    /// <param name="strRange"></param>
    /// <returns>string []</returns>
    internal static string[] SplitTypeArguments(string strRange)
    {
        // Splits on top-level commas and closing parentheses while copying quoted text, [..]
        // groups and nested (..) groups whole. The first '(' only ends the current piece, so
        // "(Table1[col], Table2[col])" yields "", "Table1[col]" and " Table2[col]", with spaces
        // kept. Every later '(' is copied through to its matching ')', and an unclosed quote or
        // group runs to the end of the text.
        ArrayList list = new ArrayList();
        char[] chs = strRange.ToCharArray();
        System.Text.StringBuilder strcur = new System.Text.StringBuilder(chs.Length);
        int depth = 0;

        int paratheses = 0;

        for (int j = 0; j < chs.Length; j++)
        {
            switch (chs[j])
            {
                // Inside quotes a doubled quote is kept and scanning goes on, while a single quote
                // ends the run, so commas and brackets inside quotes do not split.
                case '"':
                    strcur.Append(chs[j]);
                    for (j++; j < chs.Length; j++)
                    {
                        if (chs[j] == '"')
                        {
                            strcur.Append(chs[j]);
                            if (j + 1 >= chs.Length || chs[j + 1] != '"')
                                break;
                            strcur.Append(chs[j++]);
                        }
                        else
                        {
                            strcur.Append(chs[j]);
                        }
                    }
                    break;
                case '[':
                    strcur.Append(chs[j]);
                    // depth counts nested brackets, so "[a[b]]" is copied as one run up to its
                    // matching ']'.
                    depth = 1;
                    for (j++; j < chs.Length; j++)
                    {
                        strcur.Append(chs[j]);
                        if (chs[j] == ']')
                        {
                            depth--;
                            if (depth == 0)
                                break;
                        }
                        else if (chs[j] == '[')
                        {
                            depth++;
                        }
                    }
                    break;
                case '(': paratheses++;
                    if (paratheses == 1)
                    {
                        list.Add(strcur.ToString());
                        strcur = new System.Text.StringBuilder(chs.Length);
                        break;
                    }
                    strcur.Append(chs[j]);
                    depth = 1;
                    for (j++; j < chs.Length; j++)
                    {
                        strcur.Append(chs[j]);
                        if (chs[j] == ')')
                        {
                            depth--;
                            if (depth == 0)
                                break;
                        }
                        else if (chs[j] == '(')
                        {
                            depth++;
                        }
                    }
                    break;
                case ')':
                case ',': list.Add(strcur.ToString());
                    strcur = new System.Text.StringBuilder(chs.Length);
                    break;
                default: strcur.Append(chs[j]);
                    break;
            }
        }

        // A trailing piece with no closing ',' or ')' is added here; an empty trailing piece is
        // dropped, while empty pieces found earlier are kept.
        if (strcur.Length != 0)
        {
            list.Add(strcur.ToString());
        }

        string[] ret = new string[list.Count];
        for (int i = 0; i < ret.Length; i++)
            ret[i] = (string)list[i];

        return ret;
    }

    /// <summary>
    /// Find the index of the string in the string array, ignoreCase the case sensitive.
    /// </summary>
    /// <param name="strings"></param>
    /// <param name="str"></param>
    /// <returns>Negative number if the string is not existed</returns>
    internal static int IndexOfIgnoreCase(string[] strings, string str)
    {
        for (int i = 0; i < strings.Length; i++)
        {
            // string.Compare with ignoreCase uses the current culture; the first match wins, so
            // duplicate entries return the lowest index.
            if (string.Compare(strings[i], str, true) == 0)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Remove the enclosing square brackets
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    internal static string UnwrapBrackets(string str)
    {
        // Only text longer than two characters is unwrapped, so "[]" comes back unchanged while
        // "[a]" gives "a".
        if (str != null && str.Length > 2
            && str[0] == '[' && str[str.Length - 1] == ']')
        {
            str = str.Substring(1, str.Length - 2);
            if (str == null || str == string.Empty) return null;
        }

        return str;
    }

    internal static int ConvertToPixels(string str, int ppi)
    {
        // The letters at the end of the text are the unit, and everything before them is the
        // number. For "12abc" with ppi 96, index is 2, q is 12 and the unit is "abc". If that unit
        // matches none of the pooled names, the result is (int)(12*96/72+0.5) = 16. Empty or
        // all-letter text gives 0, and a prefix that is not a number makes double.Parse throw.
        int i;
        int index = -1;
        for (i = str.Length - 1; i >= 0; i--)
        {
            if (!char.IsLetter(str[i]))
            {
                index = i + 1;
                break;
            }
        }

        if (index == -1)
            return 0;

        double q = 0.0;
        string units = "pixel";
        // With no letter suffix the whole text is the number and the unit defaults to "pixel",
        // which is then compared like any other suffix.
        if (index == str.Length)
        {
            q = double.Parse(str);
        }
        else
        {
            q = double.Parse(str.Substring(0, index));
            units = str.Substring(index);
        }

        string su = units.Trim().ToLower();
        // The matched unit picks the scale: q unchanged, q times ppi, q times ppi / 2.54, or else
        // q times ppi / 72. The last three round by adding 0.5 before truncating.
        if (su == StringPool.Lookup(-187867535))
            return (int)q;
        if (su == StringPool.Lookup(-187799993))
            return (int)(q * ppi + 0.5);
        if (su == StringPool.Lookup(-187847069))
            return (int)(q * ppi / 2.54 + 0.5);
        return (int)(q * ppi / 72.0 + 0.5);
    }

    /// <summary>
    /// Copies the items of an array or a JSON array into a new list.
    /// </summary>
    /// <param name="o">The array.</param>
    /// <returns>The list of items, or null when the value holds no items.</returns>
    internal static ArrayList ToArrayList(object o)
    {
        // Arrays are copied element by element with GetValue, and an empty array gives an empty
        // list, not null. A JsonArray whose GetItems returns null gives null, as does any other
        // type such as a List.
        if (o == null)
            return null;

        ArrayList list = null;
        if (o is Array)
        {
            list = new ArrayList();
            Array arr = (Array)o;
            for (int i = 0; i < arr.Length; i++)
                list.Add(arr.GetValue(i));
        }
        else if (o is JsonArray)
        {
            object[] arr = ((JsonArray)o).GetItems();
            if (arr != null)
            {
                list = new ArrayList();
                list.AddRange(arr);
            }
        }

        return list;
    }


    internal static int CountItems(IArgumentSource path, CellTag tag, string[] cols)
    {
        // A QuerySource reports its own count. Otherwise each row's value at tag.Index is
        // measured. With one column only ICollection values add their Count; with several, the
        // number of paths ArrayHelper3.GetPaths finds from cols is added. On these paths a total
        // of 0 becomes 1.
        if (path is QuerySource)
            return path.GetCount();

        int max = 0;
        if (cols.Length == 1)
        {
            path.Clear();
            while (path.HasValue())
            {
                object o = path[tag.Index];
                if (o is ICollection)
                    max += ((ICollection)o).Count;
            }
        }
        else
        {
            path.Clear();
            while (path.HasValue())
            {
                object o = path[tag.Index];
                max += ArrayHelper3.GetPaths(cols, 0, o).Count;
            }
        }

        return (max != 0) ? max : 1;
    }

    /// <summary>
    /// Creates a data source over the items of the collection.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="list"></param>
    /// <param name="useKeyedCollectionForNames">If true, a single "value" name is used for plain items</param>
    /// <param name="paths"></param>
    internal static IArgumentSource CreateDataView(System.Collections.ICollection data, List<string> list, bool useKeyedCollectionForNames, string[] paths)
    {
        object firstObj;
        // The iterator type is chosen from the first item alone, and later items are taken to
        // share its shape. An empty collection falls through to the generic-argument check at the
        // end.
        System.Collections.IEnumerator enumerator = data.GetEnumerator();
        if (enumerator.MoveNext())
        {
            firstObj = enumerator.Current;
            if (firstObj as System.ComponentModel.ICustomTypeDescriptor != null)
            {
                System.ComponentModel.PropertyDescriptorCollection props = System.ComponentModel.TypeDescriptor.GetProperties(firstObj);
                if (list != null)
                {
                    // A single item with a single collection-valued property is unwrapped. The
                    // property name is recorded in list, and its collection is viewed instead with
                    // paths reset to null. For example, one item whose only property Rows is a
                    // list is viewed as that list, with "Rows" added to list.
                    if (data.Count == 1 && props.Count == 1)
                    {
                        object firstProp = props[0].GetValue(firstObj);
                        if (firstProp is ICollection)
                        {
                            list.Add(props[0].Name);
                            return CreateDataView((ICollection)firstProp, list, useKeyedCollectionForNames, null);
                        }
                    }
                }
                return new ComponentModelDataIterator(data, props, firstObj);
            }
            if (firstObj as IDictionary<string, object> != null)
            {
                return new DictionaryDataIterator(data, firstObj);
            }
            Type primitiveType = firstObj == null ? typeof(object) : firstObj.GetType();

            PropertyInfo[] props2 = null;
            TypeCode tc = Type.GetTypeCode(primitiveType);

            // DateTime and string are treated as plain values even though they expose public
            // properties. Other types with no public properties, such as int, also fall into the
            // plain-value branch.
            if (tc != TypeCode.DateTime && tc != TypeCode.String)
            {
                props2 = primitiveType.GetProperties();
            }

            if (props2 == null || props2.Length == 0)
            {
                object[] items = null;
                if (data is object[])
                    items = (object[])data;
                else
                {
                    // The enumerator has already consumed the first item, so it is stored first
                    // and the remaining items are copied after it.
                    items = new object[data.Count];
                    items[0] = firstObj;
                    int index = 1;
                    while (enumerator.MoveNext())
                        items[index++] = enumerator.Current;
                }

                // With no names given, plain items get one shared name "value" when
                // useKeyedCollectionForNames is true, or one name per item otherwise; three items
                // give "value1", "value2" and "value3".
                if (paths == null)
                {
                    if (useKeyedCollectionForNames)
                    {
                        paths = new string[] { "value" };
                    }
                    else
                    {
                        paths = new string[items.Length];
                        for (int i = 1; i <= paths.Length; i++)
                            paths[i - 1] = "value" + i.ToString();
                    }
                }
                return new ObjectArrayDataIterator(items, paths);
            }
            else
            {
                return new ReflectionDataIterator(data, primitiveType.GetProperties());
            }
        }

        // For an empty generic collection such as List<T>, the columns come from the properties of
        // the first generic argument; an empty non-generic collection returns null.
        Type[] types = data.GetType().GetGenericArguments();
        if (types != null && types.Length != 0)
        {
            return new ReflectionDataIterator(data, types[0].GetProperties());
        }
        return null;
    }

    /// <summary>
    ///  Replaces {R}, {C}, {n} and similar placeholders in the path
    /// </summary>
    /// <param name="path"></param>
    /// <param name="row"></param>
    /// <param name="col"></param>
    /// <returns></returns>
    internal static string FormatWithOffsets(string path, int row, int col)
    {
        // Replaces placeholders in place. {R} or {r} becomes row + 1, {C} or {c} becomes the
        // column name of col, and {n} with a signed integer n becomes a row number or a column
        // name. With row 4, "A{2}" becomes "A7", and "{-1}$5" becomes the column name of col - 1
        // followed by "$5". Braces holding anything else, or text int.Parse rejects such as "{+}",
        // are left as they are.
        StringBuilder sb = new StringBuilder(path);
        int rr;
        for (int i = 0; i < sb.Length; i++)
        {
            if (sb[i] == '{' && i + 2 < sb.Length)
            {
                // A '{' too near the end of the path to hold a placeholder is left as it is.
                if ((sb[i + 1] == 'R' || sb[i + 1] == 'r') && sb[i + 2] == '}')
                {
                    sb.Remove(i, 3);
                    string add = (row + 1).ToString();
                    sb.Insert(i, add);
                    continue;
                }
                else if ((sb[i + 1] == 'C' || sb[i + 1] == 'c') && sb[i + 2] == '}')
                {
                    string add = DateConverter3.ToColumnName(col);
                    sb.Remove(i, 3);
                    sb.Insert(i, add);
                    continue;
                }
                int j;
                for (j = i + 1; j < sb.Length; j++)
                {
                    if (sb[j] >= '0' && sb[j] <= '9')
                    {
                    }
                    else if (sb[j] == '+' || sb[j] == '-')
                    {
                    }
                    else if (sb[j] == '}')
                    {
                        int index;
                        try
                        {
                            index = int.Parse(sb.ToString(i + 1, j - i - 1));
                        }
                        catch
                        {
                            break;
                        }

                        bool withR = false;
                        if (j + 1 < sb.Length)
                        {
                            char nextC = sb[j + 1];
                            // A following '$', digit or '{' makes the number a column offset from
                            // col; anything else, or the end of the text, makes it a row offset
                            // from row + 1.
                            if (nextC == '$' || (nextC >= '0' && nextC <= '9') || nextC == '{')
                            {
                                withR = true;
                            }
                        }
                        if (withR)
                        {
                            string addR = DateConverter3.ToColumnName(col + index);
                            sb.Remove(i, j - i + 1);
                            sb.Insert(i, addR);
                            break;
                        }
                        rr = row + 1 + index;
                        string add2 = rr.ToString();
                        sb.Remove(i, j - i + 1);
                        sb.Insert(i, add2);

                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        return sb.ToString();
    }

    internal static string ExpandNumberedPlaceholders(string classes, bool row, int index, int col, int maxRow, int maxCol)
    {
        // Expands each {..} placeholder into a range running from row index + 1 to maxRow + 1. A
        // placeholder with digits holds column offsets from col: with col 1, index 2 and maxRow 9,
        // "{0:2}" becomes the column name of 1, "3:", the column name of 3 and "10", while "{0}"
        // uses col for both ends. Without digits the text is used as column letters, so "{A}"
        // gives "A3:A10". An unclosed '{' returns null, and with row false only the text outside
        // placeholders is copied.
        int i, start;
        char[] chs = classes.ToCharArray();
        StringBuilder sbb = new StringBuilder(classes.Length);
        if (row)
        {
            index++;
            maxRow++;
        }

        int value;
        for (i = 0; i < chs.Length; i++)
        {
            if (chs[i] == '{')
            {

                start = i;
                int j = -1;
                bool digit = false;
                i++;
                // The scan records the last ':' and whether any digit occurs. It stops at '}',
                // which the outer loop then steps past so the brace is not copied.
                for (; i < chs.Length; i++)
                {
                    if (chs[i] == '}')
                        break;
                    else if (chs[i] == ':')
                        j = i;
                    else if (char.IsDigit(chs[i]))
                        digit = true;
                }

                if (i == chs.Length)
                    return null;

                if (row)
                {
                    if (digit)
                    {
                        if (j != -1)
                        {
                            value = int.Parse(classes.Substring(start + 1, j - start - 1));
                            int ir = col + value;

                            DateConverter3.AppendColumnName(sbb, ir);

                            sbb.Append(index);
                            sbb.Append(':');

                            value = int.Parse(classes.Substring(j + 1, i - j - 1));
                            ir = col + value;

                            DateConverter3.AppendColumnName(sbb, ir);

                            sbb.Append(maxRow);
                        }
                        else
                        {
                            int value1;
                            value = int.Parse(classes.Substring(start + 1, i - start - 1));
                            value1 = col + value;

                            DateConverter3.AppendColumnName(sbb, value1);

                            sbb.Append(index);
                            sbb.Append(':');

                            DateConverter3.AppendColumnName(sbb, value1);

                            sbb.Append(maxRow);

                        }
                    }
                    else
                    {
                        if (j != -1)
                        {
                            sbb.Append(classes, start + 1, j - start - 1);
                            sbb.Append(index);
                            sbb.Append(':');
                            sbb.Append(classes, j + 1, i - j - 1);
                            sbb.Append(maxRow);
                        }
                        else
                        {
                            sbb.Append(classes, start + 1, i - start - 1);
                            sbb.Append(index);
                            sbb.Append(':');
                            sbb.Append(classes, start + 1, i - start - 1);
                            sbb.Append(maxRow);
                        }
                    }
                }
            }
            else
            {
                sbb.Append(chs[i]);
            }
        }
        return sbb.ToString();
    }
}
