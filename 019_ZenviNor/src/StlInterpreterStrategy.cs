/*
 * Reads triangular facets from a text stream that an IDecoder serves byte by byte and an
 * IBinaryTextParser turns into text. Init must run first: it stores both helpers and rewinds the
 * shared position, which TryReadLine then advances one byte at a time until a terminator appears.
 * Each line is cut into a normal part and a vertex part by resource-string markers and parsed with
 * the invariant culture. The result is a TriangularFacet that records where its line began.
 * TryGetByPointer reads at a given offset and then restores the previous position, and disposing
 * also disposes the decoder when it is a DisposableObject.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using ZenviNor;
using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;
using ZenviNor.FileFormats.Stl.StlObjects;

internal sealed class StlInterpreterStrategy : DisposableObject, IStlInterpreterStrategy
{
    private IBinaryTextParser textParser;
    private IDecoder decoder;
    /// <summary>
    /// Byte offset of the next read: only TryReadLine moves it forward, and TryGetByPointer puts it
    /// back.
    /// </summary>
    private int position;
    public int ParameterCount
    {
        get
        {
            return 2;
        }
    }

    public string[] GetSeparators()
    {
        return new string[]
        {
            ResourceStrings2.GetString(-923331041)
        };
    }

    private IBinaryTextParser GetTextParser()
    {
        return textParser;
    }

    private void SetTextParser(IBinaryTextParser value)
    {
        textParser = value;
    }

    private IDecoder GetDecoder()
    {
        return decoder;
    }

    private void SetDecoder(IDecoder value)
    {
        decoder = value;
    }

    private int GetPosition()
    {
        return position;
    }

    private void SetPosition(int value)
    {
        position = value;
    }

    /// <summary>
    /// Scores 0 to 2: one point if the start pattern matches at index 0, and one if the text ends
    /// with the same marker TryReadLine searches for, compared case-insensitively.
    /// </summary>
    public int VerifyFileHeader(string header)
    {
        int num = 0;
        if (StartsWithSolid(header))
        {
            num++;
        }

        if (EndsWithEndSolid(header))
        {
            num++;
        }

        return num;
    }

    public void Init(IDecoder decoder, IBinaryTextParser textParser)
    {
        SetPosition(0);
        SetDecoder(decoder);
        SetTextParser(textParser);
    }

    public bool TryGetNext(out TriangularFacet facet)
    {
        VertexDataUnit[] array;
        // The offset before reading is the line's start and becomes PositionInImageStream, so the
        // facet can later be re-read with TryGetByPointer.
        int num = GetPosition();
        if (GetDecoder() == null)
        {
            facet = null;
            return false;
        }
        if (GetTextParser() == null)
        {
            facet = null;
            return false;
        }
        // A failure from here on leaves the position wherever reading stopped; it is not rewound.
        if (!TryReadLine(out string line))
        {
            facet = null;
            return false;
        }
        if (!TryGetNormalStrings(line, out string[] normalStrings))
        {
            facet = null;
            return false;
        }
        if (!TryParseNormal(normalStrings, out NormalDataUnit normal))
        {
            facet = null;
            return false;
        }
        if (!TryGetVertexStrings(line, out string[] vertexStrings))
        {
            facet = null;
            return false;
        }
        array = new VertexDataUnit[3];
        int i;
        // TryGetVertexStrings guarantees two or three entries, so the loop stays within the
        // three-slot array.
        for (i = 0; i < vertexStrings.Length; i++)
        {
            if (!TryParseVertex(vertexStrings[i], out VertexDataUnit vertex))
            {
                facet = null;
                return false;
            }
            array[i] = vertex;
        }
        // With only two vertices the third is their midpoint, giving a flat facet: (0,0,0) and
        // (2,4,6) yield (1,2,3).
        if (vertexStrings.Length == 2)
        {
            array[2] = new VertexDataUnit((array[0].X + array[1].X) / 2f, (array[0].Y + array[1].Y) / 2f, (array[0].Z + array[1].Z) / 2f);
        }
        facet = new TriangularFacet
        {
            Normal = normal,
            Vertex1 = array[0],
            Vertex2 = array[1],
            Vertex3 = array[2]
        };
        // Facets from this reader never carry colour.
        ColorDataUnit colorData = new ColorDataUnit();
        colorData.UseColor = false;
        facet.ColorData = colorData;
        facet.PositionInImageStream = num;
        return true;
    }

    /// <summary>
    /// True only for a non-null, non-empty queue.
    /// </summary>
    public bool CheckResultCount(Queue<int> results)
    {
        if (results == null)
        {
            return false;
        }
        return results.Count != 0;
    }

    public bool TryGetByPointer(int pointer, out TriangularFacet facet)
    {
        VertexDataUnit[] array;
        int num = GetPosition();
        // Reads at the requested offset, and every exit below restores the old position so
        // sequential reading with TryGetNext carries on undisturbed.
        SetPosition(pointer);
        if (GetDecoder() == null)
        {
            facet = null;
            SetPosition(num);
            return false;
        }
        if (GetTextParser() == null)
        {
            facet = null;
            SetPosition(num);
            return false;
        }
        if (!TryReadLine(out string line))
        {
            facet = null;
            SetPosition(num);
            return false;
        }
        if (!TryGetNormalStrings(line, out string[] normalStrings))
        {
            facet = null;
            SetPosition(num);
            return false;
        }
        if (!TryParseNormal(normalStrings, out NormalDataUnit normal))
        {
            facet = null;
            SetPosition(num);
            return false;
        }
        if (!TryGetVertexStrings(line, out string[] vertexStrings))
        {
            facet = null;
            SetPosition(num);
            return false;
        }
        array = new VertexDataUnit[3];
        int i;
        for (i = 0; i < vertexStrings.Length; i++)
        {
            if (!TryParseVertex(vertexStrings[i], out VertexDataUnit vertex))
            {
                facet = null;
                SetPosition(num);
                return false;
            }
            array[i] = vertex;
        }
        if (vertexStrings.Length == 2)
        {
            array[2] = new VertexDataUnit((array[0].X + array[1].X) / 2f, (array[0].Y + array[1].Y) / 2f, (array[0].Z + array[1].Z) / 2f);
        }
        facet = new TriangularFacet
        {
            Normal = normal,
            Vertex1 = array[0],
            Vertex2 = array[1],
            Vertex3 = array[2]
        };
        ColorDataUnit colorData = new ColorDataUnit
        {
            UseColor = false
        };
        facet.ColorData = colorData;
        SetPosition(num);
        // The pointer, not the restored position, is recorded as the facet's start.
        facet.PositionInImageStream = pointer;
        return true;
    }

    protected override void ReleaseManagedResources()
    {
        // The decoder stored by Init is released with this object; the text parser is not.
        DisposableObject disposableObject = GetDecoder() as DisposableObject;
        if (disposableObject != null)
        {
            disposableObject.Dispose();
        }
        base.ReleaseManagedResources();
    }

    private bool TryParseVertex(string text, out VertexDataUnit vertex)
    {
        // Runs matched by the resource pattern are replaced by one separator, and the text is
        // split on it. Convert.ToChar requires that string to be exactly one character, and
        // exactly three parts are required.
        string[] array = Regex.Replace(text.Trim(), ResourceStrings2.GetString(-923434689), ResourceStrings2.GetString(-923334665)).Split(Convert.ToChar(ResourceStrings2.GetString(-923334665)));
        if (array.Length != 3)
        {
            vertex = null;
            return false;
        }
        // NumberStyles.Float with the invariant culture accepts a sign, a decimal point and an
        // exponent, so "1.5e2" gives 150, but it rejects thousands separators.
        if (!float.TryParse(array[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float result))
        {
            vertex = null;
            return false;
        }
        if (!float.TryParse(array[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float result2))
        {
            vertex = null;
            return false;
        }
        if (!float.TryParse(array[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float result3))
        {
            vertex = null;
            return false;
        }
        vertex = new VertexDataUnit(result, result2, result3);
        return true;
    }

    private bool TryGetVertexStrings(string text, out string[] vertexStrings)
    {
        // The vertex part begins after the first case-insensitive match of the start pattern and
        // ends at the first case-insensitive occurrence of the end marker.
        Match match = Regex.Match(text, ResourceStrings2.GetString(-923434747), RegexOptions.IgnoreCase);
        if (!match.Success)
        {
            vertexStrings = null;
            return false;
        }
        int num = match.Index;
        if (num == -1)
        {
            vertexStrings = null;
            return false;
        }
        num += match.Length;
        int num2 = text.IndexOf(ResourceStrings2.GetString(-923434727), StringComparison.OrdinalIgnoreCase);
        if (num2 == -1)
        {
            vertexStrings = null;
            return false;
        }
        // The end marker must fall after the start; an earlier occurrence fails the line even if a
        // later one exists.
        if (num2 <= num)
        {
            vertexStrings = null;
            return false;
        }
        // Empty pieces are dropped, and only two or three vertex strings are accepted.
        vertexStrings = text.Substring(num, num2 - num).Trim().Split(GetSeparators(), StringSplitOptions.RemoveEmptyEntries);
        if (vertexStrings.Length != 3 && vertexStrings.Length != 2)
        {
            vertexStrings = null;
            return false;
        }
        return true;
    }

    private bool TryParseNormal(string[] values, out NormalDataUnit normal)
    {
        // Expects the three strings produced by TryGetNormalStrings, which are parsed like vertex
        // coordinates.
        if (values.Length != 3)
        {
            normal = null;
            return false;
        }
        if (!float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float result))
        {
            normal = null;
            return false;
        }
        if (!float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float result2))
        {
            normal = null;
            return false;
        }
        if (!float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float result3))
        {
            normal = null;
            return false;
        }
        normal = new NormalDataUnit(result, result2, result3);
        return true;
    }

    private bool TryGetNormalStrings(string text, out string[] normalStrings)
    {
        int num = text.IndexOf(ResourceStrings2.GetString(-923434261), StringComparison.OrdinalIgnoreCase);
        if (num == -1)
        {
            normalStrings = null;
            return false;
        }
        // The normal values are taken to start six characters past where the first marker begins.
        num += 6;
        // Only the first regex match is checked, so if it lies at or before that start the line
        // fails.
        Match match = Regex.Match(text, ResourceStrings2.GetString(-923434242), RegexOptions.IgnoreCase);
        if (!match.Success)
        {
            normalStrings = null;
            return false;
        }
        int index = match.Index;
        if (index == -1)
        {
            normalStrings = null;
            return false;
        }
        if (index <= num)
        {
            normalStrings = null;
            return false;
        }
        string value = text.Substring(num, index - num).Trim();
        // Separators are normalised as in TryParseVertex before the text is split into exactly
        // three strings.
        value = Regex.Replace(value, ResourceStrings2.GetString(-923434689), ResourceStrings2.GetString(-923334665));
        normalStrings = value.Split(Convert.ToChar(ResourceStrings2.GetString(-923334665)));
        if (normalStrings.Length != 3)
        {
            normalStrings = null;
            return false;
        }
        return true;
    }

    private bool TryReadLine(out string line)
    {
        StringBuilder stringBuilder = new StringBuilder();
        long length;
        // Fails at once when the decoder cannot report a length.
        if (!GetDecoder().TryReadLength(out length))
        {
            line = string.Empty;
            return false;
        }
        // Appends one decoded byte at a time and advances the position after each. It stops when
        // the text ends with the terminator or when a read or decode fails.
        while (!stringBuilder.ToString().EndsWith(ResourceStrings2.GetString(-923434293)))
        {
            if (GetDecoder().ReadBytes(GetPosition(), 1, out byte[] bytes) == 1 && GetTextParser().TryDecode(bytes, out string item))
            {
                stringBuilder.Append(item);
                int current = GetPosition();
                SetPosition(current + 1);
                continue;
            }
            break;
        }
        line = stringBuilder.ToString();
        // Stopping without the terminator fails the line, but the bytes already read stay
        // consumed.
        if (!line.EndsWith(ResourceStrings2.GetString(-923434293)))
        {
            line = string.Empty;
            return false;
        }
        // Everything before the first case-insensitive occurrence of the line-start marker is
        // dropped, and a line without that marker fails.
        int start = line.IndexOf(ResourceStrings2.GetString(-923434595), StringComparison.OrdinalIgnoreCase);
        if (start == -1)
        {
            line = string.Empty;
            return false;
        }
        line = line.Substring(start, line.Length - start);
        return true;
    }

    private bool StartsWithSolid(string text)
    {
        Match match = Regex.Match(text, ResourceStrings2.GetString(-923434276), RegexOptions.IgnoreCase);
        // The pattern must match at the very beginning, not just somewhere in the text.
        return match.Success && match.Index == 0;
    }

    private bool EndsWithEndSolid(string text)
    {
        return text.EndsWith(ResourceStrings2.GetString(-923434595), StringComparison.OrdinalIgnoreCase);
    }
}
