using System;

namespace BRAVITRA.ObjectsStore
{
    #region SUPPORT ENUMERATION
    /// <summary>
    /// this enumeration indicate the state of the recordset;
    /// It's indicate if this object is created in memory are
    /// if it's updated, and important also is if it's deleted!!
    /// </summary>
    public enum eRecordState
    {
        /// <summary>
        /// Created is the first value, so it is the default for an uninitialised field.
        /// </summary>
        Created,
        /// <summary>
        /// This is the only clean state; IsDirty treats every other value as changed.
        /// </summary>
        Unchanged,
        Updated,
        Deleted
    }
    /// <summary>
    /// this enumeration indicate where the record lives: only in memory or persisted
    /// </summary>
    public enum eRecordStore
    {
        /// <summary>
        /// Memory is the default value for an uninitialised field.
        /// </summary>
        Memory,
        Persistent
    }
    #endregion

}
