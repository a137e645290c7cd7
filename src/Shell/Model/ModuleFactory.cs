/*
 * Decides which module class, if any, a directory holds by reading the module type from its
 * Imakefile.mk. The type value is matched case-insensitively against LOAD MODULE, SHARED LIBRARY
 * and CSHARP. A missing makefile or any other value gives null, which Framework.EnumerateModules
 * skips.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuavaNex.VisualStudio.Common.Foundation;
using QuavaNex.VisualStudio.IDE.Business.Shell.Documents;
using FileInfo = QuavaNex.VisualStudio.Common.Foundation.FileInfo;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model
{
    public static class ModuleFactory
    {
        public static ModuleBase Get( string path )
        {
            ModuleBase module=null;
            FileInfo imakeFile= new FileInfo(Path.Combine(path, "Imakefile.mk" ) );
            if(imakeFile.Exists)
            {
                MakeFileDocument document = MakeFileDocument.Load( imakeFile.OpenRead() );
                // Keys are compared exactly. With no match, FirstOrDefault gives the default pair
                // wrapped as a nullable, whose Value is null, so the null check below is what
                // rejects it.
                KeyValuePair<string,string>? pair = document.KeyValuesPairs.FirstOrDefault(kvp=>kvp.Key == ModuleBase.ModuleTypeKey);
                if ( pair.HasValue )
                {
                    string value = pair.Value.Value;
                    if (value != null)
                    {
                        if (string.Equals(value, "LOAD MODULE", StringComparison.OrdinalIgnoreCase) )
                        {
                            // The makefile found here is passed on, so the module can reread its
                            // settings later.
                            module = new LoadModule(path, imakeFile);
                        }
                        else if (string.Equals(value, "SHARED LIBRARY", StringComparison.OrdinalIgnoreCase))
                        {
                            module = new SharedLibraryModule( path, imakeFile);
                        }
                        else if (string.Equals(value, "CSHARP", StringComparison.OrdinalIgnoreCase))
                        {
                            module = new CSharpModule(path, imakeFile);
                        }
                    }
                }  
            }
            return(module);

        }
    }
}
