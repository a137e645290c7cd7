using System;
using System.IO;

namespace QuavaNex.VisualStudio.Common.Foundation
{
    /// <summary>
    /// A file given by its path, over <see cref="System.IO.FileInfo"/>.
    /// </summary>
    public class FileInfo
    {
        private readonly System.IO.FileInfo _file;

        public Boolean Exists
        {
            get
            {
                return this._file.Exists;
            }
        }

        public String Name
        {
            get
            {
                return this._file.Name;
            }
        }

        public String FullName
        {
            get
            {
                return this._file.FullName;
            }
        }

        public FileInfo(String path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            this._file = new System.IO.FileInfo(path);
        }

        public Stream OpenRead()
        {
            return this._file.OpenRead();
        }

        /// <summary>
        /// Opens the file for binary reading; the caller disposes the reader.
        /// </summary>
        public BinaryReader OpenData()
        {
            return new BinaryReader(this.OpenRead());
        }
    }
}
