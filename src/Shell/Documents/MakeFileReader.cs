/*
 * Reads .mk source one entry at a time. '#' comments are cut off, lines without '=' are skipped,
 * and a trailing backslash joins the following lines into one value. After each Read that returns
 * true, Key and Value hold that entry. A false Read means the input is exhausted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Documents
{
    public class MakeFileReader : IDisposable
    {
        private readonly TextReader _reader;

        protected TextReader Reader
        {
            get
            {
                return this._reader;
            }
        }

        public String Key { get; protected set; }

        public String Value { get; protected set; }

        public MakeFileReader(String content)
        {
            if (content == null)
                throw new ArgumentNullException("content");

            this._reader = new StringReader(content);
        }

        public MakeFileReader(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            this._reader = new StreamReader(stream);
        }

        /// <summary>
        /// Cuts at the first '#' anywhere on the line, including one inside a value, so "A = x#y"
        /// yields the value "x".
        /// </summary>
        private static String RemoveComment(String line)
        {
            if (line == null)
                return null;

            var index_of_comment = line.IndexOf('#');
            if (index_of_comment != -1)
            {
                line = line.Substring(0, index_of_comment);
            }

            return line;
        }

        public virtual Boolean Read()
        {
            var line = RemoveComment(this.Reader.ReadLine());
            // Comments are removed before the '=' test, so "# A = 1" is skipped entirely.
            while (line != null && !line.Contains('='))
            {
                line = RemoveComment(this.Reader.ReadLine());
            }

            if (line == null)
                return false;

            var index_of_equal = line.IndexOf('=');
            var key = line.Substring(0, index_of_equal).Trim();
            var value = new StringBuilder();
            line = line.Substring(index_of_equal + 1);
            while (line != null)
            {
                // Only text before the first backslash is kept, and anything after it on that line
                // is dropped. A continuation line counts as value text even if it contains '=', so
                // it never starts a new entry.
                var index_of_backslash = line.IndexOf('\\');
                if (index_of_backslash == -1)
                {
                    // Read until this entry's end.
                    value.Append(line.Trim());
                    line = null;
                }
                else
                {
                    // Each piece is trimmed and joined with one space, as make does, so "a \"
                    // followed by "b" gives "a b".
                    value.Append(line.Substring(0, index_of_backslash).Trim());
                    if (value.Length > 0 && value[value.Length - 1] != ' ')
                        value.Append(' ');
                    // If the input ends right after a backslash, ReadLine gives null and the loop
                    // ends with what has been gathered so far.
                    line = RemoveComment(this.Reader.ReadLine());
                }
            }

            this.Key = key;
            // TrimEnd removes the space appended after the last continued piece, so "X = a \" at
            // end of input gives "a".
            this.Value = value.ToString().TrimEnd();
            return true;
        }

        public virtual Task<Boolean> ReadAsync()
        {
            return Task.Factory.StartNew(() => Read());
        }

        public virtual void Close()
        {
            this.Reader.Close();
        }

        public void Dispose()
        {
            this.Reader.Dispose();
        }
    }
}
