/*
 * Locates the executable a load module produces and lists the names it imports. GetBuildOutput
 * reads the module's makefile on each call, takes the settings for the requested architecture, and
 * builds the output path under the workspace. GetDependencies relies on that path, then parses the
 * file as a portable executable. A module whose BUILD setting is present and not YES yields no
 * output, and so no dependencies.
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
    public class LoadModule : ModuleBase
    {
        public LoadModule( string path, FileInfo makeFile)
            : base( path, makeFile )
        {
        }

        public override FileInfo GetBuildOutput( string architecture)
        {
            if (architecture == null)
            {
                throw new ArgumentNullException("architecture");
            }

            FileInfo file = null;
            MakeFileDocument document = MakeFileDocument.Load( this.MakeFile.OpenRead() );
            IDictionary<string,string> pairs = GetKeyValuePairsForArchitecture( document.KeyValuesPairs, architecture);
            // A PROGRAM_NAME setting overrides the name derived from the module directory.
            string moduleName = null;
            if(pairs.ContainsKey("PROGRAM_NAME"))
            {
                moduleName = pairs["PROGRAM_NAME"];
            }
            else
            {
                moduleName =GetModuleNameWithoutExtension(this.Path);
            }
            // Building is assumed unless BUILD is set to something other than YES (in any case);
            // in that case null is returned.
            if(!pairs.ContainsKey("BUILD") || string.Equals(pairs["BUILD"], "YES", StringComparison.OrdinalIgnoreCase) )
            {
                if ( string.Equals(architecture, "INTEL_A", StringComparison.OrdinalIgnoreCase) || string.Equals(architecture, "WIN_B64", StringComparison.OrdinalIgnoreCase) )
                {
                    // With architecture INTEL_A, PROGRAM_NAME calc and workspace C:\ws, this
                    // resolves to C:\ws\INTEL_A\code\bin\calc.exe. The trailing backslash on the
                    // base makes the relative path resolve beneath the workspace instead of
                    // replacing its last segment.
                    string outputPath= string.Format(@".\{0}\code\bin\{1}.exe", architecture, moduleName);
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
            if ( !buildOutput.Exists )
            {
                throw new System.Exception( string.Format("Cannot find build output file {0}. Please rebuild the workspace", buildOutput.Name ));
            }
            using( BinaryReader reader = buildOutput.OpenData() )
            {
                PortableExecutableReader PEReader= new PortableExecutableReader( reader );
                // ToArray reads every import while the reader is still open, before using disposes
                // it.
                dependencies = PEReader.ImportNames.ToArray();
            }

            return dependencies;
        }
    }
}
