/*
 * Gives derived classes access to one TiffFrame through an ImageHolder. One helper visits every
 * Bezier knot in the frame's path resources, and another runs an action with the frame's
 * AfterProcessingClippingPath cleared.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.PathResources;

abstract class TiffFrameCacheBase
{
        private ImageHolder<TiffFrame> m_TiffFrame;

        protected TiffFrameCacheBase(TiffFrame tiffFrame)
        {
                // A null frame is rejected at construction.
                if (tiffFrame == null)
                {
                        throw new ArgumentNullException(StringTable.GetString(1522754862));
                }
                SetFrame(tiffFrame);
        }

        protected TiffFrame GetFrame()
        {
                // The frame comes from the holder's Target, and the null-conditional returns null
                // if there is no holder.
                return m_TiffFrame?.Target;
        }

        protected void SetFrame(TiffFrame value) => m_TiffFrame = new ImageHolder<TiffFrame>(value);

        protected void ForEachBezierKnot(Action<BezierKnotRecord> action)
        {
                if (action == null)
                {
                        throw new ArgumentNullException(StringTable.GetString(1522754835));
                }
                // The resources are read once, visited, and then assigned back to the frame's
                // PathResources.
                var resources = this.GetFrame().PathResources;
                this.ForEachBezierKnot(resources, action);
                this.GetFrame().PathResources = resources;
        }

        protected void RunWithoutFrameState(IStartHandler action)
        {
                // The value is saved, set to null while the action runs and put back afterwards,
                // so the action sees no AfterProcessingClippingPath.
                var bk = this.GetFrame().AfterProcessingClippingPath;
                this.GetFrame().AfterProcessingClippingPath = null;
                action.Invoke();
                this.GetFrame().AfterProcessingClippingPath = bk;
        }

        private void ForEachBezierKnot(IEnumerable<PathResource> pathResources, Action<BezierKnotRecord> action)
        {
                foreach (PathResource resource in pathResources)
                {
                        // Resources whose Records is null are skipped and records of other types
                        // are passed over, so the action receives only BezierKnotRecord instances.
                        if (resource.Records != null)
                        {
                                foreach (VectorPathRecord record in resource.Records)
                                {
                                        if (record is BezierKnotRecord)
                                        {
                                                action((BezierKnotRecord)record);
                                        }
                                }
                        }
                }
        }
}
