// Stand-in for the phone's settings store, System.IO.IsolatedStorage.IsolatedStorageSettings, which
// only the Windows Phone SDK has. It holds just the members that KnightDataStorage calls. The values
// are kept in memory; Save writes them with DataContractSerializer to a file in the user's isolated
// storage, and the first use of ApplicationSettings reads that file back.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string SETTINGSFILE = "__ApplicationSettings";

        private static IsolatedStorageSettings m_ApplicationSettings = null;

        private Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (m_ApplicationSettings == null)
                {
                    m_ApplicationSettings = new IsolatedStorageSettings();
                    m_ApplicationSettings.Load();
                }
                return m_ApplicationSettings;
            }
        }

        public object this[string key]
        {
            get { return m_Values[key]; }
            set { m_Values[key] = value; }
        }

        public bool Contains(string key)
        {
            return m_Values.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return m_Values.Remove(key);
        }

        public void Save()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(store.CreateFile(SETTINGSFILE)))
            {
                // The first line names the types of the stored values, which the serializer has to
                // know to read them back.
                Type[] knownTypes = m_Values.Values.Where(value => value != null).Select(value => value.GetType()).Distinct().ToArray();
                writer.WriteLine(string.Join("|", knownTypes.Select(type => type.AssemblyQualifiedName)));
                using (XmlWriter xml = XmlWriter.Create(writer))
                {
                    new DataContractSerializer(typeof(Dictionary<string, object>), knownTypes).WriteObject(xml, m_Values);
                }
            }
        }

        private void Load()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(SETTINGSFILE))
                    return;

                using (StreamReader reader = new StreamReader(store.OpenFile(SETTINGSFILE, FileMode.Open, FileAccess.Read)))
                {
                    string typeNames = reader.ReadLine();
                    Type[] knownTypes = typeNames.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(name => Type.GetType(name, true)).ToArray();
                    using (XmlReader xml = XmlReader.Create(reader))
                    {
                        m_Values = (Dictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>), knownTypes).ReadObject(xml);
                    }
                }
            }
        }
    }
}

// KnightDataStorage.cs names this Silverlight namespace in a using; declaring it lets that file
// compile unchanged.
namespace System.Windows.Controls.Primitives
{
}
