using System;
using System.Runtime.Serialization;

using BRAVITRA.ObjectsStore;

namespace BRAVITRA.ObjectsStore.Example
{
    /// <summary>
    /// The caller's record type.
    /// </summary>
    [DataContract]
    public class Person : RecordBase<Person>
    {
        [DataMember]
        public string Name;
    }

    public static class Program
    {
        /// <summary>
        /// Loads the file named by the first argument, creates a Person for each further
        /// argument, saves to the same file and lists the records of the set.
        /// </summary>
        public static void Main(string[] args)
        {
            string sFileName = args[0];
            if (sFileName.EndsWith(".xml"))
                RecordSetBase<Person>.RecordSetProvider = SOAPRecordSetProvider<Person>.CreateRecordSetProvider();
            else
                RecordSetBase<Person>.RecordSetProvider = JSONRecordSetProvider<Person>.CreateRecordSetProvider();

            RecordSetBase<Person> people = new RecordSetBase<Person>();
            people.Load(sFileName);
            for (int i = 1; i < args.Length; i++)
                people.CreateRecord().Name = args[i];
            people.Save(sFileName);

            foreach (Person rec in people.Records)
                Console.WriteLine("{0} {1} {2} {3}", rec.Oid, rec.Name, rec.RecordState, rec.RecordStore);
        }
    }
}
