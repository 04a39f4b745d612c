/*
 * Feeds ATData records into PerformanceData through Update and reads back, with GetModel, the flat
 * list of PerformanceItem nodes at each ViewLevel. The tests check how records group into
 * desktops, workspaces, apps and techniques, how TotalCalls sum and Percent divides the total
 * load, and how an At_destructor record removes its technique along with any workspace or desktop
 * it leaves empty. Record and Names are shared with the pipe and window tests.
 */
using System;
using System.Collections;
using System.Linq;
using PerformanceCommon;
using Xunit;

namespace PerformanceWindow.Tests
{
    public class DataTests
    {
        /// <summary>
        /// A record as the host sends it.
        /// </summary>
        internal static ATData Record(int key, string desktop, string workspace, int app, double load, long totalCalls = 1)
        {
            ATData data = new ATData();
            // The int becomes the Guid's first field and the rest stay zero, so each key number
            // gives one distinct Key, and sending the same number again addresses the same
            // technique, as the second test does with keys 1 and 2.
            data.Key = new Guid(key, 0, 0, new byte[8]);
            data.Reason = Reason.At_update;
            data.Name = "AT" + key;
            data.StrategyNames = "";
            // App name and identifier both come from app, so equal numbers give equal Chart names;
            // grouping still keeps them apart by workspace, as the first test shows.
            data.App = "Chart" + app;
            data.AppIdentifier = app;
            data.Workspace = workspace;
            data.Desktop = desktop;
            data.TotalCalls = totalCalls;
            data.Load = load;
            return data;
        }

        internal static string[] Names(IEnumerable items)
        {
            // Cast throws if any item is not a PerformanceItem, so callers must pass lists holding
            // only nodes.
            return items.Cast<PerformanceItem>().Select(item => item.Name).ToArray();
        }

        [Fact]
        public void RecordsAreGroupedAndSummedAtEachLevel()
        {
            PerformanceData data = new PerformanceData();
            data.Update(Record(1, "D1", "W1", 7, 0.1, 10));
            data.Update(Record(2, "D1", "W1", 7, 0.2, 20));
            data.Update(Record(3, "D1", "W2", 7, 0.3, 40));
            data.Update(Record(4, "D2", "W1", 8, 0.4, 80));

            ArrayList desktops = data.GetModel(ViewLevel.Desktop);
            Assert.Equal(new[] { "D1", "D2" }, Names(desktops));
            // Desktop sums: D1 = 10 + 20 + 40 = 70 from records 1 to 3, and D2 = 80 from record 4.
            Assert.Equal(new long[] { 70, 80 }, desktops.Cast<PerformanceItem>().Select(item => item.TotalCalls));
            // A workspace name groups only within its desktop, an app identifier only within its workspace.
            Assert.Equal(new[] { "W1", "W2", "W1" }, Names(data.GetModel(ViewLevel.Workspace)));
            ArrayList apps = data.GetModel(ViewLevel.Charting);
            Assert.Equal(new[] { "Chart7", "Chart7", "Chart8" }, Names(apps));
            // App sums: D1/W1/Chart7 = 10 + 20 = 30, D1/W2/Chart7 = 40, D2/W1/Chart8 = 80.
            Assert.Equal(new long[] { 30, 40, 80 }, apps.Cast<PerformanceItem>().Select(item => item.TotalCalls));
            Assert.Equal(new[] { "AT1", "AT2", "AT3", "AT4" }, Names(data.GetModel(ViewLevel.AnalysisTechnique)));
        }

        [Fact]
        public void PercentIsEachNodesShareOfTheTotalLoad()
        {
            PerformanceData data = new PerformanceData();
            data.Update(Record(1, "D1", "W1", 7, 0.0));
            data.Update(Record(2, "D2", "W2", 8, 0.0));
            // With no load at all nothing is divided.
            Assert.All(data.GetModel(ViewLevel.AnalysisTechnique).Cast<PerformanceItem>(), item => Assert.Equal(0.0, item.Percent));

            // Keys 1 and 2 are sent again with loads 1 and 3; with record 3 the total load is 1 +
            // 3 + 4 = 8, so D1 = 1/8 = 0.125 and D2 = (3 + 4)/8 = 0.875.
            data.Update(Record(1, "D1", "W1", 7, 1.0));
            data.Update(Record(2, "D2", "W2", 8, 3.0));
            data.Update(Record(3, "D2", "W2", 9, 4.0));
            Assert.Equal(new[] { 0.125, 0.875 }, data.GetModel(ViewLevel.Desktop).Cast<PerformanceItem>().Select(item => item.Percent));
            Assert.Equal(new[] { 0.125, 0.875 }, data.GetModel(ViewLevel.Workspace).Cast<PerformanceItem>().Select(item => item.Percent));
            // At app level D2/W2 splits into Chart8 = 3/8 = 0.375 and Chart9 = 4/8 = 0.5, while
            // the workspace above still holds their sum.
            Assert.Equal(new[] { 0.125, 0.375, 0.5 }, data.GetModel(ViewLevel.Charting).Cast<PerformanceItem>().Select(item => item.Percent));
            Assert.Equal(new[] { 0.125, 0.375, 0.5 }, data.GetModel(ViewLevel.AnalysisTechnique).Cast<PerformanceItem>().Select(item => item.Percent));
        }

        [Fact]
        public void EmptiedWorkspacesAndDesktopsAreDropped()
        {
            PerformanceData data = new PerformanceData();
            data.Update(Record(1, "D1", "W1", 7, 0.1));
            data.Update(Record(2, "D1", "W2", 8, 0.1));
            data.Update(Record(3, "D2", "W3", 9, 0.1));
            // The model is read once before the removals, so the asserts below see what removal
            // does to a model that has already been read.
            data.GetModel(ViewLevel.Desktop);

            ATData end = Record(2, "D1", "W2", 8, 0.1);
            // Only the reason differs from the record sent earlier; At_destructor marks the
            // technique's end.
            end.Reason = Reason.At_destructor;
            data.Update(end);
            end = Record(3, "D2", "W3", 9, 0.1);
            end.Reason = Reason.At_destructor;
            data.Update(end);

            // D1 keeps W1 through record 1 and loses the emptied W2, while D2 has nothing left and
            // goes entirely.
            Assert.Equal(new[] { "D1" }, Names(data.GetModel(ViewLevel.Desktop)));
            Assert.Equal(new[] { "W1" }, Names(data.GetModel(ViewLevel.Workspace)));
            Assert.Equal(new[] { "Chart7" }, Names(data.GetModel(ViewLevel.Charting)));
        }
    }
}
