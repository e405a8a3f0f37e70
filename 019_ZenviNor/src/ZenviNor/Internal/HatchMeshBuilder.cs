/*
 * Turns hatch boundary bundles into CAD entities. BuildFillEntities first chains touching plain
 * groups, then emits handler-converted records, text or offset polylines; BuildFaceEntities
 * handles each part alone and emits 3D faces for four-point shapes. JoinHatchBoundaries separately
 * chains a bundle's plain parts into one-group bundles. All three skip null bundles and bundles
 * that fail one visibility test on the owner's extrusion and color alpha. The build methods number
 * entities with a running counter that starts at 1, and merging rewrites the points of the input
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;

namespace ZenviNor.Internal {

    internal sealed class HatchMeshBuilder {
        // fields
        private float thicknessScale;
        /// <summary>
        /// When set, mesh records returned by a group handler are replaced by their edge or polygon
        /// outlines.
        /// </summary>
        private bool explodeMeshes;

        // constructors
        public HatchMeshBuilder(float thicknessScale = 1.0f, bool explodeMeshes = false) {
            this.thicknessScale = thicknessScale;
            this.explodeMeshes = explodeMeshes;
        }

        // methods
        public ICadDocument[] BuildFillEntities(EntryBundle[] bundles, Point3D origin) {
            List<ICadDocument> result = new List<ICadDocument>();
            // Running number given to each entity before it advances by that entity's count, so
            // entities of count 3 and 1 get 1 and 4.
            int version = 1;
            foreach (EntryBundle bundle in bundles) {
                if (bundle != null) {
                    // Kept when there is no owner, when its extrusion transform has nonzero alpha,
                    // or when its color has nonzero alpha; && binds before ||, so each null check
                    // guards only its own alpha test, and the other two public methods use the
                    // same test.
                    if (bundle.GetOwner() == null || bundle.GetOwner().GetLeft() != null && bundle.GetOwner().GetLeft().GetTransform().Alpha() != 0 || bundle.GetOwner().GetRight() != null && bundle.GetOwner().GetRight().GetColor().Alpha() != 0) {
                        foreach (ItemGroup group in MergeConnectedGroups(bundle.GetParts())) {
                            CadRecordBase entity;
                            PointPath2 path = new PointPath2(group);
                            if (group != null && group.GetHandler() != null) {
                                // A group with a handler is converted rather than drawn; both the
                                // array and the single conversion are tried, the owner is passed
                                // as the argument, and every result that comes back is added.
                                CadRecordBase[] converted = group.GetHandler().CanConvertTo(typeof(CadRecordBase[]), null)
                                    ? group.GetHandler().ConvertTo(typeof(CadRecordBase[]), null, new object[] { bundle.GetOwner() }) as CadRecordBase[]
                                    : null;

                                if (converted != null) {
                                    foreach (CadRecordBase item in converted) {
                                        AddConvertedEntity(result, item, bundle.GetLabel(), ref version);
                                    }
                                }

                                CadRecordBase single = group.GetHandler().CanConvertTo(typeof(CadRecordBase), null)
                                    ? group.GetHandler().ConvertTo(typeof(CadRecordBase), null, new object[] { bundle.GetOwner() }) as CadRecordBase
                                    : null;

                                if (single != null) {
                                    AddConvertedEntity(result, single, bundle.GetLabel(), ref version);
                                }
                            } else {
                                // A missing origin means no offset; otherwise every point and text
                                // position is shifted by the origin.
                                if (origin == null)
                                {
                                    origin = new Point3D(0.0, 0.0, 0.0);
                                }

                                Vector3D2 offset = new Vector3D2(origin.X, origin.Y, origin.Z);
                                // Paths carrying attributes become text; all others become
                                // polylines, closed first when needed.
                                if (path.GetAttributes() != null) {
                                    entity = CreateText(path, offset);
                                } else {
                                    CloseIfNeeded(path, bundle);
                                    entity = CreatePolyline(path, bundle.GetOwner(), offset, thicknessScale);
                                }

                                AddEntity(result, entity, bundle.GetLabel());
                                entity.SetVersion(version);
                                version += entity.GetEntityCount();
                            }
                        }
                    }
                }
            }

            return result.ToArray()
                .ToArray();
        }

        /// <summary>
        /// Chains consecutive plain groups (no handler, no context) whose ends touch. Groups with a
        /// handler or context pass through alone and end the current chain; null groups are dropped
        /// without breaking it. Example: [a,b] then [b,c] becomes one group [a,b,b,c], the shared
        /// point kept twice.
        /// </summary>
        private ItemGroup[] MergeConnectedGroups(ItemGroup[] groups) {
            ItemGroup current;
            List<ItemGroup> merged = new List<ItemGroup>();
            current = null;
            foreach (ItemGroup group in groups) {
                if (group != null) {
                    if (group.GetHandler() != null || group.GetContext() != null) {
                        merged.Add(group);
                        current = null;
                    } else if (current == null) {
                        current = group;
                        merged.Add(current);
                    } else {
                        // Join only if current ends where group starts and at least one of them is
                        // open, so two closed groups are never joined; the merged points are
                        // written back into the first group object.
                        if (current.GetItems()[current.GetItems().Length - 1].Equals(group.GetItems()[0])) {
                            if (!IsClosed(current) || !IsClosed(group)) {
                                List<Vector3D2> points = new List<Vector3D2>(current.GetItems());
                                points.AddRange(group.GetItems());
                                current.SetItems(points.ToArray());
                                continue;
                            }
                        }

                        current = group;
                        merged.Add(current);
                    }
                }
            }

            return merged.ToArray();
        }

        /// <summary>
        /// Closed means at least two points with the first equal to the last; null or shorter lists
        /// count as open.
        /// </summary>
        private static bool IsClosed(ItemGroup group) {
            Vector3D2[] points = group.GetItems();
            if (points == null || points.Length < 2) {
                return false;
            }

            return points[0].Equals(points[points.Length - 1]);
        }

        /// <summary>
        /// Returns bundles that each hold one group with the same owner: a run of a bundle's plain
        /// parts joined end to start. Parts with a handler or attributes are left out. When a part
        /// does not start where the run ends, the run is emitted and a new one begins, so
        /// [a,b],[b,c],[d,e] gives [a,b,b,c] and [d,e]. Unlike the merge step, closed parts are
        /// joined too.
        /// </summary>
        public EntryBundle[] JoinHatchBoundaries(EntryBundle[] bundles) {
            List<Vector3D2> points;
            PointPath2 path;
            EntryBundle bundle;
            Vector3D2 lastPoint;
            List<EntryBundle> result = new List<EntryBundle>();
            for (int index = 0; index < bundles.Length; index++) {
                bundle = bundles[index];
                if (bundle != null) {
                    if (bundle.GetOwner() == null || bundle.GetOwner().GetLeft() != null && bundle.GetOwner().GetLeft().GetTransform().Alpha() != 0 || bundle.GetOwner().GetRight() != null && bundle.GetOwner().GetRight().GetColor().Alpha() != 0) {
                        points = new List<Vector3D2>();
                        lastPoint = null;
                        foreach (ItemGroup part in bundle.GetParts()) {
                            path = new PointPath2(part);
                            if (part != null && part.GetHandler() == null && path.GetAttributes() == null) {
                                if (lastPoint == null) {
                                    lastPoint = path.GetPoints()[path.GetPoints().Count - 1];
                                    points.AddRange(path.GetPoints());
                                } else if (lastPoint.Equals(path.GetPoints()[0])) {
                                    lastPoint = path.GetPoints()[path.GetPoints().Count - 1];
                                    points.AddRange(path.GetPoints());
                                } else {
                                    // The finished run is marked closed when its first and last
                                    // points are equal.
                                    result.Add(new EntryBundle(new ItemGroup[] { new ItemGroup(points.ToArray(), points[0].Equals(points[points.Count - 1])) }, bundle.GetOwner()));
                                    points = new List<Vector3D2>();
                                    points.AddRange(path.GetPoints());
                                    lastPoint = path.GetPoints()[path.GetPoints().Count - 1];
                                }
                            }
                        }

                        // A bundle with no plain part adds no group.
                        if (points.Count == 0) {
                            continue;
                        } else if (points[0].Equals(points[points.Count - 1])) {
                            result.Add(new EntryBundle(new ItemGroup[] { new ItemGroup(points.ToArray(), true) }, bundle.GetOwner()));
                        } else {
                            result.Add(new EntryBundle(new ItemGroup[] { new ItemGroup(points.ToArray(), false) }, bundle.GetOwner()));
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// The bundle label is stored as the entity's file name before it joins the result.
        /// </summary>
        private void AddEntity(List<ICadDocument> entities, ICadDocument entity, string label) {
            entity.SetFileName(label);
            entities.Add(entity);
        }

        /// <summary>
        /// Versions are given per emitted entity, so an exploded mesh numbers each polyline in
        /// turn; a mesh that yields no outlines adds nothing and leaves version unchanged.
        /// </summary>
        private void AddConvertedEntity(List<ICadDocument> entities, CadRecordBase entity, string label, ref int version) {
            if (explodeMeshes && entity is MeshBuilder3) {
                foreach (PolylineEntityConverter polyline in ExplodeMesh((MeshBuilder3)entity)) {
                    polyline.SetVersion(version);
                    version = version + polyline.GetEntityCount();
                    AddEntity(entities, polyline, label);
                }
            } else {
                entity.SetVersion(version);
                version = version + entity.GetEntityCount();
                AddEntity(entities, entity, label);
            }
        }

        /// <summary>
        /// Face index pairs, when there are at least two entries, take precedence and the polygon
        /// data is then ignored.
        /// </summary>
        private List<PolylineEntityConverter> ExplodeMesh(MeshBuilder3 mesh) {
            List<Vector3D2> points;
            int position;
            List<PolylineEntityConverter> polylines = new List<PolylineEntityConverter>();
            if (mesh.GetVertices() == null || mesh.GetVertices().Count == 0) {
                return polylines;
            }

            int edgeIndex, count;
            // Indices are read as start and end pairs, each giving a two-point line; an odd
            // trailing index and pairs with an out-of-range end are skipped.
            if (mesh.GetFaceIndices() != null && mesh.GetFaceIndices().Count >= 2) {
                for (edgeIndex = 0; edgeIndex + 1 < mesh.GetFaceIndices().Count; edgeIndex += 2) {
                    int startIndex = mesh.GetFaceIndices()[edgeIndex];
                    int endIndex = mesh.GetFaceIndices()[edgeIndex + 1];
                    if (startIndex >= 0) {
                        if (endIndex >= 0 && startIndex < mesh.GetVertices().Count && endIndex < mesh.GetVertices().Count) {
                            Cad3DPoint start = mesh.GetVertices()[startIndex];
                            Cad3DPoint end = mesh.GetVertices()[endIndex];
                            PolylineEntityConverter line = new PolylineEntityConverter();
                            line.SetEntries(new Vector3D2[] { new Vector3D2(start.X, start.Y, start.Z), new Vector3D2(end.X, end.Y, end.Z) });
                            line.SetLayerStyle(mesh.GetLayerStyle());
                            polylines.Add(line);
                        }
                    }
                }

                return polylines;
            }

            // Polygon data is a sequence of a corner count followed by that many vertex indices;
            // for example [3,0,1,2] gives the outline v0,v1,v2,v0.
            if (mesh.GetPolygonData() != null) {
                position = 0;
                while (position < mesh.GetPolygonData().Count) {
                    count = mesh.GetPolygonData()[position++];
                    // A count of 0 or 1, or a count that runs past the data, stops reading every
                    // remaining polygon.
                    if (count <= 1 || position + count > mesh.GetPolygonData().Count) {
                        break;
                    }

                    points = new List<Vector3D2>(count + 1);
                    for (int corner = 0; corner < count; corner++) {
                        int vertexIndex = mesh.GetPolygonData()[position++];
                        // Invalid indices are dropped rather than ending the polygon, so it may
                        // come out with fewer corners.
                        if (vertexIndex >= 0 && vertexIndex < mesh.GetVertices().Count) {
                            Cad3DPoint vertex = mesh.GetVertices()[vertexIndex];
                            points.Add(new Vector3D2(vertex.X, vertex.Y, vertex.Z));
                        }
                    }

                    if (points.Count >= 2) {
                        // The outline is closed by repeating its first point unless it already
                        // ends there.
                        if (!points[0].Equals(points[points.Count - 1])) {
                            points.Add(points[0]);
                        }

                        PolylineEntityConverter polyline = new PolylineEntityConverter();
                        polyline.SetEntries(points.ToArray());
                        polyline.SetLayerStyle(mesh.GetLayerStyle());
                        polylines.Add(polyline);
                    }
                }
            }

            return polylines;
        }

        /// <summary>
        /// Appends the first point to the path's own point list when the path is flagged closed, or
        /// when the owner has a color other than WhiteTransparent and no enabled extrusion with
        /// nonzero alpha; a path that is already a closed loop is left alone.
        /// </summary>
        private void CloseIfNeeded(PointPath2 path, EntryBundle bundle) {
            ArgbColor3 transparent = ArgbColor3.WhiteTransparent;
            bool hasColor = bundle.GetOwner() != null && bundle.GetOwner().GetRight() != null && bundle.GetOwner().GetRight().GetColor() != transparent;
            bool isExtruded = bundle.GetOwner() != null && bundle.GetOwner().GetLeft() != null && bundle.GetOwner().GetLeft().GetTransform().Alpha() != 0 && bundle.GetOwner().GetLeft().GetIsEnabled();
            if (path.GetClosed() || hasColor && !isExtruded) {
                if (!path.IsClosedLoop()) {
                    path.GetPoints().Add(path.GetPoints()[0]);
                }
            }
        }

        /// <summary>
        /// Text goes at the attribute position mapped by its transform plus the offset, with height
        /// from the path thickness and only the file name of the font path.
        /// </summary>
        private CadRecordBase CreateText(PointPath2 path, Vector3D2 offset) {
            Vector3D2 position = path.GetAttributes().GetTransformMatrix().TransformPoint(path.GetAttributes().GetPosition());
            TextEntityBuilder text = new TextEntityBuilder();
            text.set_DefaultValue(path.GetAttributes().get_DefaultValue());
            text.set_AlignmentPoint(position + offset);
            text.set_TextHeight(path.GetThickness());
            text.set_TextColor(Color.FromArgb(path.GetAttributes().GetColor().ToArgb()));
            text.set_StyleName(path.GetAttributes().GetStyle().GetName());
            text.set_FontName(System.IO.Path.GetFileName(path.GetAttributes().GetStyle().GetFont().GetFilePath()));
            // Rotation is the angle of the transform's x axis: M11 = 0 and M12 = 1 give atan2(1,
            // 0), which is 90 degrees.
            text.set_TextRotation(GeometryMath.RadiansToDegrees(Math.Atan2(path.GetAttributes().GetTransformMatrix().GetM12(),
                path.GetAttributes().GetTransformMatrix().GetM11())));
            return text;
        }

        /// <summary>
        /// Each point is shifted by offset, and the style goes through ScaleStyle so its extrusion
        /// thickness follows scale.
        /// </summary>
        private PolylineEntityConverter CreatePolyline(PointPath2 path, ReferencePair style, Vector3D2 offset, float scale) {
            Vector3D2 current = default(Vector3D2);
            List<Vector3D2> points = new List<Vector3D2>();
            foreach (Vector3D2 point in path.GetPoints()) {
                current = point;
                points.Add(current + offset);
            }

            PolylineEntityConverter polyline = new PolylineEntityConverter();
            polyline.SetEntries(points.ToArray());
            polyline.SetLayerStyle(ScaleStyle(style, scale));
            return polyline;
        }

        /// <summary>
        /// Works on a clone of the style, and a null style stays null; for example thickness 2 with
        /// scale 0.5 becomes 1.
        /// </summary>
        private ReferencePair ScaleStyle(ReferencePair style, float scale) {
            ReferencePair copy = style != null ? style.Clone() : null;
            if (copy != null) {
                if (copy.GetLeft() != null) {
                    ExtrusionSettings extrusion = copy.GetLeft();
                    extrusion.SetThickness(extrusion.GetThickness() * scale);
                }
            }

            return copy;
        }

        /// <summary>
        /// Unlike BuildFillEntities, parts are not merged and handlers are not consulted; each part
        /// becomes text, a 3D face or a polyline under the same version numbering.
        /// </summary>
        public ICadDocument[] BuildFaceEntities(EntryBundle[] bundles, Point3D origin) {
            PointPath2 path;
            ReferencePair style;
            CadRecordBase entity;
            int version;
            Vector3D2 offset;
            List<ICadDocument> result = new List<ICadDocument>();
            version = 1;
            foreach (EntryBundle bundle in bundles) {
                if (bundle != null) {
                    if (bundle.GetOwner() == null || bundle.GetOwner().GetLeft() != null && bundle.GetOwner().GetLeft().GetTransform().Alpha() != 0 || bundle.GetOwner().GetRight() != null && bundle.GetOwner().GetRight().GetColor().Alpha() != 0) {
                        foreach (ItemGroup part in bundle.GetParts()) {
                            path = new PointPath2(part);
                            style = bundle.GetOwner();
                            // Part options replace the extrusion settings, keeping thickness and
                            // values; this applies only when the owner and its extrusion exist.
                            if (part.GetOptions() != null && style != null && style.GetLeft() != null) {
                                style = new ReferencePair(new ExtrusionSettings(style.GetLeft().GetThickness(), part.GetOptions(), style.GetLeft().GetValues()), style.GetRight());
                            }

                            if (origin == null) {
                                origin = new Point3D(0.0, 0.0, 0.0);
                            }

                            offset = new Vector3D2(origin.X, origin.Y, origin.Z);
                            if (path.GetAttributes() != null) {
                                entity = CreateText(path, offset);
                            } else {
                                CloseIfNeeded(path, bundle);
                                // A closed path with more than four points loses its repeated end
                                // point, so a closed quad [a,b,c,d,a] becomes four corners; a
                                // closed triangle [a,b,c,a] already has four points and keeps its
                                // repeat of a.
                                if (path.GetPoints().Count > 4 && path.GetPoints()[0].Equals(path.GetPoints()[path.GetPoints().Count - 1])) {
                                    path.GetPoints().RemoveAt(path.GetPoints().Count - 1);
                                }

                                // Exactly four points make a face with the unscaled style; any
                                // other count becomes a polyline whose thickness is scaled.
                                if (path.GetPoints().Count == 4) {
                                    entity = CreateFace(path, style, offset);
                                } else {
                                    entity = CreatePolyline(path, style, offset, thicknessScale);
                                }
                            }

                            // Text and shapes alike are added to the result and numbered.
                            AddEntity(result, entity, bundle.GetLabel());
                            entity.SetVersion(version);
                            version += entity.GetEntityCount();
                        }
                    }
                }
            }

            return result.ToArray()
                .ToArray();
        }

        /// <summary>
        /// Copies the path's points, shifted by offset, as face corners; the style is used as
        /// given, without thickness scaling.
        /// </summary>
        private Face3DBuilder CreateFace(PointPath2 path, ReferencePair style, Vector3D2 offset) {
            Vector3D2 current = default(Vector3D2);
            List<Vector3D2> corners = new List<Vector3D2>();
            foreach (Vector3D2 point in path.GetPoints()) {
                current = point;
                corners.Add(current + offset);
            }

            Face3DBuilder face = new Face3DBuilder();
            face.SetEntries(corners.ToArray());
            face.SetLayerStyle(style);
            return face;
        }
    }
}
