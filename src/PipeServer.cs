using System;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using PerformanceCommon;

namespace PerformanceWindow
{
    class PipeServer
    {
        #region Contructor
        internal PipeServer(PerformanceData data)
        {
            ThreadPool.QueueUserWorkItem(PipeFunc, data);
        }
        #endregion Contructor

        #region Private methods
        void PipeFunc(object state)
        {
            NamedPipeServerStream pipe = new NamedPipeServerStream("elum_pipe",
                PipeDirection.In, 100);
            BinaryFormatter bin = new BinaryFormatter();
            PerformanceData performanceData = state as PerformanceData;
            pipe.WaitForConnection();
            //New connection arrive
            ThreadPool.QueueUserWorkItem(PipeFunc, performanceData);
            while (pipe.IsConnected)
            {
                try
                {
                    ATData Data = bin.Deserialize(pipe) as ATData;
                    performanceData.Update(Data);
                }
                catch (Exception)
                {
                }

            }
        }
        #endregion Private methods
 
    }
}
