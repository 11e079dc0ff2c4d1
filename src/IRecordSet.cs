using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BRAVITRA.ObjectsStore
{
    /// <summary>
    /// IRecordSet is a bind with a collection class and do it everything it's a DataContext
    /// with a collection declare as a ObservableCollection. 
    /// </summary>
    /// <typeparam name="TRECORD"></typeparam>
    public interface IRecordSet<TRECORD>
        where TRECORD : RecordBase<TRECORD>, new()
    {
        /// <summary>
        /// Create a record for the RecordSet
        /// </summary>
        TRECORD CreateRecord();
        /// <summary>
        /// load a record from the data by is Guid
        /// </summary>
        TRECORD LoadRecord(Guid _Oid);
        /// <summary>
        /// Add a new RecordBase to the collection
        /// </summary>
        void AddRecord(TRECORD theRecord);
        /// <summary>
        /// Delete a RecordBase from the collection
        /// </summary>
        void DeleteRecord(Guid Oid);
        /// <summary>
        /// Get a record from the collection
        /// </summary>
        TRECORD GetRecord(Guid Oid);
        /// <summary>
        /// Save collection RecordSet in the 
        /// file data storage
        /// </summary>
        void Save(string sFileName);
        /// <summary>
        /// Save collection RecordSet in the
        /// file data storage
        /// </summary>
        void Save(string sFileName, List<Guid> lstGuid);
        /// <summary>
        /// Load collection RecordSet from the
        /// file data storage
        /// </summary>
        void Load(string sFileName);
        //
        // for have modified change of collect we need to have!
        //
        event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Get-only here; each provider keeps its setter private.
        /// </summary>
        ObservableCollection<TRECORD> Records { get;}
    }
}
