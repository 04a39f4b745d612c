using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using PerformanceCommon;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("PerformanceWindow.Tests.PipeFirst", "PerformanceWindow.Tests")]

namespace PerformanceWindow.Tests
{
    /// <summary>
    /// Runs before the windows' tests: under Mono every pipe server of a process shares one
    /// listener, so a window's server could take this test's connection.
    /// </summary>
    public class PipeFirst : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(collection => collection.DisplayName.EndsWith(".PipeTests") ? 0 : 1);
        }
    }

    /// <summary>
    /// A type that is not part of an ATData record, which notes when a formatter makes it.
    /// </summary>
    [Serializable]
    public class NotARecord
    {
        public static bool Made;

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            Made = true;
        }
    }

    public class PipeTests
    {
        /// <summary>
        /// One server for the class's tests, as a second one could take the other's connection.
        /// </summary>
        private static readonly PerformanceData _data = new PerformanceData();

        static PipeTests()
        {
            new PipeServer(_data);
        }

        /// <summary>
        /// Polls the model until the condition holds, for at most two seconds.
        /// </summary>
        private static bool Arrives(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 2000)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        [Fact]
        public void RecordsOnThePipeUpdateAndRemoveTheirTechnique()
        {
            BinaryFormatter bin = new BinaryFormatter();
            ATData first = DataTests.Record(1, "D1", "W1", 7, 0.5, 10);
            Func<PerformanceItem> technique = () => _data.GetModel(ViewLevel.AnalysisTechnique).Cast<PerformanceItem>().SingleOrDefault();

            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", "elum_pipe", PipeDirection.Out))
            {
                pipe.Connect(5000);
                bin.Serialize(pipe, first);
                Assert.True(Arrives(() => technique() != null));
                PerformanceItem node = technique();
                Assert.Equal(10, node.TotalCalls);

                bin.Serialize(pipe, DataTests.Record(1, "D1", "W1", 7, 0.5, 25));
                Assert.True(Arrives(() => technique().TotalCalls == 25));
                Assert.Same(node, technique());

                ATData end = DataTests.Record(1, "D1", "W1", 7, 0.5, 25);
                end.Reason = Reason.At_destructor;
                bin.Serialize(pipe, end);
                Assert.True(Arrives(() => technique() == null));
                Assert.Empty(_data.GetModel(ViewLevel.Desktop));
            }
        }

        [Fact]
        public void OnlyTheTypesOfARecordAreMadeFromThePipe()
        {
            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", "elum_pipe", PipeDirection.Out))
            {
                pipe.Connect(5000);
                new BinaryFormatter().Serialize(pipe, new NotARecord());
                Assert.False(Arrives(() => NotARecord.Made));
            }
        }
    }
}
