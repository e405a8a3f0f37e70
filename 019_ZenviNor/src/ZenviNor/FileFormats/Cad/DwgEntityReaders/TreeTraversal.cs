/*
 * Adds two lazy enumerations to the partial, disposable tree traversal type. One yields the node
 * held by each of its entries, and the other yields the direct children whose name equals a given
 * string.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.Dwg.R11R12;
using ZenviNor.FileFormats.Cad.Dwg.ObjectReaderParsers;
using ZenviNor.FileFormats.Cad.Dwg.ObjectReaderWriter;
using ZenviNor.FileFormats.Cad.Dwg.R13;
using ZenviNor.FileFormats.Cad.Dwg.R13.NonEntities;
using ZenviNor.FileFormats.Cad.Dwg.TableReaders.BlockHeaderTableObjectReaders;
using ZenviNor.FileFormats.Cad.Dwg.TableReaders.BlockHeaderTableObjectReaders.ObjectParsers;
using ZenviNor.FileFormats.Cad.Dwg.TableReaders.BlockHeaderTableObjectReaders.Logger;
using ZenviNor.FileFormats.Cad.Dwg.TableReaders.Logger;
using ZenviNor.FileFormats.Cad.Dwg.TableReaders.ObjectParsers;
using ZenviNor.FileFormats.Cad.Dwg.TableReaders;
using ZenviNor.Internal.Bisa;
using ZenviNor.Internal.Coders;

namespace ZenviNor.FileFormats.Cad.DwgEntityReaders
{
    using ZenviNor;
    using ZenviNor.FileFormats.Cad.Dwg.ObjectReaderParsers;
    using ZenviNor.Internal.Eexx;
    using ZenviNor.Internal.Eui;
    using ZenviNor.Internal.Ffgi;
    using ZenviNor.Internal.Mudm;

    internal sealed partial class TreeTraversal : IDisposable
    {
        /// <summary>
        /// As an iterator, this body runs only when the caller enumerates, so entries are read at
        /// that time and not when the method is called.
        /// </summary>
        public IEnumerable<TreeNode> Nodes()
        {
            foreach (var entry in this.entries)
            {
                yield return entry.Node;
            }
        }

        /// <summary>
        /// Only direct children are tested, not deeper descendants.
        /// </summary>
        public IEnumerable<TreeTraversal> MatchingChildren(string name)
        {
            foreach (TreeTraversal child in this.children)
            {
                // String equality here is ordinal and case-sensitive, and a null name matches only
                // children whose GetName returns null.
                if (child.GetName() == name)
                {
                    yield return child;
                }
            }
        }
    }
}
