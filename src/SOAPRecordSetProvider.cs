using System;
using System.IO;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BRAVITRA.ObjectsStore
{
    /// <summary>
    /// DataContext()
    /// </summary>
    /// <typeparam name="TRECORD"></typeparam>
    public class SOAPRecordSetProvider<TRECORD> : IRecordSet<TRECORD>
        where TRECORD : RecordBase<TRECORD>, new()
    {
        /// <summary>
        /// One shared instance per TRECORD type, created on first call to CreateRecordSetProvider;
        /// every caller of the factory gets the same object and the same Records list, for the life
        /// of the process.
        /// </summary>
        public static IRecordSet<TRECORD> m_Instance = null;

        #region PRIVATE CONSTRUCTOR
        /// <summary>
        /// Constructor
        /// </summary>
        private SOAPRecordSetProvider()
        {

        }
        #endregion
        #region STATIC FACTORY CONSTRUCTOR
        /// <summary>
        /// Constructor
        /// </summary>
        public static IRecordSet<TRECORD> CreateRecordSetProvider()
        {
            //
            // create if there is no current record!
            //
            if (m_Instance == null)
                m_Instance = new SOAPRecordSetProvider<TRECORD>();
            //
            // Return the rule!
            //
            return (m_Instance);
        }
        #endregion
        #region IRECORDSET INTERFACE
        /// <summary>
        /// Create a record for the RecordSet
        /// </summary>
        public TRECORD CreateRecord()
        {
            //
            // creation Record RecordBase ==== Contrat!
            //
            TRECORD NewObjectRecord = new TRECORD();
            //
            // Setting class variant private save!
            //
            NewObjectRecord.Oid = Guid.NewGuid();
            // Set after the Oid assignment, so the Created state stands even though the Oid setter
            // has already raised a change on this record.
            NewObjectRecord.RecordState = eRecordState.Created;
            // A new record lives only in memory until the list is saved; Save on the record
            // switches it to Persistent.
            NewObjectRecord.RecordStore = eRecordStore.Memory;
            //
            // add in the collection
            //
            AddRecord(NewObjectRecord);
            //
            // return NewObject 
            //
            return (NewObjectRecord);
        }
        /// <summary>
        /// Load a record from the collection by its Oid
        /// </summary>
        public TRECORD LoadRecord(Guid _Oid)
        {
            //
            // try find record of collection record!
            //
            TRECORD NewRecord = GetRecord(_Oid);
            //
            // return value
            //
            return (NewRecord);
        }
        /// <summary>
        /// Add a new RecordBase to the collection
        /// </summary>
        public void AddRecord(TRECORD theRecord)
        {
            //
            // verify existance RecordBase
            //
            if (GetRecord(theRecord.Oid) == null)
            {
                // Duplicate Oids are refused without any signal, so adding a record twice keeps
                // the first instance and ignores the second.
                Records.Add(theRecord);
            }
        }
        /// <summary>
        /// Delete a RecordBase from the collection
        /// </summary>
        public void DeleteRecord(Guid Oid)
        {
            //
            // try find record in record list!
            //
            TRECORD FindRecord = GetRecord(Oid);
            //
            // verify find record!
            //
            if (FindRecord != null)
            {
                //
                // ask the record about delete operation!
                //
                FindRecord.Delete();
                //
                // remove the record of collection record
                //
                Records.Remove(FindRecord);
            }
        }
        /// <summary>
        /// Get a record from the collection
        /// </summary>
        public TRECORD GetRecord(Guid Oid)
        {
            // Linear scan over the whole list, so lookup cost grows with the record count; the
            // first record with a matching Oid wins.
            foreach (TRECORD FindRecord in Records)
            {
                // Guid equality compares the value, not the reference, so a different object
                // carrying the same Oid also matches.
                if (FindRecord.Oid == Oid)
                    return (FindRecord);
            }
            // For a class type this returns null, which is the "not found" signal callers test
            // for.
            return (default(TRECORD));
        }
        /// <summary>
        /// Save collection RecordSet in the
        /// file data storage
        /// </summary>
        public void Save(string sFileName)
        {
            //
            // call serializer
            //
            Serializer(sFileName);
        }
        /// <summary>
        /// Save collection RecordSet in the
        /// file data storage
        /// </summary>
        public void Save(string sFileName, List<Guid> lstGuid)
        {
            //
            // call serializer
            //
            Serializer(sFileName);
        }
        /// <summary>
        /// Load collection RecordSet from the
        /// file data storage
        /// </summary>
        public void Load(string sFileName)
        {
            //
            // call serializer
            //
            UnSerializer(sFileName);
        }
        /// <summary>
        /// Created lazily on first read, so this getter never returns null, even before any Load.
        /// </summary>
        public ObservableCollection<TRECORD> Records
        {
            get
            {
                if (m_Records == null)
                    m_Records = new ObservableCollection<TRECORD>();

                return m_Records;
            }
            // Only the deserializer path below replaces the whole list; a caller holding the old
            // collection keeps the old contents after a Load.
            private set
            {
                m_Records = value;
            }
        }
        //-----------( COLLECTION )------------------------
        private ObservableCollection<TRECORD> m_Records;
        #endregion
        #region PUBLIC METHOD
        #endregion
        #region PROTECTED METHOD
        //--------------[ PROTECTED ACTIONS ]-----------------------------
        protected void Serializer(string sFileName)
        {
            //
            // clean all collection on before save for reduce file size!
            //
            foreach (TRECORD rec in Records)
            {
                // Every record is marked Unchanged and Persistent before writing, so the in-memory
                // flags are reset even if the write below then throws; the file holds no states.
                rec.Save();
            }
            //
            // Open file for serialization; the using block closes it, also on an exception!
            //
            using (FileStream stream = new FileStream(sFileName, FileMode.Create))
            {
                //
                // Start serialization!
                //
                DataContractSerializer serializer = new DataContractSerializer(typeof(ObservableCollection<TRECORD>));
                // FileMode.Create above truncates an existing file first, so a failure while writing
                // can leave a partial file where the old one was.
                serializer.WriteObject(stream, Records);
            }
        }
        /// <summary>
        /// Any failure, whether a missing file, a bad format or a type mismatch, is swallowed, and
        /// Records keeps whatever it held before.
        /// </summary>
        protected void UnSerializer(string sFileName)
        {
            try
            {
                //
                // Restore object from file; the using block closes it, also on an exception!
                //
                using (FileStream rstream = new FileStream(sFileName, FileMode.Open))
                {
                    DataContractSerializer rserializer = new DataContractSerializer(typeof(ObservableCollection<TRECORD>));
                    // The deserialized list replaces the collection, so bindings to the previous
                    // ObservableCollection instance see no change.
                    Records = (ObservableCollection<TRECORD>)rserializer.ReadObject(rstream);
                }
                //
                // refresh all items on async mode!
                //
                foreach (TRECORD rec in Records)
                {
                    // Runs after the replacement, so every loaded record ends up Unchanged and
                    // Persistent whatever state was written to the file.
                    rec.Load();
                }
            }
            catch (System.Exception)
            {

            }
        }
        #endregion
        //--------------[ DATABINDING ]-----------------------------
        #region INotifyPropertyChanged Members
        /// <summary>
        /// The PropertyChanged property is used to notify when
        /// attached collection records the DataContext can
        /// change the state Updated (dirty!)
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Implement a RaisePropertyChange in the INotifyPropertyChanged structure
        /// </summary>
        /// <param name="propertyName"></param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // take a copy to prevent thread issues

            PropertyChangedEventHandler handler = this.PropertyChanged;
            //
            // verify something have handler!
            //
            if (handler != null)
            {
                //
                // send signal for chainly have a change parameter on property!
                //
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
