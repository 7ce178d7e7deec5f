/*
 * Checks how the storage worker handles each queued resource according to its status value. Each
 * test builds resources with Make and pushes them through Work. It then compares which SaveEvents
 * arrived, in what order, and what key and status fields ended up on the resources.
 */
using MediaResCommon.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MediaResCatcher2018.Tests
{
    /// <summary>
    /// The storage worker's jobs, as the program joins them: Form1 starts Runtime.storage and
    /// Form1.Catcher keeps the records. One class, since the tests share Runtime's static fields.
    /// </summary>
    public class StorageTests
    {
        private static string Status => Form1.Catcher.GetStatusField();

        private static string Key => Form1.Catcher.GetRecordPkName();

        /// <summary>
        /// Builds a resource with the given status; the key field is set only when a key is passed,
        /// so an unkeyed resource reads back null for it.
        /// </summary>
        private static Resource Make(string status, string key = null)
        {
            Resource res = new Resource();
            res.SetValue(Status, status, "", "");
            if (key != null)
            {
                res.SetValue(Key, key, "", "");
            }
            return res;
        }

        // Queues the resources and a "刷" marker behind them, pumps until the marker's SaveEvent
        // comes, and gives the resources whose events came before it.
        private static List<Resource> Work(params Resource[] queued)
        {
            // The marker uses the 刷 status, which only raises an event, and goes last so its event
            // shows every earlier resource was handled.
            Resource marker = Make("刷");
            List<Resource> seen = new List<Resource>();
            Storage.SaveEventHandle handler = (sender, e) => { lock (seen) seen.Add(e.Resource); };
            Runtime.storage.SaveEvent += handler;
            foreach (Resource res in queued)
            {
                Runtime.storage.AddPooledRes(res);
            }
            Runtime.storage.AddPooledRes(marker);
            // Pumps pending Windows messages every 10 ms until the marker is seen or 5 seconds
            // pass; on timeout the assertion below fails.
            for (DateTime end = DateTime.Now.AddSeconds(5); !seen.Contains(marker) && DateTime.Now < end; Thread.Sleep(10))
            {
                Application.DoEvents();
            }
            // Unsubscribing keeps this handler from collecting events of later calls, since
            // Runtime.storage is shared.
            Runtime.storage.SaveEvent -= handler;
            Assert.True(seen.Remove(marker), "no SaveEvent came");
            return seen;
        }

        [Fact]
        public void StartSavesNewResourceUnderNextKey()
        {
            new Form1();
            Resource first = Make("新");
            Resource second = Make("新");

            // Both get an event in queue order, and the next assertion checks that each received
            // its own key.
            Assert.Equal(new[] { first, second }, Work(first, second));
            Assert.NotEqual(first.GetValue(Key, true), second.GetValue(Key, true));
            Assert.Equal("新", first.GetValue(Status, true));
            // An empty result from Delete is treated as the stored record having been found and
            // removed.
            Assert.Equal("", Form1.Catcher.Delete(first));
        }

        [Fact]
        public void QueueTakesResourceOncePerPass()
        {
            new Form1();
            Resource res = Make("刷");

            // Queuing the same object twice in one pass yields one event, yet queuing it again in
            // a later pass yields another.
            Assert.Equal(new[] { res }, Work(res, res));
            Assert.Equal(new[] { res }, Work(res));
        }

        [Fact]
        public void UpdateKeepsStatusOrStoresError()
        {
            new Form1();
            Resource kept = Make("改");
            Form1.Catcher.Save(kept);
            // Key 999 refers to no saved record, so the update writes an error status that
            // mentions the key.
            Resource unknown = Make("改", "999");

            Assert.Equal(new[] { kept, unknown }, Work(kept, unknown));
            Assert.Equal("改", kept.GetValue(Status, true));
            Assert.StartsWith("错误:", (string)unknown.GetValue(Status, true));
            Assert.Contains("999", (string)unknown.GetValue(Status, true));
        }

        [Fact]
        public void DeleteRemovesRecordByQueueOrDirectly()
        {
            new Form1();
            Resource queued = Make("删");
            Resource direct = Make("删");
            Form1.Catcher.Save(queued);
            Form1.Catcher.Save(direct);

            Assert.Equal(new[] { queued }, Work(queued));
            // Calls delete directly instead of queueing; on success the status stays untouched.
            Runtime.storage.delete(direct);
            Assert.Equal("删", direct.GetValue(Status, true));
            // The queued one is gone too, so deleting it again fails.
            Runtime.storage.delete(queued);
            Assert.StartsWith("错误:", (string)queued.GetValue(Status, true));
        }

        [Fact]
        public void RefreshOnlyRaisesEvent()
        {
            new Form1();
            Resource res = Make("刷");

            Assert.Equal(new[] { res }, Work(res));
            Assert.Null(res.GetValue(Key, true));
        }

        [Fact]
        public void FreshSaveSkipsResourceThatHasKey()
        {
            new Form1();
            Resource empty = Make("存", "");
            Resource zero = Make("存", "0");
            Resource keyed = Make("存", "7");

            // Empty and 0 keys count as unsaved and get a fresh key, while the resource already
            // keyed 7 is skipped with no event.
            Assert.Equal(new[] { empty, zero }, Work(empty, zero, keyed));
            Assert.NotEqual("0", zero.GetValue(Key, true));
            Assert.Equal("7", keyed.GetValue(Key, true));
        }

        [Fact]
        public void OtherStatusIsPassedOver()
        {
            new Form1();
            Resource none = Make(null);
            Resource failed = Make("错误:x");

            // A null status and an error status raise no event and assign no key.
            Assert.Empty(Work(none, failed));
            Assert.Null(none.GetValue(Key, true));
        }
    }
}
