/*
 * Helper routines that turn parsed COLLADA elements into values the rest of the program uses. They
 * build a camera's perspective matrix from the first node whose camera can be resolved, read
 * position vectors through a vertices input and a source accessor, and compose node matrices from
 * transform elements. They also sample spline points, find bounding extremes, and run
 * line-crossing tests that flag and regroup the contour items of indexed sets. Each transform
 * element is parsed from its text with ColladaSourceReader and right-multiplied onto a running
 * Matrix4, so the order of the items decides the product. Lookups resolve local "#id" references
 * against the Collada document, and most missing pieces end with a null result rather than an
 * exception; ResolveFaceEdges changes the item sets it is given.
 */
using System;
using System.Collections.Generic;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

using ColladaNode = ZenviNor.FileFormats.Collada.FileParser.Elements.Node;

/// <summary>
/// Класс содержит служебные методы для работы с Collada
/// </summary>
internal static class ColladaHelper
{
    /// <summary>
    /// Returns global transform matrix for camera
    /// </summary>    
    /// <param name="nodes">Document root</param>
    internal static Matrix4 BuildCameraMatrix(ColladaNode[] nodes, Collada document)
    {
        // A null node array gives the same null result as a document where no node has a usable
        // perspective camera, so callers treat null as "no camera".
        if (nodes == null) return null;

        int i;
        // Declared outside the node loop, so the transforms of every earlier camera node stay in
        // the product: if node A's camera has no optics and node B's camera works, B's matrix
        // still contains A's transforms.
        Matrix4 globalTransform = null;

        foreach (var item in nodes)
        {
            // Nodes without camera instances are skipped entirely, so their transforms never enter
            // the product.
            if (item.InstanceCamera == null) continue;
            if (item.TransformItems != null)
            {
                globalTransform = ApplyTransforms(item.TransformItems, globalTransform);
            }
            foreach (var instanceCamera in item.InstanceCamera)
            {
                // Only local references of the form "#id" are resolved; the '#' is stripped and
                // the id is looked up in the camera library.
                if (instanceCamera != null && !string.IsNullOrEmpty(instanceCamera.Url) && instanceCamera.Url.StartsWith("#"))
                {
                    var camera = ColladaElementResolver<Camera, LibraryCameras>.FindElement(instanceCamera.Url.TrimStart('#'), document);
                    if (camera?.Optics?.TechniqueCommon != null)
                    {
                        // Only perspective optics are handled; any other technique_common item
                        // casts to null and that camera is passed over.
                        var cameraTechniqueCommon = camera.Optics.TechniqueCommon.Item as CameraOpticsTechniqueCommonPerspective;
                        if (cameraTechniqueCommon != null && cameraTechniqueCommon.Zfar != null &&
                            cameraTechniqueCommon.Znear != null && cameraTechniqueCommon.Items != null)
                        {
                            // Items holds the numbers and ItemsElementName says which number each
                            // one is, paired by index, so the camera is only used when both arrays
                            // have the same length.
                            if (cameraTechniqueCommon.Items.Length == cameraTechniqueCommon.ItemsElementName.Length)
                            {
                                Matrix4 cameraPerspective;
                                // NaN marks "not given in the file", so the checks below can tell
                                // an absent value from a zero.
                                var fov = double.NaN;
                                var fovy = double.NaN;
                                var aspectRatio = double.NaN;
                                var nearClippingPlane = cameraTechniqueCommon.Znear.Value;
                                var farClippingPlane = cameraTechniqueCommon.Zfar.Value;
                                // Far minus near, e.g. near 0.1 and far 100 give 99.9; it is
                                // passed to Matrix4.Perspective together with both planes.
                                var frustumDepth = farClippingPlane - nearClippingPlane;
                                // Each value is routed by its tag; if a tag appears twice, the
                                // later value overwrites the earlier one.
                                for (i = 0; i < cameraTechniqueCommon.Items.Length; i++)
                                {
                                    if (cameraTechniqueCommon.ItemsElementName[i] == EnumPerspectiveItems.Aspect_ratio)
                                    {
                                        aspectRatio = cameraTechniqueCommon.Items[i].Value;
                                    }
                                    else
                                    {
                                        if (cameraTechniqueCommon.ItemsElementName[i] == EnumPerspectiveItems.Xfov)
                                        {
                                            fov = cameraTechniqueCommon.Items[i].Value;
                                        }
                                        if (cameraTechniqueCommon.ItemsElementName[i] == EnumPerspectiveItems.Yfov)
                                        {
                                            fovy = cameraTechniqueCommon.Items[i].Value;
                                        }
                                    }
                                }
                                // A perspective element may give any two of xfov, yfov and
                                // aspect_ratio, and the missing one follows from aspect = xfov /
                                // yfov, e.g. yfov 30 with aspect 1.5 gives xfov 45.
                                if (double.IsNaN(fov) && !double.IsNaN(fovy) && !double.IsNaN(aspectRatio))
                                {
                                    fov =  aspectRatio * fovy;
                                }
                                if (double.IsNaN(aspectRatio) && !double.IsNaN(fov) && !double.IsNaN(fovy))
                                {
                                    aspectRatio = fov / fovy;
                                }
                                // The matrix is built only when near, far, aspect and horizontal
                                // fov are all known; otherwise the search moves on to the next
                                // camera instance.
                                if (!double.IsNaN(farClippingPlane) && !double.IsNaN(nearClippingPlane) && !double.IsNaN(aspectRatio) && !double.IsNaN(fov))
                                {                                    
                                    // The field of view is held in degrees and converted to
                                    // radians here, e.g. 45 becomes about 0.785.
                                    cameraPerspective = Matrix4.Perspective(fov * System.Math.PI / 180.0, aspectRatio, nearClippingPlane, farClippingPlane, frustumDepth);
                                    if (globalTransform != null)
                                    {
                                        // The accumulated node transform is placed to the left of
                                        // the perspective matrix.
                                        cameraPerspective = globalTransform * cameraPerspective;
                                    }
                                    // The first camera that succeeds ends the search; later
                                    // instances and nodes are not looked at.
                                    return cameraPerspective;
                                }
                            }
                        }
                    }
                }
            }            
        }
        return null;
    }

    /// <summary>
    /// Генерирует точку на торе с введенными параметрами
    /// </summary>    
    /// <param name="torusRadius">Радиус тора</param>
    /// <param name="sectionRadius">Радиус сечения тора</param>
    /// <param name="capu">Угол круга сечения тора</param>
    /// <param name="stackU">Угол круга тора</param>
    /// <returns>Координата точки тора</returns>
    internal static Point3D TorusPoint(double torusRadius, double sectionRadius, double capu, double stackU)
    {
        // Torus parametrization: capu runs round the tube's cross-section and stackU round the
        // central ring about the Z axis; e.g. radii 2 and 1 with both angles 0 give (0, 3, 0).
        // Each coordinate is narrowed to float first, so the result has only float precision.
        float X = (float)((torusRadius + sectionRadius * Math.Cos(capu)) * Math.Sin(stackU));
        float Y = (float)((torusRadius + sectionRadius * Math.Cos(capu)) * Math.Cos(stackU));
        float Z = (float)(sectionRadius * Math.Sin(capu));

        // The fourth component is 1, the same slot SampleSpline fills with a control-point weight.
        var p = new Point3D(X, Y, Z, 1d);
        return p;
    }

    /// <summary>
    /// Пытается по заданному источнику и позиции, найти линию.
    /// </summary>
    /// <param name="linePosition">Позиция рисуемой линии</param>
    /// <paramtype name="linePosition">Int32</paramtype>
    /// <param name="soutceLocation">Адрес данных для рисуемой линии</param>
    /// <paramtype name="sourceLocation">String</paramtype>
    /// <param name="document">Документ</param>
    /// <returns>Сгенерированный 3д-вектор с данными об экземпляре линии</returns>
    internal static Vector3D2 ReadInputVector(int linePosition, string soutceLocation, Collada document)
    {
        // Any missing document, reference or negative position yields null rather than an
        // exception.
        if (document == null) return null;

        if (string.IsNullOrEmpty(soutceLocation) || !soutceLocation.StartsWith("#")) return null;
        if (linePosition < 0) return null;
        string sourceName;

        // TrimStart removes every leading '#', so "##a" also becomes "a".
        sourceName = soutceLocation.TrimStart('#');

        //Под этим номером в документе не было вершин
        if (!document.IsAnyVerticesWithId(sourceName)) return null;

        //Выбираем вершины по их Id
        var vertices = document.FindVerticesById(sourceName);

        // A vertices element without inputs yields null rather than a zero vector.
        if (vertices == null || vertices.Input == null)
        {
            return null;
        }

        // The vertices' own inputs are then read with the same accessor logic that callers can use
        // on inputs directly.
        return ReadAccessorVector(linePosition, vertices.Input, document);
    }

    /// <summary>
    /// Пытается по заданному источнику и позиции, найти линию.
    /// </summary>
    /// <param name="linePosition">Позиция рисуемой линии</param>
    /// <paramtype name="linePosition">Int32</paramtype>
    /// <param name="verticesInput">Источники данных. Ссылаются возможно вершины</param>
    /// <paramtype name="verticesInput">Input[]</paramtype>
    /// <param name="document">Контейнер для всех остальных частей документа</param>
    /// <returns>Сгенерированный 3д-вектор с данными об экземпляре линии</returns>
    internal static Vector3D2 ReadAccessorVector(int linePosition, InputLocal[] verticesInput, Collada document)
    {
        // Null document, negative position or null inputs all give null.
        if (document == null) return null;

        if (linePosition < 0) return null;

        //Источник с нашими точками, пока неизвестен
        Source source;

        if (verticesInput == null)
            return null;

        //Input может иметь много типов семантик, но только POSITION нам подходит
        //Поэтому отбираем нужный нам Input
        string location=string.Empty;

        // The first input whose semantic is exactly "POSITION" (case-sensitive) wins and later
        // ones are ignored; if there is none, location stays empty and the check below returns
        // null.
        foreach (var input in verticesInput)
        {
            if (input.Semantic.Equals("POSITION", StringComparison.InvariantCulture))
            {
                location = input.Source;
                break;
            }
        }

        // Only local "#id" references are followed.
        if (string.IsNullOrEmpty(location) || !location.StartsWith("#")) return null;

        //Источник данных для Input не был найден, тогда данные не существуют
        location = location.TrimStart('#');

        // Existence is checked by id before the source is fetched.
        if (!document.IsAnySourceWithId(location)) return null;

        //Выбираем источник по его Id
        source = document.FindSourceById(location);

        if (source == null)
        {
            return null;
        }

        // Values are parsed once and stored on the Source; Item is cleared only after SetValues,
        // because ReadSourceValues reads from it. Later calls for the same source reuse the stored
        // array.
        if (source.GetValues() == null)
        {
            source.SetValues(ColladaSourceReader.ReadSourceValues(source));
            source.Item = null;
        }

        // A source with no values gives null instead of a zero vector.
        if (source.GetValues().Length == 0)
        {
            return null;
        }

        // Without accessor parameters the values are read as a flat list: the entry at
        // linePosition gives x and y, z stay 0, e.g. linePosition 2 reads entry 2.
        if (source.TechniqueCommon == null || source.TechniqueCommon.Accessor == null || source.TechniqueCommon.Accessor.Parameter == null)
        {
            // Positions past the last entry give null.
            if (linePosition > source.GetValues().Length - 1)
            {
                return null;
            }

            // Each stored entry is text that GetDoubleValues splits into numbers; only the first
            // number is used.
            double[] values = ColladaSourceReader.GetDoubleValues(source.GetValues()[linePosition]);
            if (values.Length == 0)
            {
                return null;
            }
            return new Vector3D2(values[0], 0.0, 0.0);
        }

        //Места, где храняться наши координаты далее используются только 3 значения координат, значит забираем
        //первые 3 координатных места

        double x = 0.0;
        // Components stay 0 when the accessor names fewer than three parameters.
        double y = 0.0;
        double z = 0.0;

        //Указатели в массиве с данными, только на нужные нам 3 места
        List<int> anchorsCoordinateData = new List<int>();

        //Счётчик для уже найденных мест в массиве
        int anchorsCount = 0;

        //Смещение для начала чтения из значений
        var offset = source.TechniqueCommon.Accessor.Offset;

        //Шаг для итерации данных
        var stride = source.TechniqueCommon.Accessor.Stride;

        //Иттерация по уже доступным элементам массива, источника Source
        foreach (Parameter parameter in source.TechniqueCommon.Accessor.Parameter)
        {
            // Positions are counted over all parameters, but only named ones become anchors, so an
            // unnamed parameter still takes a slot: names X, "", Y, Z give anchors 0, 2, 3.
            if (!string.IsNullOrEmpty(parameter.Name))
            {
                //Значение с этого индекса нужно
                anchorsCoordinateData.Add(anchorsCount);
                //Мы уже нашли три значения, которые хотели, больше искать нет смысла.
                if (anchorsCoordinateData.Count == 3) break;
            }
            // Counts every parameter that is examined, so anchors stay true offsets inside one
            // stride.
            anchorsCount++;
        }

        //Мы ничего не нашли совсем. Без этого индексов.
        if (anchorsCoordinateData.Count == 0) return null;

        //Если есть X
        if (anchorsCoordinateData.Count > 0)
        {
            //Выходим за границы
            if ((ulong) ((long) offset + linePosition*(long) stride + anchorsCoordinateData[anchorsCoordinateData.Count - 1]) >
                (ulong) (source.GetValues().Length - 1L)) return null;
            //Cтроку e,e,e переводим в массив double
            double[] values = ColladaSourceReader.GetDoubleValues(source.GetValues()[(long) offset + linePosition*(long) stride + anchorsCoordinateData[0]]);
            // The bounds test just above uses the last anchor, the largest since anchors are added
            // in increasing order, so it also covers the y and z reads. Entries are read at offset
            // + linePosition*stride + anchor, e.g. offset 0, stride 3, linePosition 4 and anchors
            // 0, 1, 2 read entries 12, 13 and 14.
            if (values.Length == 0)
            {
                return null;
            }
            x = values[0];
        }

        //Если есть Y
        if (anchorsCoordinateData.Count > 1)
        {
            //Cтроку e,e,e переводим в массив double
            double[] values = ColladaSourceReader.GetDoubleValues(source.GetValues()[(long)offset + linePosition * (long)stride + anchorsCoordinateData[1]]);
            // An empty y entry discards the whole vector, even though x was found.
            if (values.Length == 0)
            {
                return null;
            }
            y = values[0];
        }

        //Если есть Z
        if (anchorsCoordinateData.Count > 2)
        {
            //Cтроку e,e,e переводим в массив double
            double[] values = ColladaSourceReader.GetDoubleValues(source.GetValues()[(long)offset + linePosition * (long)stride + anchorsCoordinateData[2]]);
            // The same holds for z.
            if (values.Length == 0)
            {
                return null;
            }
            z = values[0];
        }

        return new Vector3D2(x, y, z);        
    }

    /// <summary>
    /// Подсчитывает итоговую матрицу преобразований
    /// </summary>    
    /// <param name="transformsMatrix">Матрица преобразования элемента</param>
    /// <paramtype name="transformsMatrix">IColladaTransform</paramtype>
    /// <returns>Матрица преобразования3d</returns>
    internal static Matrix4 BuildNodeMatrix(IColladaTransform transformsMatrix, Matrix4 target)
    {
        // With no transform element the incoming target is returned unchanged.
        if (transformsMatrix == null) return target;

        // Stays null until some part is actually applied; the final check uses that to fall back
        // to target.
        Matrix4 resultMatrix = null;

        // The origin part contributes only when its text holds exactly three numbers.
        if (transformsMatrix.GetOrigin() != null)
        {
            if (!string.IsNullOrEmpty(transformsMatrix.GetOrigin().Text))
            {
                double[] translates = ColladaSourceReader.GetDoubleValues(transformsMatrix.GetOrigin().Text);
                if (translates.Length == 3)
                {
                    resultMatrix = target == null ? new Matrix4() : target;
                    Matrix4 tr = Matrix4.Scaling(translates[0], translates[1], translates[2]);
                    resultMatrix *= tr;
                }
            }
        }
        // Each non-null orient with exactly four numbers becomes an axis rotation and is
        // right-multiplied in array order; the others are skipped.
        if (transformsMatrix.GetOrients() != null && transformsMatrix.GetOrients().Length > 0)
        {
            foreach (Orient rotate in transformsMatrix.GetOrients())
            {
                if (rotate == null)
                    continue;

                double[] rotates = ColladaSourceReader.GetDoubleValues(rotate.Text);
                if (rotates.Length == 4)
                {
                    Matrix4 rt = TransformByRotate(rotates);
                    if (rt != null)
                    {
                        // Starts from target, or a fresh Matrix4, if the origin part did not start
                        // the product.
                        resultMatrix = resultMatrix ?? (target == null ? new Matrix4() : target);
                        resultMatrix *= rt;
                    }
                }
            }
        }
        // When nothing was applied, target is returned as it came in, including null.
        if (resultMatrix == null)
        {
            return target;
        }
        return resultMatrix;        
    }

    /// <summary>
    /// Подсчитывает итоговую матрицу преобразований
    /// </summary>    
    /// <param name="transformItems">Матрица трансформации</param>
    /// <paramtype name="transformItems">Object[]</paramtype>
    /// <returns>Матрица преобразования3d</returns>
    internal static Matrix4 ApplyTransforms(object[] transformItems, Matrix4 target)
    {
        // A null target becomes a fresh Matrix4 so the multiplications below always have a left
        // operand.
        Matrix4 globalTransform = target == null ? new Matrix4() : target; 
        // Items are processed in array order and each one is right-multiplied, so items [A, B]
        // give target * A * B; objects of any other type are ignored.
        foreach (var item in transformItems)
        {
            var matrix = item as Matrix;
            if (matrix != null)
            {
                globalTransform = MatrixTransform(matrix, globalTransform);
            }
            var rotate = item as Rotate;
            if (rotate != null)
            {
                globalTransform = RotateTransform(rotate, globalTransform);
            }
            var scale = item as Scale;
            if (scale != null)
            {
                globalTransform = ScaleTransform(scale, globalTransform);
            }
            var translate = item as Translate;
            if (translate != null)
            {
                globalTransform = TranslateTransform(translate, globalTransform);
            }
            var skew = item as Skew;
            if (skew != null)
            {
                globalTransform = SkewTransform(skew, globalTransform);
            }
        }
        return globalTransform;
    }

    /// <summary>
    /// Размечает точки пересечения рёбер с контурами плоскостей
    /// и собирает итоговый массив элементов.
    /// </summary>    
    /// <param name="triangles">Исходный массив всех элементов</param>
    /// <paramtype name="triangles">IndexedItemSet[]</paramtype>
    /// <param name="planes">Модель плоскостей</param>
    /// <paramtype name="planes">Dictionary{PointSequence3, OrientationTypes}</paramtype>
    /// <returns>Массив обработанных элементов</returns>
    internal static IndexedItemSet[] ResolveFaceEdges(IndexedItemSet[] triangles,
        Dictionary<PointSequence3, OrientationTypes> planes)
    {
        int i;

        // Intersection points are gathered separately for each plane and triangle pair, since
        // sorted and positions are rebuilt inside the inner loop.
        foreach (var plane in planes)
        {
            foreach (var triangle in triangles)
            {
                List<Point3D> sorted = new List<Point3D>();
                Dictionary<Point3D, int> positions = new Dictionary<Point3D, int>();
                // Consecutive contour points form segments, so a contour of n points gives n - 1
                // segments and the last point is not joined back to the first; fewer than two
                // points give none.
                for (int j = 1; j < plane.Key.GetPoints().Count; j++)
                {
                    Point3D[] triangleSide = { new Point3D(plane.Key.GetPoints()[j - 1]), new Point3D(plane.Key.GetPoints()[j]) };

                    for (i = 0; i < triangle.GetItems().Length; i++)
                    {
                        // Every item of the set is tested against the segment, and i records which
                        // item produced the point.
                        if (GetLinePlanePoint(triangle.GetItems()[i], triangleSide, out Point3D intersectionPoint))
                        {
                            if (positions.ContainsKey(intersectionPoint))
                            {
                                continue;
                            }
                            bool added = false;
                            // Insertion keeps the list ascending by X, then Y, then Z: with
                            // (1,0,0) and (2,0,0) present, (1,5,0) passes the first point on Y and
                            // is inserted before the second on X.
                            for (int k = 0; k < sorted.Count; k++)
                            {
                                var point = sorted[k];
                                if (intersectionPoint.X < point.X)
                                {
                                    sorted.Insert(k, intersectionPoint);
                                    added = true;
                                    break;
                                }

                                if (intersectionPoint.X > point.X)
                                {
                                    continue;
                                }

                                if (intersectionPoint.Y < point.Y)
                                {
                                    sorted.Insert(k, intersectionPoint);
                                    added = true;
                                    break;
                                }

                                if (intersectionPoint.Y > point.Y)
                                {
                                    continue;
                                }

                                // When X and Y tie, the point goes only before one with a larger
                                // Z; otherwise the scan moves on.
                                if (!(intersectionPoint.Z < point.Z))
                                    continue;

                                {
                                    sorted.Insert(k, intersectionPoint);
                                    added = true;
                                    break;
                                }
                            }
                            // A point not smaller than any listed point is appended at the end.
                            if (!added)
                            {
                                sorted.Add(intersectionPoint);
                            }
                            // Points are keyed by value, so an intersection point already found
                            // is skipped above.
                            positions.Add(intersectionPoint, i);
                        }
                    }
                }
                // Flags alternate along the sorted order, starting with true for a FORWARD plane
                // and false otherwise: three points on a FORWARD plane get true, false, true. Each
                // point is assigned back at the index of the item that produced it.
                for (i = 0; i < sorted.Count; i++)
                {
                    var s = (i % 2 == 0) ? plane.Value == OrientationTypes.FORWARD : plane.Value != OrientationTypes.FORWARD;
                    var key = sorted[i];
                    triangle.AssignItem(positions[key], new PointWithFlag(key, s));
                }
            }
        }

        var trianglesList = new List<IndexedItemSet>();

        var deferred = new List<IndexedItemSet>();
        //Элементы без индексов откладываем
        for (i = 0; i < triangles.Length; i++)
        {
            IndexedItemSet current = triangles[i];
            // Sets without indices are deferred; the others are expanded by
            // GetIntersectedTriangles, which empties their index lists as it goes.
            if (current.GetIndices().Count == 0)
            {
                deferred.Add(current);
                continue;
            }
            trianglesList.AddRange(GetIntersectedTriangles(current));
        }
        // Frozen here so deferred sets are tested only against expanded sets, never against
        // deferred sets appended in the loop below.
        int maxCount = trianglesList.Count;

        //Пытаемся пересечь отложенные элементы
        foreach (var item in deferred)
        {
            // Each deferred set is appended at most once, as soon as one of its lines meets any
            // item of an expanded set; deferred sets that meet none are left out of the result.
            bool flag = false;
            foreach (var line in item.GetItems())
            {
                for (i = 0; i < maxCount; i++)
                {
                    foreach (var system in trianglesList[i].GetItems())
                    {
                        // Each expanded item is tested as a segment between its start and end.
                        if (!GetLinePlanePoint(line, new[] {system.GetStart(), system.GetEnd()}, out Point3D _))
                        {
                            continue;
                        }

                        trianglesList.Add(item);
                        flag = true;
                        break;
                    }
                    if (flag)
                    {
                        break;
                    }
                }
                if (flag)
                {
                    break;
                }
            }
        }
        return trianglesList.ToArray();
    }

    /// <summary>
    /// Интерполяция точек кривой
    /// </summary>    
    /// <param name="degree">Тип кривой</param>
    /// <paramtype name="degree">Int32</paramtype>
    /// <param name="positions">Массив позиций</param>
    /// <paramtype name="positions">Double[][]</paramtype>
    /// <param name="weights">Массив весов</param>
    /// <paramtype name="sections">Float[]</paramtype>
    /// <param name="sections">Массив узлов</param>
    /// <returns>Массив обработанных точек</returns>
    internal static Vector3D2[] SampleSpline(int degree, double[][] positions, float[] weights, float[] sections)
    {
        int index;
        var listResult = new List<Vector3D2>();

        // Degrees 2, 3 and 4 each go to their own CurveGeometry routine; every other degree takes
        // the general spline path below.
        if (degree == 2 || degree == 3 || degree == 4)
        {
            Point3D[] interpolationPoints;
            var controlPoints = new List<Point3D>();
            for (int i = 0; i < positions.Length; i++)
            {
                // Only the first three coordinates of each position are used, with fourth
                // component 1; weights are passed to the routine separately.
                controlPoints.Add(new Point3D(positions[i][0], positions[i][1], positions[i][2], 1d));
            }

            if (degree == 2)
            {
                // If a routine fails, an empty array is returned rather than partial points.
                if (!CurveGeometry.CalculateLinearInterpolationPoints(positions.Length, sections, weights, controlPoints.ToArray(), out interpolationPoints))
                    return listResult.ToArray();
            }
            else if (degree == 3)
            {
                if (!CurveGeometry.CalculateQuadratickBeizerPoints(positions.Length, sections, weights, controlPoints.ToArray(), out interpolationPoints))
                    return listResult.ToArray();
            }
            else
            {
                if (!CurveGeometry.CalculateCubicBeizerPoints(positions.Length, sections, weights, controlPoints.ToArray(), out interpolationPoints))
                    return listResult.ToArray();
            }
            // The fourth component of the interpolation points is dropped.
            foreach (var item in interpolationPoints)
            {
                listResult.Add(new Vector3D2(item.X, item.Y, item.Z));
            }

            return listResult.ToArray();
        }

        var controlPointsForCurve = new List<Point3D>();

        for (index = 0; index < positions.Length; index++)
        {
            // Without weights every control point gets weight 1; a given weights array must be at
            // least as long as positions.
            var weight = 1f;
            if (weights != null)
            {
                weight = weights[index];
            }

            controlPointsForCurve.Add(new Point3D(positions[index][0], positions[index][1], positions[index][2], weight));
        }

        // Knots are widened from float to double for CurveGeometry.
        var knots = new double[sections.Length];
        for (index = 0; index < sections.Length; index++)
        {
            knots[index] = sections[index];
        }

        // Curve pieces are computed over the parameter range 0 to 1; each piece is an array of
        // points.
        var plottings = CurveGeometry.CalculatePointsForSplane(knots, controlPointsForCurve.ToArray(), 0.0, 1.0, degree);

        foreach (var pts in plottings)
        {
            // Each spline piece is sampled in float steps of 0.1, from u = 0.0 up to and
            // including u = 1.0.
            for (int step = 0; step <= 10; step++)
            {
                float u = step * 0.1f;
                uint bidx = 0;
                // Each piece is evaluated as a Bezier curve whose degree is its point count minus
                // one, e.g. 4 points give degree 3 and basis B(i, 3, u); only X, Y and Z enter the
                // sum.
                var trueDegree = (uint)(pts.Length - 1);
                double x = 0.0, y = 0.0, z = 0.0;
                foreach (var pt in pts)
                {
                    var bCalc = CurveGeometry.CalculateBernsteinPolynomial(bidx, trueDegree, u);
                    x += pt.X * bCalc;
                    y += pt.Y * bCalc;
                    z += pt.Z * bCalc;
                    bidx++;
                }
                // Eleven samples per piece, so three pieces yield 33 vectors.
                listResult.Add(new Vector3D2(x, y, z));
            }
        }

        return listResult.ToArray();
    }

    /// <summary>
    /// Находит крайние точки по каждой оси
    /// </summary>    
    /// <param name="points">Массив точек</param>
    /// <param name="minX">Точка с наименьшим X</param>
    /// <param name="maxX">Точка с наибольшим X</param>
    /// <param name="minY">Точка с наименьшим Y</param>
    /// <param name="maxY">Точка с наибольшим Y</param>
    /// <param name="minZ">Точка с наименьшим Z</param>
    /// <param name="maxZ">Точка с наибольшим Z</param>
    internal static void FindExtremePoints(Point3D[] points, out Point3D minX, out Point3D maxX, out Point3D minY, out Point3D maxY, out Point3D minZ, out Point3D maxZ)
    {
        // All outputs are set before the empty check, so an early return leaves them all null.
        maxX = null;
        minX = null;
        maxY = null;
        minY = null;
        maxZ = null;
        minZ = null;

        if (points == null || points.Length == 0)
        {
            return;
        }

        // All six start at the first point; the strict comparisons below keep the earliest point
        // on ties.
        var coordinate = points[0];
        minX = maxX = minY = maxY = minZ = maxZ = coordinate;

        foreach (var point in points)
        {
            // else-if is enough because each min and max start at the same point, so no point can
            // be below the minimum and above the maximum at once.
            if (point.X < minX.X)
            {
                minX = point;
            }
            else if (point.X > maxX.X)
            {
                maxX = point;
            }
            //Y
            if (point.Y < minY.Y)
            {
                minY = point;
            }
            else if (point.Y > maxY.Y)
            {
                maxY = point;
            }
            //Z
            if (point.Z < minZ.Z)
            {
                minZ = point;
            }
            else if (point.Z > maxZ.Z)
            {
                maxZ = point;
            }
        }
    }

    /// <summary>
    /// Вычисляет ограничивающий параллелепипед точек (min-max)
    /// </summary>    
    /// <param name="points">Массив точек</param>
    /// <param name="bottomLeft">Нижняя левая точка</param>
    /// <paramtype name="bottomLeft">Point3D</paramtype>
    /// <param name="topRight">Верхняя правая точка</param>
    /// <paramtype name="topRight">Point3D</paramtype>
    internal static void ComputeBounds(Point3D[] points, out Point3D bottomLeft, out Point3D topRight)
    {
        topRight = null;
        bottomLeft = null;

        if (points == null || points.Length == 0)
        {
            return;
        }

        // Starting from the type's extremes lets the first point replace them all.
        double minX = double.MaxValue, minY = double.MaxValue, minZ = double.MaxValue;
        double maxX = double.MinValue, maxY = double.MinValue, maxZ = double.MinValue;
        foreach (Point3D point in points)
        {
            minX = Math.Min(minX, point.X);
            minY = Math.Min(minY, point.Y);
            minZ = Math.Min(minZ, point.Z);

            maxX = Math.Max(maxX, point.X);
            maxY = Math.Max(maxY, point.Y);
            maxZ = Math.Max(maxZ, point.Z);
        }

        // Each axis is bounded separately, so the corners need not be input points: (1,5,0) and
        // (3,2,4) give (1,2,0) and (3,5,4).
        bottomLeft = new Point3D(minX, minY, minZ);
        topRight = new Point3D(maxX, maxY, maxZ);
    }

    /// <summary>
    /// Получение точки по линии между указанными 4 точками
    /// </summary>    
    /// <param name="line1Start">Первая точка линии 1</param>
    /// <paramtype name="line1Start">Point3D</paramtype>
    /// <param name="line1End">Вторая точка линии 1</param>
    /// <paramtype name="line1End">Point3D</paramtype>
    /// <param name="line2Start">Первая точка линии 2</param>
    /// <paramtype name="line2Start">Point3D</paramtype>
    /// <param name="line2End">Вторая точка линии 2</param>
    /// <paramtype name="line2End">Point3D</paramtype>    
    /// <param name="point">Выходная точка</param>
    internal static bool IntersectLines(Point3D line1Start, Point3D line1End, Point3D line2Start, Point3D line2End, out Point3D point)
    {
        // The point stays null whenever false is returned.
        point = null;
        if (line1Start == null || line1End == null || line2Start == null || line2End == null)
        {
            return false;
        }

        var direction1 = line1Start - line2Start;
        var direction2 = line2End - line2Start;
        // A zero-length line has no direction, so no crossing is reported.
        if (Point3D.DotProduct(direction2, direction2) < double.Epsilon) return false;
        var direction3 = line1End - line1Start;
        if (Point3D.DotProduct(direction3, direction3) < double.Epsilon) return false;

        double num1 = Point3D.DotProduct(direction1, direction2);
        double num2 = Point3D.DotProduct(direction2, direction3);
        double num3 = Point3D.DotProduct(direction1, direction3);
        double num4 = Point3D.DotProduct(direction2, direction2);

        // num5 is |d3|²·|d2|² − (d2·d3)², which is zero for parallel lines; then there is no
        // single closest pair.
        double num5 = Point3D.DotProduct(direction3, direction3) * num4 - num2 * num2;
        if (Math.Abs(num5) < double.Epsilon) return false;
        double num6 = (num1 * num2 - num3 * num4) / num5;
        double num7 = (num1 + num2 * num6) / num4;

        var p1 = new Point3D(line1Start.X + num6 * direction3.X, line1Start.Y + num6 * direction3.Y, line1Start.Z + num6 * direction3.Z);
        var p2 = new Point3D(line2Start.X + num7 * direction2.X, line2Start.Y + num7 * direction2.Y, line2Start.Z + num7 * direction2.Z);

        if (Point3D.Distance(line2End, line2Start) / 100 < Point3D.Distance(p1, p2)) return false;
        point = p1;
        return true;
    }

    /// <summary>
    /// Получения итогового массива элементов
    /// </summary>    
    /// <param name="triangle">Элемент</param>
    /// <paramtype name="triangle">IndexedItemSet</paramtype>
    /// <returns>Массив обработанных элементов</returns>
    private static IndexedItemSet[] GetIntersectedTriangles(IndexedItemSet triangle)
    {
        // Each call reads the first index, removes it from the set's own list, adds the chains
        // built from the item at that index and recurses, so indices [2, 0] give item 2's chains
        // then item 0's, and the list ends empty.
        var list = new List<IndexedItemSet>();
        if (triangle.GetIndices().Count == 0)
        {
            return list.ToArray();
        }
        var position = triangle.GetIndices()[0];
        // Remove deletes the first occurrence of the value, which is the entry just read at
        // position 0.
        triangle.GetIndices().Remove(position);
        // An index past the items stops the recursion, leaving the remaining indices in the list
        // and adding none of their chains.
        if (triangle.GetItems().Length <= position)
        {
            return list.ToArray();
        }
        var index = triangle.GetItems()[position];
        list.AddRange(index.BuildChains());
        list.AddRange(GetIntersectedTriangles(triangle));
        return list.ToArray();
    }

    /// <summary>
    /// Трансформация матрицей
    /// </summary>    
    /// <param name="matrix">Матрица элемента</param>    
    /// <param name="target">Матрица трансформации</param>
    /// <paramtype name="target">Matrix4</paramtype>
    /// <returns>Итоговую матрицу</returns>
    private static Matrix4 MatrixTransform(Matrix matrix, Matrix4 target)
    {
        if (matrix == null) return target;
        double[] matrixfromText = ColladaSourceReader.GetDoubleValues(matrix.Text);
        // Anything other than exactly 16 numbers leaves target unchanged.
        if (matrixfromText.Length != 16) return target;
        double[] doubles = new double[matrixfromText.Length];
        // The row-major text is transposed into a column-major array: text[i*4+j] (row i, column
        // j) goes to doubles[i + j*4], so text entry 1 (row 0, column 1) lands at 4.
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                doubles[i + j * 4] = matrixfromText[i * 4 + j];
            }
        }
        Matrix4 tr = new Matrix4(doubles, true);
        // Right-multiplied, matching the order used by ApplyTransforms.
        return target * tr;
    }

    /// <summary>
    /// Parses four numbers, builds the axis rotation with TransformByRotate and right-multiplies
    /// it; a null element, any other count or an unmatched axis leaves target unchanged.
    /// </summary>
    private static Matrix4 RotateTransform(Rotate rotate, Matrix4 target)
    {
        if (rotate == null) return target;
        double[] rotates = ColladaSourceReader.GetDoubleValues(rotate.Text);
        if (rotates.Length != 4) return target;
        Matrix4 rt = TransformByRotate(rotates);
        if (rt == null) return target;

        return target * rt;
    }

    /// <summary>
    /// Трансформация по поворотам
    /// </summary>    
    /// <param name="rotates">Массив поворотов</param>
    /// <paramtype name="rotates">Double[]</paramtype>    
    /// <returns>Роторную матрицу</returns>
    private static Matrix4 TransformByRotate(double[] rotates)
    {
        // The axis is tested for X, then Y, then Z, each needing a component of exactly 1, and
        // rotates[3] is passed on unchanged: "0 0 1 90" gives RotationZ(90), "1 1 0 45" gives
        // RotationX since X is checked first, and any other axis falls through to a fresh Matrix4.
        if ((rotates.Length != 4))
        {
            return null;
        }
        else if (Math.Abs(rotates[0] - 1.0) < double.Epsilon)
        {
            return Matrix4.RotationX(rotates[3]);
        }
        else if (Math.Abs(rotates[1] - 1.0) < double.Epsilon)
        {
            return Matrix4.RotationY(rotates[3]);
        }
        else if (Math.Abs(rotates[2] - 1.0) < double.Epsilon)
        {
            return Matrix4.RotationZ(rotates[3]);
        }
        return new Matrix4();
    }

    /// <summary>
    /// Трансформация масштаба
    /// </summary>    
    /// <param name="scale">Масштаб</param>
    /// <paramtype name="scale">Scale</paramtype>    
    /// <returns>Матрицу масштабирования</returns>
    private static Matrix4 ScaleTransform(Scale scale, Matrix4 target)
    {
        // Only exactly three numbers change the target.
        if (scale == null) return target;
        double[] scales = ColladaSourceReader.GetDoubleValues(scale.Text);
        if (scales.Length != 3) return target;

        Matrix4 sc = Matrix4.Translation(scales[0], scales[1], scales[2]);
        return target * sc;
    }

    /// <summary>
    /// Трансформация смещения
    /// </summary>    
    /// <param name="translate">Смещение</param>
    /// <paramtype name="translate">Translate</paramtype>    
    /// <returns>Матрицу смещения</returns>
    private static Matrix4 TranslateTransform(Translate translate, Matrix4 target)
    {
        // Only exactly three numbers change the target.
        if (translate == null) return target;
        double[] translates = ColladaSourceReader.GetDoubleValues(translate.Text);
        if (translates.Length != 3) return target;

        Matrix4 tr = Matrix4.Scaling(translates[0], translates[1], translates[2]);
        return target * tr;
    }

    /// <summary>
    /// Трансформация наклона
    /// </summary>    
    /// <param name="skew">Наклон</param>
    /// <paramtype name="skew">Skew</paramtype>    
    /// <returns>Матрицу наклона</returns>
    private static Matrix4 SkewTransform(Skew skew, Matrix4 target)
    {
        // Seven numbers are split: the first four are written back as rotate text and the last
        // three as translate text, each reparsed by RotateTransform and TranslateTransform from a
        // fresh Matrix4, and their product is right-multiplied onto target.
        if (skew == null) return target;
        double[] values = ColladaSourceReader.GetDoubleValues(skew.Text);
        if (values.Length != 7) return target;

        string rotate = string.Format("{0} {1} {2} {3}", values[0], values[1], values[2], values[3]);
        string translate = string.Format("{0} {1} {2}", values[4], values[5], values[6]);
        Matrix4 outR = RotateTransform(new Rotate() { Text = rotate }, new Matrix4());
        Matrix4 outT = TranslateTransform(new Translate() { Text = translate }, new Matrix4());
        return target * (outR * outT);
    }

    /// <summary>
    /// Получение точки по линии между указанными точками
    /// </summary>    
    /// <param name="line">Линия</param>
    /// <paramtype name="line">ContourNode</paramtype>
    /// <param name="points">Массив точек линий</param>
    /// <paramtype name="points">Point3D[]</paramtype>
    /// <param name="point">Точка</param>
    /// <paramtype name="point">Point3D</paramtype>
    /// <returns>Результат нахождения точки</returns>
    private static bool GetLinePlanePoint(ContourNode line, Point3D[] points, out Point3D point)
    {
        point = null;
        // The segment must be given as exactly two points.
        if (line == null || points.Length != 2)
            return false;

        Point3D line1Start = line.GetStart();
        Point3D line1End = line.GetEnd();

        Point3D line2Start = points[0];
        Point3D line2End = points[1];

        // The same closest-point construction and 1/100 gap tolerance as IntersectLines, followed
        // by the segment and link limits below.
        var direction1 = line1Start - line2Start;
        var direction2 = line2End - line2Start;
        if (Point3D.DotProduct(direction2, direction2) < double.Epsilon) return false;
        var direction3 = line1End - line1Start;
        if (Point3D.DotProduct(direction3, direction3) < double.Epsilon) return false;

        double num1 = Point3D.DotProduct(direction1, direction2);
        double num2 = Point3D.DotProduct(direction2, direction3);
        double num3 = Point3D.DotProduct(direction1, direction3);
        double num4 = Point3D.DotProduct(direction2, direction2);

        double num5 = Point3D.DotProduct(direction3, direction3) * num4 - num2 * num2;
        if (Math.Abs(num5) < double.Epsilon) return false;
        double num6 = (num1 * num2 - num3 * num4) / num5;
        double num7 = (num1 + num2 * num6) / num4;

        var p1 = new Point3D(line1Start.X + num6 * direction3.X, line1Start.Y + num6 * direction3.Y, line1Start.Z + num6 * direction3.Z);
        var p2 = new Point3D(line2Start.X + num7 * direction2.X, line2Start.Y + num7 * direction2.Y, line2Start.Z + num7 * direction2.Z);

        if (Point3D.Distance(line2End, line2Start) / 100 < Point3D.Distance(p1, p2)) return false;
        // p2 must lie in the axis-aligned box of the segment's ends; since it is on the segment's
        // line, this keeps it between them.
        if (p2.X < Math.Min(line2Start.X, line2End.X) || p2.X > Math.Max(line2Start.X, line2End.X) ||
            p2.Y < Math.Min(line2Start.Y, line2End.Y) || p2.Y > Math.Max(line2Start.Y, line2End.Y) ||
            p2.Z < Math.Min(line2Start.Z, line2End.Z) || p2.Z > Math.Max(line2Start.Z, line2End.Z))
        {
            return false;
        }
        // The link flags decide which ends bound the line: with both, p1 must lie in the line's
        // box; with one, only that end limits it; with neither, the line is treated as infinite.
        if (line.HasEndLink() && line.HasStartLink())
        {
            if (p1.X < Math.Min(line1Start.X, line1End.X) || p1.X > Math.Max(line1Start.X, line1End.X) ||
                p1.Y < Math.Min(line1Start.Y, line1End.Y) || p1.Y > Math.Max(line1Start.Y, line1End.Y) ||
                p1.Z < Math.Min(line1Start.Z, line1End.Z) || p1.Z > Math.Max(line1Start.Z, line1End.Z))
            {
                return false;
            }
        }

        if (line.HasStartLink())
        {
            // Rejects p1 lying before the start on any axis along which the line advances, e.g.
            // start x 0, end x 10 and p1 x −1.
            if ((p1.X < line1Start.X && line1Start.X < line1End.X) || (p1.X > line1Start.X && line1Start.X > line1End.X) || (p1.Y < line1Start.Y && line1Start.Y < line1End.Y) || (p1.Y > line1Start.Y && line1Start.Y > line1End.Y) || (p1.Z < line1Start.Z && line1Start.Z < line1End.Z) || (p1.Z > line1Start.Z && line1Start.Z > line1End.Z))
            {
                return false;
            }
        }
        if (line.HasEndLink())
        {
            // The mirror test for the end: with start x 0 and end x 10, p1 x 11 is rejected.
            if ((p1.X > line1End.X && line1Start.X < line1End.X) || (p1.X < line1End.X && line1Start.X > line1End.X) || (p1.Y > line1End.Y && line1Start.Y < line1End.Y) || (p1.Y < line1End.Y && line1Start.Y > line1End.Y) || (p1.Z > line1End.Z && line1Start.Z < line1End.Z) || (p1.Z < line1End.Z && line1Start.Z > line1End.Z))
            {
                return false;
            }
        }
        // The point returned lies on the contour line, not on the segment.
        point = p1;
        return true;
    }
}
