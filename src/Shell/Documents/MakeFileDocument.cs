using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Documents
{
    /// <summary>
    /// Provides access to a .mk document.
    /// </summary>
    public sealed class MakeFileDocument
    {
        #region Fields

        /// <summary>
        /// Kept as an ordered list instead of a dictionary, because the order of pairs and repeated
        /// keys both matter when OS sections are resolved later.
        /// </summary>
        private readonly List<KeyValuePair<String, String>> _keyValuesPairs;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The sequence of key-value pairs in the .mk document.
        /// </summary>
        public IList<KeyValuePair<String, String>> KeyValuesPairs
        {
            get
            {
                return this._keyValuesPairs;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Creates a new .mk document.
        /// </summary>
        public MakeFileDocument() :
            this(Enumerable.Empty<KeyValuePair<String, String>>())
        {
        }

        /// <summary>
        /// Creates a new .mk document with specfied entries.
        /// </summary>
        /// <param name="keyValuesPairs">The key-value pairs of the document.</param>
        public MakeFileDocument(IEnumerable<KeyValuePair<String, String>> keyValuesPairs)
        {
            if (keyValuesPairs == null)
                throw new ArgumentNullException("keyValuesPairs");

            // Takes a copy of the sequence, so a lazy source is walked only once and later changes
            // to it do not reach the document.
            this._keyValuesPairs = new List<KeyValuePair<String, String>>(keyValuesPairs);
        }

        #endregion Constructors

        #region Load

        /// <summary>
        /// Loads a .mk source file from a specified file path.
        /// </summary>
        /// <param name="path">A relative or absolute file path.</param>
        /// <returns>A <see cref="MakeFileDocument"/>.</returns>
        public static MakeFileDocument Load(String path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            // The stream is closed when this block ends, so the reader has to finish with it
            // inside the block.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return Load(stream);
            }
        }

        /// <summary>
        /// Loads a .mk source file from the specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <returns>A <see cref="MakeFileDocument"/>.</returns>
        public static MakeFileDocument Load(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // Disposing the reader also disposes the stream under it, including a stream the
            // caller passed in.
            using (var reader = new MakeFileReader(stream))
            {
                return Load(reader);
            }
        }

        /// <summary>
        /// Loads a .mk source file from the specified <paramref name="reader"/>.
        /// </summary>
        /// <param name="reader">A <see cref="MakeFileReader"/> that reads the document's content.</param>
        /// <returns>A <see cref="MakeFileDocument"/>.</returns>
        public static MakeFileDocument Load(MakeFileReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            var values = Read(reader);

            var document = new MakeFileDocument(values);
            return document;
        }

        /// <summary>
        /// Parses the specified text to a .mk document.
        /// </summary>
        /// <param name="text">Text containing the .mk source.</param>
        /// <returns>A <see cref="MakeFileDocument"/>.</returns>
        public static MakeFileDocument Parse(String text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            using (var reader = new MakeFileReader(text))
            {
                var values = Read(reader);
                return new MakeFileDocument(values);
            }
        }

        #endregion Load

        #region Reader

        /// <summary>
        /// Every pair is kept in file order, duplicates too; later entries are meant to win when
        /// the pairs are merged.
        /// </summary>
        private static IEnumerable<KeyValuePair<String, String>> Read(MakeFileReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            var values = new List<KeyValuePair<String, String>>();
            while (reader.Read())
            {
                // A duplicate key adds a second entry here rather than replacing the first.
                values.Add(new KeyValuePair<String, String>(reader.Key, reader.Value));
            }

            return values;
        }

        #endregion Reader

        #region Save

        /// <summary>
        /// Saves this document to the specified file path.
        /// </summary>
        /// <param name="path">A relative or absolute file path.</param>
        public void Save(String path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                Save(stream);
            }
        }

        /// <summary>
        /// Saves this document to the specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        public void Save(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            using (var writer = new StreamWriter(stream))
            {
                Save(writer);
            }
        }

        /// <summary>
        /// Saves this document using the specified <paramref name="writer"/>.
        /// </summary>
        public void Save(TextWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            // One "KEY = VALUE" line a pair, in the document's order, OS lines and repeated keys
            // included.
            foreach (var pair in this._keyValuesPairs)
            {
                writer.WriteLine("{0} = {1}", pair.Key, pair.Value);
            }
        }
        #endregion Save
    }
}
