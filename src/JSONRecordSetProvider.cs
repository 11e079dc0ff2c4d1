using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Newtonsoft.Json;

namespace BRAVITRA.ObjectsStore
{
    /// <summary>
    /// DataContext()
    /// </summary>
    /// <typeparam name="TRECORD"></typeparam>
    public class JSONRecordSetProvider<TRECORD> : IRecordSet<TRECORD>
        where TRECORD : RecordBase<TRECORD>, new()
    {
        /// <summary>
        /// One shared instance per TRECORD type, created on first call to CreateRecordSetProvider;
        /// every caller of the factory gets the same object and the same list.
        /// </summary>
        public static IRecordSet<TRECORD> m_Instance = null;

        #region PRIVATE CONSTRUCTOR
        /// <summary>
        /// Constructor
        /// </summary>
        private JSONRecordSetProvider()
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
                m_Instance = new JSONRecordSetProvider<TRECORD>();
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
            // Assigned after the Oid setter has run, so the record ends in the Created state.
            NewObjectRecord.RecordState = eRecordState.Created;
            // The record stays Memory until Serializer marks it Persistent.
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
                // A record whose Oid is already present is ignored without any signal.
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
            // Linear scan; the first record with a matching Oid is returned.
            foreach (TRECORD FindRecord in Records)
            {
                if (FindRecord.Oid == Oid)
                    return (FindRecord);
            }
            // Null for a class type, meaning not found.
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
        /// Created lazily, so this getter never returns null.
        /// </summary>
        public ObservableCollection<TRECORD> Records
        {
            get
            {
                if (m_Records == null)
                    m_Records = new ObservableCollection<TRECORD>();

                return m_Records;
            }
            // Only UnSerializer assigns through this setter, with the list read from the file.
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
                // All records are marked Unchanged and Persistent before the write, and stay so
                // even if the write below fails.
                rec.Save();
            }
            //
            // Open file for serialization!
            //
            JsonSerializer serializer = new JsonSerializer();
            // StreamWriter overwrites an existing file, and the using blocks close it even on an
            // exception.
            using (StreamWriter sw = new StreamWriter(sFileName))
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                // Json.NET writes the public properties, so RecordState and RecordStore are stored
                // as their enum numbers.
                serializer.Serialize(writer, Records);
            }
        }
        /// <summary>
        /// Every exception is swallowed, so a bad or missing file leaves Records unchanged with no
        /// error reported.
        /// </summary>
        protected void UnSerializer(string sFileName)
        {
            try
            {
                //
                // Restore object from file!
                //
                JsonSerializer rserializer = new JsonSerializer();
                // The deserialized list replaces the records held in memory.
                using (StreamReader sr = new StreamReader(sFileName))
                using (JsonReader reader = new JsonTextReader(sr))
                {
                    Records = (ObservableCollection<TRECORD>)rserializer.Deserialize(reader, typeof(ObservableCollection<TRECORD>));
                }
                //
                // refresh all items on async mode!
                //
                foreach (TRECORD rec in Records)
                {
                    // These are the records read from the file.
                    rec.Load();
                }
            }
            catch(System.Exception)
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
