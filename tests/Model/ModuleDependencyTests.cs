/*
 * Tests how modules that ModuleFactory builds from an Imakefile.mk report what they depend on.
 * Load modules and shared libraries list the DLLs imported by their PE build output, and C#
 * modules list the assemblies their output references. A module with BUILD = NO has none, while a
 * required output that does not exist makes GetDependencies throw. Declarations and linked modules
 * come from the module's Objects/<architecture>/.mkdata.mk.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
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
                ws.Write("Fw/Prog.m/Imakefile.mk", "BUILT_OBJECT_TYPE = LOAD MODULE\nPROGRAM_NAME = Prog\n");
                // Copying the test assembly to the expected output path gives a real managed PE
                // image, and such an image imports only mscoree.dll.
                ws.CopyAssembly("INTEL_A/code/bin/Prog.exe", typeof(ModuleDependencyTests));

                var module = ModuleFactory.Get(ws.Combine("Fw/Prog.m"));

                Assert.IsType<LoadModule>(module);
                // The output is looked up as
                // <workspace>/<architecture>/code/bin/<PROGRAM_NAME>.exe.
                Assert.Equal(new[] { "mscoree.dll" }, module.GetDependencies("INTEL_A").ToArray());
            }
        }

        [Fact]
        public void SharedLibraryDependenciesAreReadInAWorkspaceWhosePathHasASpace()
        {
            // The workspace folder name contains a space, and reading the output still succeeds.
            using (var ws = new TempWorkspace("my ws"))
            {
                ws.Write("Fw/Lib.m/Imakefile.mk", "BUILT_OBJECT_TYPE = SHARED LIBRARY\nPROGRAM_NAME = Lib\n");
                // A shared library's output takes the .dll extension.
                ws.CopyAssembly("WIN_B64/code/bin/Lib.dll", typeof(ModuleDependencyTests));

                var module = ModuleFactory.Get(ws.Combine("Fw/Lib.m"));

                Assert.Equal(new[] { "mscoree.dll" }, module.GetDependencies("WIN_B64").ToArray());
            }
        }

        [Fact]
        public void CSharpModuleDependenciesAreTheAssembliesItsBuildOutputReferences()
        {
            using (var ws = new TempWorkspace())
            {
                ws.Write("Fw/Cs.m/Imakefile.mk", "BUILT_OBJECT_TYPE = CSHARP\nPROGRAM_NAME = Cs\n");
                // Cs.dll derives from Object, so its only reference is mscorlib.
                BuildCs(ws, typeof(Object));

                var module = ModuleFactory.Get(ws.Combine("Fw/Cs.m"));

                Assert.Equal(new[] { "mscorlib" }, module.GetDependencies("INTEL_A"));

                // A rebuilt output is read again, not taken from the assembly loaded before.
                BuildCs(ws, typeof(System.Data.DataSet));
                // The rebuilt Cs.dll derives from DataSet and so references System.Data; finding
                // that reference shows the file is read again on each call.
                Assert.Contains("System.Data", module.GetDependencies("INTEL_A"));
            }
        }

        // Writes INTEL_A\code\bin\Cs.dll with one class that derives from the given type.
        private static void BuildCs(TempWorkspace ws, Type baseType)
        {
            var folder = System.IO.Directory.CreateDirectory(ws.Combine("INTEL_A/code/bin")).FullName;
            // AssemblyBuilderAccess.Save with a folder lets the dynamic assembly be written to
            // disk; this API is available only on .NET Framework.
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Cs"), AssemblyBuilderAccess.Save, folder);
            // CreateType completes the type, which Save requires before it writes the module.
            assembly.DefineDynamicModule("Cs", "Cs.dll").DefineType("Cs.Module", TypeAttributes.Public, baseType).CreateType();
            assembly.Save("Cs.dll");
        }

        [Fact]
        public void DependenciesNeedABuildOutputUnlessTheModuleIsNotBuilt()
        {
            using (var ws = new TempWorkspace())
            {
                ws.Write("Fw/Load.m/Imakefile.mk", "BUILT_OBJECT_TYPE = LOAD MODULE\nPROGRAM_NAME = Load\n");
                ws.Write("Fw/Off.m/Imakefile.mk", "BUILT_OBJECT_TYPE = SHARED LIBRARY\nPROGRAM_NAME = Off\nBUILD = NO\n");
                ws.Write("Fw/OffCs.m/Imakefile.mk", "BUILT_OBJECT_TYPE = CSHARP\nPROGRAM_NAME = OffCs\nBUILD = NO\n");

                // With no Load.exe on disk, GetDependencies throws a plain Exception whose message
                // starts with the file name it could not find.
                var missing = Assert.Throws<Exception>(() => ModuleFactory.Get(ws.Combine("Fw/Load.m")).GetDependencies("INTEL_A"));
                Assert.StartsWith("Cannot find build output file Load.exe", missing.Message);
                // BUILD = NO gives an empty list without an output file, for both the
                // shared-library module and the C# module.
                Assert.Empty(ModuleFactory.Get(ws.Combine("Fw/Off.m")).GetDependencies("INTEL_A"));
                Assert.Empty(ModuleFactory.Get(ws.Combine("Fw/OffCs.m")).GetDependencies("INTEL_A"));
            }
        }

        [Fact]
        public void DeclarationsAndLinkedModulesComeFromTheModulesMakeData()
        {
            using (var ws = new TempWorkspace())
            {
                var other = ws.Combine("Fw/Other.m");
                ws.Write("Fw/Other.m/Imakefile.mk", "BUILT_OBJECT_TYPE = SHARED LIBRARY\n");
                ws.Write("Fw/Prog.m/Imakefile.mk", "BUILT_OBJECT_TYPE = LOAD MODULE\n");
                // LINK_WITH lists the declarations as quoted names; MOD_LINKWITH names modules,
                // and each of those names has its own key giving its framework and its quoted
                // folder path.
                ws.Write("Fw/Prog.m/Objects/INTEL_A/.mkdata.mk",
                    "LINK_WITH='JS0GROUP' 'Other'\n" +
                    "MOD_LINKWITH='Other' 'Gone'\n" +
                    "Other=Fw \"" + other + "\"\n" +
                    "Gone=Fw \"" + ws.Combine("Fw/Gone.m") + "\"\n");
                ws.Write("Fw/Prog.m/Objects/WIN_B64/.mkdata.mk", "BUILD=YES\n");
                var module = ModuleFactory.Get(ws.Combine("Fw/Prog.m"));

                Assert.Equal(new[] { "JS0GROUP", "Other" }, module.GetDeclarations("INTEL_A"));
                // Gone points to a folder that was never written and is left out, while JS0GROUP
                // is not in MOD_LINKWITH, so only Other becomes a linked module.
                Assert.Equal(new[] { other }, module.GetLinkedModules("INTEL_A").Select(m => m.Path));
                // The WIN_B64 make data has neither key, so both lists are empty for that
                // architecture.
                Assert.Empty(module.GetDeclarations("WIN_B64"));
                Assert.Empty(module.GetLinkedModules("WIN_B64"));
            }
        }
    }
}
