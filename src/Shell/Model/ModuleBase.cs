/*
 * Base for a module: a directory path paired with its makefile, from whose path string the name,
 * extension and parent framework are derived. Subclasses supply build output and dependency
 * lookup, and can use GetKeyValuePairsForArchitecture to flatten makefile pairs under OS sections
 * for one architecture. GetDeclarations and GetLinkedModules read the generated .mkdata.mk under
 * Objects\<architecture>; the second resolves its entries to other modules through ModuleFactory.
 * Equality and hashing rest on Path alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QuavaNex.VisualStudio.Common.Foundation;
using QuavaNex.VisualStudio.IDE.Business.Shell.Documents;
using FileInfo = QuavaNex.VisualStudio.Common.Foundation.FileInfo;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model
{
    public abstract class ModuleBase : IEquatable<ModuleBase>
    {
        internal const String ModuleTypeKey = "BUILT_OBJECT_TYPE";

        private readonly String _path;
        private readonly String _name;
        private readonly FileInfo _makeFile;

        public abstract FileInfo GetBuildOutput(String architecture);
        public abstract IEnumerable<String> GetDependencies(String architecture);

        public String Path
        {
            get
            {
                return this._path;
            }
        }

        /// <summary>
        /// Gets the name of this module, which is the name of its directory.
        /// </summary>
        public String Name
        {
            get
            {
                return this._name;
            }
        }

        public String NameWithoutExtension
        {
            get
            {
                return GetModuleNameWithoutExtension(this._path);
            }
        }

        public String Extension
        {
            get
            {
                return GetModuleExtension(this._path);
            }
        }

        /// <summary>
        /// Builds a new Framework from the module directory's parent on each access, so repeated
        /// reads give separate instances.
        /// </summary>
        public Framework Framework
        {
            get
            {
                var parent = System.IO.Directory.GetParent(this.Path).FullName;
                return new Framework(parent);
            }
        }

        public FileInfo MakeFile
        {
            get
            {
                return this._makeFile;
            }
        }

        /// <summary>
        /// The makefile must exist at construction, otherwise an Exception is thrown before Path
        /// and Name are set.
        /// </summary>
        public ModuleBase(String path, FileInfo makeFile)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (makeFile == null)
                throw new ArgumentNullException("makeFile");

            this._makeFile = makeFile;
            if (!(this._makeFile.Exists))
            {
                throw new Exception("Path is not a module, no Imakefile.mk file was found.");
            }

            this._path = path;
            this._name = GetModuleName(this._path);
        }

        /// <summary>
        /// Takes the text after the last backslash, so "C:\ws\fw\Mod.cs" gives "Mod.cs". Forward
        /// slashes are not recognised. A path with no backslash gives null, and a trailing
        /// backslash gives "".
        /// </summary>
        public static String GetModuleName(String path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            var index_of_backslash = path.LastIndexOf('\\');
            var name = index_of_backslash > -1 ? path.Substring(index_of_backslash + 1) : null;
            return name;
        }

        /// <summary>
        /// Strips from the last dot, so "Lib.Core.cs" gives "Lib.Core". The result is null when the
        /// name is null or has no dot.
        /// </summary>
        public static String GetModuleNameWithoutExtension(String path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            String name_without_extension = null;
            var name = GetModuleName(path);

            if (name != null)
            {
                var index_of_dot = name.LastIndexOf('.');
                if (name != null && index_of_dot > -1)
                {
                    name_without_extension = (name.Substring(0, index_of_dot));
                }
            }

            return name_without_extension;
        }

        /// <summary>
        /// Keeps everything from the last dot, so "Mod.cs" gives ".cs". The result is null when
        /// there is no dot.
        /// </summary>
        public static String GetModuleExtension(String path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            var extension = default(String);
            var name = GetModuleName(path);
            if (name != null)
            {
                var index_of_dot = name.LastIndexOf('.');
                if (name != null && index_of_dot > -1)
                {
                    extension = name.Substring(index_of_dot);
                }
            }

            return extension;
        }

        /// <summary>
        /// The result's keys are case-sensitive, and later passes overwrite earlier values for the
        /// same key.
        /// </summary>
        protected static IDictionary<String, String> GetKeyValuePairsForArchitecture(IEnumerable<KeyValuePair<String, String>> keyValuePairs, String architecture)
        {
            if (keyValuePairs == null)
                throw new ArgumentNullException("keyValuePairs");

            if (architecture == null)
                throw new ArgumentNullException("architecture");

            var pairs = new Dictionary<String, String>();
            var operating_systems = new List<String>();
            // The null entry drives the first pass. It collects pairs that come before any OS
            // line, because os_specifier starts null and String.Equals(null, null) is true.
            operating_systems.Add(null);
            // Each known architecture adds its OS family and then the specific OS. An unrecognised
            // one adds nothing here, so only unconditioned pairs and its own section apply.
            if (architecture.Equals("aix_a", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("AIX");
            }
            else if (architecture.Equals("aix_a64", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("AIX");
            }
            else if (architecture.Equals("solaris_a", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("SOLARIS");
            }
            else if (architecture.Equals("solaris_b", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("SOLARIS");
            }
            else if (architecture.Equals("solaris_a64", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("SOLARIS");
            }
            else if (architecture.Equals("solaris_b64", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("SOLARIS");
            }
            else if (architecture.Equals("linux_a", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("LINUX");
            }
            else if (architecture.Equals("linux_b", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("LINUX");
            }
            else if (architecture.Equals("linux_a64", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("LINUX");
            }
            else if (architecture.Equals("linux_b64", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("LINUX");
            }
            else if (architecture.Equals("macos_b64", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("UNIX");
                operating_systems.Add("DARWIN");
            }
            else if (architecture.Equals("intel_a", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("WINDOWS");
                operating_systems.Add("WINDOWS_NT");
            }
            else if (architecture.Equals("win_b64", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("WINDOWS");
                operating_systems.Add("WINDOWS_NT");
            }
            else if (architecture.Equals("android_a", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("MOBILE");
                operating_systems.Add("ANDROID");
            }
            else if (architecture.Equals("iosdevice_a", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("MOBILE");
                operating_systems.Add("IOS");
            }
            else if (architecture.Equals("iossimul_a", StringComparison.OrdinalIgnoreCase))
            {
                operating_systems.Add("MOBILE");
                operating_systems.Add("IOS");
            }

            // Add current architecture to parse last in order to allow that architecture's entries to override
            // OS or OS specifier entries if they are specified.
            operating_systems.Add(architecture.ToUpperInvariant());

            // Scan for pairs matching our list of operating systems (including our architecture).
            //
            // Entries are in order such that values for the current architecture will always override
            // values for the OS or OS specifiers.
            foreach (var os in operating_systems)
            {
                // Reset on every pass, so each pass starts again from the pairs that precede any
                // OS line.
                var os_specifier = default(String);
                foreach (var kvp in keyValuePairs)
                {
                    // An OS line, matched case-sensitively on its key, sets the section for every
                    // following pair until the next OS line. There is no way back to the
                    // unconditioned section.
                    if (kvp.Key.Equals("OS"))
                    {
                        // Found an OS specifier entry.
                        os_specifier = kvp.Value;
                    }
                    else if (String.Equals(os_specifier, os, StringComparison.OrdinalIgnoreCase))
                    {
                        // Example for "linux_a" with pairs BUILD=YES, OS=UNIX, BUILD=NO,
                        // OS=LINUX_A, BUILD=MAYBE. The null pass sets YES, the UNIX pass sets NO,
                        // the LINUX pass sets nothing and the LINUX_A pass sets MAYBE, so MAYBE
                        // wins. For "intel_a" the result stays YES.
                        pairs[kvp.Key] = kvp.Value;
                    }
                }
            }

            return pairs;
        }

        public IEnumerable<String> GetDeclarations(String architecture)
        {
            // Reads Objects\<architecture>\.mkdata.mk under the module directory, so that file
            // must already exist.
            var mkdata = new FileInfo(System.IO.Path.Combine(this.Path, "Objects", architecture, ".mkdata.mk"));
            var mkdata_document = MakeDataDocument.Load(mkdata.OpenRead());

            String[] link_withs = null;
            if (mkdata_document.Dictionary.ContainsKey("LINK_WITH"))
            {
                // Single quotes are removed and the value is split on spaces with empty pieces
                // dropped, so "'a.lib' 'b.lib'" gives a.lib and b.lib.
                link_withs = mkdata_document.Dictionary["LINK_WITH"].Replace("'", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                link_withs = new String[0];
            }

            return link_withs;
        }

        /// <summary>
        /// This is an iterator: the file is opened only when enumeration starts, and each new
        /// enumeration reads it again.
        /// </summary>
        public IEnumerable<ModuleBase> GetLinkedModules(String architecture)
        {
            var mkdata = new FileInfo(System.IO.Path.Combine(this.Path, "Objects", architecture, ".mkdata.mk"));
            var mkdata_document = MakeDataDocument.Load(mkdata.OpenRead());

            String[] mod_linkwiths = null;
            if (mkdata_document.Dictionary.ContainsKey("MOD_LINKWITH"))
            {
                // MOD_LINKWITH names other keys in the same file, not modules directly.
                mod_linkwiths = mkdata_document.Dictionary["MOD_LINKWITH"].Replace("'", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                mod_linkwiths = new String[0];
            }

            foreach (var mod_linkwith in mod_linkwiths)
            {
                // Each named key must exist, or the indexer throws KeyNotFoundException. Its value
                // needs at least two space-separated tokens. Example: the value a "C:\ws\fw\Mod"
                // gives parts[1] as C:\ws\fw\Mod once the double quotes are removed.
                var parts = mkdata_document.Dictionary[mod_linkwith].Replace("'", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var directory = parts[1].Replace("\"", "");
                var module = ModuleFactory.Get(directory);
                // Directories that ModuleFactory.Get resolves to null are skipped, not reported.
                if (module != null)
                {
                    yield return module;
                }
            }
        }

        public override String ToString()
        {
            return String.Format("{0}", this.Path);
        }

        #region IEquatable<ModuleBase>

        public override Boolean Equals(Object obj)
        {
            // Instances of different subclasses can be equal when their Path matches, since the
            // runtime type is not compared.
            if (!(obj is ModuleBase))
                return false;
            return Equals((ModuleBase)obj);
        }

        public override int GetHashCode()
        {
            int hashCode = 17;
            // The hash uses only Path, matching Equals, so instances for the same path string land
            // together in sets and dictionaries.
            hashCode = hashCode * 23 + (Path != null ? Path.GetHashCode() : 0);
            return hashCode;
        }

        public Boolean Equals(ModuleBase other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The Path comparison is ordinal and case-sensitive, so "C:\A" and "c:\a" count as
            // different modules.
            if (!object.Equals(other.Path, Path)) return false;
            return true;
        }

        #endregion IEquatable<ModuleBase>
    }
}
