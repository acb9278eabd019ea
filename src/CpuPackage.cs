/*
 * Represents a processor package as a LogicalProcessor that holds ICpuCore entries. The id
 * constructors create or store the list that AddCore appends to; the parameterless constructor
 * leaves it null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Intel.PVT.Common
{
    [DataContract]
    public class CpuPackage : LogicalProcessor, ICpuPackage
    {
        [NonSerialized]
        private List<ICpuCore> _cores;

        public CpuPackage()
        {
        }

        public CpuPackage(uint id, GROUP_AFFINITY groupAffinity) :
            base(id, groupAffinity)
        {
            _cores = new List<ICpuCore>();
        }

        /// <summary>
        /// The given list is stored by reference, so later changes are shared with the caller.
        /// </summary>
        public CpuPackage(uint id, GROUP_AFFINITY groupAffinity, List<ICpuCore> cores) :
            base(id, groupAffinity)
        {
            _cores = cores;
        }

        internal void AddCore(CpuCore core)
        {
            _cores.Add(core);
        }

        public List<ICpuCore> Cores => _cores;
    }
}
