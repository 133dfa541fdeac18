/*
 * WCF contract that reads the state of an operation, or stops it, by Guid.
 */
using System;
using System.ServiceModel;

namespace MelmeLix
{
    [ServiceContract]
    public interface IdgGetResults
    {
        [OperationContract]
        dgTaskState GetTaskState(Guid id);

        [OperationContract]
        void StopOperation(Guid id);
    }
}
