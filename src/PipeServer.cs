using System;
using System.IO.Pipes;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using PerformanceCommon;

namespace PerformanceWindow
{
    class PipeServer
    {
        #region Constructor
        /// <summary>
        /// Starts the first listener on a pool thread, so the constructor returns at once.
        /// </summary>
        internal PipeServer(PerformanceData data)
        {
            ThreadPool.QueueUserWorkItem(PipeFunc, data);
        }
        #endregion Constructor

        #region Private methods
        void PipeFunc(object state)
        {
            // Up to 100 server instances with this name can exist, one per waiting or connected
            // client.
            NamedPipeServerStream pipe = new NamedPipeServerStream("elum_pipe",
                PipeDirection.In, 100);
            BinaryFormatter bin = new BinaryFormatter();
            bin.Binder = new ATDataBinder();
            PerformanceData performanceData = state as PerformanceData;
            // Each connection queues the next listener, so another client can connect while this
            // one is being served.
            pipe.WaitForConnection();
            //New connection arrive
            ThreadPool.QueueUserWorkItem(PipeFunc, performanceData);
            while (pipe.IsConnected)
            {
                try
                {
                    ATData atData = bin.Deserialize(pipe) as ATData;
                    performanceData.Update(atData);
                }
                catch (Exception)
                {
                    // The client has left, or sent what is not a record: what follows cannot be read.
                    break;
                }

            }
            pipe.Dispose();
        }
        #endregion Private methods

        #region Nested classes
        /// <summary>
        /// Lets the formatter make only the types of an ATData record, and refuses any other type
        /// that a client names.
        /// </summary>
        class ATDataBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Types are matched by full name only; the assembly name is ignored. Any other
                // type throws, which ends this connection.
                foreach (Type type in new Type[] { typeof(ATData), typeof(Reason), typeof(Guid) })
                {
                    if (type.FullName == typeName)
                        return type;
                }
                throw new SerializationException(typeName + " is not part of an ATData record");
            }
        }
        #endregion Nested classes
 
    }
}
