/*
 * Serializes a visited shape tree as Whip drawing data, writing ASCII opcodes and raw bytes
 * straight to the wrapped stream. The caller pairs an entry call and an exit call around each node
 * and group. The entry call pushes the node's transform and writes its clip path, and the exit
 * call pops it. A painted group is bracketed by bytes 70 and 102. A path visit resets the point
 * state, and point and Bezier visits append transformed integer coordinates to currentPoints.
 * Closing a path either writes those coordinates at once or, inside a fill, buffers them in
 * fillPaths until the group closes.
 */
using ZenviNor;
using ZenviNor.ImageOptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class DwfWhipWriter : DwfOutput
{
    /// <summary>
    /// Device units per drawing unit. It is folded into the base transform and divided out again
    /// when a DrawingGroup is rasterized.
    /// </summary>
    private double scale;

    /// <summary>
    /// Formatted coordinate strings of the path being built. It stays null until the first point
    /// after a path starts, so a path with no points writes nothing.
    /// </summary>
    private List<string> currentPoints;

    /// <summary>
    /// True between the entry and exit of a painted, visible group. While set, per-path colors are
    /// skipped and closed paths go to fillPaths.
    /// </summary>
    private bool isFilling;

    /// <summary>
    /// Each entry is one path's strings, with its point count at index 0 and its coordinates after
    /// it.
    /// </summary>
    private List<List<string>> fillPaths;

    /// <summary>
    /// Transform stack whose index 0 is the base device transform pushed by the constructor.
    /// </summary>
    private List<Transform2> transforms;

    private UniqueIdentifier identifier;

    private CodecBase codec;

    private Stream stream;

    /// <summary>
    /// Set when a path begins, so the next point allocates a fresh currentPoints list and clears
    /// the flag.
    /// </summary>
    private bool startNewPath;

    /// <summary>
    /// Absolute origin last passed through ToRelativeOffset, so each image offset is written
    /// relative to it. Empty means no image has been written yet.
    /// </summary>
    private PointF lastImageOrigin = PointF.Empty;

    private Transform2 currentTransform = new Transform2();

    /// <summary>
    /// Samples per Bezier segment, endpoints included. The constructor replaces the default with
    /// the options value.
    /// </summary>
    private byte bezierPointCount = 8;

    internal DwfWhipWriter(Stream stream, DwfOptions options, double scale, ToleranceValue tolerance, UniqueIdentifier identifier, CodecBase codec)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923399055));
        }
        this.scale = scale;
        SetStream(stream);
        transforms = new List<Transform2>();
        bezierPointCount = options.BezierPointCount;
        this.identifier = identifier;
        // Base transform that scales by scale, flips y and shifts y by tolerance.GetOffset() times
        // scale. Read as a 2x3 matrix with scale 2 and offset 100, the point (10, 30) maps to (20,
        // -60 + 200) = (20, 140).
        PushTransform(new Transform2(scale, 0.0, 0.0, 0.0 - scale, 0.0, tolerance.GetOffset() * scale));
        this.codec = codec;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Stream OpenStream()
    {
        return stream;
    }

    private void SetStream(Stream value)
    {
        stream = value;
    }

    private bool IsNewPath()
    {
        return startNewPath;
    }

    private void SetNewPath(bool value)
    {
        startNewPath = value;
    }

    /// <summary>
    /// Collects the clip geometry's points with a GridSnapVisitor and drops consecutive repeats. It
    /// writes one ASCII record: a prefix, then a header with a fresh identifier and the
    /// deduplicated count, then each transformed point truncated to int, then a terminator. A clip
    /// with no points writes nothing.
    /// </summary>
    private void WriteClipPath(ShapeGroup clip)
    {
        GridSnapVisitor visitor = new GridSnapVisitor();
        clip.Visit(visitor);
        if (visitor.GetRecorder().GetPointCount() > 0)
        {
            Vector3D2[] array = Vector3D2.FromPointFArray(visitor.GetRecorder().GetPointArray());
            List<Vector3D2> list = new List<Vector3D2>();
            foreach (Vector3D2 point in array)
            {
                // Only adjacent repeats are dropped, so A, A, B, A becomes A, B, A, with a count
                // of 3.
                bool isNew = list.Count == 0 || !point.Equals(list[list.Count - 1]);
                if (isNew)
                {
                    list.Add(point);
                }
            }
            string result = ResourceStrings2.GetString(-923334665) + string.Format(ResourceStrings2.GetString(-923399098), identifier.GetNewIdentifier(), list.Count);
            foreach (Vector3D2 item in list)
            {
                Vector3D2 transformed = currentTransform.TransformPoint(item);
                result += string.Format(ResourceStrings2.GetString(-923399134), (int)transformed.GetX(), (int)transformed.GetY());
            }
            result += ResourceStrings2.GetString(-923325145);
            byte[] bytes = Encoding.ASCII.GetBytes(result);
            OpenStream().Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// Rebuilds currentTransform from identity, appending entries from the newest down to the base
    /// at index 0. Each push therefore costs time proportional to the stack depth.
    /// </summary>
    private void PushTransform(Transform2 transform)
    {
        transforms.Add(transform);
        currentTransform = new Transform2();
        for (int index = transforms.Count - 1; index >= 0; index--)
        {
            currentTransform.Multiply(transforms[index], MatrixOrder.Append);
        }
    }

    /// <summary>
    /// Must follow a matching push. On an empty stack RemoveAt throws ArgumentOutOfRangeException,
    /// and an extra pop would remove the constructor's base entry.
    /// </summary>
    private void PopTransform()
    {
        transforms.RemoveAt(transforms.Count - 1);
        Transform2 transform = new Transform2();
        for (int index = transforms.Count - 1; index >= 0; index--)
        {
            transform.Multiply(transforms[index], MatrixOrder.Append);
        }
        currentTransform = transform;
    }

    /// <summary>
    /// Pushes only when the node's transform differs from the default, so Visit2 must see the same
    /// GetCurrent() result to keep the stack balanced.
    /// </summary>
    public void Visit(VisitableNode2 node)
    {
        if (node.GetCurrent() != default(Transform2))
        {
            PushTransform(node.GetCurrent());
        }
        if (node.GetClipPath() != null)
        {
            WriteClipPath(node.GetClipPath());
        }
    }

    public void Visit2(VisitableNode2 node)
    {
        if (node.GetCurrent() != default(Transform2))
        {
            PopTransform();
        }
        if (node.GetClipPath() != null)
        {
            // Closes the clip record. It mirrors the entry-side check on GetClipPath().
            string s = ResourceStrings2.GetString(-923399117);
            byte[] bytes = Encoding.ASCII.GetBytes(s);
            OpenStream().Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// Writes a text record: color, then font, then a parenthesized block. The block holds a
    /// keyword, the transformed origin as integers, and a braced payload. The payload is the
    /// character count as a 4-byte integer followed by the UTF-16 text, and depending on the
    /// bounding box, a corner operation follows.
    /// </summary>
    public void Visit(TextShape text)
    {
        if (text == null || string.IsNullOrEmpty(text.GetText()))
        {
            return;
        }
        if (text.GetCurrent() != default(Transform2))
        {
            PushTransform(text.GetCurrent());
        }
        WriteColor(text.GetOrigin());
        WriteFont(text);
        OpenParen();
        byte[] array = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923399167));
        OpenStream().Write(array, 0, array.Length);
        WriteSpace();
        Vector3D2 position = currentTransform.TransformPoint(text.GetOriginPoint());
        array = Encoding.ASCII.GetBytes(string.Format(ResourceStrings2.GetString(-923399146), (int)position.GetX(), (int)position.GetY()));
        OpenStream().Write(array, 0, array.Length);
        WriteSpace();
        OpenBrace();
        // The count is UTF-16 code units, written in the machine's byte order by BitConverter.
        array = BitConverter.GetBytes(text.GetText().Length);
        OpenStream().Write(array, 0, array.Length);
        array = Encoding.Unicode.GetBytes(text.GetText());
        OpenStream().Write(array, 0, array.Length);
        CloseBrace();
        FloatRect bounds = text.GetBoundingBox();
        if (!bounds.HasPositiveArea())
        {
            // Corners run top-left, top-right, bottom-right, bottom-left in source space, where
            // top is y plus height. Each corner is transformed and truncated to int.
            Vector3D2 topLeft = currentTransform.TransformPoint(new Vector3D2(text.GetBoundingBox().GetX(), text.GetBoundingBox().GetY() + text.GetBoundingBox().GetHeight()));
            Vector3D2 topRight = currentTransform.TransformPoint(new Vector3D2(text.GetBoundingBox().GetX() + text.GetBoundingBox().GetWidth(), text.GetBoundingBox().GetY() + text.GetBoundingBox().GetHeight()));
            Vector3D2 bottomRight = currentTransform.TransformPoint(new Vector3D2(text.GetBoundingBox().GetX() + text.GetBoundingBox().GetWidth(), text.GetBoundingBox().GetY()));
            Vector3D2 bottomLeft = currentTransform.TransformPoint(new Vector3D2(text.GetBoundingBox().GetX(), text.GetBoundingBox().GetY()));
            List<string> list = new List<string>();
            list.Add(string.Format(ResourceStrings2.GetString(-923399146), (int)topLeft.GetX(), (int)topLeft.GetY()));
            list.Add(string.Format(ResourceStrings2.GetString(-923399146), (int)topRight.GetX(), (int)topRight.GetY()));
            list.Add(string.Format(ResourceStrings2.GetString(-923399146), (int)bottomRight.GetX(), (int)bottomRight.GetY()));
            list.Add(string.Format(ResourceStrings2.GetString(-923399146), (int)bottomLeft.GetX(), (int)bottomLeft.GetY()));
            WriteOperation(ResourceStrings2.GetString(-923399144), list.ToArray());
        }
        CloseParen();
        if (text.GetCurrent() != default(Transform2))
        {
            PopTransform();
        }
    }

    /// <summary>
    /// Entry half of a group. If the group is painted and visible from its ancestors, it writes
    /// byte 70 and the fill color, then starts buffering paths in a new fillPaths list.
    /// </summary>
    public void Visit2(ShapeGroup group)
    {
        if (group.GetCurrent() != default(Transform2))
        {
            PushTransform(group.GetCurrent());
        }
        if (group.GetClipPath() != null)
        {
            WriteClipPath(group.GetClipPath());
        }
        if (group.GetPaint() != null && group.IsVisibleFromAncestors())
        {
            OpenStream().WriteByte(70);
            isFilling = true;
            WriteFillColor(group);
            fillPaths = new List<List<string>>();
        }
    }

    /// <summary>
    /// Exit half of a group. It flushes the buffered paths as one operation with the number of
    /// paths, then each path's point count, then all coordinates path by path. For paths of 3 and 4
    /// points the arguments are 2, 3, 4, followed by seven coordinate strings.
    /// </summary>
    public void Visit(ShapeGroup group)
    {
        if (isFilling && fillPaths != null && fillPaths.Count > 0)
        {
            List<string> list = new List<string>();
            List<string> list2 = list;
            int j = fillPaths.Count;
            list2.Add(j.ToString());
            foreach (List<string> item in fillPaths)
            {
                list.Add(item[0]);
                // Removing the leading count leaves only coordinates for the AddRange pass below.
                // The buffered lists are changed in place and then dropped.
                item.RemoveAt(0);
            }
            foreach (List<string> item2 in fillPaths)
            {
                list.AddRange(item2);
            }
            WriteOperation(ResourceStrings2.GetString(-923398677), list.ToArray());
            fillPaths = null;
            isFilling = false;
        }
        // Repeats the entry condition so that byte 102 closes only groups that wrote byte 70. It
        // also clears the fill state when nothing was buffered.
        if (group.GetPaint() != null && group.IsVisibleFromAncestors())
        {
            isFilling = false;
            fillPaths = null;
            OpenStream().WriteByte(102);
        }
        if (group.GetCurrent() != default(Transform2))
        {
            PopTransform();
        }
    }

    /// <summary>
    /// Drops any unfinished point list and arms startNewPath, so the next point opens a new list
    /// and writes the color.
    /// </summary>
    public void Visit(PathGeometry3 path)
    {
        currentPoints = null;
        SetNewPath(true);
    }

    /// <summary>
    /// Ends a path. A closed path with at least two points repeats its first point, then the point
    /// count is inserted at the front. For example, closed points A, B, C become 4, A, B, C, A.
    /// </summary>
    public void Visit2(PathGeometry3 path)
    {
        if (currentPoints != null)
        {
            if (path.IsClosed() && currentPoints.Count > 1)
            {
                string item = currentPoints[0];
                currentPoints.Add(item);
            }
            List<string> list = currentPoints;
            int j = currentPoints.Count;
            list.Insert(0, j.ToString());
            // Inside a fill, the list is handed to fillPaths and must not be reused. Otherwise it
            // is written at once as an opcode without parentheses.
            if (isFilling)
            {
                fillPaths.Add(currentPoints);
                return;
            }
            WriteOpcode(ResourceStrings2.GetString(-923398659), currentPoints.ToArray());
        }
    }

    /// <summary>
    /// Appends each point, transformed, truncated toward zero and formatted with invariant culture.
    /// The first point of a path also writes the sequence's color unless a fill is active, because
    /// the fill color was already written at group entry.
    /// </summary>
    public void Visit(PointSequence3 sequence)
    {
        if (sequence != null)
        {
            // Returning here leaves startNewPath armed, so the next non-empty segment still opens
            // the list.
            if (sequence.GetPoints().Count <= 0)
            {
                return;
            }
            for (int i = 0; i < sequence.GetPoints().Count; i++)
            {
                if (IsNewPath())
                {
                    if (!isFilling)
                    {
                        WriteColor(sequence.GetKind());
                    }
                    currentPoints = new List<string>();
                    SetNewPath(false);
                }
                Vector3D2 point = currentTransform.TransformPoint(sequence.GetPoints()[i]);
                // An enabled codec may adjust the transformed point, using the untransformed
                // source point as input.
                if (codec != null && !codec.IsDisabled())
                {
                    codec.AdjustPoint(sequence.GetPoints()[i], ref point);
                }
                currentPoints.Add(string.Format(ResourceStrings2.GetString(-923399146), ((int)point.GetX()).ToString(CultureInfo.InvariantCulture), ((int)point.GetY()).ToString(CultureInfo.InvariantCulture)));
            }
        }
    }

    /// <summary>
    /// Evaluates the cubic Bernstein form (1-t)³p0 + 3(1-t)²t·p1 + 3(1-t)t²·p2 + t³p3 for one
    /// coordinate. At t = 0 this gives p0, at t = 1 it gives p3, and at t = 0.5 it gives (p0 + 3p1
    /// + 3p2 + p3) / 8.
    /// </summary>
    private double Bezier(double t, double p0, double p1, double p2, double p3)
    {
        double num = 1.0 - t;
        double num2 = t * t;
        double num3 = num * num;
        double num4 = num3 * num;
        double num5 = num2 * t;
        return p0 * num4 + p1 * (3.0 * num3 * t) + p2 * (3.0 * num * num2) + p3 * num5;
    }

    /// <summary>
    /// Returns count points at t = i/(count-1), with the exact endpoints copied in, so count 8
    /// steps t by 1/7. count must be at least 2: with 1 the end point overwrites the start, and
    /// with 0 the first store throws.
    /// </summary>
    private Vector3D2[] SampleBezier(byte count, Vector3D2 start, Vector3D2 startHandle, Vector3D2 endHandle, Vector3D2 end)
    {
        Vector3D2[] array = new Vector3D2[count];
        array[0] = new Vector3D2(start.GetX(), start.GetY());
        array[array.Length - 1] = new Vector3D2(end.GetX(), end.GetY());
        for (int i = 1; i < count - 1; i++)
        {
            double t = (double)i / (count - 1.0);
            array[i] = new Vector3D2(Bezier(t, start.GetX(), startHandle.GetX(), endHandle.GetX(), end.GetX()), Bezier(t, start.GetY(), startHandle.GetY(), endHandle.GetY(), end.GetY()));
        }
        return array;
    }

    /// <summary>
    /// Samples the curve in untransformed space, then transforms each sample without any codec
    /// adjustment. Each segment contributes both of its endpoints, so the point where two
    /// consecutive segments meet appears twice.
    /// </summary>
    public void Visit(BezierSegment segment)
    {
        if (segment != null)
        {
            currentTransform.TransformPoint(segment.GetCurve().GetStartPoint());
            currentTransform.TransformPoint(segment.GetCurve().GetStartHandle());
            currentTransform.TransformPoint(segment.GetCurve().GetEndHandle());
            currentTransform.TransformPoint(segment.GetCurve().GetEndPoint());
            Vector3D2[] array = SampleBezier(bezierPointCount, segment.GetCurve().GetStartPoint(), segment.GetCurve().GetStartHandle(), segment.GetCurve().GetEndHandle(), segment.GetCurve().GetEndPoint());
            for (int num = 0; num < array.Length; num++)
            {
                if (IsNewPath())
                {
                    if (!isFilling)
                    {
                        WriteColor(segment.GetStyle());
                    }
                    currentPoints = new List<string>();
                    SetNewPath(false);
                }
                Vector3D2 point = currentTransform.TransformPoint(array[num]);
                currentPoints.Add(string.Format(ResourceStrings2.GetString(-923399146), ((int)point.GetX()).ToString(CultureInfo.InvariantCulture), ((int)point.GetY()).ToString(CultureInfo.InvariantCulture)));
            }
        }
    }

    /// <summary>
    /// Writes an image as a braced block of the handler's byte sections in a fixed order, and
    /// writes nothing when no handler is created. Each ToRelativeOffset call updates
    /// lastImageOrigin. The Encode section is therefore relative to the previous image, and the
    /// Decode section is relative to the Encode section's values.
    /// </summary>
    public void Visit(BitmapTexture image)
    {
        IByteSource source = ((FactoryBase)new HandlerFactory3()).CreateHandler(image);
        if (source != null)
        {
            BeginImage();
            byte[] array = source.GetFooter();
            OpenStream().Write(array, 0, array.Length);
            array = source.GetSignature();
            OpenStream().Write(array, 0, array.Length);
            array = source.GetChecksum();
            OpenStream().Write(array, 0, array.Length);
            array = ToRelativeOffset(source.Encode(currentTransform));
            OpenStream().Write(array, 0, array.Length);
            array = ToRelativeOffset(source.Decode(currentTransform));
            OpenStream().Write(array, 0, array.Length);
            array = source.GetPadding();
            OpenStream().Write(array, 0, array.Length);
            array = source.GetHeader();
            OpenStream().Write(array, 0, array.Length);
            array = source.GetPayload();
            OpenStream().Write(array, 0, array.Length);
            EndImage();
        }
    }

    /// <summary>
    /// Rasterizes the group to PNG with an inverse-scale matrix combined with currentTransform,
    /// then writes the result through the BitmapTexture path.
    /// </summary>
    public void Visit(DrawingGroup group)
    {
        Transform2 transform = new Transform2(1.0 / scale, 0.0, 0.0, 1.0 / scale, 0.0, 0.0);
        transform.Multiply(currentTransform, MatrixOrder.Append);
        Visit(group.RenderToImage(transform, ImageFormatId.GetPng()));
    }

    /// <summary>
    /// Layer references and moded labels produce no output.
    /// </summary>
    public void Visit(LayerReference layer)
    {
    }

    public void Visit(ModedLabel label)
    {
    }

    private void BeginImage()
    {
        OpenStream().WriteByte(123);
    }

    /// <summary>
    /// Reads the first eight bytes as two little-endian 32-bit integers x and y. It overwrites them
    /// in place with their difference from lastImageOrigin and records the absolute pair as the new
    /// origin. For example, an origin of (100, 50) and input (130, 40) gives (30, -10). Input
    /// shorter than eight bytes throws.
    /// </summary>
    private byte[] ToRelativeOffset(byte[] data)
    {
        int num = 4;
        if (data.Length < num * 2)
        {
            throw new Exception(ResourceStrings2.GetString(-923398715));
        }
        byte[] array = new byte[num];
        Array.Copy(data, 0, array, 0, num);
        // Reversal on big-endian hosts keeps the stored integers little-endian whatever the
        // machine order.
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(array);
        }
        int num2 = BitConverter.ToInt32(array, 0);
        Array.Copy(data, num, array, 0, num);
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(array);
        }
        int num3 = BitConverter.ToInt32(array, 0);
        int num4 = num2;
        int num5 = num3;
        // PointF.Empty is (0, 0), so an origin of exactly zero also counts as no previous image.
        // The output is the same either way, because subtracting zero changes nothing.
        if (!lastImageOrigin.IsEmpty)
        {
            num4 = num2 - (int)lastImageOrigin.X;
            num5 = num3 - (int)lastImageOrigin.Y;
        }
        lastImageOrigin = new PointF(num2, num3);
        array = BitConverter.GetBytes(num4);
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(array);
        }
        Array.Copy(array, 0, data, 0, num);
        array = BitConverter.GetBytes(num5);
        if (!BitConverter.IsLittleEndian)
        {
            Array.Reverse(array);
        }
        Array.Copy(array, 0, data, num, num);
        return data;
    }

    private void EndImage()
    {
        OpenStream().WriteByte(125);
    }

    private void OpenParen()
    {
        OpenStream().WriteByte(40);
    }

    private void CloseParen()
    {
        OpenStream().WriteByte(41);
    }

    private void WriteSpace()
    {
        OpenStream().WriteByte(32);
    }

    private void WriteComma()
    {
        OpenStream().WriteByte(44);
    }

    private void OpenBrace()
    {
        OpenStream().WriteByte(123);
    }

    private void CloseBrace()
    {
        OpenStream().WriteByte(125);
    }

    /// <summary>
    /// Writes " (name value)". Encoding.ASCII turns characters outside ASCII into '?'.
    /// </summary>
    private void WriteProperty(string name, string value)
    {
        WriteSpace();
        OpenParen();
        byte[] bytes = Encoding.ASCII.GetBytes(name);
        OpenStream().Write(bytes, 0, bytes.Length);
        WriteSpace();
        bytes = Encoding.ASCII.GetBytes(value);
        OpenStream().Write(bytes, 0, bytes.Length);
        CloseParen();
    }

    /// <summary>
    /// Writes the name and then each value, each preceded by a space, with no parentheses.
    /// </summary>
    private void WriteOpcode(string name, string[] values)
    {
        WriteSpace();
        byte[] bytes = Encoding.ASCII.GetBytes(name);
        OpenStream().Write(bytes, 0, bytes.Length);
        string[] array = values;
        foreach (string item in array)
        {
            WriteSpace();
            bytes = Encoding.ASCII.GetBytes(item);
            OpenStream().Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// Same layout as WriteOpcode, but enclosed in parentheses.
    /// </summary>
    private void WriteOperation(string name, string[] values)
    {
        WriteSpace();
        OpenParen();
        byte[] bytes = Encoding.ASCII.GetBytes(name);
        OpenStream().Write(bytes, 0, bytes.Length);
        string[] array = values;
        foreach (string item in array)
        {
            WriteSpace();
            bytes = Encoding.ASCII.GetBytes(item);
            OpenStream().Write(bytes, 0, bytes.Length);
        }
        CloseParen();
    }

    /// <summary>
    /// Produces "(name v1,v2,...)", optionally preceded by a space.
    /// </summary>
    private void WriteList(string name, string[] values, bool leadingSpace)
    {
        if (leadingSpace)
        {
            WriteSpace();
        }
        OpenParen();
        byte[] bytes = Encoding.ASCII.GetBytes(name);
        OpenStream().Write(bytes, 0, bytes.Length);
        WriteCommaSeparated(values, true);
        CloseParen();
    }

    private void WriteCommaSeparated(string[] values, bool leadingSpace)
    {
        if (leadingSpace)
        {
            WriteSpace();
        }
        // The flag is set once the first value is out, so commas appear only between values.
        bool flag = false;
        string[] array = values;
        foreach (string text in array)
        {
            if (!flag)
            {
                flag = true;
            }
            else
            {
                WriteComma();
            }
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            OpenStream().Write(bytes, 0, bytes.Length);
        }
    }

    private void WriteFont(TextShape text)
    {
        if (text == null)
        {
            return;
        }
        TextFont2 font = text.GetFont();
        if (font != null)
        {
            OpenParen();
            byte[] bytes = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923398754));
            OpenStream().Write(bytes, 0, bytes.Length);
            if (!string.IsNullOrEmpty(font.GetFontName()))
            {
                WriteProperty(ResourceStrings2.GetString(-923398813), font.GetFontName());
            }
            // Bold and italic share one style operation, which holds whichever flags are set.
            if (font.IsBold() || font.IsItalic())
            {
                List<string> list = new List<string>();
                if (font.IsBold())
                {
                    list.Add(ResourceStrings2.GetString(-923398808));
                }
                if (font.IsItalic())
                {
                    list.Add(ResourceStrings2.GetString(-923398787));
                }
                WriteOperation(ResourceStrings2.GetString(-923398848), list.ToArray());
            }
            // With a box lacking positive area, the height is the box height times the absolute y
            // scale. Otherwise it is size times scale times size over 20480, so size 160 and scale
            // 2 give 51200 / 20480 = 2.5, truncated to 2. A result of 0 omits the property.
            int num = ((!text.GetBoundingBox().HasPositiveArea()) ? ((int)(text.GetBoundingBox().GetHeight() * Math.Abs(currentTransform.GetScaleY()))) : ((int)(font.GetSize() * Math.Abs(currentTransform.GetScaleY()) * font.GetSize() / 20480.0)));
            if (num != 0)
            {
                WriteProperty(ResourceStrings2.GetString(-923311257), num.ToString());
            }
            CloseParen();
        }
    }

    /// <summary>
    /// Writes byte 3 followed by red, green, blue and alpha. The default color writes nothing.
    /// </summary>
    private void WriteColor(ArgbColor3 color)
    {
        if (!(color == default(ArgbColor3)))
        {
            byte[] array = new byte[5] { 3, (byte)color.Red2(), (byte)color.Green2(), (byte)color.Blue2(), (byte)color.Alpha() };
            OpenStream().Write(array, 0, array.Length);
        }
    }

    /// <summary>
    /// Uses the group's paint if it is a SolidFill, otherwise the target of its fill reference. Any
    /// other paint writes no color.
    /// </summary>
    private void WriteFillColor(ShapeGroup group)
    {
        if (group != null)
        {
            SolidFill fill = group.GetPaint() as SolidFill;
            if (fill == null && group.GetFillReference() != null)
            {
                fill = (group.GetFillReference().GetTarget() as SolidFill);
            }
            if (fill != null)
            {
                WriteColor(fill.GetShape());
            }
        }
    }
}
