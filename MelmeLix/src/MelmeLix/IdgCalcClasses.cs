/*
 * WCF contract that starts a structure class calculation and returns a Guid.
 */
using System;
using System.ServiceModel;

namespace MelmeLix
{
    [ServiceContract]
    public interface IdgCalcClasses
    {
        [OperationContract]
        Guid StartCalcClasses(dgUser user, int[] cIsso, byte[] issoData, int snip);
    }
}
