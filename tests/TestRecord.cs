using System.Runtime.Serialization;

namespace BRAVITRA.ObjectsStore.Tests
{
    /// <summary>
    /// A caller's record type. TTAG only makes a type of its own for each test, since a provider
    /// and a record set's provider are shared per record type and the tests run in parallel.
    /// </summary>
    [DataContract]
    public class TestRecord<TTAG> : RecordBase<TestRecord<TTAG>>
    {
        [DataMember]
        private string m_Name;

        public string Name
        {
            get
            {
                return (m_Name);
            }
            set
            {
                m_Name = value;
                RaisePropertyChanged("Name");
            }
        }
    }
}
