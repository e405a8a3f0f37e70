/*
 * Updates document fields by arranging them as a tree of FieldUpdater nodes, with this instance as
 * the root. Each static entry point builds an instance for the document and attaches a progress
 * tracker. It then collects one field, a list of fields, or every field under a node as child
 * updaters. Next it runs the update phases from MainLoop through DeferredUpdateLayout and calls
 * FinishUpdate. In each phase the subscribed tasks are notified first, and then the updater tree
 * is walked. Each updater is updated, skipped, cancelled or deferred according to its ancestors'
 * modes, its own phase and its layout needs. FinishUpdate removes tracked fields, refreshes
 * bookmarks and layout, releases the updaters and detaches the progress tracker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using ZenbeMex.Fields;

namespace ZenbeMex
{
	internal sealed partial class FieldUpdater4 : HierarchyNode<FieldUpdater>
	{
		/// <summary>
		/// Carries the owner and the flag used during collection; CollectFields passes
		/// FontFlagValue.Document when the visited node is a DocumentBase, and None otherwise.
		/// </summary>
		private sealed class NodeFieldVisitor : FieldCollector
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly FieldUpdater4 owner;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly FontFlagValue flag;

			internal NodeFieldVisitor(FieldUpdater4 owner, FontFlagValue flag)
			{
				this.owner = owner;
				this.flag = flag;
			}
		}

		private sealed partial class FieldStartCollector : FieldCollector
		{
			/// <summary>
			/// Field starts gathered from the visited nodes; RemoveFieldsByStart deletes each entry
			/// once it matches, so its loop can stop early.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private readonly List<FieldStart> fieldStarts;

			internal FieldStartCollector()
			{
				fieldStarts = new List<FieldStart>();
			}
		}

		/// <summary>
		/// Wraps a single updater; TryCollectResultNodes visits an including field's result range
		/// with it.
		/// </summary>
		private sealed class ResultNodeCollector : FieldCollector
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private FieldUpdater updater;

			internal ResultNodeCollector(FieldUpdater updater)
			{
				this.updater = updater;
			}
		}

		/// <summary>
		/// Shared by UpdateResult through the field's update context; Enter and Exit bracket a
		/// result update. It is cleared fully in FinishUpdate and by name in ResetScope.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FieldRecursionGuard recursionGuard = new FieldRecursionGuard();

		/// <summary>
		/// Fixed at construction to whether a context was passed. Through HasUpdateContext it turns
		/// off layout task scheduling, layout invalidation and refresh requests, and it narrows
		/// which fields are updated.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool hasExternalContext;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FieldVisitorBase context;

		/// <summary>
		/// The current UpdateScope. It starts at MainLoop and is advanced by RunPhases.
		/// DetermineMode compares each updater's phase with it, and ScheduleAtPhase registers a
		/// task immediately only when the target scope equals it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private UpdateScope phase;

		/// <summary>
		/// True only between BeginAdd and EndAdd, that is, while FieldUpdater.Create or AddChild
		/// builds an updater.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool isUpdating;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FieldUpdateHandlers nodeState;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly LayoutObjectStore treeBuilder;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly BookmarkIndex bookmarks;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Document document;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IParagraphFilter paragraphFilter;

		/// <summary>
		/// True when this instance created its own BookmarkIndex; only then does RefreshBookmarks
		/// refresh the index at the end of the update.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool ownsBookmarks;

		/// <summary>
		/// When set, ShouldSkipQuietly lets QuietUpdatePolicy veto updates, and layout tasks
		/// scheduled by EndAdd are created with the inverse value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool quietMode;

		/// <summary>
		/// Created lazily by TrackFieldForRemoval. RemoveTrackedFields removes and clears the
		/// tracked fields after UpdateFieldList(nodes) or during FinishUpdate.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Field> fieldsToRemove;

		/// <summary>
		/// Taken from the context when it supplies one, so nested updates share tables and
		/// subscriptions with the outer one; otherwise it is built fresh for the document.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DocumentState documentState;

		/// <summary>
		/// Set when RequestLayoutRefresh postpones a refresh; FlushLayoutRefresh clears it, and
		/// FinishUpdate flushes it if it is still set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool layoutRefreshPending;

		/// <summary>
		/// When set, DetermineMode skips every field whose IsDirty is false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool dirtyOnly;

		private FieldUpdater4(Document document)
			: this(document, (FieldVisitorBase)null, (IParagraphFilter)null)
		{
		}

		private FieldUpdater4(Document document, FieldVisitorBase context)
			: this(document, context, (IParagraphFilter)null)
		{
		}

		/// <summary>
		/// Runs the main constructor, which builds its own index, and then replaces that index with
		/// the caller's. The index is marked as not owned, so FinishUpdate does not refresh it.
		/// </summary>
		internal FieldUpdater4(Document document, BookmarkIndex bookmarks, IParagraphFilter filter)
			: this(document, (FieldVisitorBase)null, filter)
		{
			this.bookmarks = bookmarks;
			ownsBookmarks = false;
		}

		private FieldUpdater4(Document document, bool quiet, bool dirtyOnly)
			: this(document)
		{
			quietMode = quiet;
			this.dirtyOnly = dirtyOnly;
		}

		/// <summary>
		/// The document must be assigned before the bookmark index, because the index is built from
		/// GetDocument(). documentState must be set before treeBuilder, which reads its tables. A
		/// null filter defaults to a ParagraphCleaner.
		/// </summary>
		private FieldUpdater4(Document document, FieldVisitorBase context, IParagraphFilter filter)
		{
			SetPhase(UpdateScope.MainLoop);
			this.document = document;
			bookmarks = new BookmarkIndex(GetDocument());
			IParagraphFilter selectedFilter;
			if (filter == null)
			{
				IParagraphFilter cleaner = new ParagraphCleaner();
				selectedFilter = cleaner;
			}
			else
			{
				selectedFilter = filter;
			}
			paragraphFilter = selectedFilter;
			ownsBookmarks = true;
			SetContext(context);
			hasExternalContext = context != null;
			nodeState = new FieldUpdateHandlers();
			documentState = ((context != null && context.GetDocumentState() != null) ? context.GetDocumentState() : new DocumentState(document));
			treeBuilder = new LayoutObjectStore(this, documentState.GetTables());
		}

		/// <summary>
		/// Installs a tracker only when the document has none, so a nested update reuses the outer
		/// tracker. DetachProgressTracker finishes and removes the tracker only if this instance
		/// owns it.
		/// </summary>
		internal void AttachProgressTracker()
		{
			if (GetDocument().GetProgressTracker() == null)
			{
				GetDocument().SetProgressTracker(new FieldUpdateProgress(GetDocument().FieldOptions.FieldUpdatingProgressCallback, this));
			}
		}

		private void DetachProgressTracker()
		{
			if (GetDocument().GetProgressTracker().GetOwner() == this)
			{
				GetDocument().GetProgressTracker().Finish();
				GetDocument().SetProgressTracker(null);
			}
		}

		internal static void UpdateField(Field field)
		{
			UpdateFieldCore(field, null, FontFlagValue.None);
		}

		/// <summary>
		/// Updates one field in a fresh instance. If FieldUpdater.Create returns null, the tracker
		/// is detached and Cursor.None is returned without running any phase. Otherwise all phases
		/// run, FinishUpdate follows, and the field updater's result flags are returned before the
		/// using block disposes it.
		/// </summary>
		private static Cursor UpdateFieldCore(Field field, FieldVisitorBase context, FontFlagValue flag)
		{
			FieldUpdater4 updater = new FieldUpdater4(field.GetOwnerDocument(), context);
			updater.AttachProgressTracker();
			using (FieldUpdater fieldUpdater = updater.AddField(field, flag))
			{
				if (fieldUpdater == null)
				{
					updater.DetachProgressTracker();
					return Cursor.None;
				}
				updater.RunPhases(UpdateScope.MainLoop, UpdateScope.DeferredUpdateLayout);
				updater.FinishUpdate();
				return fieldUpdater.GetResultFlags();
			}
		}

		internal static void UpdateNodeFields(Node node)
		{
			FieldUpdater4 updater = new FieldUpdater4(node.GetOwnerDocument());
			updater.AttachProgressTracker();
			UpdateNodeFieldsWith(node, updater);
		}

		/// <summary>
		/// Each field in the range gets its own instance and a full phase run, unlike
		/// UpdateFieldList, which shares one instance.
		/// </summary>
		internal static void UpdateRangeFields(NodeRange range)
		{
			foreach (Field item in FieldCollector.CollectFields(range))
			{
				UpdateField(item);
			}
		}

		/// <summary>
		/// An empty list does nothing. The document comes from the first field, and every field is
		/// added before the phases run, so all of them are processed in the same passes.
		/// </summary>
		internal static void UpdateFieldList(IList<Field> fields)
		{
			if (fields.Count != 0)
			{
				FieldUpdater4 updater = new FieldUpdater4(fields[0].GetOwnerDocument());
				updater.AttachProgressTracker();
				{
					foreach (Field item in fields)
					{
						updater.AddField(item, FontFlagValue.None);
					}
					RunAllPhases(updater);
				}
			}
		}

		internal static void UpdateNodeFieldsQuietly(Node node)
		{
			FieldUpdater4 updater = new FieldUpdater4(node.GetOwnerDocument(), quiet: true, dirtyOnly: false);
			updater.AttachProgressTracker();
			UpdateNodeFieldsWith(node, updater);
		}

		internal static void UpdateNodeFieldsDirty(Node node)
		{
			FieldUpdater4 updater = new FieldUpdater4(node.GetOwnerDocument(), quiet: false, dirtyOnly: true);
			updater.AttachProgressTracker();
			UpdateNodeFieldsWith(node, updater);
		}

		/// <summary>
		/// Collection must finish before the phases start, because RunPhases only walks updaters
		/// already attached to this tree.
		/// </summary>
		private static void UpdateNodeFieldsWith(Node node, FieldUpdater4 updater)
		{
			updater.CollectFields(node);
			RunAllPhases(updater);
		}

		private static void RunAllPhases(FieldUpdater4 updater)
		{
			updater.RunPhases(UpdateScope.MainLoop, UpdateScope.DeferredUpdateLayout);
			updater.FinishUpdate();
		}

		/// <summary>
		/// Runs only the MainLoop phase and then removes tracked fields. UpdateDeferred later runs
		/// the scopes from DeferredUpdateRef to DeferredUpdateLayout and finishes the update.
		/// </summary>
		internal void UpdateFieldList(IList<Node> nodes)
		{
			CollectFields(nodes);
			RunPhases(UpdateScope.MainLoop, UpdateScope.MainLoop);
			RemoveTrackedFields();
		}

		internal void UpdateDeferred()
		{
			RunPhases(UpdateScope.DeferredUpdateRef, UpdateScope.DeferredUpdateLayout);
			FinishUpdate();
		}

		/// <summary>
		/// Compares only the direct children of this root. Each matching updater is detached and
		/// its start is dropped from the list, so the loop ends once every start has matched. With
		/// duplicate starts, IndexOf removes one entry per match.
		/// </summary>
		internal void RemoveFieldsByStart(IList<Node> nodes)
		{
			FieldStartCollector collector = new FieldStartCollector();
			collector.VisitAll(nodes);
			using (IEnumerator<FieldUpdater> enumerator = GetEnumerator())
			{
				while (collector.GetFieldStarts().Count != 0 && enumerator.MoveNext())
				{
					FieldUpdater current = enumerator.Current;
					int index = collector.GetFieldStarts().IndexOf(current.GetField().Start);
					if (index != -1)
					{
						Detach(current);
						collector.GetFieldStarts().RemoveAt(index);
					}
				}
			}
		}

		private void CollectFields(Node node)
		{
			FontFlagValue flag = ((node is DocumentBase) ? FontFlagValue.Document : FontFlagValue.None);
			NodeFieldVisitor visitor = new NodeFieldVisitor(this, flag);
			visitor.Visit(node);
		}

		private void CollectFields(IList<Node> nodes)
		{
			NodeFieldVisitor visitor = new NodeFieldVisitor(this, FontFlagValue.None);
			visitor.VisitAll(nodes);
		}

		private FieldUpdater AddField(Field field, FontFlagValue flag)
		{
			// BeginAdd and EndAdd bracket creation so that IsUpdating reports true while the
			// updater is being built.
			BeginAdd();
			FieldUpdater updater = FieldUpdater.Create(field, this, flag);
			EndAdd(updater);
			return updater;
		}

		private void BeginAdd()
		{
			SetUpdating(true);
		}

		/// <summary>
		/// An updater that needs layout gets a LayoutUpdateTask scheduled for DeferredUpdateLayout.
		/// If that phase has not been reached, the task is only subscribed and runs when RunPhases
		/// notifies that scope.
		/// </summary>
		private void EndAdd(FieldUpdater updater)
		{
			SetUpdating(false);
			if (updater != null && updater.NeedsLayout())
			{
				ScheduleAtPhase(new LayoutUpdateTask(GetDocument(), !quietMode), UpdateScope.DeferredUpdateLayout);
			}
		}

		/// <summary>
		/// Walks the enum's integer values inclusively; for example, first = last = MainLoop runs a
		/// single phase. Subscribers are notified before the updaters are processed, so tasks for a
		/// phase run ahead of that phase's field updates.
		/// </summary>
		private void RunPhases(UpdateScope first, UpdateScope last)
		{
			for (int i = (int)first; i <= (int)last; i++)
			{
				SetPhase((UpdateScope)i);
				GetSubscriptions().Notify(GetPhase());
				ProcessUpdaters(this);
			}
		}

		/// <summary>
		/// A node without children counts as done. For every child that is neither finished nor
		/// skipped, its children are processed first and then the child itself; any deferral makes
		/// the pass return false. The pass repeats until IsProcessingComplete agrees, and the value
		/// from the final pass is returned.
		/// </summary>
		private bool ProcessUpdaters(HierarchyNode<FieldUpdater> parent)
		{
			if (!parent.HasChildren())
			{
				return true;
			}
			bool result;
			do
			{
				result = true;
				foreach (FieldUpdater item in parent)
				{
					if (!item.IsFinished() && !item.IsSkipped())
					{
						ProcessChildren(item);
						if (!ProcessUpdater(item))
						{
							result = false;
						}
					}
				}
			}
			while (!IsProcessingComplete(parent));
			return result;
		}

		/// <summary>
		/// The root always counts as complete, so each phase makes a single pass over the top
		/// level. For a field updater, RefreshChildren is called and another pass follows until the
		/// field reports that its update is complete.
		/// </summary>
		private bool IsProcessingComplete(HierarchyNode<FieldUpdater> parent)
		{
			if (parent == this)
			{
				return true;
			}
			FieldUpdater updater = (FieldUpdater)parent;
			if (updater.GetField().IsUpdateComplete())
			{
				return true;
			}
			updater.GetField().RefreshChildren();
			return false;
		}

		/// <summary>
		/// If an ancestor imposes a mode other than Update, the children are still processed but
		/// never marked done. When this field controls its children and the mode is Update, they
		/// are processed once in the ChildrenPending stage and again after ChildrenDone is set.
		/// They are marked done only if that last pass had no deferrals.
		/// </summary>
		private void ProcessChildren(FieldUpdater updater)
		{
			if (updater.AreChildrenDone())
			{
				return;
			}
			bool flag = GetInheritedMode(updater) != Options.Update;
			if (!flag && updater.GetField().ControlsChildren())
			{
				updater.SetStage(Writer.ChildrenPending);
				ProcessUpdaters(updater);
				updater.SetStage(Writer.ChildrenDone);
			}
			if (ProcessUpdaters(updater) && !flag)
			{
				updater.MarkChildrenDone();
			}
		}

		/// <summary>
		/// Walks up the ancestors, asking each one that controls its children for a mode based on
		/// the result nodes of the child on the path; the nearest non-Update answer wins. Example:
		/// the parent answers Update and the grandparent answers Skip for the parent's results, so
		/// the result is Skip.
		/// </summary>
		private static Options GetInheritedMode(FieldUpdater updater)
		{
			FieldUpdater child = updater;
			for (FieldUpdater parent = updater.GetParent(); parent != null; parent = parent.GetParent())
			{
				if (parent.GetField().ControlsChildren())
				{
					parent.GetField().PrepareChildCheck();
					Options mode = parent.GetField().GetChildUpdateMode(child.GetResultNodes());
					if (mode != Options.Update)
					{
						return mode;
					}
				}
				child = parent;
			}
			return Options.Update;
		}

		/// <summary>
		/// Returns false only for Defer. The mode is stored on the updater so HasDeferredChild can
		/// read it later, and handlers are notified in the finally block even for Defer or when the
		/// update throws.
		/// </summary>
		private bool ProcessUpdater(FieldUpdater updater)
		{
			FieldUpdater4 owner = updater.GetOwner();
			Options mode = DetermineMode(updater);
			updater.SetMode(mode);
			try
			{
				switch (mode)
				{
				case Options.Defer:
					return false;
				case Options.Update:
					PerformUpdate(updater);
					break;
				case Options.Skip:
				case Options.Cancel:
					updater.Finish();
					break;
				default:
					throw new ArgumentOutOfRangeException();
				}
			}
			finally
			{
				owner.GetNodeState().NotifyHandlers(updater, mode);
			}
			return true;
		}

		/// <summary>
		/// The checks run in order, and the first match decides. Locked static fields and clean
		/// fields in dirtyOnly mode are skipped even when forced. A forced updater ignores
		/// inherited Cancel or Defer and its own layout needs, but it still waits for its phase.
		/// Example: an updater whose phase is DeferredUpdateLayout, while the current phase is
		/// MainLoop, is deferred.
		/// </summary>
		private Options DetermineMode(FieldUpdater updater)
		{
			if (FieldRules.IsLockedStaticField(updater.GetField()))
			{
				return Options.Skip;
			}
			if (dirtyOnly && !updater.GetField().IsDirty)
			{
				return Options.Skip;
			}
			Options mode = GetInheritedMode(updater);
			if (!updater.IsForced() && (mode == Options.Cancel || mode == Options.Defer))
			{
				return mode;
			}
			if (updater.GetPhase() > GetPhase())
			{
				return Options.Defer;
			}
			if (updater.IsForced())
			{
				return Options.Update;
			}
			if (updater.NeedsLayout())
			{
				return Options.Defer;
			}
			if (HasDeferredChild(updater))
			{
				return Options.Defer;
			}
			if (mode == Options.Skip)
			{
				return Options.Skip;
			}
			if (!updater.AreChildrenDone())
			{
				return Options.Defer;
			}
			return Options.Update;
		}

		/// <summary>
		/// Searches depth first for a descendant whose last mode was Defer; subtrees already marked
		/// done are not searched.
		/// </summary>
		private static bool HasDeferredChild(FieldUpdater updater)
		{
			if (updater.AreChildrenDone())
			{
				return false;
			}
			foreach (FieldUpdater item in updater)
			{
				if (item.GetMode() == Options.Defer)
				{
					return true;
				}
				if (HasDeferredChild(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// When a layout task is needed, it is scheduled at the current phase and therefore
		/// registered immediately. If the context resolves the field, only a layout refresh is
		/// requested and ExecuteUpdate is never called.
		/// </summary>
		private void PerformUpdate(FieldUpdater updater)
		{
			if (NeedsLayoutUpdate(updater))
			{
				ScheduleAtCurrentPhase(GetDocument().GetLayoutController().CreateUpdateTask(documentState));
			}
			if (CanResolveExternally(updater) && GetContext().TryResolve(updater.GetField(), updater.GetNestedResult()))
			{
				RequestLayoutRefresh(updater.GetField());
				return;
			}
			Cursor result = ExecuteUpdate(updater);
			InvalidateLayout(updater, result);
		}

		/// <summary>
		/// Does nothing when the update changed nothing (Cursor.None), when an external context is
		/// present, or when the document has no layout. CreateInvalidation may also return null.
		/// </summary>
		private void InvalidateLayout(FieldUpdater updater, Cursor result)
		{
			if (result == Cursor.None || HasUpdateContext())
			{
				return;
			}
			if (!GetDocument().HasLayout())
			{
				return;
			}
			LayoutInvalidation invalidation = CreateInvalidation(updater.GetField(), result);
			if (invalidation != null)
			{
				GetDocument().GetLayoutController().Invalidate(updater.GetField(), invalidation);
			}
		}

		/// <summary>
		/// Returns false when any context is present or the field is already up to date; a document
		/// without layout needs an update only for index fields.
		/// </summary>
		private bool NeedsLayoutUpdate(FieldUpdater updater)
		{
			if (HasUpdateContext())
			{
				return false;
			}
			if (GetContext() != null)
			{
				return false;
			}
			if (updater.GetField().IsUpToDate())
			{
				return false;
			}
			if (!GetDocument().HasLayout())
			{
				return FieldRules.IsIndexField(updater.GetField().Type);
			}
			return true;
		}

		/// <summary>
		/// With a context, any updater may be resolved externally, except a top-level updater that
		/// is not included while an external context is set; such an updater qualifies only if its
		/// field is an including type.
		/// </summary>
		private bool CanResolveExternally(FieldUpdater updater)
		{
			if (GetContext() == null)
			{
				return false;
			}
			if (HasUpdateContext() && !updater.HasParent() && !updater.IsIncluded())
			{
				return FieldRules.IsIncludingField(updater.GetField().Type);
			}
			return true;
		}

		/// <summary>
		/// Advances the progress tracker first. A deleted field is finished and returns
		/// Cursor.None. Unless the update is skipped, the field is bracketed by
		/// StartUpdate/EndUpdate and by the callbacks; the handlers get the first chance, and the
		/// culture-aware update runs only if they decline. Finish runs in both cases, and including
		/// fields then collect their result nodes and are marked again.
		/// </summary>
		private static Cursor ExecuteUpdate(FieldUpdater updater)
		{
			if (updater.GetOwner().GetDocument().GetProgressTracker() != null)
			{
				updater.GetOwner().GetDocument().GetProgressTracker().Advance();
			}
			if (updater.GetField().IsDeleted())
			{
				updater.Finish();
				return Cursor.None;
			}
			FieldUpdater4 owner = updater.GetOwner();
			if (!owner.ShouldSkipUpdate(updater))
			{
				updater.GetField().StartUpdate();
				NotifyUpdating(updater.GetField(), owner);
				if (owner.GetNodeState().TryHandle(updater) || UpdateWithCulture(updater.GetField()))
				{
					owner.MarkUpdated(updater, updated: true);
				}
				NotifyUpdated(updater.GetField(), owner);
				updater.GetField().EndUpdate();
			}
			updater.Finish();
			if (TryCollectResultNodes(updater))
			{
				owner.MarkUpdated(updater, updater.GetField().IsUpToDate());
			}
			FinishUpdater(updater, owner);
			return updater.GetResultFlags();
		}

		private bool ShouldSkipUpdate(FieldUpdater updater)
		{
			if (!ShouldSkipByState(updater))
			{
				return ShouldSkipQuietly(updater);
			}
			return true;
		}

		/// <summary>
		/// Outside an external context, fields that are up to date are skipped unless their type is
		/// plain. Inside one, only updaters whose subtree holds a reference field are updated.
		/// </summary>
		private bool ShouldSkipByState(FieldUpdater updater)
		{
			if (updater.GetField().IsUpToDate() && !HasUpdateContext() && !FieldRules.IsPlainField(updater.GetField().Type))
			{
				return true;
			}
			if (HasUpdateContext())
			{
				return !ContainsReferenceField(updater);
			}
			return false;
		}

		private static bool ContainsReferenceField(FieldUpdater updater)
		{
			if (FieldRules.IsReferenceField(updater.GetField().Type))
			{
				return true;
			}
			if (updater.HasChildren())
			{
				foreach (FieldUpdater item in updater)
				{
					if (ContainsReferenceField(item))
					{
						return true;
					}
				}
			}
			return false;
		}

		private bool ShouldSkipQuietly(FieldUpdater updater)
		{
			if (!quietMode)
			{
				return false;
			}
			return !QuietUpdatePolicy.AllowsUpdate(updater);
		}

		/// <summary>
		/// With no culture name, the update runs under the current culture. Otherwise the
		/// document's culture provider is asked first and CultureCatalog is the fallback. The
		/// previous culture is restored in the finally block, even if the update throws.
		/// </summary>
		private static bool UpdateWithCulture(Field field)
		{
			FieldOptions fieldOptions = field.GetOwnerDocument().FieldOptions;
			string text = GetUpdateCultureName(fieldOptions, field);
			if (text == null)
			{
				return UpdateResult(field);
			}
			CultureInfo cultureInfo = null;
			if (fieldOptions.FieldUpdateCultureProvider != null)
			{
				cultureInfo = fieldOptions.FieldUpdateCultureProvider.GetCulture(text, field);
			}
			if (cultureInfo == null)
			{
				cultureInfo = CultureCatalog.GetCulture(text);
			}
			CultureInfo currentCulture = CultureCatalog.GetCurrentCulture();
			try
			{
				CultureCatalog.SetCurrentCulture(cultureInfo);
				return UpdateResult(field);
			}
			finally
			{
				CultureCatalog.SetCurrentCulture(currentCulture);
			}
		}

		/// <summary>
		/// Returns null when the source is the current thread, when the field ignores its own
		/// culture, or when the locale id equals 1024; otherwise it maps the locale id to a name.
		/// </summary>
		private static string GetUpdateCultureName(FieldOptions options, Field field)
		{
			if (options.FieldUpdateCultureSource == FieldUpdateCultureSource.CurrentThread)
			{
				return null;
			}
			if (IgnoresFieldCulture(field))
			{
				return null;
			}
			int localeId = field.LocaleId;
			if (localeId == 1024)
			{
				return null;
			}
			return CodeFallback.GetCultureName(localeId);
		}

		/// <summary>
		/// The field's culture is honoured when the code carries the switch looked up from the
		/// string table, when the field is a date or time field, or when its first general format
		/// is one of the four listed text or ordinal formats; in every other case it is ignored.
		/// </summary>
		private static bool IgnoresFieldCulture(Field field)
		{
			if (field.GetCodeParser().HasSwitch(StringTable.GetString(1247236164)))
			{
				return false;
			}
			if (FieldRules.IsDateOrTimeField(field.Type))
			{
				return false;
			}
			switch (field.Format.GeneralFormats.GetFirst())
			{
			case GeneralFormat.CardText:
			case GeneralFormat.DollarText:
			case GeneralFormat.Ordinal:
			case GeneralFormat.OrdText:
				return false;
			default:
				return true;
			}
		}

		/// <summary>
		/// A character format switch selects BoldTextFieldUpdater. With KeepResult set, an existing
		/// non-empty result is kept and true is returned; a missing separator, or a separator
		/// followed directly by End, returns false. A null result updater returns false. On
		/// success, the formatting scope is committed, the guard is exited and the dirty flag is
		/// cleared.
		/// </summary>
		private static bool UpdateResult(Field field)
		{
			ResultFormattingScope scope = new ResultFormattingScope(field);
			FieldRecursionGuard guard = field.GetUpdateContext().recursionGuard;
			guard.Enter(field);
			FieldResult2 result = ((!field.GetCodeParser().HasCharFormatSwitch()) ? field.CreateResultUpdater() : new BoldTextFieldUpdater(field, field.GetCodeParser().GetCharFormatSwitch()));
			if ((field.GetUpdater().GetFlags() & FieldOptions2.KeepResult) != 0)
			{
				if (!field.HasSeparator() || field.Separator.NextSibling == field.End)
				{
					return false;
				}
				field.KeepCurrentResult();
				return true;
			}
			if (result == null)
			{
				return false;
			}
			result.UpdateContent();
			scope.Commit();
			guard.Exit(field);
			field.IsDirty = false;
			return true;
		}

		/// <summary>
		/// The callback, when set, is invoked just after StartUpdate and before the field result is
		/// rebuilt.
		/// </summary>
		private static void NotifyUpdating(Field field, FieldUpdater4 owner)
		{
			IFieldUpdatingCallback fieldUpdatingCallback = owner.GetDocument().FieldOptions.FieldUpdatingCallback;
			if (fieldUpdatingCallback != null)
			{
				fieldUpdatingCallback.FieldUpdating(field);
			}
		}

		private static void NotifyUpdated(Field field, FieldUpdater4 owner)
		{
			IFieldUpdatingCallback fieldUpdatingCallback = owner.GetDocument().FieldOptions.FieldUpdatingCallback;
			if (fieldUpdatingCallback != null)
			{
				fieldUpdatingCallback.FieldUpdated(field);
			}
		}

		/// <summary>
		/// Always requests a layout refresh. The state becomes Updated only when updated is true. A
		/// child updater's result nodes are cleared, except for unknown fields, before the parent
		/// is notified.
		/// </summary>
		private void MarkUpdated(FieldUpdater updater, bool updated)
		{
			RequestLayoutRefresh(updater.GetField());
			if (updated)
			{
				updater.SetState(UpdaterState.Updated);
			}
			if (updater.HasParent())
			{
				if (!FieldRules.IsUnknownField(updater.GetField()))
				{
					updater.GetResultNodes().Clear();
				}
				updater.GetParent().OnChildUpdated(updater);
			}
		}

		/// <summary>
		/// Ignored under an external context. An index field whose result contains a section
		/// triggers an immediate refresh when layout exists; everything else is deferred until
		/// FinishUpdate.
		/// </summary>
		private void RequestLayoutRefresh(Field field)
		{
			if (HasUpdateContext())
			{
				return;
			}
			if (GetDocument().HasLayout() && IsIndexSpanningSections(field))
			{
				FlushLayoutRefresh();
			}
			else
			{
				layoutRefreshPending = true;
			}
		}

		private static bool IsIndexSpanningSections(Field field)
		{
			if (field.Type != FieldType.FieldIndex)
			{
				return false;
			}
			foreach (Node item in field.GetResultRange())
			{
				if (item.NodeType == NodeType.Section)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only including fields qualify. Returning true makes ExecuteUpdate mark the updater
		/// again, using whether the field is up to date.
		/// </summary>
		internal static bool TryCollectResultNodes(FieldUpdater updater)
		{
			if (!FieldRules.IsIncludingField(updater.GetField().Type))
			{
				return false;
			}
			ResultNodeCollector collector = new ResultNodeCollector(updater);
			collector.VisitRange(updater.GetField().GetResultRange());
			return true;
		}

		/// <summary>
		/// Uses the same bracketing as AddField, so a child that needs layout also gets a deferred
		/// layout task.
		/// </summary>
		private FieldUpdater AddChildField(FieldUpdater parent, Field field)
		{
			BeginAdd();
			FieldUpdater child = parent.AddChild(field);
			EndAdd(child);
			return child;
		}

		/// <summary>
		/// A top-level updater also completes every unfinished field in its subtree and is then
		/// detached from this root.
		/// </summary>
		private static void FinishUpdater(FieldUpdater updater, FieldUpdater4 owner)
		{
			updater.EndUpdate();
			CleanupEmptyResult(updater, owner);
			if (!updater.HasParent())
			{
				CompleteTree(updater);
				Detach(updater);
			}
		}

		/// <summary>
		/// Works post-order, so children complete before their parent; finished updaters are left
		/// alone.
		/// </summary>
		private static void CompleteTree(FieldUpdater updater)
		{
			if (updater.HasChildren())
			{
				foreach (FieldUpdater item in updater)
				{
					CompleteTree(item);
				}
			}
			if (!updater.IsFinished())
			{
				updater.GetField().CompleteUpdate();
			}
		}

		/// <summary>
		/// A paragraph is considered only when the field starts and ends in the same paragraph. The
		/// field-removal decision is made before the paragraph can be removed.
		/// </summary>
		private static void CleanupEmptyResult(FieldUpdater updater, FieldUpdater4 owner)
		{
			Paragraph paragraph = ((updater.GetField().Start.ParentParagraph == updater.GetField().End.ParentParagraph) ? updater.GetField().Start.ParentParagraph : null);
			bool flag = ShouldRemoveField(updater, owner);
			if (CanRemoveParagraph(paragraph, updater) && owner.paragraphFilter.Accepts(paragraph))
			{
				updater.RemoveParagraph();
			}
			if (flag)
			{
				updater.RemoveField();
			}
		}

		private static bool CanRemoveParagraph(Paragraph paragraph, FieldUpdater updater)
		{
			if (paragraph == null)
			{
				return false;
			}
			if ((updater.GetFlags() & FieldOptions2.RemoveEmptyParagraph) == 0)
			{
				return false;
			}
			if (!ContainsOnlyIgnorable(paragraph, updater))
			{
				return false;
			}
			if (!CharacterScripts.IsRemovable(paragraph))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// An empty paragraph qualifies. Without AllowWhitespaceParagraph, every node must be
		/// ignorable. With it, a Run holding only whitespace or space characters is also accepted,
		/// while any other non-ignorable node fails.
		/// </summary>
		private static bool ContainsOnlyIgnorable(Paragraph paragraph, FieldUpdater updater)
		{
			bool flag = (updater.GetFlags() & FieldOptions2.AllowWhitespaceParagraph) != 0;
			for (Node node = paragraph.FirstChild; node != null; node = node.NextSibling)
			{
				if (NodeFilter2.IsIgnorable(node))
				{
					continue;
				}
				if (!flag)
				{
					return false;
				}
				if (node.NodeType != NodeType.Run)
				{
					return false;
				}
				string text = node.GetText();
				for (int i = 0; i < text.Length; i++)
				{
					char c = text[i];
					if (!char.IsWhiteSpace(c) && !StringHelper.IsSpaceChar(c))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// An updater with child updaters defers to the tree check. A leaf is removed only when its
		/// Result is empty and RemoveIfEmpty, passed through the filter, allows it.
		/// </summary>
		private static bool ShouldRemoveField(FieldUpdater updater, FieldUpdater4 owner)
		{
			if (updater.HasChildUpdaters())
			{
				return ShouldRemoveTree(updater, owner);
			}
			if (updater.GetField().Result == string.Empty && ShouldRemoveEmpty(updater, owner))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The returned value is this updater's own RemoveIfEmpty decision. Its children are then
		/// walked with the same check.
		/// </summary>
		private static bool ShouldRemoveTree(FieldUpdater updater, FieldUpdater4 owner)
		{
			if (ShouldRemoveEmpty(updater, owner))
			{
				return true;
			}
			if (updater.HasChildren())
			{
				foreach (FieldUpdater item in updater)
				{
					ShouldRemoveTree(item, owner);
				}
			}
			return false;
		}

		private static bool ShouldRemoveEmpty(FieldUpdater updater, FieldUpdater4 owner)
		{
			if ((updater.GetFlags() & FieldOptions2.RemoveIfEmpty) != 0)
			{
				return owner.paragraphFilter.Accepts(updater);
			}
			return false;
		}

		/// <summary>
		/// Resets the updater to Pending and optionally marks it updated. A parent is told only
		/// while the child is still attached.
		/// </summary>
		internal void SetFieldDirtyState(Field field, bool updated)
		{
			FieldUpdater updater = field.GetUpdater();
			updater.SetState(UpdaterState.Pending);
			if (updated)
			{
				MarkUpdated(updater, updated: true);
			}
			if (updater.HasParent() && !updater.IsDetached())
			{
				updater.GetParent().GetField().OnChildChanged();
			}
		}

		/// <summary>
		/// Updates the field or continues its existing updater, then finishes that updater within
		/// the field's update context. If no invalidation results, the store's default for the
		/// field is used.
		/// </summary>
		internal static LayoutInvalidation ResolveResult(DocumentStore store, Field field, FieldVisitorBase context, FontFlagValue flag)
		{
			LayoutInvalidation invalidation = GetInvalidation(field, context, flag);
			if (field.HasUpdater())
			{
				FinishUpdater(field.GetUpdater(), field.GetUpdateContext());
			}
			if (invalidation == null)
			{
				invalidation = store.CreateDefaultInvalidation(field);
			}
			return invalidation;
		}

		private static LayoutInvalidation GetInvalidation(Field field, FieldVisitorBase context, FontFlagValue flag)
		{
			Cursor result = UpdateOrContinue(field, context, flag);
			return CreateInvalidation(field, result);
		}

		/// <summary>
		/// The checks run in order: a custom update range wins; no separator, no change or an
		/// unknown field yields null. A deleted field or a StructureChanged flag invalidates the
		/// whole field range; otherwise only the result range is invalidated.
		/// </summary>
		private static LayoutInvalidation CreateInvalidation(Field field, Cursor result)
		{
			NodeRange range = field.GetCustomUpdateRange();
			if (range != null)
			{
				return new LayoutInvalidation(range, InvalidationKind.CustomRange);
			}
			if (!field.HasSeparator())
			{
				return null;
			}
			if (result == Cursor.None)
			{
				return null;
			}
			if (FieldRules.IsUnknownField(field))
			{
				return null;
			}
			if (field.IsDeleted() || (result & Cursor.StructureChanged) != 0)
			{
				return new LayoutInvalidation(field.GetFieldRange(), InvalidationKind.WholeField);
			}
			return new LayoutInvalidation(field.GetResultRange(), InvalidationKind.Result);
		}

		/// <summary>
		/// A field that already has an updater is executed directly inside its existing tree;
		/// otherwise a fresh instance runs the whole update.
		/// </summary>
		private static Cursor UpdateOrContinue(Field field, FieldVisitorBase context, FontFlagValue flag)
		{
			if (!field.HasUpdater())
			{
				return UpdateFieldCore(field, context, flag);
			}
			return ExecuteUpdate(field.GetUpdater());
		}

		/// <summary>
		/// The progress tracker is detached last, after updaters are released, so it is finished
		/// only once all cleanup has run.
		/// </summary>
		private void FinishUpdate()
		{
			recursionGuard.Clear();
			paragraphFilter.Reset();
			RemoveTrackedFields();
			RefreshBookmarks();
			FlushPendingLayoutRefresh();
			FieldUpdater.ReleaseAll(this);
			DetachProgressTracker();
		}

		private void RemoveTrackedFields()
		{
			if (fieldsToRemove != null && fieldsToRemove.Count != 0)
			{
				foreach (Field item in fieldsToRemove)
				{
					item.Remove();
				}
				fieldsToRemove.Clear();
			}
		}

		private void RefreshBookmarks()
		{
			if (ownsBookmarks)
			{
				GetBookmarks().Refresh();
			}
		}

		private void FlushPendingLayoutRefresh()
		{
			if (layoutRefreshPending)
			{
				FlushLayoutRefresh();
			}
		}

		internal void FlushLayoutRefresh()
		{
			if (GetDocument().HasLayout())
			{
				GetDocument().GetLayoutController().Refresh();
			}
			layoutRefreshPending = false;
		}

		internal void ScheduleAtCurrentPhase(ITypeRegistry task)
		{
			ScheduleAtPhase(task, GetPhase());
		}

		/// <summary>
		/// Registers immediately only when Subscribe returns true and the scope is the current
		/// phase, because that phase's notification has already been sent. Other scopes wait for
		/// RunPhases to notify them.
		/// </summary>
		internal void ScheduleAtPhase(ITypeRegistry task, UpdateScope scope)
		{
			if (GetSubscriptions().Subscribe(scope, task) && scope == GetPhase())
			{
				task.Register();
			}
		}

		internal void TrackFieldForRemoval(Field field)
		{
			if (fieldsToRemove == null)
			{
				fieldsToRemove = new List<Field>();
			}
			fieldsToRemove.Add(field);
		}

		internal Bookmark FindBookmark(string name)
		{
			return GetBookmarks()[name];
		}

		/// <summary>
		/// Null or empty types do nothing. Fields are collected but no phase runs. A matching field
		/// is removed whole, and its nested updaters are not visited.
		/// </summary>
		internal static void RemoveNodeFieldsOfTypes(Node node, FieldType[] types)
		{
			if (types != null && types.Length != 0)
			{
				FieldUpdater4 updater = new FieldUpdater4(node.GetOwnerDocument());
				updater.CollectFields(node);
				RemoveUpdatersOfTypes(updater, types);
			}
		}

		private static void RemoveUpdatersOfTypes(HierarchyNode<FieldUpdater> parent, FieldType[] types)
		{
			foreach (FieldUpdater item in parent)
			{
				if (Array.IndexOf(types, item.GetField().Type) != -1)
				{
					item.GetField().Remove();
				}
				else
				{
					RemoveUpdatersOfTypes(item, types);
				}
			}
		}

		internal bool HasUpdateContext()
		{
			return hasExternalContext;
		}

		internal FieldVisitorBase GetContext()
		{
			return context;
		}

		private void SetContext(FieldVisitorBase value)
		{
			context = value;
		}

		internal UpdateScope GetPhase()
		{
			return phase;
		}

		private void SetPhase(UpdateScope value)
		{
			phase = value;
		}

		internal bool IsUpdating()
		{
			return isUpdating;
		}

		private void SetUpdating(bool value)
		{
			isUpdating = value;
		}

		internal FieldUpdateHandlers GetNodeState()
		{
			return nodeState;
		}

		internal LayoutObjectStore GetTreeBuilder()
		{
			return treeBuilder;
		}

		internal BookmarkIndex GetBookmarks()
		{
			return bookmarks;
		}

		internal Document GetDocument()
		{
			return document;
		}

		/// <summary>
		/// The subscription table lives in documentState, so instances that share a context's state
		/// share subscriptions.
		/// </summary>
		private SubscriptionTable GetSubscriptions()
		{
			return documentState.GetStyles();
		}

		internal InlineSet GetRangeIndex()
		{
			return documentState.GetBookmarks();
		}

		internal NamedScopeRegistry GetTextCache()
		{
			return documentState.GetShapes();
		}

		internal IndexEntryCache GetStyleResolver()
		{
			return documentState.GetIndex();
		}

		/// <summary>
		/// Clears only the guard entries for the given name, unlike FinishUpdate, which clears all
		/// of them.
		/// </summary>
		internal void ResetScope(string name)
		{
			recursionGuard.Clear(name);
		}
	}
}
