// Stand-in for Db4objects.Db4o (db4o object database; not served by any registry here): only the members
// Ipc600 calls. Each stored object is appended to the file as one line: its type name, a space, and the
// base64 of its XmlSerializer form.
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Db4objects.Db4o
{
    public interface IObjectContainer
    {
        void Store(object obj);
        bool Close();
    }

    public static class Db4oFactory
    {
        public static IObjectContainer OpenFile(string databaseFileName)
        {
            return new FileObjectContainer(databaseFileName);
        }
    }

    internal class FileObjectContainer : IObjectContainer
    {
        private StreamWriter writer;

        public FileObjectContainer(string path)
        {
            writer = new StreamWriter(path, true, new UTF8Encoding(false));
        }

        public void Store(object obj)
        {
            Type type = obj.GetType();
            MemoryStream ms = new MemoryStream();
            new XmlSerializer(type).Serialize(ms, obj);
            writer.WriteLine(type.FullName + " " + Convert.ToBase64String(ms.ToArray()));
        }

        // True if the file was open.
        public bool Close()
        {
            if (writer == null)
                return false;
            writer.Dispose();
            writer = null;
            return true;
        }
    }
}
