/*
 * Data contracts that report a background task (its state, message, result data and progress) and
 * wrap a process id.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace MelmeLix
{
    // статус состояния заадчи
    // информацию о состоянии выполнения работы по проверке сооружений
    [DataContract][KnownType(typeof(dgNClasses[]))][KnownType(typeof(byte[]))] public class dgTaskState
    {
        [DataMember]
        // состояние работы
        public dgTaskStateEnum State { get; set; }

        [DataMember]
        // сообщение
        public String Message { get; set; }

        /// <summary>
        /// Declared as Object, so the KnownType attributes let the serializer carry dgNClasses
        /// arrays and byte arrays here.
        /// </summary>
        [DataMember]
        public Object DoneData { get; set; }

        [DataMember]
        public Double DonePercent { get; set; } = -1;
    }

    [DataContract] public class dgProcessId
    {
        [DataMember]
        public Guid Id { get; set; }
    }

    public enum dgTaskStateEnum
    {
        InProgress,
        Exception,
        Done
    }
}
