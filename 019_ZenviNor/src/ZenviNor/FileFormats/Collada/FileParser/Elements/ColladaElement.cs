/*
 * Builds element holders through layered Bind helpers: each one calls a simpler helper and then
 * sets more data only when the holder implements the matching interface or is a CurveSet. Data the
 * holder cannot take is silently skipped. The chains run CreateBase, then BindElement (matrix),
 * then either material or colour, then curves with surfaces or a transform, then depth and
 * orientation. Name arrays and origin data each have their own short chain on CreateBase.
 */
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    public class ColladaElement
    {
        /// <summary>
        /// The three arrays go to separate name roles: v to family names, vn to aliases and vt to
        /// fallback names. The arrays are passed on as given, with no null or length check here.
        /// </summary>
        internal ElementHolder BindSources(string[] v, string[] vn, string[] vt, OrientationTypes orientationType)
        {
            ElementHolder element = this.CreateBase();

            if (element is IStringListProperties names)
            {
                names.SetFamilyNames(v);
                names.SetAliases(vn);
                names.SetFallbackNames(vt);
            }

            if (element is IOrientationSource orientationSource)
            {
                orientationSource.SetOrientation(orientationType);
            }

            return element;
        }

        /// <summary>
        /// Adds the matrix as content on top of BindSources, but only when the holder is an
        /// IPayloadHolder.
        /// </summary>
        internal ElementHolder BindSourcesTo(string[] v, string[] vn, string[] vt, OrientationTypes orientationType, Matrix4 matrix)
        {
            ElementHolder element = this.BindSources(v, vn, vt, orientationType);

            if (element is IPayloadHolder payloadHolder)
            {
                payloadHolder.SetContent(matrix);
            }

            return element;
        }

        /// <summary>
        /// Root of the matrix-based chains; unlike BindSourcesTo, it sets no names and no
        /// orientation.
        /// </summary>
        internal ElementHolder BindElement(Matrix4 matrix)
        {
            ElementHolder element = this.CreateBase();

            if (element is IPayloadHolder payloadHolder)
            {
                payloadHolder.SetContent(matrix);
            }

            return element;
        }

        /// <summary>
        /// The matrix is applied first through BindElement, and the material is added only for an
        /// IBindMaterialHolder.
        /// </summary>
        internal ElementHolder BindMaterialTo(Matrix4 matrix, BindMaterial bindMaterial)
        {
            ElementHolder element = this.BindElement(matrix);

            if (element is IBindMaterialHolder bindMaterialHolder)
            {
                bindMaterialHolder.SetBindMaterial(bindMaterial);
            }

            return element;
        }

        /// <summary>
        /// Parallel to BindMaterialTo: the second piece of data is a colour, set as context through
        /// IContextProvider, in place of a material.
        /// </summary>
        internal ElementHolder BindTarget(Matrix4 matrix, ArgbColor3 color)
        {
            ElementHolder element = this.BindElement(matrix);

            if (element is IContextProvider contextProvider)
            {
                contextProvider.SetContext(color);
            }

            return element;
        }

        internal ElementHolder BindCurveSurfaces(Matrix4 matrix, BindMaterial bindMaterial, Curves curves, Surfaces surfaces)
        {
            ElementHolder element = this.BindMaterialTo(matrix, bindMaterial);

            // Curves are matched against the CurveSet class rather than an interface, so only a
            // CurveSet or a subclass of it receives them.
            if (element is CurveSet curveSet)
            {
                curveSet.SetCurves(curves);
            }

            if (element is ISurfaceHolder surfaceHolder)
            {
                surfaceHolder.SetSurfaces(surfaces);
            }

            return element;
        }

        /// <summary>
        /// Same as BindCurveSurfaces, except that the transform goes to an IAxisMapper in place of
        /// surfaces.
        /// </summary>
        internal ElementHolder BindCurveTransform(Matrix4 matrix, BindMaterial bindMaterial, Curves curves, IColladaTransform transform)
        {
            ElementHolder element = this.BindMaterialTo(matrix, bindMaterial);

            if (element is CurveSet curveSet)
            {
                curveSet.SetCurves(curves);
            }

            if (element is IAxisMapper axisMapper)
            {
                axisMapper.SetMapping(transform);
            }

            return element;
        }

        /// <summary>
        /// Colour-based counterpart of BindCurveTransform, built on BindTarget.
        /// </summary>
        internal ElementHolder BindTargetCurveTransform(Matrix4 matrix, ArgbColor3 color, Curves curves, IColladaTransform transform)
        {
            ElementHolder element = this.BindTarget(matrix, color);

            if (element is CurveSet curveSet)
            {
                curveSet.SetCurves(curves);
            }

            if (element is IAxisMapper axisMapper)
            {
                axisMapper.SetMapping(transform);
            }

            return element;
        }

        /// <summary>
        /// The Index variants finish their chain and then set depth before orientation; depth is
        /// passed through unchecked, so zero or negative values reach SetDepth.
        /// </summary>
        internal ElementHolder BindCurveSurfaceIndex(Matrix4 matrix, BindMaterial bindMaterial, Curves curves, Surfaces surfaces, int depth, OrientationTypes orientationType)
        {
            ElementHolder element = this.BindCurveSurfaces(matrix, bindMaterial, curves, surfaces);

            if (element is IDepthTracker depthTracker)
            {
                depthTracker.SetDepth(depth);
            }

            if (element is IOrientationSource orientationSource)
            {
                orientationSource.SetOrientation(orientationType);
            }

            return element;
        }

        internal ElementHolder BindCurveTransformIndex(Matrix4 matrix, BindMaterial bindMaterial, Curves curves, IColladaTransform transform, int depth, OrientationTypes orientationType)
        {
            ElementHolder element = this.BindCurveTransform(matrix, bindMaterial, curves, transform);

            if (element is IDepthTracker depthTracker)
            {
                depthTracker.SetDepth(depth);
            }

            if (element is IOrientationSource orientationSource)
            {
                orientationSource.SetOrientation(orientationType);
            }

            return element;
        }

        internal ElementHolder BindTargetCurveIndex(Matrix4 matrix, ArgbColor3 color, Curves curves, IColladaTransform transform, int depth, OrientationTypes orientationType)
        {
            ElementHolder element = this.BindTargetCurveTransform(matrix, color, curves, transform);

            if (element is IDepthTracker depthTracker)
            {
                depthTracker.SetDepth(depth);
            }

            if (element is IOrientationSource orientationSource)
            {
                orientationSource.SetOrientation(orientationType);
            }

            return element;
        }

        /// <summary>
        /// Independent of the matrix chains: the origin is set before the orient array, and both
        /// only when the holder is an IColladaTransform.
        /// </summary>
        internal ElementHolder BindOrigin(Orient[] orient, Origin origin)
        {
            ElementHolder element = this.CreateBase();

            if (element is IColladaTransform transform)
            {
                transform.SetOrigin(origin);
                transform.SetOrients(orient);
            }

            return element;
        }

        /// <summary>
        /// Every Bind method starts from this holder. This base version returns null, and null
        /// matches no type test, so each Bind method then returns null unless an override supplies
        /// a holder.
        /// </summary>
        internal virtual ElementHolder CreateBase()
        {
            return null;
        }
    }
}
