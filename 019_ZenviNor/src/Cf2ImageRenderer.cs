/*
 * Turns a CF2 image into one renderable page. FlattenElements walks the main element list and
 * every resolved sub-insert depth-first, pairing each drawn element with the transform in force
 * and wrapping it in a line, arc or text renderer chosen through the static factory map.
 * CreatePage asks each renderer for its style node and adds it to a single page node, checking
 * cancellation between elements. Page bounds come from the image's MinPoint and MaxPoint, and
 * neither page method uses pageIndex, so every index yields the same content and bounds.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.CF2;
using ZenviNor.ImageOptions;

internal sealed class Cf2ImageRenderer : CadPageRenderer
{
    /// <summary>
    /// Signature shared by the three factory methods, so the map below can hold them as delegates
    /// keyed by element type.
    /// </summary>
    private delegate CF2ElementRenderer ElementFactory(CF2DrawnElement element, Matrix4 transform);

    [Serializable]
    private sealed class ElementFactories
    {
        public static readonly ElementFactories instance = new ElementFactories();

        internal CF2ElementRenderer CreateLine(CF2DrawnElement element, Matrix4 transform)
        {
            return new Cf2Converter(element, transform);
        }

        internal CF2ElementRenderer CreateArc(CF2DrawnElement element, Matrix4 transform)
        {
            return new Cf2ArcConverter(element, transform);
        }

        internal CF2ElementRenderer CreateText(CF2DrawnElement element, Matrix4 transform)
        {
            return new Cf2TextDrawable(element, transform);
        }
    }

    /// <summary>
    /// Only Line, Arc and Text are mapped, so any other element type reaching the lookup in
    /// FlattenElements throws KeyNotFoundException; sub-inserts are intercepted before that lookup.
    /// </summary>
    private static readonly Dictionary<CF2TypeDElement, ElementFactory> factories = new Dictionary<CF2TypeDElement, ElementFactory>
    {
        {
            CF2TypeDElement.Line,
            ElementFactories.instance.CreateLine
        },
        {
            CF2TypeDElement.Arc,
            ElementFactories.instance.CreateArc
        },
        {
            CF2TypeDElement.Text,
            ElementFactories.instance.CreateText
        }
    };

    /// <summary>
    /// Every method below goes through this cast, so a source image that is not a CF2Image throws
    /// InvalidCastException here.
    /// </summary>
    internal CF2Image CurrentImage()
    {
        return (CF2Image)GetSourceImage();
    }

    /// <summary>
    /// Always reports success; the Z of the image's points is dropped.
    /// </summary>
    protected override bool GetPageBounds(int pageIndex, out Vector3D2 minimum, out Vector3D2 maximum)
    {
        minimum = new Vector3D2(CurrentImage().MinPoint.X, CurrentImage().MinPoint.Y);
        maximum = new Vector3D2(CurrentImage().MaxPoint.X, CurrentImage().MaxPoint.Y);
        return true;
    }

    protected override VisitableNode2 CreatePage(int pageIndex)
    {
        VisitableNode2 page;
        page = new VisitableNode2();
        foreach (CF2ElementRenderer renderer in FlattenElements(CurrentImage()))
        {
            // Checked once per element, so a cancelled job stops between renderers and the throw
            // discards the partly built page.
            GetCancellationToken().ThrowIfCancellationRequested();
            page.AddChild(renderer.CreateStyle(this));
        }
        return page;
    }

    /// <summary>
    /// Uses an explicit stack instead of recursion. Each level pairs its transform with a queue of
    /// elements still to visit; because the queue is a reference type, a level left on the stack
    /// resumes where it stopped once its child is popped, which keeps output in document order.
    /// </summary>
    public static List<CF2ElementRenderer> FlattenElements(CF2Image image)
    {
        CF2Main main;
        List<CF2ElementRenderer> list;
        Stack<KeyValuePair<Matrix4, Queue<CF2DrawnElement>>> stack;
        PointF scale;
        Matrix4 key;
        CF2Sub sub;
        KeyValuePair<Matrix4, Queue<CF2DrawnElement>>? nextLevel;
        main = image.fnht;
        list = new List<CF2ElementRenderer>();
        stack = new Stack<KeyValuePair<Matrix4, Queue<CF2DrawnElement>>>();
        scale = main.Scale;
        // The root level translates by the main block's Scale and queues a copy of its element
        // list, so dequeuing never empties the image's own collections.
        stack.Push(new KeyValuePair<Matrix4, Queue<CF2DrawnElement>>(Matrix4.Translation((double)scale.X, (double)scale.Y, 1.0), new Queue<CF2DrawnElement>((IEnumerable<CF2DrawnElement>)main.fnin)));
        while (stack.Count != 0)
        {
            KeyValuePair<Matrix4, Queue<CF2DrawnElement>> level = stack.Peek();
            key = level.Key;
            Queue<CF2DrawnElement> value = level.Value;
            nextLevel = default;
            while (value.Count != 0)
            {
                CF2DrawnElement cF2DrawnElement = value.Dequeue();
                if (cF2DrawnElement is CF2SubInsert)
                {
                    CF2SubInsert cF2SubInsert = (CF2SubInsert)cF2DrawnElement;
                    // An insert naming a sub that fnhu lacks is skipped, and the loop moves on to
                    // the next element of the same level.
                    if (!image.fnhu.TryGetValue(cF2SubInsert.fnje, out sub))
                    {
                        continue;
                    }
                    // Composes the parent's key with the insert's fnhn scaling, fnjf rotation
                    // about Z and fnjg translation in this multiplication order; deeper inserts
                    // multiply again onto this result.
                    Matrix4 insertTransform = key * Matrix4.Scaling((double)cF2SubInsert.fnhn.X, (double)cF2SubInsert.fnhn.Y, 0.0) * Matrix4.RotationZ(cF2SubInsert.fnjf) * Matrix4.Translation((double)cF2SubInsert.fnjg.X, (double)cF2SubInsert.fnjg.Y, 1.0);
                    nextLevel = new KeyValuePair<Matrix4, Queue<CF2DrawnElement>>(insertTransform, new Queue<CF2DrawnElement>((IEnumerable<CF2DrawnElement>)sub.fnjd));
                    // Breaking suspends the current level, so the sub's elements are emitted
                    // before the rest of this level.
                    break;
                }
                // Ordinary elements take the current level's transform.
                list.Add(factories[cF2DrawnElement.TypeDElement](cF2DrawnElement, key));
            }
            // A level is popped only once its queue drains without meeting an insert; otherwise
            // the child is pushed and the parent stays beneath it.
            if (nextLevel.HasValue)
            {
                stack.Push(nextLevel.Value);
            }
            else
            {
                stack.Pop();
            }
        }
        // The describing outputs, when present, follow all drawn elements and use a default
        // Matrix4 rather than the root transform.
        if (image.LinesOutputDescribing != null)
        {
            list.Add((CF2ElementRenderer)new CF2LineListBuilder(image.LinesOutputDescribing, new Matrix4()));
        }
        if (image.OrderOutputDescribing != null)
        {
            list.Add((CF2ElementRenderer)new PropertyDescriber(image.OrderOutputDescribing, new Matrix4()));
        }
        return list;
    }

    internal override void __n51b57cacc4f362c6bf78da86(PenOptions penOptions)
    {
        DashPatternHelper.SetPenOptions(penOptions);
    }
}
