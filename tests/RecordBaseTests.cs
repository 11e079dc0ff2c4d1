/*
 * Follows a single record through the flags its own calls set. A Name change gives Updated and
 * dirty. Save gives Unchanged and Persistent, and Load after a further change gives the same.
 * Delete gives Deleted and Memory. A second test checks that Lock sets the lock flag and UnLock
 * clears it.
 */
using Xunit;

namespace BRAVITRA.ObjectsStore.Tests
{
    public class RecordBaseTests
    {
        [Fact]
        public void ListenedRecordTracksItsState()
        {
            TestRecord<RecordBaseTests> record = new TestRecord<RecordBaseTests>();
            // Attaches a handler before any change, so the Name setters below raise their change
            // to a listener.
            record.PropertyChanged += (sender, e) => { };
            Assert.False(record.IsDirty());

            record.Name = "Ann";
            Assert.Equal(eRecordState.Updated, record.RecordState);
            Assert.True(record.IsDirty());

            record.Save();
            Assert.Equal(eRecordState.Unchanged, record.RecordState);
            Assert.Equal(eRecordStore.Persistent, record.RecordStore);
            Assert.False(record.IsDirty());

            record.Name = "Bob";
            // Load after the unsaved change to Bob is expected to bring the state back to
            // Unchanged. The Name value itself is not checked.
            record.Load();
            Assert.Equal(eRecordState.Unchanged, record.RecordState);
            Assert.Equal(eRecordStore.Persistent, record.RecordStore);

            record.Delete();
            Assert.Equal(eRecordState.Deleted, record.RecordState);
            Assert.Equal(eRecordStore.Memory, record.RecordStore);
        }

        [Fact]
        public void LockSetsAndUnLockClearsTheFlag()
        {
            TestRecord<RecordBaseTests> record = new TestRecord<RecordBaseTests>();
            record.Lock();
            Assert.True(record.IsLock());
            record.UnLock();
            Assert.False(record.IsLock());
        }
    }
}
