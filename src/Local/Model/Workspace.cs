/*
 * Local workspace type that keeps its base class's path-based identity and adds strongly typed
 * equality, so two instances with the same Path string compare equal.
 */
using System;

namespace QuavaNex.VisualStudio.IDE.Business.Local.Model
  {
    public class Workspace : Shell.Model.Workspace, IEquatable<Workspace>
      {
        public Workspace(string path)
          : base(path)
          {

          }
        /// <summary>
        /// The comparison is ordinal and case-sensitive on Path, so "C:\ws" and "c:\ws" are
        /// different workspaces.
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
