/*
 * Locates the DLL a shared library module produces and lists the names it imports, following the
 * same steps as LoadModule but with a .dll extension. GetBuildOutput rereads the makefile on each
 * call and applies the settings for the architecture. GetDependencies uses its result, returning
 * nothing when the module is not built and throwing when the built file is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using QuavaNex.VisualStudio.IDE.Business.Shell.Documents;
using QuavaNex.VisualStudio.Common.Foundation;
using QuavaNex.VisualStudio.Common.Infrastructure;
using FileInfo = QuavaNex.VisualStudio.Common.Foundation.FileInfo;
namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model
{
    public class SharedLibraryModule : ModuleBase
    {
        public SharedLibraryModule( string path, FileInfo makeFile)
            : base( path, makeFile )
        {
        }

        public override FileInfo GetBuildOutput(string architecture)
        {
            if (architecture == null)
            {
                throw new ArgumentNullException("architecture");
            }

            FileInfo file = null;
            MakeFileDocument document = MakeFileDocument.Load( this.MakeFile.OpenRead() );
            IDictionary<string,string> pairs = GetKeyValuePairsForArchitecture( document.KeyValuesPairs, architecture);
            string moduleName = null;
            // A PROGRAM_NAME setting for the architecture wins over the name taken from the module
            // directory path.
            if(pairs.ContainsKey("PROGRAM_NAME"))
            {
                moduleName = pairs["PROGRAM_NAME"];
            }
            else
            {
                moduleName =GetModuleNameWithoutExtension(this.Path);
            }
            // An absent BUILD key counts as YES; any other value skips the build and leaves the
            // result null.
            if(!pairs.ContainsKey("BUILD") || string.Equals(pairs["BUILD"], "YES", StringComparison.OrdinalIgnoreCase) )
            {
                // Only INTEL_A and WIN_B64 map to an output location; any other architecture
                // throws NotImplementedException.
                if ( string.Equals(architecture, "INTEL_A", StringComparison.OrdinalIgnoreCase) || string.Equals(architecture, "WIN_B64", StringComparison.OrdinalIgnoreCase) )
                {
                    string outputPath= string.Format(@".\{0}\code\bin\{1}.dll", architecture, moduleName);
                    Uri uri= new Uri( new Uri(this.Framework.Workspace.Path+"\\"), outputPath);
                    file = new FileInfo(uri.LocalPath);
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
            return(file);
        }

        public override IEnumerable<string> GetDependencies( string architecture )
        {
            if ( architecture == null )
            {
                throw new ArgumentNullException("architecture");
            }

            IEnumerable<string> dependencies = null;
            FileInfo buildOutput = GetBuildOutput(architecture);
            // A module that is not built (null build output) has no dependencies.
            if ( buildOutput == null )
            {
                return Enumerable.Empty<string>();
            }
            // Reaching here means the module should be built, so a missing file signals that the
            // workspace needs rebuilding rather than an unbuilt module.
            if ( !buildOutput.Exists )
            {
                throw new System.Exception( string.Format("Cannot find build output file {0}. Please rebuild the workspace", buildOutput.Name ));
            }
            using( BinaryReader reader = buildOutput.OpenData() )
            {
                PortableExecutableReader PEReader= new PortableExecutableReader( reader );
                // The import list is copied into an array so it survives disposal of the reader.
                dependencies = PEReader.ImportNames.ToArray();
            }

            return dependencies;
        }
    }
}
