using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using QuavaNex.VisualStudio.Common.Foundation;
using QuavaNex.VisualStudio.IDE.Business.Shell.Documents;
using FileInfo = QuavaNex.VisualStudio.Common.Foundation.FileInfo;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model
{
    public class CSharpModule : ModuleBase
    {
        public CSharpModule(String path, FileInfo makeFile) :
            base(path, makeFile)
        {
        }

        public override FileInfo GetBuildOutput(String architecture)
        {
            if (architecture == null)
                throw new ArgumentNullException("architecture");

            FileInfo build_output = null;

            // The makefile is read again on every call, so edits on disk show up at once.
            var makefile = MakeFileDocument.Load(this.MakeFile.OpenRead());
            var pairs = GetKeyValuePairsForArchitecture(makefile.KeyValuesPairs, architecture);

            var module_name = default(String);
            // PROGRAM_NAME, when present, overrides the output name taken from the directory.
            if (pairs.ContainsKey("PROGRAM_NAME"))
            {
                module_name = pairs["PROGRAM_NAME"];
            }
            else
            {
                module_name = GetModuleNameWithoutExtension(this.Path);
            }

            // A missing BUILD key or YES, in any case, means build; any other value yields a null
            // output.
            if (!pairs.ContainsKey("BUILD") || String.Equals(pairs["BUILD"], "YES", StringComparison.OrdinalIgnoreCase))
            // Default is to build modules, and the BUILD key will override this behavior if set to NO.
            {
                // Only Windows architectures map to an output path here; the others throw.
                if (string.Equals(architecture, "INTEL_A", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(architecture, "WIN_B64", StringComparison.OrdinalIgnoreCase))
                {
                    // Resolved against the workspace; for example "Foo" on win_b64 gives
                    // <workspace>\win_b64\code\bin\Foo.dll.
                    var module_output = String.Format(@".\{0}\code\bin\{1}.dll", architecture, module_name);
                    // The trailing backslash makes the workspace URI a directory, so the relative
                    // path is added under it rather than replacing its last segment.
                    var workspace = new Uri(this.Framework.Workspace.Path + "\\");
                    var uri = new Uri(workspace, module_output);

                    // LocalPath is unescaped, so a workspace path with spaces stays as it is.
                    build_output = new FileInfo(uri.LocalPath);
                }
                else
                {
                    throw new NotImplementedException();
                }
            }

            return build_output;
        }

        public override IEnumerable<String> GetDependencies(String architecture)
        {
            if (architecture == null)
                throw new ArgumentNullException("architecture");

            IEnumerable<String> dependencies = null;

            var build_output = GetBuildOutput(architecture);
            // A module that is not built (BUILD not YES) has no build output and no dependencies.
            if (build_output == null)
                return Enumerable.Empty<String>();
            if (!build_output.Exists)
            {
                throw new Exception(String.Format("Cannot find build output file {0}. Please rebuild the workspace", build_output.Name));
            }

            // Loaded from the file's bytes, so the file is not locked and a rebuilt output is read
            // again.
            var assembly = Assembly.Load(File.ReadAllBytes(build_output.FullName));

            //Load the assembly from the current file
            dependencies = assembly.GetReferencedAssemblies().Select(a => a.Name);
            return dependencies;
        }
    }
}
