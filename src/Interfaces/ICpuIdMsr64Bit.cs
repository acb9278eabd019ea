/*
 * WCF contract for a session-based service that reads MSRs, runs CPUID and lists logical-processor
 * relations, optionally pinned to one LogicalProcessor; the service can send log text back through
 * ILoggingCallback.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Intel.PVT.Detection.Chuck;

namespace Intel.PVT.Common.Interfaces
{
    /// <summary>
    /// A required session plus a callback contract means the binding must support sessions and
    /// duplex calls.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(ILoggingCallback))]
    public interface ICpuIdMsr64Bit
    {
        /// <summary>
        /// One-way, so the caller neither waits for a result nor receives service faults.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Connect();

        [OperationContract]
        ulong ReadMSR(uint ulMSRToRead);

        [OperationContract]
        ulong ReadMsrWithLogicalProcessorAffinity(uint msrToRead, LogicalProcessor lp);

        [OperationContract]
        void GetCpuId(CpuQueryType cpuQueryType, uint ecxValue, out uint value1, out uint value2, out uint value3, out uint value4);

        [OperationContract]
        void GetCpuIdWithLogicalProcessorAffinity(CpuQueryType cpuQueryType, uint ecxValue, LogicalProcessor lp, out uint value1, out uint value2, out uint value3, out uint value4);

        [OperationContract]
        void CloseService();

        [OperationContract]
        List<ProcessorModel.ProcessorInfo> GetLogicalProcessorRelationList();
    }
}
