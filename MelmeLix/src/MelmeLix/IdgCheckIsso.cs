/*
 * WCF contract: CheckIsso starts a structure check and returns a Guid, and tryCall returns a
 * dgProcessId.
 */
using System;
using System.ServiceModel;

namespace MelmeLix
{
    [ServiceContract]
    public interface IdgCheckIsso
    {
        [OperationContract]
        Guid CheckIsso(dgUser user, int[] cIsso, byte[] data);

        [OperationContract]
        dgProcessId tryCall();
    }
}
