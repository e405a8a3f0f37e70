/*
 * Loads a renderer assembly through reflection and uses it to rasterize and size CAD PDF underlay
 * entities. The constructor searches candidate assembly paths and loads the first one found. It
 * then feeds candidate files to a string-taking method until a static boolean property reads true,
 * and on success keeps the type in _type. The image and size methods each build a fresh instance
 * of _type for the underlay path and follow the same property-and-method chain with argument 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class PdfRendererLoader : EntityRasterizer
{
    private readonly string _availabilityPath;

    /// <summary>
    /// Null whenever setup failed; each method that uses it checks for null first and falls back to
    /// a null image or a zero size.
    /// </summary>
    private readonly Type _type;

    private readonly string _errorMessage;

    public PdfRendererLoader(string availabilityPath)
    {
        _availabilityPath = availabilityPath;

        List<string> list = new List<string>();

        list.Add(ResourceStrings2.GetString(-923311633));
        list.Add(ResourceStrings2.GetString(-923311622));
        list.Add(ResourceStrings2.GetString(-923311622));
        list.Add(ResourceStrings2.GetString(-923311649));
        list.Add(ResourceStrings2.GetString(-923311692));

        List<string> pathList = new List<string>();

        pathList.Add(ResourceStrings2.GetString(-923314408));

        // With a non-empty availabilityPath the same names are appended again, combined with that
        // path, so the backward loops try these directory-qualified paths first.
        if (!string.IsNullOrEmpty(_availabilityPath))
        {
            list.Add(Path.Combine(_availabilityPath, ResourceStrings2.GetString(-923311633)));
            list.Add(Path.Combine(_availabilityPath, ResourceStrings2.GetString(-923311622)));
            list.Add(Path.Combine(_availabilityPath, ResourceStrings2.GetString(-923311622)));
            list.Add(Path.Combine(_availabilityPath, ResourceStrings2.GetString(-923311649)));
            list.Add(Path.Combine(_availabilityPath, ResourceStrings2.GetString(-923311692)));

            pathList.Add(Path.Combine(_availabilityPath, ResourceStrings2.GetString(-923314408)));
        }

        _errorMessage = string.Empty;
        try
        {
            Assembly assembly = null;
            // Walks backwards so the directory-qualified assembly path wins when both exist; only
            // the first existing file is loaded.
            for (int index = pathList.Count - 1; index >= 0; index--)
            {
                string assemblyPath = pathList[index];
                if (File.Exists(assemblyPath))
                {
                    assembly = Assembly.LoadFile(Path.GetFullPath(assemblyPath));
                    break;
                }
            }

            if (assembly == null)
            {
                _errorMessage = ResourceStrings2.GetString(-923311723);
                return;
            }

            // Needs a public parameterless constructor; if GetType returns null, CreateInstance
            // throws and the outer catch records the message.
            object obj = Activator.CreateInstance(assembly.GetType(ResourceStrings2.GetString(-923311759)));
            bool available = false;
            for (int index = list.Count - 1; index >= 0; index--)
            {
                try
                {
                    if (!File.Exists(list[index]))
                    {
                        continue;
                    }

                    MethodInfo method = obj.GetType().GetMethod(ResourceStrings2.GetString(-923311800), new Type[]
                    {
                        typeof(string)
                    });
                    // A missing method ends setup at once, without trying the remaining candidates
                    // and without appending the path list below.
                    if (method == null)
                    {
                        _errorMessage = ResourceStrings2.GetString(-923311833);
                        return;
                    }

                    method.Invoke(obj, new object[]
                    {
                        list[index]
                    });
                    _type = assembly.GetType(ResourceStrings2.GetString(-923311411));

                    var info = _type.GetProperty(ResourceStrings2.GetString(-923311453), BindingFlags.Public | BindingFlags.Static);

                    if (info == null)
                    {
                        _type = null;
                        _errorMessage = ResourceStrings2.GetString(-923311438);

                        return;
                    }

                    // The first candidate for which the property reads true ends the search; false
                    // moves on to the next file.
                    if ((bool)info.GetValue(null, null))
                    {
                        available = true;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one candidate does not stop the search; its message and every
                    // inner exception message are appended to _errorMessage with no separator.
                    _errorMessage += ex.Message;
                    while (ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                        _errorMessage += ex.Message;
                    }
                }
            }

            // If no candidate succeeded, _type is cleared and every candidate path is appended,
            // one per line, so the report shows each place searched.
            if (!available)
            {
                _type = null;
                _errorMessage = _errorMessage + ResourceStrings2.GetString(-923311527) + string.Join(Environment.NewLine, list.ToArray());
            }
        }
        catch (Exception ex2)
        {
            _type = null;
            _errorMessage = ex2.Message;
        }
    }

    protected override string GetUnderlayExtension()
    {
        return ResourceStrings2.GetString(-923311131);
    }

    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.PDFUNDERLAY;
    }

    protected override FloatPoint CreateRasterInfo(CadEntityBase cadEntityBase, Matrix4 matrix, CadRenderer renderer, int num, int num2, int num3, int num4)
    {
        CadPdfUnderlay cadPdfUnderlay = (CadPdfUnderlay)cadEntityBase;
        // Width is page width times ScaleX times num divided by num3. For example, 8.5 * 2 * 100 /
        // 50 = 34. Height is built the same way from the page height with num2 and num4. A failed
        // size lookup gives 0 x 0.
        var pageSize = GetPdfUnderlaySize(ResolveUnderlayPath(cadEntityBase, renderer.GetEldeTix()));
        var width = (float)(pageSize.GetX() * cadPdfUnderlay.ScaleX * num / num3);
        var height = (float)(pageSize.GetY() * cadPdfUnderlay.ScaleX * num2 / num4);
        return new FloatPoint(width, height);
    }

    protected override List<Vector3D2> GetBoundaryEdges(CadEntityBase cadEntityBase)
    {
        return null;
    }

    protected override RasterImage3 LoadBitmap(string underlayPath, CadEntityBase cadEntity, CadRenderer renderer)
    {
        string errorMessage = string.Empty;
        try
        {
            if (_type != null)
            {
                var obj = Activator.CreateInstance(_type, new object[]
                    {
                        underlayPath
                    });
                var localDoc = obj.GetType().GetProperty(ResourceStrings2.GetString(-923311126)).GetValue(obj, null);
                // The method is invoked with argument 1, and a null result is recorded as an error
                // instead of throwing.
                var page = localDoc.GetType().GetMethod(ResourceStrings2.GetString(-923311106)).Invoke(localDoc, new object[] { 1 });
                if (page == null)
                {
                    errorMessage = ResourceStrings2.GetString(-923311153);
                }
                else
                {
                    MemoryStream memoryStream =
                        (MemoryStream)page.GetType().GetMethod(ResourceStrings2.GetString(-923311196)).Invoke(page, null);
                    // The reflected method must return a MemoryStream; it is opened as an image
                    // and cast to RasterImage3, and any failure lands in the catch.
                    return (RasterImage3)Canvas2.OpenStream(memoryStream);
                }
            }
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
        }
        // A failure is reported when either the setup message or this call's message is non-empty,
        // and the report joins both; the method still returns null.
        if (!string.IsNullOrEmpty(_errorMessage) || !string.IsNullOrEmpty(errorMessage))
        {
            renderer.AddFailure(_errorMessage + ResourceStrings2.GetString(-923334665) + errorMessage, RenderErrorCode.PdfRendererFailed);
        }
        return null;
    }

    protected override Point3D ComputeBoundsCorner(CadEntityBase cadEntity, CadRenderer renderer, FloatPoint pointF, FloatPoint imageInPaperSize, int imgW, int imgh, Matrix4 m, Matrix4 matrix, float dScaleY, float dScaleX)
    {
        CadPdfUnderlay cadPdfUnderlay = (CadPdfUnderlay)cadEntity;
        // Both extents are scaled by ScaleX before the base helper places the corner from
        // InsertionPoint through matrix.
        var pageSize = GetPdfUnderlaySize(ResolveUnderlayPath(cadEntity, renderer.GetEldeTix()));
        return EntityRasterizer.ComputeBoundsCorner(cadPdfUnderlay.InsertionPoint, pageSize.GetX() * cadPdfUnderlay.ScaleX, pageSize.GetY() * cadPdfUnderlay.ScaleX, matrix);
    }

    private FloatPoint GetPdfUnderlaySize(string underlayPath)
    {
        object obj;
        object obj2;
        object obj3;
        try
        {
            if (_type != null)
            {
                obj = Activator.CreateInstance(_type, new object[] {underlayPath});
                obj2 = obj.GetType().GetProperty(ResourceStrings2.GetString(-923311126)).GetValue(obj, null);
                obj3 = obj2.GetType().GetMethod(ResourceStrings2.GetString(-923311106)).Invoke(obj2, new object[] {1});
                if (obj3 == null)
                {
                    return new FloatPoint(0f, 0f);
                }
                object _underlayDevice = obj3.GetType().GetMethod(ResourceStrings2.GetString(-923311227), new Type[] {typeof(bool)}).Invoke(obj3, new object[] {true});
                // Each extent must be a boxed double and is divided by 72.0; for example, 612
                // becomes 8.5 and 792 becomes 11.
                double width = (double)_underlayDevice.GetType().GetProperty(ResourceStrings2.GetString(-923311213)).GetValue(_underlayDevice, null) / 72.0;
                double height = (double)_underlayDevice.GetType().GetProperty(ResourceStrings2.GetString(-923311257)).GetValue(_underlayDevice, null) / 72.0;

                return new FloatPoint((float)width, (float)height);
            }
        }
        catch
        {
        }

        // Reached when _type is null or when any reflected step threw, since the empty catch
        // swallows every exception.
        return new FloatPoint(0f, 0f);
    }
}
