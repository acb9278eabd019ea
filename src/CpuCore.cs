using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Intel.PVT.Common
{
    /// <summary>
    /// Core node in the package/core/thread tree. Thread and parent links are non-serialized, so a
    /// deserialized core has neither.
    /// </summary>
    [DataContract]
    public class CpuCore : LogicalProcessor, ICpuCore
    {
        //This is necessary to avoid infinite recursion when serializing.
        [NonSerialized]
        private readonly List<ICpuThread> _threads;

        //Parent is a container ref, ignore for serialization
        [NonSerialized]
        private ICpuPackage _parent;
        
        /// <summary>
        /// Leaves Threads null, so AddThread on such an instance throws.
        /// </summary>
        public CpuCore()
        {
        }

        /// <summary>
        /// Copy shares the same thread list and parent rather than duplicating them.
        /// </summary>
        protected CpuCore(CpuCore c):base(c)
        {
            _threads = c._threads;
            _parent = c._parent;
        }

        /// <summary>
        /// Returns the parent package's id, or 0 while the core has no parent.
        /// </summary>
        public uint PackageId => _parent?.Id ?? 0;

        public List<ICpuThread> Threads => _threads;

        public ICpuPackage Parent { get { return _parent; } internal set { _parent = value; } }

        internal CpuCore(uint id, GROUP_AFFINITY groupAffinity) :
            base(id, groupAffinity)
        {
            _threads = new List<ICpuThread>();
        }

        internal CpuCore(uint id, GROUP_AFFINITY groupAffinity, ICpuPackage parent) :
            base(id, groupAffinity)
        {
            _parent = parent;
            _threads = new List<ICpuThread>();
        }

        /// <summary>
        /// The caller's list is kept by reference, so later changes to it show up here.
        /// </summary>
        internal CpuCore(uint id, GROUP_AFFINITY groupAffinity, List<ICpuThread> threads) :
             base(id, groupAffinity)
        {
            _id = id;
           _threads = threads;
        }

        
        internal void AddThread(ICpuThread thread)
        {
            _threads.Add(thread);
        }
    }
}
