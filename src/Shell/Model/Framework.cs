/*
 * Represents a framework directory by its path and finds the modules inside it. The name is taken
 * once, at construction, from the text after the last backslash, and the owning workspace is built
 * on each access from the parent directory. EnumerateModules walks the immediate subdirectories
 * and hands each to ModuleFactory, yielding only those it recognises. Equality and hashing rest on
 * Path alone, so two instances with the same path string act as the same dictionary key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QuavaNex.VisualStudio.Common.Foundation;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model
{
    public class Framework : IEquatable<Framework>
    {
        #region attribute(s)
        private string _path;
        private string _name;
        #endregion
        #region property(s)
        public string Path
        {
            get{ return _path;}
        }
        public string Name
        {
            get{ return _name;}
        }
        /// <summary>
        /// A new Workspace is created on every read; for C:\ws\core the workspace path is C:\ws.
        /// </summary>
        public Workspace Workspace
        {
            get
            {
                string parentDirectory = Directory.GetParent(this.Path).FullName;
                return new Workspace(parentDirectory);
            }
        }
        #endregion

        #region constructor(s)
        public Framework(string path)
        {
            if ( path == null )
            {
                throw new ArgumentNullException("path");
            }

            _path = path;
            _name = GetName( _path );
        }
        #endregion

        #region static method(s)
        /// <summary>
        /// Returns null when the path has no backslash and an empty string when it ends with one;
        /// C:\ws\core gives core.
        /// </summary>
        public static string GetName(string path)
        {
            if ( path == null )
            {
                throw new ArgumentNullException("path");
            }

            int index = path.LastIndexOf('\\');
            string name;
            if ( index > -1 ){
                name = path.Substring( index+1);
            }else{
                name=null;
            }
            return name;
        }
        #endregion
        #region method(s)
        /// <summary>
        /// Directories are read lazily as the caller iterates, so nothing is listed until the first
        /// enumeration.
        /// </summary>
        public IEnumerable<ModuleBase> EnumerateModules()
        {
            IEnumerable<string> directories = Directory.EnumerateDirectories( this.Path );
            foreach(string directory in directories)
            {
               ModuleBase module = ModuleFactory.Get(directory);
                if(module==null)
                     continue;
               yield return module;
            }
        }
        #endregion
        #region override method(s)
        public override string ToString()
        {
            return string.Format("{0}", this.Path );
        }

        public override bool Equals(Object obj)
        {
            if (!(obj is Framework))
                return(false);
            return(Equals((Framework)obj));
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + (!object.ReferenceEquals(null,this.Path) ? this.Path.GetHashCode() : 0);
            return(hash);
        }
        #endregion

        #region IEquatable<Framework> Members

        public bool Equals(Framework other)
        {
            if (Object.ReferenceEquals(null, other))
                return(false);

            if (Object.ReferenceEquals(this, other))
                return(true);

            // object.Equals on two strings compares them ordinally, so paths that differ only in
            // case or in a trailing backslash are not equal.
            if (!object.Equals(other.Path, this.Path))
                return(false);
            return(true);
        }

        #endregion
    }
}
