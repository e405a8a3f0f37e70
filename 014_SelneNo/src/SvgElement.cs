/*
 * Holds the layout and identity values read from one node's string property map: transform, x and
 * y offsets, width, height, link, hidden flag, id and viewBox. Values stay at their defaults until
 * ApplyProperties walks the map and parses each recognised key with the given transform parser and
 * length converter. Clone and BuildOffsetTransform then reuse those values. Under
 * MemberSerialization.OptIn, only the node and the marked properties go to JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Drawing;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SvgElement
{
    /// <summary>
    /// The private node is serialized as well, because it carries JsonProperty under opt-in mode.
    /// </summary>
    [JsonProperty]
    private SvgElement2 node;
    private TransformMatrix transform;
    private float xOffset;
    private float yOffset;
    private float width;
    private float height;
    private string link;
    private string url;
    private bool hidden;
    private string id;
    private RectangleF viewBox;

    /// <summary>
    /// Only stores the node, and every other value keeps its default (0, null, false,
    /// RectangleF.Empty) until ApplyProperties runs.
    /// </summary>
    public SvgElement(SvgElement2 node)
    {
        this.node = node;
    }

    [JsonProperty]
    public TransformMatrix Transform
    {
        get
        {
            return this.transform;
        }
        set
        {
            this.transform = value;
        }
    }

    [JsonProperty]
    public float XOffset
    {
        get
        {
            return this.xOffset;
        }
        private set
        {
            this.xOffset = value;
        }
    }

    [JsonProperty]
    public float YOffset
    {
        get
        {
            return this.yOffset;
        }
        private set
        {
            this.yOffset = value;
        }
    }

    [JsonProperty]
    public float Width
    {
        get
        {
            return this.width;
        }
        private set
        {
            this.width = value;
        }
    }

    [JsonProperty]
    public float Height
    {
        get
        {
            return this.height;
        }
        private set
        {
            this.height = value;
        }
    }

    [JsonProperty]
    public string Link
    {
        get
        {
            return this.link;
        }
        private set
        {
            this.link = value;
        }
    }

    [JsonProperty]
    public string Url
    {
        get
        {
            return this.url;
        }
        private set
        {
            this.url = value;
        }
    }

    [JsonProperty]
    public bool Hidden
    {
        get
        {
            return this.hidden;
        }
        private set
        {
            this.hidden = value;
        }
    }

    [JsonProperty]
    public string Id
    {
        get
        {
            return this.id;
        }
        private set
        {
            this.id = value;
        }
    }

    [JsonProperty]
    public RectangleF ViewBox
    {
        get
        {
            return this.viewBox;
        }
        set
        {
            this.viewBox = value;
        }
    }

    public SvgElement2 GetNode()
    {
        return this.node;
    }

    /// <summary>
    /// Each property is matched by key and written to one member, and unrecognised keys are
    /// ignored. When two keys feed the same member, such as the two width keys, whichever comes
    /// later in the map wins.
    /// </summary>
    public void ApplyProperties(TransformParser transformParser, LengthConverter lengthConverter, SizeF viewportSize)
    {
        foreach (KeyValuePair<string, string> kvp in this.node.Properties)
        {
            // The try sits inside the loop, so a value that fails to parse is reported and the
            // remaining properties are still applied.
            try
            {
                string value = kvp.Value.ToString();
                string key = kvp.Key.ToString();
                if (key == null)
                    continue;
                // Keys are bucketed by length, and for some lengths by first character, so most
                // keys are rejected before any decoded string is compared.
                switch (key.Length)
                {
                    case 1:
                        switch (key[0])
                        {
                            case 'x':
                                this.XOffset = lengthConverter.ParseLength(value, key, this.node, viewportSize, false);
                                // continue moves to the next property, and the breaks below reach
                                // the same point, leaving this element unchanged for that key.
                                continue;
                            case 'y':
                                this.YOffset = lengthConverter.ParseLength(value, key, this.node, viewportSize, false);
                                continue;
                        }
                        break;
                    case 10:
                        switch (key[0])
                        {
                            case 'v':
                                if (key == StringDecoder.DecodeString(312703234))
                                {
                                    // Hidden becomes true only for one of two decoded values, and
                                    // any other value sets it back to false.
                                    this.Hidden = (value == StringDecoder.DecodeString(312694801) || value == StringDecoder.DecodeString(312695764));
                                    continue;
                                }
                                break;
                            case 'x':
                                if (key == StringDecoder.DecodeString(312968527))
                                {
                                    // Every occurrence of a decoded substring is removed from the
                                    // value, and the four-character key below writes Link the same
                                    // way.
                                    this.Link = value.Replace(StringDecoder.DecodeString(312677356), string.Empty);
                                    continue;
                                }
                                break;
                        }
                        break;
                    case 9:
                        if (key == StringDecoder.DecodeString(312690907))
                        {
                            string s = value;
                            // The parsed transform goes through MatrixFactory2.bipa to become the
                            // stored TransformMatrix, replacing any earlier one.
                            this.Transform = MatrixFactory2.bipa(transformParser.ParseTransform(s));
                            continue;
                        }
                        break;
                    case 18:
                        if (key == StringDecoder.DecodeString(312815108))
                        {
                            // Width is set from either an 18-character or a 5-character key, and
                            // Height likewise from 19- or 6-character keys. All four share the
                            // same ParseLength call with the key, node and viewport size.
                            this.Width = lengthConverter.ParseLength(value, key, this.node, viewportSize, false);
                            continue;
                        }
                        break;
                    case 5:
                        if (key == StringDecoder.DecodeString(312703186))
                        {
                            this.Width = lengthConverter.ParseLength(value, key, this.node, viewportSize, false);
                            continue;
                        }
                        break;
                    case 19:
                        if (key == StringDecoder.DecodeString(312815149))
                        {
                            this.Height = lengthConverter.ParseLength(value, key, this.node, viewportSize, false);
                            continue;
                        }
                        break;
                    case 6:
                        if (key == StringDecoder.DecodeString(312702268))
                        {
                            this.Height = lengthConverter.ParseLength(value, key, this.node, viewportSize, false);
                            continue;
                        }
                        break;
                    case 4:
                        if (key == StringDecoder.DecodeString(312676920))
                        {
                            this.Link = value.Replace(StringDecoder.DecodeString(312677356), string.Empty);
                            continue;
                        }
                        break;
                    case 2:
                        if (key == StringDecoder.DecodeString(312677335))
                        {
                            this.Id = value;
                            continue;
                        }
                        break;
                    case 7:
                        if (key == StringDecoder.DecodeString(313133205))
                        {
                            this.ViewBox = ParseViewBox(value);
                            continue;
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                ExceptionReporter.ReportFailure(exception);
            }
        }
    }

    /// <summary>
    /// The clone shares the same node object, and its Transform is taken through bonw rather than
    /// assigned. The other values are plain copies, Url included, although ApplyProperties never
    /// sets it.
    /// </summary>
    public SvgElement Clone()
    {
        SvgElement value = new SvgElement(this.node);
        if (this.Transform != null)
            value.Transform = this.Transform.bonw();
        value.ViewBox = this.ViewBox;
        value.Height = this.Height;
        value.Width = this.Width;
        value.XOffset = this.XOffset;
        value.YOffset = this.YOffset;
        value.Url = this.Url;
        value.Link = this.Link;
        value.Hidden = this.Hidden;
        value.Id = this.Id;
        return value;
    }

    public TransformMatrix BuildOffsetTransform()
    {
        // Starts from bonw of Transform, or a new matrix when there is none, then applies bonq
        // with the x and y offsets, and the Transform property is not reassigned.
        TransformMatrix f = ((this.Transform == null) ? new TransformMatrix() : this.Transform.bonw());
        f.bonq(this.XOffset, this.YOffset);
        return f;
    }

    public RectangleF TransformBounds(RectangleF bounds)
    {
        // With no transform, the bounds come back unchanged.
        if (this.Transform != null)
            return this.Transform.bono(bounds);
        return bounds;
    }

    private static RectangleF ParseViewBox(string text)
    {
        float[] d;
        // A failing bgbs gives RectangleF.Empty. On success the first four numbers are x, y, width
        // and height in that order, so {0, 0, 100, 50} gives a 100 by 50 rectangle at the origin.
        if (!CanvasInfo.bgbs(text, out d))
            return RectangleF.Empty;
        return new RectangleF(d[0], d[1], d[2], d[3]);
    }
}
