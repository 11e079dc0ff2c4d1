/*
 * Runs the same checks against the SOAP and the JSON provider. CreateRecordSetProvider must hand
 * back one shared instance for each record type. That instance's list must add, find and delete
 * records and ignore a second record with an Oid it already holds. Save followed by Load on a
 * separate instance must bring back the same records. The list tests work on the shared instance.
 * The file tests null m_Instance before each factory call, so every call yields a fresh provider.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace BRAVITRA.ObjectsStore.Tests
{
    public class ProviderTests
    {
        public class SoapList { }
        public class JsonList { }
        public class SoapFile { }
        public class JsonFile { }

        [Fact]
        public void SoapProviderKeepsItsList()
        {
            // Two calls must return the very same object. CheckList then expects that shared list
            // to hold only what it creates, which holds because the SoapList tag gives this test a
            // record type of its own.
            Assert.Same(SOAPRecordSetProvider<TestRecord<SoapList>>.CreateRecordSetProvider(), SOAPRecordSetProvider<TestRecord<SoapList>>.CreateRecordSetProvider());
            CheckList(SOAPRecordSetProvider<TestRecord<SoapList>>.CreateRecordSetProvider());
        }

        [Fact]
        public void JsonProviderKeepsItsList()
        {
            Assert.Same(JSONRecordSetProvider<TestRecord<JsonList>>.CreateRecordSetProvider(), JSONRecordSetProvider<TestRecord<JsonList>>.CreateRecordSetProvider());
            CheckList(JSONRecordSetProvider<TestRecord<JsonList>>.CreateRecordSetProvider());
        }

        [Fact]
        public void SoapProviderStoresItsListInAFile()
        {
            CheckFile(() =>
            {
                // CheckFile calls this lambda twice. Nulling m_Instance first means the second
                // provider is a separate instance that has to get its records from the file.
                SOAPRecordSetProvider<TestRecord<SoapFile>>.m_Instance = null;
                return (SOAPRecordSetProvider<TestRecord<SoapFile>>.CreateRecordSetProvider());
            });
        }

        [Fact]
        public void JsonProviderStoresItsListInAFile()
        {
            CheckFile(() =>
            {
                JSONRecordSetProvider<TestRecord<JsonFile>>.m_Instance = null;
                return (JSONRecordSetProvider<TestRecord<JsonFile>>.CreateRecordSetProvider());
            });
        }

        /// <summary>
        /// A new record must come with a non-empty Oid, be in state Created and store Memory, and
        /// be the list's only entry.
        /// </summary>
        static void CheckList<TTAG>(IRecordSet<TestRecord<TTAG>> provider)
        {
            TestRecord<TTAG> created = provider.CreateRecord();
            Assert.NotEqual(Guid.Empty, created.Oid);
            Assert.Equal(eRecordState.Created, created.RecordState);
            Assert.Equal(eRecordStore.Memory, created.RecordStore);
            Assert.Equal(new[] { created }, provider.Records);
            //
            // a second record with a held Oid is ignored
            //
            TestRecord<TTAG> twin = new TestRecord<TTAG>();
            // The twin shares the created record's Oid, so AddRecord is expected to keep the first
            // object. Both lookups still return the created record, not the twin.
            twin.Oid = created.Oid;
            provider.AddRecord(twin);
            Assert.Equal(new[] { created }, provider.Records);
            Assert.Same(created, provider.GetRecord(created.Oid));
            Assert.Same(created, provider.LoadRecord(created.Oid));
            // An Oid the list never held gives null from both GetRecord and LoadRecord.
            Assert.Null(provider.GetRecord(Guid.NewGuid()));
            Assert.Null(provider.LoadRecord(Guid.NewGuid()));
            //
            // an unknown Oid changes nothing
            //
            provider.DeleteRecord(Guid.NewGuid());
            Assert.Equal(new[] { created }, provider.Records);
            // Deleting a held Oid both marks the record Deleted and drops it from Records.
            provider.DeleteRecord(created.Oid);
            Assert.Equal(eRecordState.Deleted, created.RecordState);
            Assert.Empty(provider.Records);
        }

        static void CheckFile<TTAG>(Func<IRecordSet<TestRecord<TTAG>>> newProvider)
        {
            string sFileName = Path.GetTempFileName();
            IRecordSet<TestRecord<TTAG>> provider = newProvider();
            provider.CreateRecord().Name = "Ann";
            provider.CreateRecord().Name = "Bob";
            // Save is expected to clear every record's dirty flag and move each one to store
            // Persistent.
            provider.Save(sFileName);
            Assert.All(provider.Records, rec => Assert.False(rec.IsDirty()));
            Assert.All(provider.Records, rec => Assert.Equal(eRecordStore.Persistent, rec.RecordStore));

            IRecordSet<TestRecord<TTAG>> loaded = newProvider();
            Assert.NotSame(provider, loaded);
            loaded.Load(sFileName);
            // The reloaded list must match Oids in the saved order and carry the names. Each
            // record must be in state Unchanged and store Persistent.
            Assert.Equal(provider.Records.Select(rec => rec.Oid), loaded.Records.Select(rec => rec.Oid));
            Assert.Equal(new[] { "Ann", "Bob" }, loaded.Records.Select(rec => rec.Name));
            Assert.All(loaded.Records, rec => Assert.Equal(eRecordState.Unchanged, rec.RecordState));
            Assert.All(loaded.Records, rec => Assert.Equal(eRecordStore.Persistent, rec.RecordStore));
            //
            // a bad or missing file leaves the list as it was
            //
            File.WriteAllText(sFileName, "not a list");
            loaded.Load(sFileName);
            // The count stays at two after unreadable content and again after the file is gone. So
            // a failed Load must neither throw nor clear the list.
            Assert.Equal(2, loaded.Records.Count);
            File.Delete(sFileName);
            loaded.Load(sFileName);
            Assert.Equal(2, loaded.Records.Count);
        }
    }
}
