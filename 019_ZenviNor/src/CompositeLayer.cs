/*
 * Treats a group of raster children as one image by forwarding most queries and edits to those
 * children. Read-only queries such as DPI, depth, background colour and image block are answered
 * by the first child, and fall back to the base class when that child is the composite itself.
 * Mutating operations take SyncExclusiveOperation, wait on the sync gate, apply the change to the
 * composite itself only when it is its own first child and CanProcessSelf allows it, and then
 * apply it to every RasterCanvas child. Some of them then report a new size through NotifyResized.
 * Most wrap any failure in ImageException, and all release the sync gate in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.Fonts;
using ZenviNor.IO;
using ZenviNor.Sources;

/// <summary>
/// Subclasses supply the child list through GetChildCount, GetChildren and GetFirstChild.
/// GetFirstChild may return the composite itself, and many members test for that case so they run
/// the base behaviour instead of recursing into themselves.
/// </summary>
abstract class CompositeLayer : CachedImage3, ISceneNode
{
    /// <summary>
    /// Delegate read by RaiseChanged and DisposeChild; it stays null until SetLayout is called.
    /// </summary>
    EntityHandler2 layout;
    public abstract int GetChildCount();

    public abstract CadRasterImage2[] GetChildren();

    public abstract CadRasterImage2 GetFirstChild();

    public override int GetDpiY()
    {
        int value;
        VerifyNotDisposed();
        // A composite with no first child reports 0 instead of throwing.
        if (GetFirstChild() == null)
        {
            return 0;
        }

        value = GetFirstChild().GetDpiY();
        return value;
    }

    public override int GetDpiX()
    {
        int value;
        VerifyNotDisposed();
        if (GetFirstChild() == null)
        {
            return 0;
        }

        value = GetFirstChild().GetDpiX();
        return value;
    }

    public override int Depth()
    {
        VerifyNotDisposed();
        int value = 0;
        // Depth is taken from the first child only, and is 0 when there is none.
        if (GetFirstChild() != null)
        {
            value = GetFirstChild().Depth();
        }

        return value;
    }

    public sealed override bool IsCached
    {
        get
        {
            // With no children, the caching state of the composite's own data decides.
            if (GetChildCount() == 0) return base.IsCached;
            // The loop stops at the first child that is not cached, so the result is true only if
            // every child reports IsCached; for example, children reporting true, false, true give
            // false after two checks.
            bool value = true;
            for (int i = 0; i < GetChildren().Length; i++)
            {
                value = GetChildren()[i].IsCached;
                if (!value) break;
            }

            return value;
        }
    }

    public override bool IsMultiPage2()
    {
        // Only a RasterCanvas first child can report multiple pages; any other kind, or null,
        // gives false.
        var temp = GetFirstChild() as RasterCanvas;
        if (temp != null)
        {
            return temp.IsMultiPage2();
        }
        else
        {
            return false;
        }
    }
    internal override bool __n144cd80ce6ad13c2f7acdda6()
    {
        // When the composite is its own first child, checking children would recurse into itself,
        // so only the base answer is used.
        if (GetFirstChild() == this)
            return base.__n144cd80ce6ad13c2f7acdda6();
        if (GetChildren() != null && GetChildren().Length > 0)
        {
            int entityCount = GetChildCount();
            // Returns true as soon as any child returns true; otherwise the base answer decides.
            for (int i = 0; i < entityCount; i++)
            {
                if (GetChildren()[i].__n144cd80ce6ad13c2f7acdda6())
                    return true;
            }
        }

        return base.__n144cd80ce6ad13c2f7acdda6();
    }
    public override bool HasBackgroundColor()
    {
        // A first child that is not a RasterCanvas is treated as having no background colour.
        var temp = GetFirstChild() as RasterCanvas;
        if (temp != null)
        {
            return temp.HasBackgroundColor();
        }
        return false;
    }
    public override float ComputeAverageValue()
    {
        // Self as first child means the value comes from the composite's own pixel data.
        if (GetFirstChild() == this)
        {
            return base.ComputeAverageValue();
        }
        var temp = GetFirstChild() as RasterCanvas;
        if (temp != null)
        {
            return temp.ComputeAverageValue();
        }
        else
        {
            return base.ComputeAverageValue();
        }
    }
    public override Color GetBackgroundColor()
    {
        // Unlike HasBackgroundColor, this calls the first child without a null or type check.
        if (GetFirstChild() == this)
        {
            return base.GetBackgroundColor();
        }
        else
        {
            return GetFirstChild().GetBackgroundColor();
        }
    }

    public override void SetBackgroundColor(Color value)
    {
        // The colour is stored on exactly one object: either the composite itself or its first
        // child.
        if (GetFirstChild() == this)
            base.SetBackgroundColor(value);
        else
            GetFirstChild().SetBackgroundColor(value);
    }
    internal override ReportDocument GetImageBlock()
    {
        if (GetFirstChild() == this)
            return base.GetImageBlock();
        // The image block belongs to the first child when it is a RasterCanvas, and otherwise to
        // the base class.
        var temp = GetFirstChild() as RasterCanvas;
        if (temp != null)
            return temp.GetImageBlock();
        return base.GetImageBlock();
    }
    internal override void SetImageBlock(ReportDocument targetLayer)
    {
        if (GetFirstChild() == this)
        {
            base.SetImageBlock(targetLayer);
            return;
        }
        // Mirrors GetImageBlock so that a later get reads from the same object this set wrote to.
        var temp = GetFirstChild() as RasterCanvas;
        if (temp != null)
        {
            temp.SetImageBlock(targetLayer);
            return;
        }
        base.SetImageBlock(targetLayer);
    }
    public virtual EntityHandler2 GetLayout()
    {
        return layout;
    }
    public virtual void SetLayout(EntityHandler2 value)
    {
        layout = value;
    }
    public override void SetIndex(int value)
    {
        // RequiresExclusiveLock decides from the operation kind whether the wait must be
        // exclusive. The same flag is then passed to both WaitSyncOperation and
        // ReleaseSyncOperation.
        lock (SyncExclusiveOperation)
        {
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.ShadowRendering);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                // Self-processing happens first, then children. A subclass can override
                // CanProcessSelf to skip the composite's own data even when it is its own first
                // child.
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.SetIndex(value);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    // Iterates GetChildrenEnumerable, which a subclass may override, rather than
                    // the array that was checked on the line above. Children that are not
                    // RasterCanvas are skipped.
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            entity.SetIndex(value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether in the wait, the disposal check or a child, is rethrown as
                // ImageException with the original as the inner exception.
                throw new ImageException("tp_SetBorderWidth", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }

    public override void SetAlpha(float value)
    {
        lock (SyncExclusiveOperation)
        {
            // Same lock, self-then-children and wrap pattern as SetIndex, using the Scale
            // operation kind for the lock decision.
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.Scale);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.SetAlpha(value);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            entity.SetAlpha(value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("AbstractCadCompositeEntity$ScaleEntities", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }
    public override void SetColor(float x, float y, float z)
    {
        lock (SyncExclusiveOperation)
        {
            // Same pattern with the Translate operation kind; each RasterCanvas child receives all
            // three components unchanged.
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.Translate);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.SetColor(x, y, z);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            entity.SetColor(x, y, z);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("AbstractCadCompositeEntity$TranslateEntity", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }

    public override void SetColor(float value)
    {
        // Passes one value as all three components, so SetColor(0.5f) behaves like SetColor(0.5f,
        // 0.5f, 0.5f).
        SetColor(value, value, value);
    }
    public override void __n18fbabfee57f50ebe897471a(byte transparency)
    {
        lock (SyncExclusiveOperation)
        {
            // Same pattern with the Transparency operation kind; the byte is forwarded unchanged
            // to the composite and each child.
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.Transparency);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.__n18fbabfee57f50ebe897471a(transparency);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            entity.__n18fbabfee57f50ebe897471a(transparency);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("tp_SetTransparency", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }

    public override void SetScale(double angle, int order)
    {
        lock (SyncExclusiveOperation)
        {
            // Same pattern with the Rotate operation kind; both arguments are passed through to
            // each RasterCanvas child.
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.Rotate);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.SetScale(angle, order);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            entity.SetScale(angle, order);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("tp_SetTransparency", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }

    public override void SetScale(double angle)
    {
        // Forwards with order -1, which the two-argument overload then passes to the base class
        // and to each child.
        SetScale(angle, -1);
    }

    public override void Commit()
    {
        lock (SyncExclusiveOperation)
        {
            // Same pattern with the Deform operation kind; the composite commits before its
            // children.
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.Deform);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.Commit();
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            entity.Commit();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("tp_SetTransparency", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }

    public override void FillRect(Rectangle fragment)
    {
        lock (SyncExclusiveOperation)
        {
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.Crop);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                // Validates before anything changes. An empty rectangle, or one with a negative X,
                // Y, Width or Height, is rejected, and the whole fragment must lie inside the
                // composite's bounding rectangle. Both ArgumentExceptions are then rewrapped by
                // the outer catch.
                if (fragment.IsEmpty || fragment.X < 0 || fragment.Y < 0 || fragment.Width < 0 ||
                    fragment.Height < 0)
                {
                    throw new ArgumentException("Fragment", ResourceStrings2.GetString(-923745342));
                }

                if (!__n18bb25ccec122b23cebc0db1().Contains(fragment))
                {
                    throw new ArgumentException("Entity is smaller than fragment", ResourceStrings2.GetString(-923745321));
                }

                // Counts the position of every enumerated child, including children that are not
                // RasterCanvas, so the index in a per-child error matches that child's place in
                // the enumeration.
                int index = 0;
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.FillRect(fragment);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            try
                            {
                                entity.FillRect(fragment);
                            }
                            catch (Exception ex)
                            {
                                // The first failing child stops the loop. Its error carries the
                                // index and is wrapped again by the outer catch as CropEntity, so
                                // children after it are left unchanged.
                                throw new ImageException(ResourceStrings2.GetString(-923681875) + index.ToString(), ex);
                            }
                        }

                        index++;
                    }
                    // Reports the fragment size as the new size, but only when there are children;
                    // for example, a 40x30 fragment gives NotifyResized(40, 30).
                    NotifyResized(fragment.Width, fragment.Height);
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("CropEntity", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }
    public override void FillRect(int x, int y, int width, int height)
    {
        lock (SyncExclusiveOperation)
        {
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.Crop);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                // This overload does no bounds check and lets the composite and each child
                // validate the rectangle themselves.
                int index = 0;
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.FillRect(x, y, width, height);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            try
                            {
                                entity.FillRect(x, y, width, height);
                            }
                            catch (Exception ex)
                            {
                                throw new ImageException(ResourceStrings2.GetString(-923681875) + index.ToString(), ex);
                            }
                        }

                        index++;
                    }
                    // After cropping, the size reported is whatever the first child returns from
                    // GetDpiX and GetDpiY.
                    NotifyResized(GetFirstChild().GetDpiX(), GetFirstChild().GetDpiY());
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("CropEntity", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }

    public override void LoadPixelsWithPalette(DocumentModel sgsConfig, int colorDepth, IColorPalette palette)
    {
        lock (SyncExclusiveOperation)
        {
            // Always requests the exclusive wait instead of asking RequiresExclusiveLock for an
            // operation kind.
            const bool release = true;

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.LoadPixelsWithPalette(sgsConfig, colorDepth, palette);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            // Children receive WriteRow with the same three arguments, while the
                            // composite itself uses the base LoadPixelsWithPalette.
                            entity.WriteRow(sgsConfig, colorDepth, palette);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("Critical processing error", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }

    public override void Reset()
    {
        lock (SyncExclusiveOperation)
        {
            // Same pattern with the Resize operation kind; no new size is reported afterwards.
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.Resize);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.Reset();
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            entity.Reset();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("ResizeEntity", ex);
            }
            finally
            {
                // Release is passed the same computed flag as the wait, so they stay paired. Both
                // sides must change together if this is altered.
                ReleaseSyncOperation(release);
            }
        }
    }

    public override void AdjustBrightness(float height, bool isTextSizeRelative, Color resultingColor)
    {
        lock (SyncExclusiveOperation)
        {
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.SetTextSizeForText);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                // Starts from the composite's current values, which come from the first child
                // before any change, so the reported size never goes below the starting one.
                int curMaxWidth = GetDpiX();
                int curMaxHeight = GetDpiY();
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.AdjustBrightness(height, isTextSizeRelative, resultingColor);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            entity.AdjustBrightness(height, isTextSizeRelative, resultingColor);
                            // Keeps the largest values seen across all children; for example, a
                            // start of 100x80 and children of 120x60 and 90x90 give
                            // NotifyResized(120, 90).
                            if (entity.GetDpiX() > curMaxWidth)
                            {
                                curMaxWidth = entity.GetDpiX();
                            }

                            if (entity.GetDpiY() > curMaxHeight)
                            {
                                curMaxHeight = entity.GetDpiY();
                            }
                        }
                    }
                }
                // Runs even when there are no children, reporting the starting values unchanged.
                NotifyResized(curMaxWidth, curMaxHeight);
            }
            catch (Exception ex)
            {
                throw new ImageException("SetTextSizeForText", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }
    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        lock (SyncExclusiveOperation)
        {
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.RotateFlip);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();

                // Unlike the other operations, only the children are rotated; the composite's own
                // data is not touched, and exceptions are not wrapped.
                foreach (var curEntity in GetChildrenEnumerable())
                {
                    var entity = curEntity as RasterCanvas;
                    if (entity != null)
                    {
                        entity.RotateFlip(rotateFlipType);
                    }
                }
                // Reads the first child after the rotation, so the reported size reflects any swap
                // of width and height.
                NotifyResized(GetFirstChild().GetDpiX(), GetFirstChild().GetDpiY());
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }
    /// <summary>
    /// Public entry point that runs the full locked RotateFlip on the children.
    /// </summary>
    public virtual void ProcessRotateFlip(RotateFlipType value) { RotateFlip(value); }
    /// <summary>
    /// Hook that bypasses the composite fan-out and runs only the base transform on the composite's
    /// own data.
    /// </summary>
    protected virtual void OnTransform(int height, int width, ImageTransform context)
    {
        base.__ncac0ab12cad7a63878720616(height, width, context);
    }
    /// <summary>
    /// Rotates only the composite's own data through the base class, without the lock or the
    /// children.
    /// </summary>
    protected virtual void OnRotateFlip(RotateFlipType rotateFlipType) { base.RotateFlip(rotateFlipType); }
    /// <summary>
    /// Runs only the base crop, bypassing the per-child loop and the size notification.
    /// </summary>
    protected virtual void OnSetBounds(int x, int y, int width, int height) { base.FillRect(x, y, width, height); }
    /// <summary>
    /// Takes no lock, so callers must provide any synchronisation needed. Children are resized
    /// through Resize with the same height, width and context.
    /// </summary>
    public override void __ncac0ab12cad7a63878720616(int height, int width, ImageTransform context)
    {
        VerifyNotDisposed();
        if (GetFirstChild() == this && CanProcessSelf())
        {
            base.__ncac0ab12cad7a63878720616(height, width, context);
        }
        if (GetChildren() != null && GetChildren().Length > 0)
        {
            foreach (var curEntity in GetChildrenEnumerable())
            {
                var entity = curEntity as RasterCanvas;
                if (entity != null)
                {
                    entity.Resize(height, width, context);
                }
            }
            // Reports (height, width) in that order, and only when children exist.
            NotifyResized(height, width);
        }
    }

    /// <summary>
    /// Same as the ImageTransform overload, except that no new size is reported afterwards.
    /// </summary>
    public override void __ncac0ab12cad7a63878720616(int height, int width, ExportOptions2 context)
    {
        VerifyNotDisposed();
        if (GetFirstChild() == this && CanProcessSelf())
        {
            base.__ncac0ab12cad7a63878720616(height, width, context);
        }
        if (GetChildren() != null && GetChildren().Length > 0)
        {
            foreach (var curEntity in GetChildrenEnumerable())
            {
                var entity = curEntity as RasterCanvas;
                if (entity != null)
                {
                    entity.Resize(height, width, context);
                }
            }
        }
    }

    public override void ApplyTransformAt(int value, ImageTransform context)
    {
        lock (SyncExclusiveOperation)
        {
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.SetHeight);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                // Tracks the largest GetDpiY among RasterCanvas children after each one is
                // resized, starting from 0; children at 100 and 150 give NotifyResized(value,
                // 150).
                int curWidth = 0;
                foreach (var curEntity in GetChildrenEnumerable())
                {
                    var entity = curEntity as RasterCanvas;
                    if (entity != null)
                    {
                        entity.ResizeWidth(value, context);
                        if (curWidth < entity.GetDpiY()) curWidth = entity.GetDpiY();
                    }
                }

                NotifyResized(value, curWidth);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }
    /// <summary>
    /// Mirror of ApplyTransformAt with ResizeHeight; the largest child GetDpiX becomes the first
    /// value reported to NotifyResized and the requested value the second.
    /// </summary>
    public override void ApplyOffset(int value, ImageTransform context)
    {
        lock (SyncExclusiveOperation)
        {
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.SetWidth);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                int curHeight = 0;
                foreach (var curEntity in GetChildrenEnumerable())
                {
                    var entity = curEntity as RasterCanvas;
                    if (entity != null)
                    {
                        entity.ResizeHeight(value, context);
                        if (curHeight < entity.GetDpiX()) curHeight = entity.GetDpiX();
                    }
                }

                NotifyResized(curHeight, value);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }
    /// <summary>
    /// Takes no lock; the composite and its children apply BlendArgb with the same three arguments.
    /// </summary>
    public override void ApplyFill(int substituteColor, byte fillingTreshold, int fillingColor)
    {
        VerifyNotDisposed();
        if (GetFirstChild() == this && CanProcessSelf())
        {
            base.BlendArgb(substituteColor, fillingTreshold, fillingColor);
        }
        if (GetChildren() != null && GetChildren().Length > 0)
        {
            foreach (var curEntity in GetChildrenEnumerable())
            {
                var entity = curEntity as RasterCanvas;
                if (entity != null)
                {
                    entity.BlendArgb(substituteColor, fillingTreshold, fillingColor);
                }
            }
        }
    }
    /// <summary>
    /// Takes no lock; the composite and each RasterCanvas child apply FillArgb with the same
    /// colour.
    /// </summary>
    public override void ApplyFillMode(int substituteColor)
    {
        VerifyNotDisposed();
        if (GetFirstChild() == this && CanProcessSelf())
        {
            base.FillArgb(substituteColor);
        }
        if (GetChildren() != null && GetChildren().Length > 0)
        {
            foreach (var curEntity in GetChildrenEnumerable())
            {
                var entity = curEntity as RasterCanvas;
                if (entity != null)
                {
                    entity.FillArgb(substituteColor);
                }
            }
        }
    }
    public override void RenderRegion(Rectangle fragment, IDrawOptions processingDirection)
    {
        lock (SyncExclusiveOperation)
        {
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.CropGradient);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.RenderRegion(fragment, processingDirection);
                }
                if (GetChildren() != null && GetChildren().Length > 0)
                {
                    foreach (var curEntity in GetChildrenEnumerable())
                    {
                        var entity = curEntity as RasterCanvas;
                        if (entity != null)
                        {
                            entity.RenderRegion(fragment, processingDirection);
                        }
                    }

                    // After the children are rendered, an existing palette is rebuilt from the
                    // first child with the same number of entries. It is replaced only if
                    // PaletteBuilder returns a non-null palette, and a composite without a palette
                    // gets none.
                    if (this.GetPalette() != null)
                    {
                        var curColorPalette = PaletteBuilder.CreatePaletteForImage((RasterCanvas)GetFirstChild(), this.GetPalette().EntriesCount);

                        if (curColorPalette != null)
                        {
                            this.SetPalette(curColorPalette);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ImageException("Internal image processing Error", ex);
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }

    public override void ApplyBorder(bool isInverse, Color value)
    {
        lock (SyncExclusiveOperation)
        {
            // Applies Darken to each RasterCanvas child only, under the lock decision for the
            // RotateFlip kind, and lets exceptions propagate unwrapped.
            bool release = RequiresExclusiveLock(CadRasterImage2.OperationKind.RotateFlip);

            try
            {
                WaitSyncOperation(release);
                VerifyNotDisposed();
                foreach (var curEntity in GetChildrenEnumerable())
                {
                    var entity = curEntity as RasterCanvas;
                    if (entity != null)
                    {
                        entity.Darken(isInverse, value);
                    }
                }

                NotifyResized(GetFirstChild().GetDpiX(), GetFirstChild().GetDpiY());
            }
            finally
            {
                ReleaseSyncOperation(release);
            }
        }
    }
    protected override void ReleaseManagedResources()
    {
        // Disposes children under the lock using the parameterless wait and release. The base
        // cleanup runs after the lock has been left.
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                if (GetChildren() != null)
                {
                    // Null entries in the child array are skipped; each non-null child is disposed
                    // exactly once here.
                    foreach (IDisposable curEntity in GetChildren())
                    {
                        if (curEntity != null)
                        {
                            curEntity.Dispose();
                        }
                    }
                }
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
        base.ReleaseManagedResources();
    }

    protected override void WritePixelBlock(Rectangle frame, int[] pixels)
    {
        // Writing into an empty group is an error rather than a silent no-op.
        if (this.GetFirstChild() == null) throw new NullReferenceException("There are no entities in group");
        if (GetFirstChild() == this)
            base.WritePixelBlock(frame, pixels);
        else
        {
            // A first child that is neither the composite itself nor a RasterCanvas receives
            // nothing, and no error is raised.
            if (GetFirstChild() is RasterCanvas)
            {
                ((RasterCanvas)GetFirstChild()).Layout(frame, pixels);
            }
        }
    }
    /// <summary>
    /// Lets subclasses write pixels into the composite's own data without the first-child
    /// redirection.
    /// </summary>
    protected virtual void WritePixelBlockBase(Rectangle frame, int[] pixels) { base.WritePixelBlock(frame, pixels); }
    public override void CacheData()
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                // When the composite is its own first child it caches only its own data and
                // returns; the finally block still releases the sync gate.
                if (GetFirstChild() == this && CanProcessSelf())
                {
                    base.CacheData();
                    return;
                }
                CadRasterImage2[] entities = GetChildren();
                for (int i = 0; i < entities.Length; i++)
                {
                    // Children whose bounding rectangle is Rectangle.Empty are skipped, so only
                    // children with an area load their data.
                    if (entities[i].__n18bb25ccec122b23cebc0db1() != Rectangle.Empty)
                        entities[i].CacheData();
                }
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }
    /// <summary>
    /// Default lets the composite apply operations to itself when it is its own first child;
    /// overriding it to false limits operations to the children.
    /// </summary>
    protected virtual bool CanProcessSelf() { return true; }
    /// <summary>
    /// Default enumerates the same array as GetChildren; overriding it changes which children the
    /// operations visit without changing the null and length checks.
    /// </summary>
    protected virtual IEnumerable<CadRasterImage2> GetChildrenEnumerable() { return GetChildren(); }
    internal override void SetUserData(object picture)
    {
        // The composite gets the value first, then each non-null child gets the same object.
        base.SetUserData(picture);
        if (GetChildren() != null)
        {
            foreach (CadRasterImage2 curEntity in this.GetChildren())
            {
                if (curEntity != null)
                    curEntity.SetUserData(picture);
            }
        }
    }
    internal void RaiseChanged(int x, CadRasterImage2 n)
    {
        // The delegate is read once into a local, so the null check and the call use the same
        // value.
        var handler = GetLayout();

        if (handler != null)
        {
            handler(x, n);
        }
    }
    internal void DisposeChild(int x, CadRasterImage2 n)
    {
        // The child is disposed only when a layout handler has been set; otherwise this call does
        // nothing.
        if (this.GetLayout() != null) n.Dispose();
    }
}
