// Stands in for the host platform's side of elum_pipe, which is not available here: it reads
// ATData records from standard input, one a line, and sends them to PerformanceWindow.
using System;
using System.Globalization;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using PerformanceCommon;

namespace HostSender
{
    static class Program
    {
        #region Private fields
        private const int FieldCount = 17;
        #endregion Private fields

        /// <summary>
        /// Sends each line of standard input that it can read as an ATData record; names each
        /// line it cannot read on stderr. Closes the pipe at the end of the input.
        /// </summary>
        static int Main()
        {
            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", "elum_pipe", PipeDirection.Out))
            {
                pipe.Connect();
                BinaryFormatter bin = new BinaryFormatter();
                int lineNumber = 0;
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lineNumber++;
                    ATData data;
                    try
                    {
                        data = Parse(line);
                    }
                    catch (Exception e) when (e is FormatException || e is OverflowException)
                    {
                        Console.Error.WriteLine("line {0}: {1}", lineNumber, e.Message);
                        continue;
                    }
                    bin.Serialize(pipe, data);
                    pipe.Flush();
                }
            }
            return 0;
        }

        /// <summary>
        /// Fills an ATData from the fields of a line: key; reason; name; strategy names; chart;
        /// app identifier; workspace; desktop; avg, min, max and total execution time; avg, min,
        /// max and total calls; load.
        /// </summary>
        static ATData Parse(string line)
        {
            string[] fields = line.Split(';');
            if (fields.Length != FieldCount)
                throw new FormatException(string.Format("{0} fields, not {1}", fields.Length, FieldCount));
            if (!Enum.IsDefined(typeof(Reason), fields[1]))
                throw new FormatException(string.Format("'{0}' is not a reason", fields[1]));

            ATData data = new ATData();
            data.Key = Guid.Parse(fields[0]);
            data.Reason = (Reason)Enum.Parse(typeof(Reason), fields[1]);
            data.Name = fields[2];
            data.StrategyNames = fields[3];
            data.App = fields[4];
            data.AppIdentifier = int.Parse(fields[5], CultureInfo.InvariantCulture);
            data.Workspace = fields[6];
            data.Desktop = fields[7];
            data.AvgExecTime = long.Parse(fields[8], CultureInfo.InvariantCulture);
            data.MinExecTime = long.Parse(fields[9], CultureInfo.InvariantCulture);
            data.MaxExecTime = long.Parse(fields[10], CultureInfo.InvariantCulture);
            data.TotalExecTime = long.Parse(fields[11], CultureInfo.InvariantCulture);
            data.AvgCalls = long.Parse(fields[12], CultureInfo.InvariantCulture);
            data.MinCalls = long.Parse(fields[13], CultureInfo.InvariantCulture);
            data.MaxCalls = long.Parse(fields[14], CultureInfo.InvariantCulture);
            data.TotalCalls = long.Parse(fields[15], CultureInfo.InvariantCulture);
            data.Load = double.Parse(fields[16], CultureInfo.InvariantCulture);
            return data;
        }
    }
}
