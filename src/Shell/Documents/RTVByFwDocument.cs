/*
 * Builds an in-memory list of entries from a text source, one entry per non-blank line, each
 * stamped with a framework name and a build date. The path-based Load uses the file name as the
 * framework name and the file's last write time as the date, then passes an open stream down
 * through the stream and reader overloads. Parse does the same from a string. Read yields entries
 * lazily through ReadLine, and the constructor copies them, so construction must finish before the
 * reader is disposed. The entry struct is equal on date, path and framework, and it sorts by path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Documents {

    public class RTVByFwDocument {
        public IList<RTVDictionaryDocumentEntry> Entries {
            get {
                return _entries;
            }
        }

        /// <summary>
        /// Starts with an empty list that callers can still add to through Entries.
        /// </summary>
        public RTVByFwDocument() : this(Enumerable.Empty<RTVDictionaryDocumentEntry>()) {}

        public RTVByFwDocument(IEnumerable<RTVDictionaryDocumentEntry> entries) {
            if (entries == null) throw new ArgumentNullException("entries");
            // Copying runs the lazy Read enumeration here. Entries returns this same list, so
            // edits through it change the document.
            _entries = new List<RTVDictionaryDocumentEntry>(entries);
        }

        public static RTVByFwDocument Load(string path) {
            if (path == null) throw new ArgumentNullException("path");

            // compute FwName
            String FwName= Path.GetFileName(path);
            // Every entry gets the file's last write time as its BuildDate, not the time of
            // loading.
            DateTime modifTime = File.GetLastWriteTime(path);

            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read)) {
                return Load(fs,FwName,modifTime);
            }
        }

        public static RTVByFwDocument Load(Stream stream, String fwName, DateTime modifTime) {
            if (stream == null) throw new ArgumentNullException("stream");
            // Disposing the StreamReader also closes the stream that was passed in.
            using (StreamReader reader = new StreamReader(stream)) {
                return Load(reader,fwName,modifTime);
            }
        }

        public static RTVByFwDocument Load(TextReader reader, String FwName, DateTime modifTime) {
            if (reader == null) throw new ArgumentNullException("reader");

            // Read is deferred, and the constructor enumerates it while the callers' using blocks
            // still hold the reader open.
            IEnumerable<RTVDictionaryDocumentEntry> entries = Read(reader,FwName,modifTime);
            RTVByFwDocument doc = new RTVByFwDocument(entries);
            return doc;
        }

        public static RTVByFwDocument Parse(string text, String FwName, DateTime modifTime) {
            if (text == null) throw new ArgumentNullException("text");
            // The document is built inside the using block so the deferred Read runs before the
            // StringReader is disposed.
            using (StringReader reader = new StringReader(text)) {
                IEnumerable<RTVDictionaryDocumentEntry> entries = Read(reader,FwName,modifTime);

                return new RTVByFwDocument(entries);
            }
        }

        protected static Nullable<RTVDictionaryDocumentEntry> ReadLine(String line, String FwName, DateTime modifTime) {
            if (line == null) throw new ArgumentNullException("line");

            // Blank and whitespace-only lines return null and are skipped. For example, "  a.dll "
            // becomes FilePath "a.dll".
            line = line.Trim();
            if (line == String.Empty)
                return null;

            // BuildDate is the "G" pattern (short date, long time) in the current culture, so the
            // same time reads differently under different cultures.
            RTVDictionaryDocumentEntry dictEntry = new RTVDictionaryDocumentEntry {
                FilePath = line.Trim(),
                BuildDate = modifTime.ToString("G", CultureInfo.CurrentCulture),
                Framework = FwName,
                Selection = false
            };

            return dictEntry;
        }

        protected static IEnumerable<RTVDictionaryDocumentEntry> Read(TextReader reader, String FwName, DateTime modifTime) {
            if (reader == null) throw new ArgumentNullException("reader");

            String line;
            // Each line gives at most one entry, in the order the lines are read.
            while ((line = reader.ReadLine()) != null) {
                Nullable<RTVDictionaryDocumentEntry> entry = ReadLine(line, FwName, modifTime);
                if (entry.HasValue)
                    yield return entry.Value;
            }
        }

        private readonly List<RTVDictionaryDocumentEntry> _entries;
    }


    /// <summary>
    /// Selection takes no part in equality or ordering. Ordering looks only at FilePath, so two
    /// entries can compare as 0 and still be unequal.
    /// </summary>
    public struct RTVDictionaryDocumentEntry : IEquatable<RTVDictionaryDocumentEntry>, IComparable<RTVDictionaryDocumentEntry>, IComparable {
        public string BuildDate {
            get => _BuildDate;
            set => _BuildDate = value;
        }

        public string FilePath {
            get => _FilePath;
            set => _FilePath = value;
        }

        public string Framework {
            get => _Framework;
            set => _Framework = value;
        }

        public bool Selection {
            get => _Selection;
            set => _Selection = value;
        }

        public override bool Equals(object obj) {
            if (!(obj is RTVDictionaryDocumentEntry)) return false;

            return Equals((RTVDictionaryDocumentEntry)obj);
        }

        /// <summary>
        /// Each field's hash is folded in as hash*23+h from a seed of 17, and unchecked lets the
        /// products wrap. A null field adds 0.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                int hashCode = 17;
                // Selection is left out, as in Equals, so equal entries hash alike.
                hashCode = hashCode * 23 + (BuildDate != null ? BuildDate.GetHashCode() : 0);
                hashCode = hashCode * 23 + (FilePath != null ? FilePath.GetHashCode() : 0);
                hashCode = hashCode * 23 + (Framework != null ? Framework.GetHashCode() : 0);
                return hashCode;
            }
        }
        /// <summary>
        /// The result comes down to the field comparison in Equals(entry).
        /// </summary>
        public static bool operator ==(RTVDictionaryDocumentEntry left, RTVDictionaryDocumentEntry right) {
            if (ReferenceEquals(left, null)) {
                return ReferenceEquals(right, null);
            }
            return left.Equals(right);
        }

        public static bool operator !=(RTVDictionaryDocumentEntry left, RTVDictionaryDocumentEntry right) {
            return !(left == right);
        }

        public bool Equals(RTVDictionaryDocumentEntry other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Object.Equals treats two null fields as equal and a null against a non-null as
            // unequal.
            if (!Object.Equals(other.BuildDate, BuildDate)) return false;
            if (!Object.Equals(other.FilePath, FilePath)) return false;
            if (!Object.Equals(other.Framework, Framework)) return false;
            return true;
        }

        public int CompareTo(RTVDictionaryDocumentEntry other) {
            // Ordinal and case-sensitive, so "B.dll" sorts before "a.dll", and a null FilePath
            // sorts before any string.
            return String.Compare(FilePath, other.FilePath, StringComparison.Ordinal);
        }

        public int CompareTo(object obj) {
            // Any other type, and null, throws instead of returning an ordering.
            if (!(obj is RTVDictionaryDocumentEntry)) throw new ArgumentException("Object is not a DictionaryDocumentEntry");
            return CompareTo((RTVDictionaryDocumentEntry)obj);
        }

        private string _BuildDate;
        private string _FilePath;
        private string _Framework;
        private bool _Selection;
    }
}
