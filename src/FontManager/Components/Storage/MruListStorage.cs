using FontManager.ViewModel;
using System;
using System.IO;

namespace FontManager.Components.Storage
{
    /// <summary>
    /// Klasse zur Verwaltung der persistenten Speicherung der Datei "Zuletzt verwendet"- Liste.
    /// </summary>
    class MruListStorage : BinaryIsolatedStorage
    {
        /// <summary>
        /// Dateiname
        /// </summary>
        private const string FILE_NAME = "MruList";

        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public MruListStorage()
        {
            // Setting FileName also builds the storage path, so Store/Load must not run before
            // this.
            FileName = FILE_NAME;
        }

        /// <summary>
        /// Speicherung
        /// </summary>
        /// <param name="items">Zeilen der Datei "Zuletzt verwendet"- Liste</param>
        public bool Store(MruItemVM[] items)
        {
            if (items == null) { throw new ArgumentNullException("items"); }
            // Initialisierung

            MemoryStream ms = new MemoryStream();

            // StoreStream is called inside the using block, while the writer and memory stream are
            // still open. Disposing the writer closes ms.
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                // Anzahl der Elemente
                bw.Write(items.Length);

                // Text von Mru-Item, Dateipfad
                foreach (MruItemVM mruItem in items)
                {
                    // BinaryWriter.Write(string) throws on null, so Text and FilePath must be set.
                    // The layout is a count followed by pairs of strings.
                    bw.Write(mruItem.Text);
                    bw.Write(mruItem.FilePath);
                }
                return StoreStream(ms);
            }
        }

        /// <summary>
        /// Ladevorgang
        /// </summary>
        /// <param name="items">Zeilen der Datei "Zuletzt verwendet"- Liste</param>
        public bool Load(out MruItemVM[] items)
        {
            items = new MruItemVM[0];
            // Initialisierung
            MemoryStream ms;
            if (LoadStream(out ms))
            {
                try
                {
                    using (BinaryReader br = new BinaryReader(ms))
                    {
                        // Anzahl der Elemente
                        var numberOfRows = br.ReadInt32();
                        // The count is read from the file. A corrupt or truncated file throws
                        // while reading and ends in the catch.
                        items = new MruItemVM[numberOfRows];
                        for (int i = 0; i < numberOfRows; i++)
                        {
                            var mruItem = new MruItemVM();
                            mruItem.Text = br.ReadString();
                            mruItem.FilePath = br.ReadString();
                            items[i] = mruItem;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On a read error, items may hold a partly filled array, and some entries may
                    // be null.
                    Error = ex.Message;
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
