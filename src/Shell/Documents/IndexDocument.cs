/*
 * Parses pipe-delimited index lines into IndexDocumentEntry values. The file, stream and string
 * entry points all reduce to a TextReader, which Read walks line by line. ReadLine checks the
 * shape of each line and returns null for lines that do not fit. The constructor copies the
 * results into a list that callers can change through Entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Documents
  {
    public class IndexDocument
      {
        private readonly List<IndexDocumentEntry> _entries;

        public IList<IndexDocumentEntry> Entries
          {
            get
              {
                return (_entries);
              }
          }
        public IndexDocument()
          : this(Enumerable.Empty<IndexDocumentEntry>())
          {
          }
        public IndexDocument(IEnumerable<IndexDocumentEntry> entries)
          {
            if (entries == null)
              throw new ArgumentNullException("entries");
            // Materialising the sequence here reads the whole source before Parse disposes its
            // StringReader.
            _entries = new List<IndexDocumentEntry>(entries);
          }
        public static IndexDocument Load(string path)
          {
            if (path == null)
              throw new ArgumentNullException("path");
            IndexDocument obj;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
              {
                obj = Load(stream);
              }
            return (obj);
          }
        public static IndexDocument Load(Stream stream)
          {
            if (stream == null)
              throw new ArgumentNullException("stream");
            IndexDocument obj;
            using (StreamReader reader = new StreamReader(stream))
              {
                obj = Load(reader);
              }
            return (obj);
          }
        public static IndexDocument Load(TextReader reader)
          {
            if (reader == null)
              throw new ArgumentNullException("reader");
            IEnumerable<IndexDocumentEntry> entries = Read(reader);
            IndexDocument obj = new IndexDocument(entries);
            return (obj);
          }
        public static IndexDocument Parse(string text)
          {
            if (text == null)
              throw new ArgumentNullException("text");
            IndexDocument obj;
            using (StringReader reader = new StringReader(text))
              {
                var entries = Read(reader);
                obj = new IndexDocument(entries);
              }
            return (obj);
          }
        /// <summary>
        /// The expected shape is "Name|Type Context|Framework/page|Description"; any fields after
        /// the fourth are ignored. For example, "Foo|class public|Fw/foo.htm|Does things" gives
        /// Name "Foo", Type "class", Context "public", Framework "Fw", Uri "Fw/foo.htm" and
        /// Description "Does things".
        /// </summary>
        protected static IndexDocumentEntry? ReadLine(string line)
          {
            if (line == null)
              throw new ArgumentNullException("line");
            string[] items = line.Split('|');
            // Too few fields, too few words in field 1, or no '/' in field 2 all make the line be
            // skipped rather than raise an error.
            if (items.Length < 4)
              return (null);
            string name = items[0];
            // The Uri keeps the whole of field 2, including the framework segment, while only
            // Description is trimmed; the other fields keep any surrounding spaces.
            string uri = items[2];
            string description = items[3].Trim();
            // Field 1 is split on single spaces without removing empty entries, so a double space
            // between Type and Context yields an empty Context.
            string[] properties = items[1].Split(' ');
            if (properties.Length < 2)
              return (null);
            string type = properties[0];
            string context = properties[1];
            string[] references = items[2].Split('/');
            if (references.Length < 2)
              return (null);
            string framework = references[0];
            // Name is field 0, Type and Context are the first two words of field 1, and Framework
            // is the part of field 2 before the first '/'.
            var entry = new IndexDocumentEntry()
              {
                Name = name,
                Type = type,
                Context = context,
                Framework = framework,
                Uri = new Uri(uri, UriKind.Relative),
                Description = description,
              };
            return (entry);
          }
        protected static IEnumerable<IndexDocumentEntry> Read(TextReader reader)
          {
            if (reader == null)
              throw new ArgumentNullException("reader");
            string line;
            while ((line = reader.ReadLine()) != null)
              {
                var entry = ReadLine(line);
                if (entry == null)
                  continue;
                yield return (entry.Value);
              }
          }
      }
  }
