using System;
using System.IO;

namespace QuavaNex.VisualStudio.IDE.Business.Tests
{
    /// <summary>
    /// A temporary folder that the tests fill with workspace files; deleted on dispose.
    /// </summary>
    public sealed class TempWorkspace : IDisposable
    {
        public String Path { get; }

        public TempWorkspace(String name = "ws")
        {
            this.Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(this.Path);
        }

        /// <summary>
        /// Writes a file under the workspace, '/' separating the folders, and returns its full path.
        /// </summary>
        public String Write(String relativePath, String content)
        {
            var path = this.Combine(relativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Copies the assembly that holds the type, a real PE image, to a file under the workspace.
        /// </summary>
        public String CopyAssembly(String relativePath, Type type)
        {
            var path = this.Combine(relativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            File.Copy(type.Assembly.Location, path);
            return path;
        }

        public String Combine(String relativePath)
        {
            return System.IO.Path.Combine(this.Path, relativePath.Replace('/', System.IO.Path.DirectorySeparatorChar));
        }

        public void Dispose()
        {
            Directory.Delete(System.IO.Path.GetDirectoryName(this.Path), true);
        }
    }
}
