/*
 * Represents one hardware thread as a LogicalProcessor with a read-only link to its core; the
 * parameterless constructor leaves Parent null.
 */
using System;
using System.Runtime.Serialization;


namespace Intel.PVT.Common
{
    [DataContract]
    public class CpuThread : LogicalProcessor, ICpuThread
    {
        [NonSerialized]
        private readonly ICpuCore _parent;

        public CpuThread()
        {
        }

        public CpuThread(uint id, GROUP_AFFINITY groupAffinity, ICpuCore parent) :
            base(id, groupAffinity)
        {
            _parent = parent;
        }

        public ICpuCore Parent => _parent;
    }
}
