using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BRAVITRA.ObjectsStore
{
    /// <summary>
    /// Record set attached to an IOC record set provider
    /// </summary>
    /// <typeparam name="TRECORD"></typeparam>
    public class RecordSetBase<TRECORD> : IRecordSet<TRECORD>, INotifyPropertyChanged
        where TRECORD : RecordBase<TRECORD>, new()
    {
        //--------------[ PRIVATE ]-----------------------------
        static IRecordSet<TRECORD> m_iocRecordSetProvider = null;
        //--------------[ PUBLIC ACTIONS ]-----------------------------
        #region IRECORDSET INTERFACE
        /// <summary>
        /// Create a record for the RecordSet
        /// </summary>
        public TRECORD CreateRecord()
        {
            //
            // create the record through the IOC provider
            //
            TRECORD NewRecord = RecordSetProvider.CreateRecord();
            //
            // add to my current collection attached
            //
            if (NewRecord != null)
                Records.Add(NewRecord);
            //
            // return the record for have more operation if need.
            //
            return (NewRecord);
        }
        /// <summary>
        /// Load a record through the provider by its Oid
        /// </summary>
        public TRECORD LoadRecord(Guid _Oid)
        {
            //
            // load the record through the IOC provider
            //
            TRECORD NewRecord = RecordSetProvider.LoadRecord(_Oid);
            //
            // add to my current collection attached, unless it is there already
            //
            if (NewRecord != null && !Records.Contains(NewRecord))
                Records.Add(NewRecord);
            //
            // return the record for have more operation if need.
            //
            return (NewRecord);
        }
        /// <summary>
        /// Add a new RecordBase to the collection
        /// </summary>
        public void AddRecord(TRECORD _theRecord)
        {
            //
            // add record in localise Records!
            //
            Records.Add(_theRecord);
            //
            // hand it to the provider, which ignores an Oid that it holds
            //
            RecordSetProvider.AddRecord(_theRecord);
            //
            // refresh record collection
            //
            RaisePropertyChanged("Records");
        }
        /// <summary>
        /// Delete a RecordBase from the collection
        /// </summary>
        public void DeleteRecord(Guid _Oid)
        {
            //
            // find record to delete!
            //
            TRECORD FindRecord = GetRecord(_Oid);
            //
            // verify find record!
            //
            if (FindRecord == null)
                return;
            //
            // verify in local record, which one record has's find!
            //
            Records.Remove(FindRecord);
            //
            // call methode Delete() on global and local!
            //
            RecordSetProvider.DeleteRecord(_Oid);
            //
            // refresh database record due to the change.
            //
            RaisePropertyChanged("Records");
        }
        /// <summary>
        /// Get a record from the collection by _Oid
        /// </summary>
        public TRECORD GetRecord(Guid _Oid)
        {
            //
            // call the provider interface for found!
            //
            return (RecordSetProvider.GetRecord(_Oid));
        }
        /// <summary>
        /// Save collection RecordSet in the
        /// file data storage
        /// </summary>
        public void Save(string sFileName)
        {
            //
            // dec
            //
            List< Guid> lstGuid = new List<Guid>();
            //
            // search and save all modified obect guid dans lstGuid var!
            //
            foreach (TRECORD rec in Records)
            {
                // Dirty Oids are collected, but both providers save the whole list and ignore this
                // selection.
                if (rec.IsDirty())
                    lstGuid.Add(rec.Oid);
            }
            //
            // Start save
            //
            Save(sFileName, lstGuid);
        }
        /// <summary>
        /// Save collection RecordSet in the
        /// file data storage
        /// </summary>
        public void Save(string sFileName, List<Guid> lstGuid)
        {
            //
            // if ok start save
            //
            RecordSetProvider.Save(sFileName, lstGuid);
        }
        /// <summary>
        /// Load collection RecordSet from the
        /// file data storage
        /// </summary>
        public void Load(string sFileName)
        {
            // The provider reloads first; the local list is then rebuilt from the provider's list.
            RecordSetProvider.Load(sFileName);
            //
            // clear current record on set
            //
            Records.Clear();
            //
            // advance save all RecordBase!
            //
            foreach (TRECORD rec in RecordSetProvider.Records)
            {
                // The same instances are shared with the provider, so state changes through either
                // list show in both.
                Records.Add(rec);
            }
            // Fires only on this set's own event, after the whole rebuild, not once per record.
            RaisePropertyChanged("Records");
        }

        //--------------[ PUBLIC PROPERTY ]-----------------------------
        /// <summary>
        /// Property Records a set of TRECORD currently attached to the record set.
        /// </summary>
        public ObservableCollection<TRECORD> Records
        {
            get
            {
                if (m_Records == null)
                    m_Records = new ObservableCollection<TRECORD>();

                return m_Records;
            }
            private set
            {
                m_Records = value;
            }
        }
        #endregion
        //-----------( COLLECTION )------------------------
        private ObservableCollection<TRECORD> m_Records;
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
        //
        // Property Gestion IOC record set provider!
        //
        public static IRecordSet<TRECORD> RecordSetProvider
        {
            // This is static per TRECORD, so every RecordSetBase of one record type shares one
            // provider; it must be set before any record-set call, or those calls throw a
            // NullReferenceException.
            get
            {
                return (m_iocRecordSetProvider);
            }
            set
            {
                m_iocRecordSetProvider = value;
            }
        }
    }
}
