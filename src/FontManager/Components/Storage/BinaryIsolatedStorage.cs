/*
 * Serves as the base for classes that keep one file in the user's isolated storage for this
 * assembly, inside a directory named after the product. A subclass sets FileName, which builds the
 * file path, and then calls StoreObject and LoadObject for BinaryFormatter serialization, or
 * StoreStream and LoadStream for raw bytes. Apart from rejecting null arguments, these methods
 * catch every exception, leave its message in Error and return false instead of throwing.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Formatters.Binary;

namespace FontManager.Components.Storage
{
    abstract class BinaryIsolatedStorage
    {
        private string _dirName;
        private string _filePath;
        private IsolatedStorageFile _isoStore;
        private string _fileName;

        protected string FileName
        {
            get { return _fileName; }
            set
            {
                if (value == null) { throw new ArgumentNullException(); }
                _fileName = value;
                // The path is built only here, so FileName must be set before any Store or Load
                // call; until then _filePath is null.
                _filePath = _dirName + "\\" + _fileName;
            }
        }

        public string Error { get; protected set; }

        public BinaryIsolatedStorage()
        {
            // Error is emptied only here; a later successful call leaves an earlier failure
            // message in place.
            Error = "";
            _dirName = FontManager.Components.Helper.MyAssemblyInfo.ProductName();
            _isoStore = IsolatedStorageFile.GetUserStoreForAssembly();
            CheckDir();
        }

        protected bool CheckDir()
        {
            try
            {
                // With an empty product name no directory is created, and the path built in
                // FileName then starts with a backslash.
                if (_dirName != string.Empty)
                {
                    // Passing the name as the search pattern returns an empty array when the
                    // directory does not exist yet.
                    if (_isoStore.GetDirectoryNames(_dirName).Length == 0)
                    {
                        _isoStore.CreateDirectory(_dirName);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected bool StoreObject(object objStore)
        {
            if (objStore == null) { throw new ArgumentNullException("objStore"); }
            try
            {
                // FileMode.Create replaces an existing file, so each call writes the whole object
                // anew.
                using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(_filePath, FileMode.Create, _isoStore))
                {
                    var bf = new BinaryFormatter();
                    bf.Serialize(isoStream, objStore);
                }
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                return false;
            }
            return true;
        }

        protected bool LoadObject(out object objLoad)
        {
            objLoad = null;
            try
            {
                using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(_filePath, FileMode.Open, _isoStore))
                {
                    var bf = new BinaryFormatter();
                    objLoad = bf.Deserialize(isoStream);
                }
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                return false;
            }
            return true;
        }


        protected bool StoreStream(MemoryStream stream)
        {
            if (stream == null) { throw new ArgumentNullException("stream"); }
            try
            {
                using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(_filePath, FileMode.Create, _isoStore))
                {
                    // Rewinds first so that the full content is copied, even when the caller left
                    // the position at the end after writing.
                    stream.Seek(0, SeekOrigin.Begin);
                    stream.CopyTo(isoStream);
                }
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                return false;
            }
            return true;
        }

        protected bool LoadStream(out MemoryStream stream)
        {
            // The out stream is never null; on failure it may be empty or only partly filled, and
            // the return value tells whether to use it.
            stream = new MemoryStream();
            try
            {
                using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(_filePath, FileMode.Open, _isoStore))
                {
                    isoStream.CopyTo(stream);
                    stream.Seek(0, SeekOrigin.Begin); // wichtig für die Deserialisierung
                }
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                return false;
            }
            return true;
        }
    }
}
