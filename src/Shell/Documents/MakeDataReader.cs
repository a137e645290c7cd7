/*
 * Forward-only reader over key=value lines. After each successful Read, Key and Value hold the
 * current pair. It has no '#' comment or backslash continuation handling.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Documents
{
    public class MakeDataReader : IDisposable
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

        public MakeDataReader(String content)
        {
            if (content == null)
                throw new ArgumentNullException("content");

            this._reader = new StringReader(content);
        }

        public MakeDataReader(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            this._reader = new StreamReader(stream);
        }

        /// <summary>
        /// Returns false at end of input and leaves Key and Value at their last values. The line is
        /// split at the first '=', so "A = b=c" gives key "A" and value "b=c", both trimmed.
        /// </summary>
        public virtual Boolean Read()
        {
            var line = this._reader.ReadLine();
            // Lines without '=', blank ones among them, are skipped.
            while (line != null && line.IndexOf('=') == -1)
                line = this._reader.ReadLine();
            if (line == null)
                return false;

            var index_of_equal = line.IndexOf('=');
            var key = line.Substring(0, index_of_equal).Trim();
            var value = new StringBuilder();

            var str = line.Substring(index_of_equal + 1);
            value.Append(str.Trim());

            this.Key = key;
            this.Value = value.ToString();
            return true;
        }

        public virtual Task<Boolean> ReadAsync()
        {
            // Runs Read as a separate task over the same TextReader, so a caller must await one
            // call before starting the next.
            return Task.Factory.StartNew(() => Read());
        }

        public virtual void Close()
        {
            this.Reader.Close();
        }

        public void Dispose()
        {
            // When this reader was built on a stream, disposing it through the StreamReader also
            // disposes that stream.
            this.Reader.Dispose();
        }
    }
}
