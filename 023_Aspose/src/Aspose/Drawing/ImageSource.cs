/*
 * Presents a group of child images as one image. Queries for size, depth, color and metadata are
 * answered by PrimaryChild(), and edits are sent on to the children. Most edits follow one order:
 * take StateLock, ask RequiresExclusiveLock for the operation kind, call EnterLock, and check for
 * disposal. The edit is then applied to the object itself when it is its own primary child and
 * CanProcessSelf() allows it, and repeated on each ImageSource2 from EnumerateChildren(). Failures
 * are rethrown as DecodeException5, ExitLock runs in finally, and size-changing edits end with
 * UpdateSize so the composite matches its children.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Aspose.Drawing
{
	internal abstract partial class ImageSource : PixelEditor, IVisitor
	{
		/// <summary>
		/// Backing store for Children; it may be null, and most members below treat a null list and
		/// an empty one alike as having no children.
		/// </summary>
		private TagVisitor children;

		protected ImageSource(ColorPalette3 palette) : base(palette)
		{
		}

		protected ImageSource()
		{
		}

		/// <summary>
		/// Throws if disposed, reports 0 when there is no primary child, and otherwise returns the
		/// primary child's height; Width and Depth below follow the same rule.
		/// </summary>
		public override int Height
		{
			get
			{
				((StreamBase)this).VerifyNotDisposed();
				if (PrimaryChild() == null)
					return 0;
				return PrimaryChild().Height;
			}
		}

		public override int Width
		{
			get
			{
				((StreamBase)this).VerifyNotDisposed();
				if (PrimaryChild() == null)
					return 0;
				return PrimaryChild().Width;
			}
		}

		public override int Depth
		{
			get
			{
				((StreamBase)this).VerifyNotDisposed();
				int result = 0;
				if (PrimaryChild() != null)
				{
					result = PrimaryChild().Depth;
				}

				return result;
			}
		}

		/// <summary>
		/// True only when every child reports AllChildrenValid, and the loop stops at the first
		/// false; with a null or empty list the base answer is used. For children [true, false,
		/// true] the loop ends at index 1 and returns false.
		/// </summary>
		public override bool AllChildrenValid
		{
			get
			{
				if (Children == null || Children.Length == 0)
					return base.AllChildrenValid;
				bool result = true;
				for (int i = 0; i < Children.Length; i++)
				{
					result = ((DocumentBase)Children[i]).AllChildrenValid;
					if (result == false)
						break;
				}

				return result;
			}
		}

		/// <summary>
		/// Returns false unless the primary child is an ImageSource2, in which case that child's
		/// own flag is returned; a primary child of another type, or none, gives false.
		/// </summary>
		public override bool ApplySketchEffect
		{
			get
			{
				return (PrimaryChild() is ImageSource2 source) && source.ApplySketchEffect;
			}
		}

		public override bool SupportsTransform
		{
			get
			{
				return (PrimaryChild() is ImageSource2 source) && source.SupportsTransform;
			}
		}

		/// <summary>
		/// When the object is its own primary child, the base value is used directly so the
		/// property does not ask itself again; otherwise an ImageSource2 primary supplies the
		/// level, and any other case falls back to the base.
		/// </summary>
		public override float Level
		{
			get
			{
				if (PrimaryChild() == this)
					return base.Level;

				if (PrimaryChild() is ImageSource2 source)
				{
					return source.Level;
				}

				return base.Level;
			}
		}

		/// <summary>
		/// Reads and writes go to the primary child, except when the object is its own primary,
		/// where base storage is used so the property does not call back into itself.
		/// </summary>
		public override Color2 BackgroundColor
		{
			get
			{
				if (PrimaryChild() == this)
					return base.BackgroundColor;
				return PrimaryChild().BackgroundColor;
			}
			set
			{
				if (PrimaryChild() == this)
				{
					base.BackgroundColor = value;
				}
				else
				{
					PrimaryChild().BackgroundColor = value;
				}
			}
		}

		/// <summary>
		/// Falls back to the base metadata when the primary child is this object, is null, or
		/// returns null metadata.
		/// </summary>
		public override MetadataProvider Metadata
		{
			get
			{
				var primary = PrimaryChild();
				if (primary == this)
					return base.Metadata;
				return primary?.Metadata ?? base.Metadata;
			}
		}

		/// <summary>
		/// Child images of the composite; the setter replaces the list without disposing the old
		/// children or updating the size.
		/// </summary>
		public virtual TagVisitor Children
		{
			get
			{
				return children;
			}
			set
			{
				children = value;
			}
		}

		/// <summary>
		/// True when any child reports ContainsChild; when the object is its own primary child, or
		/// when no child reports it, the base answer is used.
		/// </summary>
		internal override bool ContainsChild
		{
			get
			{
				if (PrimaryChild() == this)
					return base.ContainsChild;
				var items = Children;
				if (items != null && items.Length > 0)
					foreach (var child in items)
						if (child.ContainsChild)
							return true;
				return base.ContainsChild;
			}
		}

		/// <summary>
		/// Sets the plane index on the object itself, when it is its own primary and
		/// CanProcessSelf() is true, and then on each ImageSource2 child; any failure, including
		/// the disposal check, is rethrown as DecodeException5 with the original as the inner
		/// exception.
		/// </summary>
		public override void ApplyPlaneIndex(int planeIndex)
		{
			lock (((DocumentBase)this).StateLock)
			{
				// RequiresExclusiveLock decides for each OperationKind whether EnterLock takes the
				// lock exclusively; the same flag is passed to ExitLock in finally so that entry
				// and exit match.
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.PlaneIndex);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.ApplyPlaneIndex(planeIndex);
					}

					// The Children check guards the loop, but the loop walks EnumerateChildren(),
					// which a subclass may narrow; children that are not ImageSource2 are skipped.
					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
								source.ApplyPlaneIndex(planeIndex);
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844364), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Follows the same order as ApplyPlaneIndex, the object itself first when allowed and then
		/// each ImageSource2 child, under the UniformLevel lock kind.
		/// </summary>
		public override void SetUniformLevel(float level)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.UniformLevel);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.SetUniformLevel(level);
					}

					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
								source.SetUniformLevel(level);
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844397), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Passes the three values unchanged to the object itself and then to each ImageSource2
		/// child, in the same order as the other edits.
		/// </summary>
		public override void SetChannalraRexs(float first, float second, float third)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.ChannalraRexs);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.SetChannalraRexs(first, second, third);
					}

					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
								source.SetChannalraRexs(first, second, third);
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844073), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Uses one value for all three parameters, so SetGrayLevel(0.5f) becomes
		/// SetChannalraRexs(0.5f, 0.5f, 0.5f) and takes on its locking and error wrapping.
		/// </summary>
		public override void SetGrayLevel(float level)
		{
			SetChannalraRexs(level, level, level);
		}

		/// <summary>
		/// Filters the object itself when allowed and then the ImageSource2 children; the primary
		/// child is read once so the loop can compare each child against it.
		/// </summary>
		public override void ApplyFilterRegion(Extent extent, ImageSource2 source, ImageRegion region, byte alpha = 255)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.General);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					BindingSource primary = PrimaryChild();
					bool processSelf = primary == this && CanProcessSelf();
					if (processSelf)
					{
						base.ApplyFilterRegion(extent, source, region, alpha);
					}

					if (Children != null)
						foreach (var child in EnumerateChildren())
						{
							// Skips the child that is the primary when the object has already
							// processed itself, so the object is not filtered twice if it also
							// appears in its own child list.
							if (child == primary & processSelf)
								continue;
							if (child is ImageSource2 target)
								target.ApplyFilterRegion(extent, source, region, alpha);
						}
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844051), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Passes the string to every enumerated child but never to the object itself; each child
		/// is cast to ImageSource2, so a child of any other type ends in a DecodeException5.
		/// </summary>
		public override void ApplyString(string value)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.General);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (Children != null)
						foreach (var child in EnumerateChildren())
						{
							((ImageSource2)child).ApplyString(value);
						}
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844047), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Returns a running integer mean of the children's EvaluateString results instead of
		/// keeping a sum; with no children, or a null list, it returns 0.
		/// </summary>
		public override int EvaluateString(string value)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.General);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					int avg = 0, count = 0;
					if (Children != null)
						foreach (var child in EnumerateChildren())
						{
							count++;
							int x = ((ImageSource2)child).EvaluateString(value);
							// Integer division truncates at each step: results 10 and 20 give 10,
							// then 10 + (20 - 10) / 2 = 15, but results 1 and 2 give 1, then 1 +
							// (2 - 1) / 2 = 1.
							avg += (x - avg) / count;
						}

					return avg;
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844011), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Returns false for a null list before any child is visited, and returns false at the
		/// first child that refuses the string without trying the children after it.
		/// </summary>
		public override bool TryApplyString(string value, int index = -1)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.General);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (Children == null)
						return false;
					foreach (var child in EnumerateChildren())
					{
						if (((ImageSource2)child).TryApplyString(value, index) == false)
							return false;
					}

					// An empty list reaches here with no calls and gives false. The count is taken
					// from Children while the loop walks EnumerateChildren(), so a subclass that
					// narrows the enumeration to nothing still gets true when Children is
					// non-empty.
					return Children.Length > 0;
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844011), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Fills the object itself, when allowed, and then each ImageSource2 child with the byte,
		/// under the Fill lock kind.
		/// </summary>
		public override void FillWithByte(byte value)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Fill);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.FillWithByte(value);
					}

					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
								source.FillWithByte(value);
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405842471), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Scales the object itself and then its children by the same factor and option; the
		/// composite's own size is not recalculated afterwards.
		/// </summary>
		public override void ScaleByFactor(double factor, int option)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Scale);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.ScaleByFactor(factor, option);
					}

					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
								source.ScaleByFactor(factor, option);
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405842471), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Uses option -1 for a uniform scale, so ScaleUniform(2.0) runs ScaleByFactor(2.0, -1)
		/// with all of its locking.
		/// </summary>
		public override void ScaleUniform(double factor)
		{
			ScaleByFactor(factor, -1);
		}

		/// <summary>
		/// Auto-orients the object itself, when allowed, and then each ImageSource2 child; the size
		/// is not refreshed here.
		/// </summary>
		public override void ApplyAutoOrientation()
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.AutoOrient);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.ApplyAutoOrientation();
					}

					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
								source.ApplyAutoOrientation();
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405842471), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Checks the region twice before changing anything: a region that is empty or has a
		/// negative coordinate or size is rejected, and so is one outside the current Bounds. Both
		/// ArgumentExceptions are thrown inside the try, so callers receive them wrapped in
		/// DecodeException5.
		/// </summary>
		public override void ReplaceRegion(ImageRegion region)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Crop);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (region.IsEmpty || region.X < 0 || region.Y < 0 || region.Width < 0 || region.Height < 0)
						throw new System.ArgumentException(ResourceStrings.GetString(-1405842435), ResourceStrings.GetString(-1405843971));

					if (((BindingSource)this).Bounds.Contains(region) == false)
						throw new System.ArgumentException(ResourceStrings.GetString(-1405865748), ResourceStrings.GetString(-1405844224));

					// Counts every enumerated child, ImageSource2 or not, so the number added to a
					// child's error message is its position in the enumeration; a failure on the
					// third child reports 2.
					int index = 0;

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.ReplaceRegion(region);
					}

					var items = Children;
					if (items != null && items.Length > 0)
					{
						foreach (var child in EnumerateChildren())
						{
							if (child is ImageSource2 source)
							{
								try
								{
									((BindingSource)source).ReplaceRegion(region);
								}
								catch (Exception ex)
								{
									// The outer handler catches this exception and wraps it again,
									// so the caller sees a DecodeException5 whose inner exception
									// carries the child's position.
									throw new DecodeException5(ResourceStrings.GetString(-1405865942) + index.ToString(), ex);
								}
							}

							index++;
						}

						// The composite takes the region's size only when there are children; a
						// 100x50 region at any offset gives a size of 100x50.
						UpdateSize(region.Width, region.Height);
					}
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405865900), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Applies the bounds to the object itself and to the children with the same
		/// position-tagged errors as ReplaceRegion, but this method does not check the rectangle
		/// itself.
		/// </summary>
		public override void ApplyBounds(int x, int y, int width, int height)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Crop);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					int index = 0;
					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.ApplyBounds(x, y, width, height);
					}

					var items = Children;
					if (items != null && items.Length > 0)
					{
						foreach (var child in EnumerateChildren())
						{
							if (child is ImageSource2 source)
							{
								try
								{
									source.ApplyBounds(x, y, width, height);
								}
								catch (Exception ex)
								{
									throw new DecodeException5(ResourceStrings.GetString(-1405865942) + index.ToString(), ex);
								}
							}

							index++;
						}

						// Takes the new size from the primary child after cropping, not from the
						// requested width and height.
						UpdateSize(PrimaryChild().Width, PrimaryChild().Height);
					}
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405865900), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Always takes the lock exclusively without asking RequiresExclusiveLock, then copies the
		/// buffer into the object itself when allowed and into every ImageSource2 child.
		/// </summary>
		public override void CopyFromSource(ImageBuffer2 buffer, int index, ColorPalette3 palette)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = true;
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.CopyFromSource(buffer, index, palette);
					}

					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
								source.CopyFromSource(buffer, index, palette);
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844201), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Flips the object itself, when allowed, and then each ImageSource2 child, under the Flip
		/// lock kind.
		/// </summary>
		public override void FlipHorizontalCommand()
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Flip);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.FlipHorizontalCommand();
					}

					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
								source.FlipHorizontalCommand();
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844179), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Prepares the object itself and its children for a transform under the Transform lock
		/// kind; no size update follows.
		/// </summary>
		public override void PrepareTransformCommand()
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Transform);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.PrepareTransformCommand();
					}

					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
								source.PrepareTransformCommand();
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844146), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Rotates the object itself and its children, then sets the composite size to the largest
		/// width and largest height seen, starting from the size before rotation.
		/// </summary>
		public override void RotateWithOptions(float angle, bool resizeProportionally, Color2 backgroundColor)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Rotate);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();
					// These are read before rotating, so the result is never smaller than the
					// original size: a 100x50 composite whose child becomes 50x100 keeps width 100
					// and raises height from 50 to 100.
					int width = ((BindingSource)this).Width;
					int height = Height;

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.RotateWithOptions(angle, resizeProportionally, backgroundColor);
					}

					var items = Children;
					if (items != null && items.Length > 0)
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
							{
								source.RotateWithOptions(angle, resizeProportionally, backgroundColor);

								if (((BindingSource)source).Width > width)
									width = ((BindingSource)source).Width;
								if (source.Height > height)
									height = source.Height;
							}

					// Runs even with no children, and in that case the composite keeps its size
					// from before the rotation.
					UpdateSize(width, height);
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405844109), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// The object itself is not oriented here, only its children; failures are not wrapped in
		/// DecodeException5, and afterwards the size is taken from the primary child.
		/// </summary>
		public override void ApplyOrientation(RotateFlip rotateFlip)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Orientation);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					foreach (var child in EnumerateChildren())
						if (child is ImageSource2 source)
							((BindingSource)source).ApplyOrientation(rotateFlip);

					UpdateSize(PrimaryChild().Width, PrimaryChild().Height);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Public entry that passes straight to ApplyOrientation, including its locking.
		/// </summary>
		public virtual void ApplyVisualPublic(RotateFlip rotateFlip)
		{
			ApplyOrientation(rotateFlip);
		}

		/// <summary>
		/// Wraps the filter in ResizeOptions with Nearest boundary and scale modes, the default
		/// color space and 0, then calls SetSizeWithWG.
		/// </summary>
		public override void SetSizeWithNI(int width, int height, ResampleFilter filter)
		{
			SetSizeWithWG(width, height, new ResizeOptions(filter, BoundaryMode.Nearest, ScaleMode.Nearest, ColorSpaceKind.Default, 0));
		}

		/// <summary>
		/// Resizes without taking StateLock or EnterLock. After the object itself and its children
		/// are resized, the composite takes the requested size, and at the end the status is reset
		/// from a null message.
		/// </summary>
		public override void SetSizeWithWG(int width, int height, ResizeOptions options)
		{
			((StreamBase)this).VerifyNotDisposed();

			if (PrimaryChild() == this && CanProcessSelf())
			{
				base.SetSizeWithWG(width, height, options);
			}

			var items = Children;
			if (items != null && items.Length > 0)
			{
				// The null-conditional call skips children that are not ImageSource2 instead of
				// throwing.
				foreach (var child in EnumerateChildren())
					(child as ImageSource2)?.SetSizeWithWG(width, height, options);

				UpdateSize(width, height);
			}

			SetStatus(ErrorHelper.Create((string)null));
		}

		/// <summary>
		/// Resizes only the children, not the object itself. The composite takes the given width
		/// and the greatest child height after resizing: child heights of 40 and 60 give 60, and no
		/// ImageSource2 children give 0.
		/// </summary>
		public override void ApplyToChildren(int width, ResampleFilter filter)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.ResizeWidth);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();
					int height = 0;
					foreach (var child in EnumerateChildren())
					{
						if (child is ImageSource2 source)
						{
							source.ApplyToChildren(width, filter);

							if (height < source.Height)
								height = source.Height;
						}
					}

					UpdateSize(width, height);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Does the same for height: the composite width becomes the widest child after the resize,
		/// or 0 when there is no ImageSource2 child.
		/// </summary>
		public override void ApplyReverse(int height, ResampleFilter filter)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.ResizeHeight);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();
					int width = 0;
					foreach (var child in EnumerateChildren())
					{
						if (child is ImageSource2 source)
						{
							source.ApplyReverse(height, filter);
							if (width < ((BindingSource)source).Width)
								width = ((BindingSource)source).Width;
						}
					}

					UpdateSize(width, height);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Runs without the state lock and without wrapping exceptions: the object itself first
		/// when allowed, then each ImageSource2 child, all with the same three arguments.
		/// </summary>
		public override void ApplyMixed(int index, byte value, int count)
		{
			((StreamBase)this).VerifyNotDisposed();

			if (PrimaryChild() == this && CanProcessSelf())
			{
				base.ApplyMixed(index, value, count);
			}

			var items = Children;
			if (items != null && items.Length > 0)
				foreach (var child in EnumerateChildren())
					if (child is ImageSource2 source)
						source.ApplyMixed(index, value, count);
		}

		/// <summary>
		/// Makes the same unlocked pass as ApplyMixed, the object itself first and then the
		/// children, with a single value.
		/// </summary>
		public override void ApplyIntChildren(int value)
		{
			((StreamBase)this).VerifyNotDisposed();

			if (PrimaryChild() == this && CanProcessSelf())
			{
				base.ApplyIntChildren(value);
			}

			var items = Children;
			if (items != null && items.Length > 0)
				foreach (var child in EnumerateChildren())
					if (child is ImageSource2 source)
						source.ApplyIntChildren(value);
		}

		/// <summary>
		/// Applies the style to the object itself and to the children. When children exist and a
		/// palette is set, it asks FaxEncoder.EncodeFrame for a palette from the primary child with
		/// the current entry count, and installs that palette only if one is returned.
		/// </summary>
		public override void ApplyWithStyle(ImageRegion region, ProviderBase provider)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Style);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.ApplyWithStyle(region, provider);
					}

					var items = Children;
					if (items != null && items.Length > 0)
					{
						foreach (var child in EnumerateChildren())
							if (child is ImageSource2 source)
							{
								source.ApplyWithStyle(region, provider);
							}

						if (Palette != null)
						{
							// The primary child must be an ImageSource2 here; any other type makes
							// the cast fail, and the handler below rethrows that as
							// DecodeException5.
							var palette = FaxEncoder.EncodeFrame((ImageSource2)PrimaryChild(), Palette.EntryCount);
							if (palette != null)
								((BindingSource)this).UpdatePalette(palette);
						}
					}
				}
				catch (Exception ex)
				{
					throw new DecodeException5(ResourceStrings.GetString(-1405843831), ex);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Applies the flag and color only to the children, under the Orientation lock kind, then
		/// takes the primary child's size; like ApplyOrientation, it does not wrap failures.
		/// </summary>
		public override void ApplyFlagged(bool flag, Color2 color)
		{
			lock (((DocumentBase)this).StateLock)
			{
				bool exclusive = ((BindingSource)this).RequiresExclusiveLock(BindingSource.OperationKind.Orientation);
				try
				{
					((DocumentBase)this).EnterLock(exclusive);
					((StreamBase)this).VerifyNotDisposed();

					foreach (var child in EnumerateChildren())
						if (child is ImageSource2 source)
							source.ApplyFlagged(flag, color);

					UpdateSize(PrimaryChild().Width, PrimaryChild().Height);
				}
				finally
				{
					((DocumentBase)this).ExitLock(exclusive);
				}
			}
		}

		/// <summary>
		/// Uses AcquireLock and ReleaseLock instead of the kind-based EnterLock; when the object is
		/// its own primary, it caches only itself and returns without touching the children.
		/// </summary>
		public override void CacheContent()
		{
			lock (((DocumentBase)this).StateLock)
			{
				try
				{
					((DocumentBase)this).AcquireLock();

					if (PrimaryChild() == this && CanProcessSelf())
					{
						base.CacheContent();
						return;
					}

					var items = Children;
					// With no children nothing is cached; only children with non-empty bounds are
					// cached.
					if (items != null)
						for (int j = 0; j < items.Length; j++)
							if (items[j].Bounds != ImageRegion.Empty)
							{
								((DocumentBase)items[j]).CacheContent();
							}
				}
				finally
				{
					((DocumentBase)this).ReleaseLock();
				}
			}
		}

		/// <summary>
		/// Applies the value to the base state and then to each non-null entry of Children
		/// directly, bypassing EnumerateChildren(), so subclass filtering does not apply here.
		/// </summary>
		internal override void ApplyObject(object value)
		{
			base.ApplyObject(value);

			var items = Children;
			if (items != null)
				foreach (var child in items)
					if (child != null)
						child.ApplyObject(value);
		}

		/// <summary>
		/// Stops before the children if the base rejects the message; otherwise every non-null
		/// child receives it and their results are ignored, so the method returns true whenever the
		/// base accepted.
		/// </summary>
		internal override bool ApplyMessage(StateSynchronizer message)
		{
			if (!base.ApplyMessage(message))
				return false;

			var items = Children;
			if (items != null)
				foreach (var child in items)
					if (child != null)
						child.ApplyMessage(message);
			return true;
		}

		/// <summary>
		/// Returns the primary child's palette only when that child is an ImageSource2, and null
		/// otherwise.
		/// </summary>
		internal override ColorPalette3 GetColorPalette()
		{
			if (PrimaryChild() is ImageSource2 source)
				return source.GetColorPalette();
			return null;
		}

		/// <summary>
		/// Invokes Children with the index and child when it is set, then synchronizes this
		/// object's SyncState with the child's; the synchronization runs even when Children is
		/// null.
		/// </summary>
		internal void RaiseChildChanged(int index, BindingSource child)
		{
			var handler = Children;
			handler?.Invoke(index, child);

			StateSynchronizer.Synchronize(SyncState, child.SyncState);
		}

		/// <summary>
		/// Disposes the child only while Children is set.
		/// </summary>
		internal void ReleaseChild(int index, BindingSource child)
		{
			if (Children != null)
				child.Dispose();
		}

		/// <summary>
		/// Disposes each non-null child while holding the lock, then runs the base cleanup after
		/// the lock is released, so children are always released before the composite itself.
		/// </summary>
		protected override void DisposeManaged()
		{
			lock (((DocumentBase)this).StateLock)
			{
				try
				{
					((DocumentBase)this).AcquireLock();
					var items = Children;
					if (items != null)
						foreach (var child in items)
							child?.Dispose();
				}
				finally
				{
					((DocumentBase)this).ReleaseLock();
				}
			}

			base.DisposeManaged();
		}

		/// <summary>
		/// These protected hooks call the base implementations directly and bypass the child
		/// handling in this class; for example, ApplyMetricsProtected reaches the base
		/// SetSizeWithNI, not the override above.
		/// </summary>
		protected virtual void ApplyMetricsProtected(int width, int height, ResampleFilter filter)
		{
			base.SetSizeWithNI(width, height, filter);
		}

		protected virtual void ApplyVisualProtected(RotateFlip rotateFlip)
		{
			base.ApplyOrientation(rotateFlip);
		}

		protected virtual void ApplyBoundsProtected(int x, int y, int width, int height)
		{
			base.ApplyBounds(x, y, width, height);
		}

		protected virtual void ApplyWithIndices(ImageRegion region, int[] pixels)
		{
			base.WriteRegionPixels(region, pixels);
		}

		/// <summary>
		/// Allows the object to process itself by default; an override that returns false makes
		/// every edit touch only the children, even when the object is its own primary.
		/// </summary>
		protected virtual bool CanProcessSelf()
		{
			return true;
		}

		/// <summary>
		/// Returns Children as is by default, including a null list. Overrides change which
		/// children the locked edits visit, while ApplyObject, ApplyMessage, CacheContent, disposal
		/// and OpenStream still read Children directly.
		/// </summary>
		protected virtual IEnumerable<BindingSource> EnumerateChildren()
		{
			return Children;
		}

		/// <summary>
		/// Throws NullReferenceException when there is no primary child. It writes to base storage
		/// when the object is its own primary, writes to an ImageSource2 primary through
		/// WritePixels, and does nothing for any other primary type.
		/// </summary>
		protected override void WriteRegionPixels(ImageRegion region, int[] pixels)
		{
			if (PrimaryChild() == null)
				throw new NullReferenceException(ResourceStrings.GetString(-1405843788));

			if (PrimaryChild() == this)
			{
				base.WriteRegionPixels(region, pixels);
			}
			else if (PrimaryChild() is ImageSource2)
			{
				((ImageSource2)PrimaryChild()).WritePixels(region, pixels);
			}
		}

		/// <summary>
		/// Measures each child's placeholders, opened with DecoderOptionsInfo.Yes for the region,
		/// in one DefaultAdapter, then writes the adapter through BlobStreamCodec into a new
		/// LargeFileStream. With no children, nothing is measured before writing, and length is
		/// always reported as -1.
		/// </summary>
		public override Stream OpenStream(DirectoryBase directory, ImageRegion region, out int length)
		{
			var adapter = new DefaultAdapter();
			LargeFileStream stream;
			if (Children != null)
				foreach (var child in Children)
				{
					PlaceholderCollection placeholders = child.OpenStream(directory, DecoderOptionsInfo.Yes, region);
					adapter.MeasureAgainst((Blob)placeholders);
				}

			var codec = new BlobStreamCodec();
			stream = new LargeFileStream();
			codec.WriteBlob(stream, adapter);
			length = -1;
			return stream;
		}
	}
}
