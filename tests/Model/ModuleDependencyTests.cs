using System.Linq;
using QuavaNex.VisualStudio.IDE.Business.Shell.Model;
using Xunit;

namespace QuavaNex.VisualStudio.IDE.Business.Tests.Model
{
    public class ModuleDependencyTests
    {
        [Fact]
        public void LoadModuleDependenciesAreTheImportsOfItsBuildOutput()
        {
            using (var ws = new TempWorkspace())
            {
                ws.Write("Fw/Fw.IdentityCard/IdentityCard.xml", "");
                ws.Write("Fw/Prog.m/Imakefile.mk", "BUILT_OBJECT_TYPE = LOAD MODULE\nPROGRAM_NAME = Prog\n");
                ws.CopyAssembly("INTEL_A/code/bin/Prog.exe", typeof(ModuleDependencyTests));

                var module = ModuleFactory.Get(ws.Combine("Fw/Prog.m"));

                Assert.IsType<LoadModule>(module);
                Assert.Equal(new[] { "mscoree.dll" }, module.GetDependencies("INTEL_A").ToArray());
            }
        }
    }
}
