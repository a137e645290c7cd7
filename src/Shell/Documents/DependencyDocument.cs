/*
 * Reads a dependency list from a file, stream, reader or string and keeps only the absolute paths.
 * Each Load overload opens its source and passes it down to the TextReader form. Read walks the
 * text line by line, and ReadLine splits each line on ';' and filters the tokens. The constructor
 * copies the filtered sequence into a list that callers can then change through Paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Documents
  {
    public class DependencyDocument
      {
        private readonly List<string> _paths;

        public IList<string> Paths
          {
            get
              {
                return (_paths);
              }
          }
        public DependencyDocument()
          : this(Enumerable.Empty<string>())
          {
          }
        public DependencyDocument(IEnumerable<string> paths)
          {
            if (paths == null)
              throw new ArgumentNullException("paths");
            // The list copy runs the deferred Read iterator straight away, so every line is read
            // here, while the caller's reader is still open.
            _paths = new List<string>(paths);
          }
        public static DependencyDocument Load(string path)
          {
            if (path == null)
              throw new ArgumentNullException("path");
            DependencyDocument obj;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
              {
                obj = Load(stream);
              }
            return (obj);
          }
        public static DependencyDocument Load(Stream stream)
          {
            if (stream == null)
              throw new ArgumentNullException("stream");
            DependencyDocument obj;
            using (TextReader reader = new StreamReader(stream))
              {
                obj = Load(reader);
              }
            return (obj);
          }
        /// <summary>
        /// This overload does not dispose the reader, so the caller stays responsible for closing
        /// it.
        /// </summary>
        public static DependencyDocument Load(TextReader reader)
          {
            if (reader == null)
              throw new ArgumentNullException("reader");
            IEnumerable<string> entries = Read(reader);
            DependencyDocument obj = new DependencyDocument(entries);
            return (obj);
          }
        public static DependencyDocument Parse(string text)
          {
            if (text == null)
              throw new ArgumentNullException("text");
            DependencyDocument obj;
            using (StringReader reader = new StringReader(text))
              {
                var entries = Read(reader);
                obj = new DependencyDocument(entries);
              }
            return (obj);
          }
        /// <summary>
        /// Empty tokens are dropped by the split, and tokens are not trimmed, so " C:\x" with a
        /// leading space does not count as absolute. For example, "C:\a;lib\b;\\srv\c" yields
        /// "C:\a" and "\\srv\c", and drops the relative "lib\b".
        /// </summary>
        protected static IEnumerable<string> ReadLine(string line)
          {
            if (line == null)
              throw new ArgumentNullException("line");
            string[] tokens = line.Split(new[]
                  {
                    ';',
                  }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string token in tokens)
              {
                // A drive-letter prefix such as "D:" marks an absolute path, and so does a leading
                // backslash, which covers rooted paths like "\x" and UNC paths like "\\srv\share".
                bool isAbsolutePath = Regex.IsMatch(token, @"^([a-zA-Z]:)");
                if (!isAbsolutePath)
                  {
                    isAbsolutePath = Regex.IsMatch(token, @"^(\\)");
                  }
                if (!isAbsolutePath)
                  continue;
                yield return (token);
              }
          }
        protected static IEnumerable<string> Read(TextReader reader)
          {
            if (reader == null)
              throw new ArgumentNullException("reader");
            string line;
            while ((line = reader.ReadLine()) != null)
              {
                foreach (var path in ReadLine(line))
                  {
                    yield return (path);
                  }

              }
          }
      }
  }
