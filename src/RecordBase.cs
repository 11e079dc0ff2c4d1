using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace BRAVITRA.ObjectsStore
{
    #region CONTRACT IRECORD
    /// <summary>
    /// IRecord define the base of contract for all child RecordBase.
    /// </summary>
    public interface IRecord
    {
        /// <summary>
        /// Oid is the guid unique identifiant record number!
        /// Used the name for be compatible with NHibernate
        /// system 
        /// </summary>
        [DataMember]
        System.Guid Oid { get; set; }
        /// <summary>
        /// RecordState is the life time of owner. Help the driver
        /// what's to do with record
        /// </summary>
        [DataMember]
        eRecordState RecordState { get; set; }
        /// <summary>
        /// RecordStore is the life time to live of owner. Help the driver
        /// what's to do with record
        /// </summary>
        [DataMember]
        eRecordStore RecordStore { get; set; }
        #region PUBLIC METHOD
        /// <summary>
        /// The DataConnextIsDirty indicate if a data value is changing!
        /// </summary>
        bool IsDirty();
        /// <summary>
        /// The Save(), Load(), Delete() is a method contract that help to
        /// associate the object state in a record driver contract!
        /// </summary>
        void Save();
        /// <summary>
        /// The Save(), Load(), Delete() is a method contract that help to
        /// associate the object state in a record driver contract!
        /// </summary>
        void Load();
        /// <summary>
        /// The Save(), Load(), Delete() is a method contract that help to
        /// associate the object state in a record driver contract!
        /// </summary>
        void Delete();
        /// <summary>
        /// The RecordLock complete the functionnality gestion access
        /// that prevent thread async access!
        /// </summary>
        void Lock();
        /// <summary>
        /// The RecordLock complete the functionnality gestion access
        /// that prevent thread async access!
        /// </summary>
        void UnLock();
        /// <summary>
        /// The RecordLock complete the functionnality gestion access
        /// that prevent thread async access!
        /// </summary>
        bool IsLock();
        #endregion
    }
    #endregion
    #region CLASS RECORDBASE()
    /// <summary>
    /// RecordBase is the base of a IRecord contract!
    /// </summary>
    [DataContract]
    public class RecordBase<TRECORD> : IRecord, INotifyPropertyChanged
        where TRECORD : IRecord, new()
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor
        /// </summary>
        public RecordBase()
        {
            // Order matters: the fields start at the enum's first value, Created, so this
            // assignment differs from it and raises a change; with no handler attached yet, the
            // state stays Unchanged.
            RecordState = eRecordState.Unchanged;
            // Memory equals the default field value, so this assignment raises nothing.
            RecordStore = eRecordStore.Memory;
        }
        #endregion
        #region CONTRACT IRECORD ACCESSOR METHOD
        /// <summary>
        /// The Oid property is unique record key. This property is important
        /// for search recordset in collection.
        /// </summary>
        [DataMember]
        public System.Guid Oid
        {
            // The Oid is the only key used for lookup and duplicate checks in the record sets.
            get
            {
                return (m_Oid);
            }
            set
            {
                // The guard stops a repeated equal value from raising an event and from turning an
                // Unchanged record into Updated.
                if (m_Oid != value)
                {
                    m_Oid = value;
                    // With a listener attached, this raise also moves an Unchanged record to
                    // Updated.
                    RaisePropertyChanged("Oid");
                }
            }
        }
        /// <summary>
        /// The RecordState property indicate how RecordBase is managed
        /// by the system of records.
        /// </summary>
        public eRecordState RecordState
        {
            get
            {
                return m_RecordState;
            }
            set
            {
                // Setting the same state again is a no-op and raises nothing.
                if (m_RecordState != value)
                {
                    m_RecordState = value;
                    // This notification never marks the record Updated itself.
                    RaisePropertyChanged("RecordState");
                }
            }
        }
        /// <summary>
        /// The RecordStore property indicate how RecordBase is managed
        /// by the system of records.
        /// </summary>
        public eRecordStore RecordStore
        {
            get
            {
                return m_RecordStore;
            }
            set
            {
                if (m_RecordStore != value)
                {
                    m_RecordStore = value;
                    // Like RecordState, a change here never marks the record Updated.
                    RaisePropertyChanged("RecordStore");
                }
            }
        }
        #endregion
        #region PRIVATE METHOD
        #endregion
        #region PUBLIC METHOD
        /// <summary>
        /// IsDirty can to find if their since a time or its check (Save)
        /// value has changed!
        /// </summary>
        public bool IsDirty()
        {
            // Created, Updated and Deleted all count as dirty; only Unchanged is clean.
            return (RecordState != eRecordState.Unchanged);
        }
        /// <summary>
        /// The Save()! is called after a successful update or insert in your record!
        /// </summary>
        public void Save()
        {
            // The state and store notifications below leave the record Unchanged.
            RecordState = eRecordState.Unchanged;
            RecordStore = eRecordStore.Persistent;

            // These explicit raises repeat the setter notifications for listeners.
            RaisePropertyChanged("RecordState");
            RaisePropertyChanged("RecordStore");
        }
        /// <summary>
        /// The Load()! is called after a memory access of record!
        /// </summary>
        public void Load()
        {
            // The same sequence as Save, so a loaded record ends Unchanged and Persistent.
            RecordState = eRecordState.Unchanged;
            RecordStore = eRecordStore.Persistent;

            RaisePropertyChanged("RecordState");
            RaisePropertyChanged("RecordStore");
        }
        /// <summary>
        /// The method Delete() indicate a record is deleted in a memory
        /// but not in a store (File, SQL, Rest)
        /// </summary>
        public void Delete()
        {
            // The record is only marked here; removing it from a list is left to the caller.
            RecordState = eRecordState.Deleted;
            RecordStore = eRecordStore.Memory;

            RaisePropertyChanged("RecordState");
            RaisePropertyChanged("RecordStore");
        }
        /// <summary>
        /// The method are a mecanism for prevent concurencial writing!
        /// </summary>
        public void Lock()
        {
            // This is a plain flag with no synchronization; nothing in these classes checks it
            // before writing.
            m_Lock = true;
        }
        /// <summary>
        /// The method are a mecanism for prevent concurencial writing!
        /// </summary>
        public void UnLock()
        {
            m_Lock = false;
        }
        /// <summary>
        /// Indicate if record is in a lock state!
        /// </summary>
        public bool IsLock()
        {
            return (m_Lock);
        }
        #endregion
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
            //
            // take a copy to prevent thread issues
            //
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
                //
                // Signal record has changed, but not for its own state or store!!
                //
                if (RecordState == eRecordState.Unchanged && propertyName != "RecordState" && propertyName != "RecordStore")
                    RecordState = eRecordState.Updated;
            }
        }
        #endregion
        //-----------( PRIVATE )------------------------
        private bool m_Lock;
        /// <summary>
        /// Oid is the only field with a DataMember attribute on its property, so
        /// DataContractSerializer writes only it; state and store are rebuilt on Load.
        /// </summary>
        private System.Guid m_Oid;
        private eRecordState m_RecordState;
        private eRecordStore m_RecordStore;
    }
    #endregion
}
