/*
 * Represents a workspace directory identified by its path. The constructor stores the path and
 * derives Name from its last backslash segment. GetPrerequisites reads an architecture-specific
 * install configuration file from the directory, and EnumerateFrameworks lazily yields the
 * subdirectories that look like frameworks. Equality and hashing depend on Path alone, so
 * IsInternal and Name do not affect whether two instances match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model
  {
    public class Workspace : IEquatable<Workspace>
      {
        private string _path;
        private string _name;
        private bool _isInternal;

        public string Path
          {
            get
              {
                return (_path);
              }
          }
        public string Name
          {
            get
              {
                return (_name);
              }
          }
        public bool IsInternal
          {
            get
              {
                return (_isInternal);
              }
            set
              {
                _isInternal = value;
              }
          }
        public Workspace(string path)
          {
            if (path == null)
              throw new ArgumentNullException("path");
            _path = path;
            _name = ExtractName(_path);
          }
        /// <summary>
        /// Returns the text after the last backslash, or null when there is none. For example,
        /// "C:\ws\Main" gives "Main" and "Main" gives null.
        /// </summary>
        public static string ExtractName(string path)
          {
            if (path == null)
              throw new ArgumentNullException("path");
            int pos = path.LastIndexOf('\\');
            return (pos > -1 ? path.Substring(pos + 1) : null);
          }
        /// <summary>
        /// The list always starts with the workspace path itself. When the file for the given
        /// architecture, such as "Install_config_x64", is missing, that path is the only entry.
        /// </summary>
        public virtual IReadOnlyList<string> GetPrerequisites(string architecture)
          {
            if (architecture == null)
              throw new ArgumentNullException("architecture");
            List<string> prerequisites = new List<string>()
              {
                Path,
              };
            string filePath = System.IO.Path.Combine(Path, string.Format("Install_config_{0}", architecture));
            if (File.Exists(filePath))
              {
                using (StreamReader reader = new StreamReader(File.OpenRead(filePath)))
                  {
                    string line = reader.ReadLine();
                    while (line != null)
                      {
                        // Lines starting with "<Install>" are skipped. Every other line is split
                        // on ';' with empty pieces kept, so "a;b;" adds "a", "b" and "".
                        if ((line != null) && !line.StartsWith("<Install>"))
                          {
                            string[] items = line.Split(';');
                            foreach (string item in items)
                              {
                                prerequisites.Add(item);
                              }
                          }
                        line = reader.ReadLine();
                      }
                  }
              }
            return (prerequisites);
          }
        /// <summary>
        /// Lazy: the directory is scanned only while the result is enumerated, and only its
        /// immediate subdirectories are checked.
        /// </summary>
        public IEnumerable<Framework> EnumerateFrameworks()
          {
            IEnumerable<string> directories = Directory.EnumerateDirectories(Path);
            foreach (string directory in directories)
              {
                // A directory counts as a framework when one of its own subdirectories has a path
                // ending in "IdentityCard".
                bool isFramework = Directory.EnumerateDirectories(directory).FirstOrDefault(subdir => subdir.EndsWith("IdentityCard")) != null;
                if (isFramework)
                  {
                    Framework framework = new Framework(directory);
                    yield return (framework);
                  }
              }
          }
        public override string ToString()
          {
            return (string.Format("{0}", Path));
          }
        public override bool Equals(object obj)
          {
            if (!(obj is Workspace))
              return (false);
            return (Equals((Workspace)obj));
          }
        /// <summary>
        /// Uses only Path, the same field Equals compares, so equal workspaces hash alike; a null
        /// path would hash as 17 * 23 = 391.
        /// </summary>
        public override int GetHashCode()
          {
            int hash = 17;
            hash = (hash * 23) + (Path != null ? Path.GetHashCode() : 0);
            return (hash);
          }
        /// <summary>
        /// Path comparison is ordinal and case-sensitive, so the same folder written with different
        /// casing or a trailing backslash counts as a different workspace.
        /// </summary>
        public bool Equals(Workspace other)
          {
            if (ReferenceEquals(null, other))
              return (false);
            if (ReferenceEquals(this, other))
              return (true);
            if (!object.Equals(other.Path, Path))
              return (false);
            return (true);
          }
      }
  }
