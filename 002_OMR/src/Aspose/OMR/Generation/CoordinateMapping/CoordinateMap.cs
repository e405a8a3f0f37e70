using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.OMR.Generation.MovementVectors;


namespace Aspose.OMR.Generation.CoordinateMapping;

/// <summary>
/// Карта размещения всех графических объектов на листе
/// </summary>
internal class CoordinateMap
{
    internal const string PARENT = "parent";

    /// <summary>
    /// Дочерние контексты
    /// </summary>
    private List<CoordinateValidatingMap> _children;

    /// <summary>
    /// Словарь из именованных секций и их координат отрисовки
    /// </summary>
    private Dictionary<string, List<CoordinateRectangle>> _sectionDictionary;

    /// <summary>
    /// Список OMR знаков, которые первоначально располагались как eText, но впоследствии были преобразованы в OMR
    /// </summary>
    private List<CoordinateOMR> _omrList;

    /// <summary>
    /// Словарь явных приоритетов на разные секции
    /// </summary>
    private Dictionary<string, int> _sectionPriority;

    /// <summary>
    /// Отрисовка с начала в соответствии с размером иіара
    /// </summary>
    private Rectangle _maxSize;

    protected List<CoordinateValidatingMap> GetChildContexts()
    {
        return _children;
    }

    protected void SetChildContexts(List<CoordinateValidatingMap> value)
    {
        _children = value;
    }

    /// <summary>
    /// Словарь из именованных секций и их координат отрисовки
    /// </summary>
    private Dictionary<string, List<CoordinateRectangle>> SectionDictionary
    {
        get => _sectionDictionary;
        set => _sectionDictionary = value;
    }

    /// <summary>
    /// Список OMR знаков, которые первоначально располагались как eText, но впоследствии были преобразованы в OMR
    /// </summary>
    private List<CoordinateOMR> OMRList
    {
        get => _omrList;
        set => _omrList = value;
    }

    /// <summary>
    /// Словарь явных приоритетов на разные секции
    /// </summary>
    private Dictionary<string, int> SectionPriority
    {
        get => _sectionPriority;
        set => _sectionPriority = value;
    }

    /// <summary>
    /// Отрисовка с начала в соответствии с размером иіара
    /// </summary>
    private Rectangle MaxSize
    {
        get => _maxSize;
        set => _maxSize = value;
    }

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    internal CoordinateMap()
    {
        this.SectionDictionary = new Dictionary<string, List<CoordinateRectangle>>();
        this.OMRList = new List<CoordinateOMR>();
    }

    /// <summary>
    /// Конструктор с установкой размера
    /// </summary>
    /// <param name="maxSize">Отрисовка с начала в соответствии с размером иіара</param>
    internal CoordinateMap(Rectangle maxSize)
    {
        this.SectionDictionary = new Dictionary<string, List<CoordinateRectangle>>();
        this.MaxSize = maxSize;
        this.OMRList = new List<CoordinateOMR>();
    }

    /// <summary>
    /// Получить отрисовку с начала в соответствии с размером иіара
    /// </summary>
    internal Rectangle GetMaxSize()
    {
        return this.MaxSize;
    }

    /// <summary>
    /// Добавление компоненты в список дочерних
    /// </summary>
    /// <param name="sectionName">Имя секции</param>
    /// <param name="rect">Размер области</param>
    /// <param name="priority">Явный приоритет к секции</param>
    internal CoordinateRectangle AddGraphic(string sectionName, Rectangle rect, int priority = -1)
    {
        return AddGraphic(sectionName, new CoordinateRectangle(sectionName, rect), priority);
    }

    /// <summary>
    /// Добавление компоненты в список дочерних
    /// </summary>
    /// <param name="sectionName">Имя секции</param>
    /// <param name="rect">Размер области</param>
    /// <param name="priority">Явный приоритет к секции</param>
    internal CoordinateRectangle AddGraphic(string sectionName, CoordinateRectangle rect, int priority = -1)
    {
        // Sections are created on first use, so adding to an unknown name never throws and a
        // repeated name appends to the same list.
        if (!this.SectionDictionary.ContainsKey(sectionName))
        {
            this.SectionDictionary.Add(sectionName, new List<CoordinateRectangle>());
        }

        this.SectionDictionary[sectionName]
            .Add(rect);

        // A negative priority, including the default -1, only records the rectangle and leaves any
        // priority already stored for the section untouched.
        if (priority < 0)
        {
            return rect;
        }

        // The priority dictionary is created lazily, so it stays null until some section gets an
        // explicit priority; GetSections relies on that null to skip reordering.
        if (this.SectionPriority == null)
        {
            this.SectionPriority = new Dictionary<string, int>(10);
        }

        // A later explicit priority replaces the earlier one, so the last caller wins.
        if (this.SectionPriority.ContainsKey(sectionName))
        {
            this.SectionPriority[sectionName] = priority;
        }
        else
        {
            this.SectionPriority.Add(sectionName, priority);
        }

        return rect;
    }

    /// <summary>
    /// Добавить OMR знак, который впоследствии был удачно протестирован и был преобразован в OMR из eText
    /// </summary>
    internal void AddOMR(CoordinateOMR c)
    {
        this.OMRList.Add(c);
    }

    /// <summary>
    /// Перевод окончательного состояний всех координат
    /// </summary>
    internal virtual void MarkAsValid()
    {
        // OMR marks fire their callbacks before the ordinary rectangles, and handlers are cleared
        // right after firing, so a second MarkAsValid call raises nothing for these objects.
        if (this.OMRList != null && this.OMRList.Count > 0)
        {
            foreach (var omr in this.OMRList)
            {
                omr.MarkRectangleAsValid();
                omr.ResetAllEvents();
            }
        }

        // Only this map's own sections are walked here; child contexts are confirmed by the
        // recursive call below, so each rectangle fires once.
        foreach (var rect in EnumerateCoordinates(false))
        {
            rect.MarkRectangleAsValid();
            rect.ResetAllEvents();
        }

        if (GetChildContexts() != null)
        {
            foreach (var c in GetChildContexts())
            {
                c.MarkAsValid();
            }
        }
    }

    /// <summary>
    /// Перевести все координаты объектов в статические : отрисованные, которые не будут испрользоваться в движении
    /// </summary>
    internal void SetStaticMaxSize(Rectangle maxSize, BaseMovementVector vector)
    {
        // Only the root sections are clipped; child contexts keep their own sizes.
        var rects = EnumerateCoordinates(false);

        foreach (var rect in rects)
        {
            rect.OverrideMaximumSize(maxSize, vector);
        }
    }

    /// <summary>
    /// Получить максимальные из всех областей направлений: OMR не учитываются
    /// </summary>
    internal Rectangle GetStaticMaxSize()
    {
        // Includes child contexts; with no rectangles at all the configured page size is returned
        // instead of an empty rectangle.
        var list = EnumerateCoordinates(true).ToList();

        if (list == null || list.Count == 0)
        {
            return this.MaxSize;
        }

        var rects = list
            .Select(x => x.GetMaxSize())
            .ToList();
        var assertIncluded = RectangleExtensions.AssertIncluded(rects);

        return assertIncluded;
    }

    /// <summary>
    /// Попытка получить координаты независимо от дочерних требуемой области
    /// </summary>
    /// <param name="rect">Регион</param>
    /// <param name="vector">Вектор, в котором должна находится подходящая область</param>
    /// <param name="result">Область или <see cref="Rectangle.Empty"/></param>
    internal virtual bool TryGetUnder(Rectangle rect,
        BaseMovementVector vector,
        out Rectangle result)
    {
        // A rectangle counts as lying in the direction when its start point, end point or centre
        // falls within the span of the query region along the vector; the checks run in that order
        // and the first hit adds it once.
        var allPoints = EnumerateCoordinates(true);

        // Matches are collected into a throwaway map so that TryGetTotal can merge them into a
        // single bounding area.
        var mapUnder = new CoordinateMap();
        var pnt = vector.GetStartPoint(rect);
        var pntToSee = vector.GetLastPoint(rect);

        foreach (var coordinateRectangle in allPoints)
        {
            var graphicRect = coordinateRectangle.GetMaxSize();
            var nextPnt = vector.GetStartPoint(graphicRect);
            if (RectangleExtensions.IsWithinSpan(vector, nextPnt, pnt, pntToSee))
            {
                // Adding the existing object keeps its identity, so later updates to it are seen
                // by anyone holding the result.
                mapUnder.AddGraphic(coordinateRectangle.SectionName, coordinateRectangle);
                continue;
            }

            var pntNext = vector.GetLastPoint(graphicRect);
            if (RectangleExtensions.IsWithinSpan(vector, pntNext, pnt, pntToSee))
            {
                mapUnder.AddGraphic(coordinateRectangle.SectionName, coordinateRectangle);
                continue;
            }

            var pntRect = RectangleExtensions.GetCenter(graphicRect);
            if (RectangleExtensions.IsWithinSpan(vector, pntRect, pnt, pntToSee))
            {
                mapUnder.AddGraphic(coordinateRectangle.SectionName, coordinateRectangle);
            }
        }

        return mapUnder.TryGetTotal(out result);
    }

    /// <summary>
    /// Добавить потомка, координаты тех областей которых необходимо учитывать при отрисовке
    /// </summary>
    internal CoordinateValidatingMap AddChildContext()
    {
        var child = new CoordinateValidatingMap();

        if (GetChildContexts() == null)
        {
            SetChildContexts(new List<CoordinateValidatingMap>());
        }

        // The child inherits the parent's page size so that GetStaticMaxSize on an empty child
        // falls back to the same bounds.
        child.MaxSize = this.MaxSize;
        GetChildContexts().Add(child);

        return child;
    }

    /// <summary>
    /// Проверить, что графика уже была отрисована
    /// </summary>
    internal bool IsSectionExist(string sectionName)
    {
        return this.SectionDictionary.ContainsKey(sectionName);
    }

    /// <summary>
    /// Получить список координат для именованной функции
    /// </summary>
    internal List<CoordinateRectangle> GetGraphicCoordinates(string sectionName)
    {
        var result = new List<CoordinateRectangle>();

        if (this.SectionDictionary.ContainsKey(sectionName))
        {
            // The stored list itself is reused here, so adding child results to it also grows this
            // map's own section list; every call can add the child rectangles again.
            result = this.SectionDictionary[sectionName];
        }

        if (GetChildContexts() == null || GetChildContexts().Count == 0)
        {
            return result;
        }

        foreach (var child in GetChildContexts())
        {
            result.AddRange(child.GetGraphicCoordinates(sectionName));
        }

        return result;
    }

    /// <summary>
    /// Перевести объекты из <paramref name="parent"/> в дочерний контекст для работы с таблицей
    /// </summary>
    internal static CoordinateMap FromParent(CoordinateMap parent)
    {
        // A validating map is returned as is rather than copied, so callers work on the same
        // instance.
        if (parent is CoordinateValidatingMap)
        {
            return parent;
        }

        // Sections and OMR marks are not carried over; only the page size, child contexts and
        // priorities are.
        var rect = new CoordinateMap(parent.MaxSize);

        if (parent.GetChildContexts() != null)
        {
            rect.SetChildContexts(new List<CoordinateValidatingMap>());
            // The list is new, but the child context objects and the priority dictionary are
            // shared with the parent.
            rect.GetChildContexts().AddRange(parent.GetChildContexts());
            rect.SectionPriority = parent.SectionPriority;
        }

        return rect;
    }

    /// <summary>
    /// Добавить в <paramref name="parent"/> объекты из <paramref name="child"/>
    /// </summary>
    public static CoordinateMap operator +(CoordinateMap parent, CoordinateMap child)
    {
        if (parent == null || child == null)
        {
            throw new NullReferenceException(StringResolver.Lookup(-1098453812));
        }

        // The merge order matters: AddSections goes through AddGraphic without a priority, and
        // only AddPriority afterwards applies the child's explicit priorities.
        parent = AddSections(parent, child);
        parent = AddChildren(parent, child);
        parent = AddOMR(parent, child);
        parent = AddPriority(parent, child);

        return parent;
    }

    /// <summary>
    /// Добавить OMR знаки из исходного содержимого
    /// </summary>
    private static CoordinateMap AddOMR(CoordinateMap parent, CoordinateMap child)
    {
        if (child.OMRList == null || child.OMRList.Count == 0)
        {
            return parent;
        }

        if (parent.OMRList == null)
        {
            // An empty parent takes the child's list instance, so later additions to either map
            // show up in both.
            parent.OMRList = child.OMRList;
            return parent;
        }

        parent.OMRList.AddRange(child.OMRList);

        return parent;
    }

    /// <summary>
    /// Добавление дочерней карты в родительскую
    /// </summary>
    private static CoordinateMap AddChildren(CoordinateMap parent, CoordinateMap child)
    {
        if (child.GetChildContexts() == null || child.GetChildContexts().Count == 0)
        {
            return parent;
        }

        if (parent.GetChildContexts() == null)
        {
            parent.SetChildContexts(new List<CoordinateValidatingMap>());
        }

        // A validating child is attached as one unit; its own sub-contexts stay under it rather
        // than being flattened into the parent.
        if (child is CoordinateValidatingMap)
        {
            parent.GetChildContexts().Add(child as CoordinateValidatingMap);
            return parent;
        }

        // A plain map's children are flattened into the parent; the plain map itself is never
        // stored as a child, because it is not a CoordinateValidatingMap.
        foreach (var ch in child.GetChildContexts())
        {
            parent.GetChildContexts().Add(ch);
        }

        return parent;
    }


    /// <summary>
    /// Добавить секции из дочернего контекста
    /// </summary>
    private static CoordinateMap AddSections(CoordinateMap parent, CoordinateMap child)
    {
        if (child.SectionDictionary == null || child.SectionDictionary.Count == 0)
        {
            return parent;
        }

        if (parent.SectionDictionary == null)
        {
            parent.SectionDictionary = new Dictionary<string, List<CoordinateRectangle>>();
        }

        foreach (var sectionPair in child.SectionDictionary)
        {
            foreach (var coordinateRectangle in sectionPair.Value)
            {
                parent.AddGraphic(sectionPair.Key, coordinateRectangle);
            }
        }

        return parent;
    }

    /// <summary>
    /// Добавить приоритеты из дочернего контекста
    /// </summary>
    private static CoordinateMap AddPriority(CoordinateMap parent, CoordinateMap child)
    {
        if (child.SectionPriority == null || child.SectionPriority.Count == 0)
        {
            return parent;
        }

        if (parent.SectionPriority == null || parent.SectionPriority.Count == 0)
        {
            // The dictionary is shared by reference, not copied.
            parent.SectionPriority = child.SectionPriority;
            return parent;
        }

        foreach (var pair in child.SectionPriority)
        {
            if (parent.SectionPriority.ContainsKey(pair.Key))
            {
                parent.SectionPriority[pair.Key] = pair.Value;
            }
            else
            {
                parent.SectionPriority.Add(pair.Key, pair.Value);
            }
        }

        return parent;
    }

    /// <summary>
    /// Получить координаты всей отрисованной графики
    /// </summary>
    internal virtual bool TryGetTotal(out Rectangle rect)
    {
        var rects = new List<Rectangle>();

        // Each child contributes only its own root sections through TryGet; grandchildren are not
        // included here.
        if (GetChildContexts() != null)
        {
            foreach (var child in GetChildContexts())
            {
                if (child.TryGet(out var childRect))
                {
                    rects.Add(childRect);
                }
            }
        }

        if (TryGet(out var graphic))
        {
            rects.Add(graphic);
        }

        // The result is false when neither this map nor any direct child holds a rectangle.
        if (rects.Count == 0)
        {
            rect = Rectangle.Empty;
            return false;
        }

        rect = RectangleExtensions.AssertIncluded(rects);
        return true;
    }

    /// <summary>
    /// Обновить все координаты 
    /// </summary>
    /// <param name="calcFunc">Метод польностью обновляющий все прямоугольники</param>
    /// <param name="keepStatic">Оставить статику: есть только у тех <see cref="CoordinateRectangle"/> которые у которых были перекрытия</param>
    internal void Update(Func<Rectangle, Rectangle> calcFunc, bool keepStatic = false)
    {
        // With statics set to true, rectangles and OMR marks in all nested child contexts are
        // updated as well, not just this map's.
        var coordinateRectangles = EnumerateCoordinates(true);

        foreach (var rect in coordinateRectangles)
        {
            rect.UpdateRectangle(calcFunc, keepStatic);
        }

        var coordinateOmRs = EnumerateOmrElements(true);

        foreach (var rect in coordinateOmRs)
        {
            rect.UpdateRectangle(calcFunc, keepStatic);
        }
    }

    protected IEnumerable<CoordinateOMR> EnumerateOmrElements(bool statics)
    {
        if (this.OMRList != null && this.OMRList.Count > 0)
        {
            foreach (var rect in this.OMRList)
            {
                yield return rect;
            }
        }

        // Child contexts are visited only when statics is true; otherwise just this map's own
        // marks are returned.
        if (GetChildContexts() == null || !statics)
        {
            yield break;
        }

        foreach (var child in GetChildContexts())
        {
            foreach (var coordinateRectangle in child.EnumerateOmrElements(statics))
            {
                yield return coordinateRectangle;
            }
        }
    }

    /// <summary>
    /// Попытка получить полную отрисованную графику: только корень, без дочерних контекстов
    /// </summary>
    private bool TryGet(out Rectangle rect)
    {
        var rects = EnumerateCoordinates(false).ToList();

        if (rects == null || rects.Count == 0)
        {
            rect = Rectangle.Empty;
            return false;
        }

        rect = RectangleExtensions.AssertIncluded(rects);
        return true;
    }

    /// <summary>
    /// Получить все активные прямоугольники
    /// </summary>
    /// <param name="statics">Получить включённо для дочерние элементы</param>
    protected IEnumerable<CoordinateRectangle> EnumerateCoordinates(bool statics)
    {
        // Section order follows GetSections, so explicit priorities decide which section's
        // rectangles come first.
        var sections = GetSections().ToArray();

        foreach (var section in sections)
        {
            var rects = this.SectionDictionary[section];

            foreach (var rect in rects)
            {
                yield return rect;
            }
        }

        // Without statics only the root sections are returned, and nested contexts are skipped.
        if (GetChildContexts() == null || !statics)
        {
            yield break;
        }

        foreach (var child in GetChildContexts())
        {
            foreach (var coordinateRectangle in child.EnumerateCoordinates(statics))
            {
                yield return coordinateRectangle;
            }
        }
    }

    /// <summary>
    /// Вернуть имена секций с приоритетом
    /// </summary>
    private string[] GetSections()
    {
        var keys = this.SectionDictionary.Keys.ToArray();

        if (this.SectionPriority == null)
        {
            return keys;
        }

        // Priorities are applied from lowest to highest and each one swaps its section into the
        // slot given by the priority value, clamped to the key range. Later swaps can move
        // sections placed earlier. Example: with keys [a,b,c] and b=0, then a=5, b goes to slot 0
        // giving [b,a,c], then a is clamped to slot 2 giving [b,c,a].
        var priority = this.SectionPriority.OrderBy(x => x.Value);
        foreach (var pair in priority)
        {
            var index = Array.IndexOf(keys, pair.Key);

            // A priority for a section this map does not hold is ignored.
            if (index < 0)
            {
                continue;
            }


            var to = Math.Min(keys.Length - 1, pair.Value);
            to = Math.Max(0, to);

            var val = keys[index];
            keys[index] = keys[to];
            keys[to] = val;
        }

        return keys;
    }
}
