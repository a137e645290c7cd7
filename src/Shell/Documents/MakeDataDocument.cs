/*
 * Holds flat key=value data in a case-insensitive dictionary. It loads that data through
 * MakeDataReader from a path, stream, reader or string, and writes it back as one KEY=VALUE line
 * per pair. Every Load and Parse overload ends in Read, which drains the reader into a plain
 * dictionary that the constructor then copies.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Documents
{
    public sealed class MakeDataDocument
    {
        private readonly Dictionary<String, String> _dictionary;

        /// <summary>
        /// Exposes the live dictionary, so edits made through it change what Save writes.
        /// </summary>
        public IDictionary<String, String> Dictionary
        {
            get { return this._dictionary; }
        }

        public MakeDataDocument() :
            this(new Dictionary<String, String>())
        {
        }

        public MakeDataDocument(IDictionary<String, String> dictionary)
        {
            if (dictionary == null)
                throw new ArgumentNullException("dictionary");

            // The given pairs are copied, so later changes to the caller's dictionary don't reach
            // this document. Lookups then ignore case, so "link_with" finds "LINK_WITH". Keys that
            // differ only in case make this copy throw ArgumentException.
            this._dictionary = new Dictionary<String, String>(dictionary, StringComparer.OrdinalIgnoreCase);
        }

        public static MakeDataDocument Load(String path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return Load(stream);
            }
        }

        public static MakeDataDocument Load(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // Disposing the reader also disposes the stream it wraps, so the caller's stream is
            // closed when this returns.
            using (var reader = new MakeDataReader(stream))
            {
                return Load(reader);
            }
        }

        public static MakeDataDocument Load(MakeDataReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            var values = Read(reader);

            var document = new MakeDataDocument(values);
            return document;
        }

        public static MakeDataDocument Parse(String text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            using (var reader = new MakeDataReader(text))
            {
                var values = Read(reader);
                return new MakeDataDocument(values);
            }
        }

        private static IDictionary<String, String> Read(MakeDataReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            var values = new Dictionary<String, String>();
            while (reader.Read())
            {
                // Add throws ArgumentException on a key seen twice, so input that repeats a key
                // fails to load instead of keeping either value.
                values.Add(reader.Key, reader.Value);
            }

            return values;
        }

        public void Save(String path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                Save(stream);
            }
        }

        public void Save(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // Disposing the StreamWriter flushes the output and also closes the passed stream.
            using (var writer = new StreamWriter(stream))
            {
                Save(writer);
            }
        }

        public void Save(TextWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            foreach (var pair in this._dictionary)
            {
                // No spaces are written around '='. MakeDataReader trims both sides, so pairs
                // without outer spaces read back unchanged, though the line order follows
                // dictionary enumeration.
                writer.WriteLine("{0}={1}", pair.Key, pair.Value);
            }
        }
    }
}
