/*
 * Keeps a process-wide registry of bound layouts and any disposable border objects tied to each
 * one. A layout gets a DrawableBase3 or a RectangleRenderer3, depending on whether RasterCheck
 * supports its value. SetBinding either binds through ApplyBinding or unbinds and disposes the
 * layout's borders. RefreshBindings and RebuildAll re-run ApplyBinding for layouts whose renderer
 * type no longer matches what ApplyBinding would pick. Both dictionaries are touched only under
 * syncRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenviNor;

internal static class DisposableBindingRegistry
{
    /// <summary>
    /// Used as a set: each bound layout maps to itself, so enumerating it yields every layout
    /// currently bound.
    /// </summary>
    private static readonly Dictionary<object, object> bindings = new Dictionary<object, object>();
    /// <summary>
    /// Disposable borders per layout, without duplicates, all disposed together when the layout is
    /// unbound.
    /// </summary>
    private static readonly Dictionary<object, List<object>> disposables = new Dictionary<object, List<object>>();
    private static readonly object syncRoot = new object();

    internal static void SetBinding(ResourceHolder9 layout, object border)
    {
        // Lists to dispose are gathered inside the lock and disposed after it, so Dispose never
        // runs while syncRoot is held.
        List<List<object>> delayed = new List<List<object>>();
        lock (syncRoot)
        {
            if (border == null)
            {
                if (disposables.ContainsKey(layout))
                {
                    var darr = disposables[layout];
                    delayed.Add(darr);
                    disposables.Remove(layout);
                }

                // A null border unbinds: the layout leaves both dictionaries and loses its
                // renderer, even if it was never bound.
                bindings.Remove(layout);
                layout.SetOwner(null);
            }
            else
            {
                ApplyBinding(layout, border);
            }
        }

        foreach (var llist in delayed)
            foreach (var d in llist)
            {
                ((IDisposable)d).Dispose();
            }
    }

    internal static void RefreshBindings(object sheetTable)
    {
        bool needRebuild = false;
        lock (syncRoot)
        {
            foreach (KeyValuePair<object, object> pair in bindings)
            {
                var layout = (ResourceHolder9) pair.Key;
                var db = layout.GetValue();

                if (db != sheetTable)
                {
                    continue;
                }

                var renderer = layout.GetOwner();

                bool isModel = RasterCheck.IsSupported(db);
                // A mismatch is a supported value holding a RectangleRenderer3, or an unsupported
                // value holding any other renderer. This is the reverse of what ApplyBinding
                // creates.
                if ((isModel && renderer is RectangleRenderer3) || (!isModel && !(renderer is RectangleRenderer3)))
                {
                    needRebuild = true;
                }
            }
        }
        // RebuildAll runs after this lock is released and rechecks every binding, not only the
        // ones whose value is sheetTable.
        if (needRebuild)
        {
            RebuildAll();
        }
    }

    internal static void RebuildAll()
    {
        ResourceHolder9 layout3;
        lock (syncRoot)
        {
            // Layouts are collected first and rebound after the loop, so bindings is not written
            // while it is being enumerated.
            List<object> togo = new List<object>();
            foreach (KeyValuePair<object, object> pair in bindings)
            {
                layout3 = (ResourceHolder9) pair.Key;
                var db = layout3.GetValue();

                var renderer = layout3.GetOwner();
                bool isModel = RasterCheck.IsSupported(db);
                if ((isModel && renderer is RectangleRenderer3) || (!isModel && !(renderer is RectangleRenderer3)))
                {
                    togo.Add(layout3);
                }
            }

            foreach (ResourceHolder9 rgh in togo)
            {
                // The current renderer's context is reused as the border for the replacement
                // renderer.
                ApplyBinding(rgh, rgh.GetOwner().GetContext());
            }
        }
    }

    private static void ApplyBinding(ResourceHolder9 layout, object border)
    {
        var db = layout.GetValue();
        DrawableBase3 renderer;

        // Supported values get a DrawableBase3. Others get a RectangleRenderer3, and for an
        // IndexedColorBitmap border that renderer is rebuilt over the bitmap's Map result and a
        // BindingRenderer is drawn on the value.
        if (RasterCheck.IsSupported(db))
        {
            renderer = new DrawableBase3(db, (IBoundsHandler)border);
        }
        else
        {
            renderer = new RectangleRenderer3(db, (IBoundsHandler)border);
            if (border is IndexedColorBitmap)
            {
                var brushingPlotter = ((IndexedColorBitmap)border).Map(db);
                renderer = new RectangleRenderer3(db, brushingPlotter);
                // The key XORs the value's hash with RendererCache.ancl's hash, and
                // BindingRenderer later uses it to fetch its renderer from RendererCache.
                var key = new BindingRenderer(db, db.GetHashCode() ^ RendererCache.ancl.GetHashCode());

                db.Draw(db.__n18bb25ccec122b23cebc0db1(), key);
            }
        }

        bindings[layout] = layout;
        layout.SetOwner(renderer);
        IDisposable ddisp = border as IDisposable;
        if (ddisp != null)
        {
            List<object> darr;
            if (disposables.ContainsKey(layout))
            {
                darr = disposables[layout];
            }
            else
            {
                darr = new List<object>();
                disposables[layout] = darr;
            }

            // Binding the same disposable border twice keeps a single entry, so it is disposed
            // only once on unbind.
            if (!darr.Contains(ddisp))
            {
                darr.Add(ddisp);
            }
        }
    }

    private sealed class BindingRenderer : IRegionFiller
    {
        private RasterCanvas canvas;
        private int rendererKey;

        public BindingRenderer(RasterCanvas canvas, int rendererKey)
        {
            this.canvas = canvas;
            this.rendererKey = rendererKey;
        }

        /// <summary>
        /// Only ids is used: the renderer cached under canvas and rendererKey writes them, then the
        /// canvas lays them out, both calls getting the same canvas value.
        /// </summary>
        void IRegionFiller.FillRegion(Rectangle rect, int[] ids, Point screenLocation, Point localLocation)
        {
            var db = canvas;
            var bb = RendererCache.GetRenderer(db, rendererKey);

            bb.WriteInts(canvas.__n18bb25ccec122b23cebc0db1(), ids);
            canvas.Layout(canvas.__n18bb25ccec122b23cebc0db1(), ids);
        }
    }
}
