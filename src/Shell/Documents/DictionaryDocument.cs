/*
 * Parses a whitespace-separated table of feature, interface and library names into
 * DictionaryDocumentEntry values. The Load overloads chain from file path to stream to TextReader,
 * and Parse wraps a string in a StringReader. From each source, Read pulls lines and ReadLine
 * turns each usable line into an entry. Lines that are blank, commented or malformed are skipped
 * silently rather than reported. The entry struct compares equal on all three names but sorts by
 * feature name only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Documents
  {
    public class DictionaryDocument
      {
        private readonly List<DictionaryDocumentEntry> _entries;

        public IList<DictionaryDocumentEntry> Entries
          {
            get
              {
                return (_entries);
              }
          }
        public DictionaryDocument()
          : this(Enumerable.Empty<DictionaryDocumentEntry>())
          {
          }
        public DictionaryDocument(IEnumerable<DictionaryDocumentEntry> entries)
          {
            if (entries == null)
              throw new ArgumentNullException("entries");
            // Copying into a list forces the lazy Read iterator to run now, which matters in
            // Parse, where the StringReader is disposed right after this constructor returns.
            _entries = new List<DictionaryDocumentEntry>(entries);
          }
        public static DictionaryDocument Load(string path)
          {
            if (path == null)
              throw new ArgumentNullException("path");
            DictionaryDocument result;
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
              {
                result = Load(stream);
              }
            return (result);
          }
        public static DictionaryDocument Load(Stream stream)
          {
            if (stream == null)
              throw new ArgumentNullException("stream");
            DictionaryDocument obj;
            using (StreamReader reader = new StreamReader(stream))
              {
                obj = Load(reader);
              }
            return (obj);
          }
        public static DictionaryDocument Load(TextReader reader)
          {
            if (reader == null)
              throw new ArgumentNullException("reader");
            IEnumerable<DictionaryDocumentEntry> entries = Read(reader);
            DictionaryDocument obj = new DictionaryDocument(entries);
            return (obj);
          }
        public static DictionaryDocument Parse(string text)
          {
            if (text == null)
              throw new ArgumentNullException("text");
            DictionaryDocument obj;
            using (StringReader reader = new StringReader(text))
              {
                var entries = Read(reader);
                obj = new DictionaryDocument(entries);
              }
            return (obj);
          }
        /// <summary>
        /// Returns null for any line that is not an entry. Lines are trimmed first, so an indented
        /// "# note" or "// note" still counts as a comment.
        /// </summary>
        protected static DictionaryDocumentEntry? ReadLine(string line)
          {
            if (line == null)
              throw new ArgumentNullException("line");
            line = line.Trim();
            if (line == string.Empty)
              return (null);
            if (line.StartsWith("#", StringComparison.OrdinalIgnoreCase))
              return (null);
            if (line.StartsWith("//", StringComparison.OrdinalIgnoreCase))
              return (null);
            string[] tokens = line.Split(new[]
                  {
                    '\t',
                    ' ',
                  }, StringSplitOptions.RemoveEmptyEntries);
            // A line must have exactly three fields: "Feat IFace Lib.dll" becomes an entry, but
            // "Feat IFace" or "Feat IFace Lib.dll extra" is dropped. Because of this, names that
            // contain spaces cannot be written.
            if (tokens.Length != 3)
              return (null);
            DictionaryDocumentEntry entry = new DictionaryDocumentEntry()
              {
                FeatureName = tokens[0].Trim(),
                InterfaceName = tokens[1].Trim(),
                LibraryName = (tokens[2].Trim()),
              };
            return (entry);
          }
        /// <summary>
        /// Lazy: nothing is read until the sequence is enumerated, and ReadLine's null results are
        /// filtered out so that only entries with all three fields reach the caller.
        /// </summary>
        protected static IEnumerable<DictionaryDocumentEntry> Read(TextReader reader)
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
    /// <summary>
    /// A mutable value type, so setting a property on a copy leaves the original, or an entry
    /// stored in a list, unchanged.
    /// </summary>
    public struct DictionaryDocumentEntry : IEquatable<DictionaryDocumentEntry>, IComparable<DictionaryDocumentEntry>, IComparable
      {
        private string _featureName;
        private string _interfaceName;
        private string _libraryName;

        public string FeatureName
          {
            get
              {
                return (_featureName);
              }
            set
              {
                _featureName = value;
              }
          }
        public string InterfaceName
          {
            get
              {
                return (_interfaceName);
              }
            set
              {
                _interfaceName = value;
              }
          }
        public string LibraryName
          {
            get
              {
                return (_libraryName);
              }
            set
              {
                _libraryName = value;
              }
          }
        public override bool Equals(object obj)
          {
            if (!(obj is DictionaryDocumentEntry))
              return (false);
            return (Equals((DictionaryDocumentEntry)obj));
          }
        /// <summary>
        /// Hashes exactly the three fields that Equals compares, with null counting as 0, so equal
        /// entries get equal hash codes. Changing a property after the entry has been added to a
        /// hash set or dictionary breaks its lookup.
        /// </summary>
        public override int GetHashCode()
          {
            int hash = 17;
            hash = (hash * 23) + (FeatureName != null ? FeatureName.GetHashCode() : 0);
            hash = (hash * 23) + (InterfaceName != null ? InterfaceName.GetHashCode() : 0);
            hash = (hash * 23) + (LibraryName != null ? LibraryName.GetHashCode() : 0);
            return (hash);
          }
        public static bool operator ==(DictionaryDocumentEntry left, DictionaryDocumentEntry right)
          {
            if (ReferenceEquals(left, null))
              {
                return (ReferenceEquals(right, null));
              }
            return (left.Equals(right));
          }
        public static bool operator !=(DictionaryDocumentEntry left, DictionaryDocumentEntry right)
          {
            return (!(left == right));
          }
        /// <summary>
        /// Each name is compared with object.Equals, which is ordinal and case-sensitive for
        /// strings; two nulls match, and null versus "" does not.
        /// </summary>
        public bool Equals(DictionaryDocumentEntry other)
          {
            if (ReferenceEquals(null, other))
              return (false);
            if (ReferenceEquals(this, other))
              return (true);
            if (!object.Equals(other.FeatureName, FeatureName))
              return (false);
            if (!object.Equals(other.InterfaceName, InterfaceName))
              return (false);
            if (!object.Equals(other.LibraryName, LibraryName))
              return (false);
            return (true);
          }
        /// <summary>
        /// Orders by FeatureName alone, ordinally, so two entries with the same feature but
        /// different libraries compare as 0 even though Equals returns false for them.
        /// </summary>
        public int CompareTo(DictionaryDocumentEntry other)
          {
            return (string.Compare(FeatureName, other.FeatureName, StringComparison.Ordinal));
          }
        /// <summary>
        /// Anything that is not a DictionaryDocumentEntry, null included, throws ArgumentException
        /// instead of being ordered.
        /// </summary>
        public int CompareTo(object obj)
          {
            if (!(obj is DictionaryDocumentEntry))
              throw new ArgumentException("Object is not a DictionaryDocumentEntry");
            return (CompareTo((DictionaryDocumentEntry)obj));
          }
      }
  }
