using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GalnoRas.Parser.Legacy.Detectors.MediaType;

namespace GalnoRas.Parser.Legacy.Containers
{
    /// <summary>
    /// Class that implements typed enumerator of entities inside containers.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed partial class ContainerEnumerator : IEnumerator<Container.Entity>
	{
		/// <summary>
		/// The stack holds one enumerator per open container level; the bottom one is the root
		/// container.
		/// </summary>
		private readonly Stack<NestedEnumerator> _enums;
		private readonly IContainerFactory _containerFactory;
		private readonly MediaTypeDetector _containerMediaTypeDetector;
		private readonly bool _detectContainerByContent;
		private Container.Entity _curEntity;
		private Container _container;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContainerEnumerator"/> class.
		/// </summary>
		/// <param name="containerFactory">The container factory.</param>
		/// <param name="containerMediaTypeDetector">The container media type detector.</param>
		/// <param name="container">The container instance.</param>
		/// <param name="detectContainerByContent">if set to <c>true</c> then try to detect container type by content if it can't
		/// be detected by media type or file name.</param>
		public ContainerEnumerator(IContainerFactory containerFactory, MediaTypeDetector containerMediaTypeDetector, Container container, bool detectContainerByContent)
		{
			if (containerFactory == null)
			{
				throw new ArgumentNullException("containerFactory");
			}
			if (containerMediaTypeDetector == null)
			{
				throw new ArgumentNullException("containerMediaTypeDetector");
			}
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}
			_containerFactory = containerFactory;
			_container = container;
			_containerMediaTypeDetector = containerMediaTypeDetector;
			_detectContainerByContent = detectContainerByContent;
			_curEntity = null;
			_enums = new Stack<NestedEnumerator>();

		}
		#region IEnumerator<ContainerEntity> Members

		/// <summary>
		/// Gets the element in the collection at the current position of the enumerator.
		/// </summary>
		/// <returns>The element in the collection at the current position of the enumerator.</returns>
		public Container.Entity Current { get { return _curEntity; } }

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			if (_container != null)
			{
				Reset();
				_container.Dispose();
				_container = null;
			}
		}

		#endregion

		#region IEnumerator Members

		/// <summary>
		/// Gets the element in the collection at the current position of the enumerator.
		/// </summary>
		/// <returns>The element in the collection at the current position of the enumerator.</returns>
		object IEnumerator.Current { get { return Current; } }

		/// <summary>
		/// Moves to the next element.
		/// </summary>
		/// <returns><c>true</c> if move to the next element was successful.</returns>
		public bool MoveNext()
		{
			if (_enums.Count == 0)
			{
				// The root enumerator is created on the first MoveNext, or again after Reset.
				_enums.Push(new NestedEnumerator(_container));
			}
			while (true)
			{
				IEnumerator<Container.Entity> en = _enums.Peek().Enumerator;
				if (en.MoveNext())
				{
					_curEntity = en.Current;
					// A nested container is pushed and never returned itself; the loop continues
					// into its entities.
					if (TryUnpackEntity(_curEntity))
					{
						continue;
					}
					return true;
				}
				// The root level is never popped here, so the root container stays open until
				// Dispose.
				if (_enums.Count <= 1)
				{
					break;
				}
				NestedEnumerator e = _enums.Pop();
				if (e != null)
				{
					e.Dispose();
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the enumerator to its initial position, which is before the first element 
		/// in the collection.
		/// </summary>
		public void Reset()
		{
			// Nested levels are popped and disposed; the root level only releases its enumerator,
			// so the root container stays open until Dispose.
			while (_enums.Count > 1)
			{
				NestedEnumerator e = _enums.Pop();
				if (e != null)
				{
					e.Dispose();
				}
			}
			if (_enums.Count == 1)
			{
				NestedEnumerator root = _enums.Pop();
				if (root != null && root.Enumerator != null)
				{
					root.Enumerator.Dispose();
				}
			}
			_curEntity = null;
		}

		#endregion

		/// <summary>
		/// If current entity is container then open it and push to entities stack.
		/// </summary>
		/// <param name="entity">The current entity.</param>
		/// <returns><c>true</c> if current entity is a container and was unpacked.</returns>
		private bool TryUnpackEntity(Container.Entity entity)
		{
			string mediaType = GetEntityContainerMediaType(entity);
			if (mediaType != null)
			{
				// The nested container owns the entity stream and disposes it when its level is
				// popped.
				System.IO.Stream stream = entity.OpenStream();
				Container c;
				try
				{
					c = _containerFactory.CreateContainer(stream, new LoadOptions(mediaType, (Encoding)null));
				}
				catch
				{
					stream.Dispose();
					throw;
				}
				if (c != null)
				{
					_enums.Push(new NestedEnumerator(c));
					return true;
				}
				stream.Dispose();
			}
			return false;
		}

		/// <summary>
		/// Gets the entity media type if it is a container.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <returns>Media type of container or <c>null</c> if entity is not a container.</returns>
		private string GetEntityContainerMediaType(Container.Entity entity)
		{
			if (entity == null)
			{
				return null;
			}
			// A declared media type is used only if the detector supports it; otherwise detection
			// falls back to the entity name.
			string mediaType = (!string.IsNullOrEmpty(entity.MediaType) && _containerMediaTypeDetector.Supports(entity.MediaType))
				? entity.MediaType : _containerMediaTypeDetector.Detect(entity.Name);
			if (mediaType != null)
			{
				return mediaType;
			}
			// Content detection opens and reads the entity stream, so it runs only when enabled
			// and name detection failed.
			if (!_detectContainerByContent)
			{
				return null;
			}
			using (System.IO.Stream stream = entity.OpenStream())
			{
				return _containerMediaTypeDetector.Detect(stream);
			}
		}
		/// <summary>
		/// Simple helper enumerator that is used to list entities inside multiple nested containers.
		/// </summary>
		private sealed partial class NestedEnumerator : IDisposable
		{
			private Container _container;
			private IEnumerator<Container.Entity> _enumerator;

			public NestedEnumerator(Container container)
			{
				_container = container;
				// Calling Entities here triggers the container's one-time entity load.
				Enumerator = container.Entities.GetEnumerator();
			}

			#region Class IDisposable Members

			public void Dispose()
			{
				if (_container != null)
				{
					_container.Dispose();
					_container = null;
				}
				if (Enumerator != null)
				{
					Enumerator.Dispose();
					Enumerator = null;
				}
			}

			#endregion
		}
	}
}
