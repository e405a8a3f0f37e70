using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Detectors.MediaType;

namespace GalnoRas.Parser.Containers
{
    /// <summary>
    /// Represents container entity enumerator.
    /// </summary>
    public sealed partial class ContainerEnumerator : IEnumerator<Container.Entity>
    {
        /// <summary>
        /// One level per container being walked, with the innermost nested container on top.
        /// </summary>
        private readonly Stack<ContainerStack> parents;
        private readonly IContainerFactory factory;
        private readonly MediaTypeDetector detector;
        private readonly bool detectContainerByContent;
        private Container.Entity current;
        private Container root;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerEnumerator"/> class.
        /// </summary>
        /// <param name="containerFactory">Container factory.</param>
        /// <param name="containerMediaTypeDetector">Media type detector.</param>
        /// <param name="container">Container.</param>
        /// <param name="detectContainerByContent">True if need to try detect sub-container from its content.</param>
        public ContainerEnumerator(IContainerFactory containerFactory, MediaTypeDetector containerMediaTypeDetector, Container container, bool detectContainerByContent) {
            if (containerFactory == null) {
                throw new ArgumentNullException("containerFactory");
            }
            if (containerMediaTypeDetector == null) {
                throw new ArgumentNullException("containerMediaTypeDetector");
            }
            if (container == null) {
                throw new ArgumentNullException("container");
            }
            factory = containerFactory;
            root = container;
            detector = containerMediaTypeDetector;
            this.detectContainerByContent = detectContainerByContent;
            current = null;
            parents = new Stack<ContainerStack>();
        }

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        /// <returns>The current element in the collection.</returns>
        public Container.Entity Current => current;

        object System.Collections.IEnumerator.Current => Current;

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        public void Dispose() {
            if (root != null) {
                // Reset runs before the root is disposed; root is then cleared, so a second
                // Dispose does nothing.
                Reset();
                root.Dispose();
                root = null;
            }
        }

        /// <summary>
        /// Advances the enumerator to the next element in the collection
        /// </summary>
        /// <returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
        public bool MoveNext() {
            if (parents.Count == 0) {
                // The first call, or the first call after Reset, starts at the root container.
                parents.Push(new ContainerStack(root));
            }

            while (true) {
                IEnumerator<Container.Entity> enumerator = parents.Peek().GetEnumerator();
                if (enumerator.MoveNext()) {
                    current = enumerator.Current;

                    // A non-null media type means the entity may itself be a container, such as an
                    // archive inside an archive.
                    string mediaType = GetMediaType(current);
                    if (mediaType != null) {
                        // The factory gets a fresh stream for the entity. If it returns a
                        // container, the walk descends into it and that entity itself is not
                        // returned.
                        Stream stream = current.OpenStream();
                        Container container;
                        try {
                            container = factory.CreateContainer(stream, new LoadOptions(mediaType, (System.Text.Encoding)null));
                        }
                        catch {
                            stream.Dispose();
                            throw;
                        }
                        if (container != null) {
                            parents.Push(new ContainerStack(container));
                            continue;
                        }
                        stream.Dispose();
                    }
                    return true;
                }

                // The root level is never popped here, so the root container stays open until
                // Dispose.
                if (parents.Count <= 1) {
                    break;
                }
                // An exhausted nested container is popped and disposed before the walk goes on
                // with its parent's next entity.
                ContainerStack stack = parents.Pop();
                if (stack != null) {
                    stack.Dispose();
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the enumerator to its initial position, which is before the first element in the collection
        /// </summary>
        public void Reset() {
            // Nested levels are popped and disposed; the root level only releases its enumerator,
            // so the root container stays open until Dispose.
            while (parents.Count > 1) {
                ContainerStack stack = parents.Pop();
                if (stack != null) {
                    stack.Dispose();
                }
            }
            if (parents.Count == 1) {
                ContainerStack rootStack = parents.Pop();
                IEnumerator<Container.Entity> rootEnumerator = rootStack == null ? null : rootStack.GetEnumerator();
                if (rootEnumerator != null) {
                    rootEnumerator.Dispose();
                }
            }
            current = null;
        }

        private string GetMediaType(Container.Entity entity) {
            if (entity == null) {
                return null;
            }
            // A declared media type is used only when the detector supports it; otherwise
            // detection falls back to the entity name.
            string mediaType = !string.IsNullOrEmpty(entity.MediaType) && detector.Supports(entity.MediaType) ? entity.MediaType : detector.Detect(entity.Name);
            if (mediaType != null) {
                return mediaType;
            }
            // Detection by content opens and reads every entity whose type is still unknown, so it
            // can be turned off.
            if (!detectContainerByContent) {
                return null;
            }
            using (Stream stream = entity.OpenStream()) {
                return detector.Detect(stream);
            }
        }

        private sealed partial class ContainerStack : IDisposable
        {
            private Container container;
            private IEnumerator<Container.Entity> enumerator;

            public ContainerStack(Container container) {
                this.container = container;
                // Reading Entities here forces the container to load its entity list when the
                // level is created.
                GetEnumerator(container.Entities.GetEnumerator());
            }

            public void Dispose() {
                if (container != null) {
                    container.Dispose();
                    container = null;
                }
                if (GetEnumerator() != null) {
                    GetEnumerator().Dispose();
                    GetEnumerator(null);
                }
            }
        }
    }
}
