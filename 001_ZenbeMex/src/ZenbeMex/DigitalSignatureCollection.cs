using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZenbeMex
{
    /// <summary>
    /// Represents collection of <see cref="DigitalSignature"/> objects.
    /// </summary>
    /// <remarks>
    /// <see cref="DigitalSignatureCollection"/> objects can be obtained with
    /// <see cref="DigitalSignatureUtil.LoadSignatures(System.IO.Stream)"/> method 
    /// or <see cref="Document.DigitalSignatures"/> property.
    /// </remarks>
    public class DigitalSignatureCollection : IEnumerable<DigitalSignature>
    {
        /// <summary>
        /// Signatures stay in the list in the order they were added. The id map only indexes
        /// signatures that have an id, so Count can be larger than the number of signatures GetById
        /// can find.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<DigitalSignature> mSignatures = new List<DigitalSignature>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly XmlDigDictionary<DigitalSignature> mSignaturesById = new XmlDigDictionary<DigitalSignature>();

        /// <summary>
        /// Gets a bool value indicating whether all the signatures in the collection are valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // An empty collection reports valid, because no signature is there to fail the
                // check.
                foreach (DigitalSignature ds in mSignatures)
                {
                    if (ds.IsValid == false)
                        return false;
                }

                return true;
            }
        }


        /// <summary>
        /// Gets the number of <see cref="DigitalSignature"/> objects in the collection.
        /// </summary>
        public int Count
        {
            get { return mSignatures.Count; }
        }

        /// <summary>
        /// Returns the digital signature at the specified index.
        /// </summary>
        public DigitalSignature this[int index]
        {
            get { return mSignatures[index]; }
        }

        internal void Add(DigitalSignature signature)
        {
            // Every signature goes into the list. Set replaces any earlier entry with the same id,
            // so a duplicate id leaves both signatures in the list but only the later one
            // reachable by id.
            mSignatures.Add(signature);

            if (signature.HasId())
                mSignaturesById.Set(signature.GetId(), signature);
        }

        internal DigitalSignature GetById(string id)
        {
            // A null or empty id returns null before the Guid constructor runs. A non-empty id
            // that is not a GUID throws from that constructor.
            if (!StringUtil.HasChars(id))
                return null;

            return mSignaturesById[new Guid(id)];
        }

        /// <exclude/>
        public IEnumerator<DigitalSignature> GetEnumerator()
        {
            return mSignatures.GetEnumerator();
        }

        /// <exclude/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
