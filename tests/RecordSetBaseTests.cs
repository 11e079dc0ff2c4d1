/*
 * Drives a RecordSetBase through the JSON provider assigned to its static RecordSetProvider. The
 * set creates, adds, finds and deletes records while its PropertyChanged events are counted. It
 * then saves and reloads in a new set on a fresh provider. Because the provider is static per
 * record type, every set made later goes through the one assigned last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace BRAVITRA.ObjectsStore.Tests
{
    public class RecordSetBaseTests
    {
        [Fact]
        public void RecordSetWorksThroughItsProvider()
        {
            // The provider has to be assigned before any set of this record type is used, since
            // the set's calls go through it.
            RecordSetBase<TestRecord<RecordSetBaseTests>>.RecordSetProvider = JSONRecordSetProvider<TestRecord<RecordSetBaseTests>>.CreateRecordSetProvider();
            RecordSetBase<TestRecord<RecordSetBaseTests>> set = new RecordSetBase<TestRecord<RecordSetBaseTests>>();
            List<string> changes = new List<string>();
            set.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);

            TestRecord<RecordSetBaseTests> created = set.CreateRecord();
            created.Name = "Ann";
            TestRecord<RecordSetBaseTests> added = new TestRecord<RecordSetBaseTests>();
            added.Oid = Guid.NewGuid();
            added.Name = "Bob";
            set.AddRecord(added);
            Assert.Equal(new[] { created, added }, set.Records);
            Assert.Same(created, set.GetRecord(created.Oid));
            Assert.Same(added, set.GetRecord(added.Oid));

            TestRecord<RecordSetBaseTests> deleted = set.CreateRecord();
            set.DeleteRecord(deleted.Oid);
            Assert.Equal(eRecordState.Deleted, deleted.RecordState);
            Assert.Equal(new[] { created, added }, set.Records);
            Assert.Null(set.GetRecord(deleted.Oid));
            // The two creates, the add and the delete are expected to raise exactly two
            // notifications, both named Records.
            Assert.Equal(new[] { "Records", "Records" }, changes);
            //
            // save, then load in a new set on a new provider instance
            //
            string sFileName = Path.GetTempFileName();
            set.Save(sFileName);
            // Dropping the old instance and assigning a new one leaves loaded able to get Ann and
            // Bob only from the saved file.
            JSONRecordSetProvider<TestRecord<RecordSetBaseTests>>.m_Instance = null;
            RecordSetBase<TestRecord<RecordSetBaseTests>>.RecordSetProvider = JSONRecordSetProvider<TestRecord<RecordSetBaseTests>>.CreateRecordSetProvider();
            RecordSetBase<TestRecord<RecordSetBaseTests>> loaded = new RecordSetBase<TestRecord<RecordSetBaseTests>>();
            loaded.Load(sFileName);
            File.Delete(sFileName);
            Assert.Equal(new[] { "Ann", "Bob" }, loaded.Records.Select(rec => rec.Name));

            RecordSetBase<TestRecord<RecordSetBaseTests>> other = new RecordSetBase<TestRecord<RecordSetBaseTests>>();
            // The other set shares the static provider. Its LoadRecord on Bob's Oid must return
            // the same object that loaded holds at index 1, after which other's Records holds
            // exactly that one record.
            Assert.Same(loaded.Records[1], other.LoadRecord(added.Oid));
            Assert.Single(other.Records);
        }
    }
}
