/*
 * Checks the shell workspace model. It covers prerequisites built from the workspace path and
 * Install_config_<architecture>, which folders count as frameworks and modules, and which module
 * class ModuleFactory makes from BUILT_OBJECT_TYPE. It also covers how build output paths follow
 * the OS sections of Imakefile.mk for an architecture, and the helpers that take names from
 * backslash paths.
 */
using System;
using System.Linq;
using QuavaNex.VisualStudio.IDE.Business.Shell.Model;
using Xunit;

namespace QuavaNex.VisualStudio.IDE.Business.Tests.Model
{
    public class WorkspaceModelTests
    {
        [Fact]
        public void PrerequisitesAreThePathThenTheInstallConfigItems()
        {
            using (var ws = new TempWorkspace())
            {
                // The header line is not an item; the remaining items are split at ';' and at line
                // ends.
                ws.Write("Install_config_INTEL_A", "<Install> tools\nC:\\a;C:\\b\nD:\\c\n");
                var workspace = new Workspace(ws.Path);

                Assert.Equal(new[] { ws.Path, "C:\\a", "C:\\b", "D:\\c" }, workspace.GetPrerequisites("INTEL_A"));
                // With no Install_config_WIN_B64 file the list holds only the workspace path.
                Assert.Equal(new[] { ws.Path }, workspace.GetPrerequisites("WIN_B64"));
            }
        }

        [Fact]
        public void OnlyFrameworkAndModuleFoldersAreEnumerated()
        {
            using (var ws = new TempWorkspace())
            {
                ws.Write("Fw/Fw.IdentityCard/IdentityCard.h", "");
                ws.Write("Fw/Mod.m/Imakefile.mk", "BUILT_OBJECT_TYPE = LOAD MODULE\n");
                ws.Write("Fw/Doc/readme.txt", "");
                ws.Write("NotFw/Mod.m/Imakefile.mk", "BUILT_OBJECT_TYPE = LOAD MODULE\n");

                // Fw holds a Fw.IdentityCard folder and is listed as a framework, while NotFw has
                // none and is skipped even though it holds a module; within Fw, Doc is not listed
                // as a module.
                var framework = Assert.Single(new Workspace(ws.Path).EnumerateFrameworks());
                Assert.Equal(ws.Combine("Fw"), framework.Path);
                var module = Assert.Single(framework.EnumerateModules());
                Assert.Equal(ws.Combine("Fw/Mod.m"), module.Path);
            }
        }

        [Fact]
        public void ModuleFactoryGivesTheKindThatTheMakefileNames()
        {
            using (var ws = new TempWorkspace())
            {
                ws.Write("Load/Imakefile.mk", "BUILT_OBJECT_TYPE = LOAD MODULE\n");
                ws.Write("Shared/Imakefile.mk", "BUILT_OBJECT_TYPE = shared library\n");
                ws.Write("Cs/Imakefile.mk", "BUILT_OBJECT_TYPE = CSharp\n");
                ws.Write("Data/Imakefile.mk", "BUILT_OBJECT_TYPE = DATA\n");
                ws.Write("Untyped/Imakefile.mk", "PROGRAM_NAME = X\n");
                ws.Write("Plain/readme.txt", "");

                // Type names match without case, and DATA, a makefile without BUILT_OBJECT_TYPE,
                // and a folder without a makefile all give null.
                Assert.IsType<LoadModule>(ModuleFactory.Get(ws.Combine("Load")));
                Assert.IsType<SharedLibraryModule>(ModuleFactory.Get(ws.Combine("Shared")));
                Assert.IsType<CSharpModule>(ModuleFactory.Get(ws.Combine("Cs")));
                Assert.Null(ModuleFactory.Get(ws.Combine("Data")));
                Assert.Null(ModuleFactory.Get(ws.Combine("Untyped")));
                Assert.Null(ModuleFactory.Get(ws.Combine("Plain")));
            }
        }

        [Fact]
        public void BuildOutputsFollowTheMakefilesSectionsForTheArchitecture()
        {
            using (var ws = new TempWorkspace("my ws"))
            {
                ws.Write("Fw/Load.m/Imakefile.mk",
                    "BUILT_OBJECT_TYPE = LOAD MODULE\nPROGRAM_NAME = Any\n" +
                    "OS = WINDOWS\nPROGRAM_NAME = Win\nOS = INTEL_A\nPROGRAM_NAME = Intel\nOS = LINUX\nPROGRAM_NAME = Lin\n");
                ws.Write("Fw/Shared.m/Imakefile.mk", "BUILT_OBJECT_TYPE = SHARED LIBRARY\nPROGRAM_NAME = Shared\nOS = WIN_B64\nBUILD = NO\n");
                ws.Write("Fw/Cs.m/Imakefile.mk", "BUILT_OBJECT_TYPE = CSHARP\nPROGRAM_NAME = Cs\nBUILD = no\nOS = WINDOWS\nBUILD = yes\n");
                var load = ModuleFactory.Get(ws.Combine("Fw/Load.m"));
                var shared = ModuleFactory.Get(ws.Combine("Fw/Shared.m"));
                var cs = ModuleFactory.Get(ws.Combine("Fw/Cs.m"));

                // Lines before any OS line apply to every architecture, and a later OS section
                // overrides them when it applies: INTEL_A takes Intel from its own section, while
                // WIN_B64 falls under WINDOWS and takes Win.
                Assert.Equal(ws.Combine("INTEL_A/code/bin/Intel.exe"), load.GetBuildOutput("INTEL_A").FullName);
                Assert.Equal(ws.Combine("WIN_B64/code/bin/Win.exe"), load.GetBuildOutput("WIN_B64").FullName);
                Assert.Equal(ws.Combine("INTEL_A/code/bin/Shared.dll"), shared.GetBuildOutput("INTEL_A").FullName);
                // BUILD = NO under OS = WIN_B64 gives null for WIN_B64, while INTEL_A still gets
                // Shared.dll from the global lines.
                Assert.Null(shared.GetBuildOutput("WIN_B64"));
                // BUILD = yes in the WINDOWS section overrides the global no for WIN_B64, and
                // lower-case values are accepted.
                Assert.Equal(ws.Combine("WIN_B64/code/bin/Cs.dll"), cs.GetBuildOutput("WIN_B64").FullName);
                // LINUX_A throws NotImplementedException for load and shared-library modules, but
                // the C# module returns null, because only its global BUILD = no applies there.
                Assert.Throws<NotImplementedException>(() => load.GetBuildOutput("LINUX_A"));
                Assert.Throws<NotImplementedException>(() => shared.GetBuildOutput("LINUX_A"));
                Assert.Null(cs.GetBuildOutput("LINUX_A"));
            }
        }

        [Fact]
        public void NamesAreTheTextAfterTheLastBackslash()
        {
            // Names are cut at the last backslash only, so a forward-slash path gives null; the
            // extension starts at the last dot, a name without a dot gives null, and a trailing
            // backslash gives an empty workspace name.
            Assert.Equal("Foo.Bar.m", ModuleBase.GetModuleName(@"C:\ws\Fw\Foo.Bar.m"));
            Assert.Equal("Foo.Bar", ModuleBase.GetModuleNameWithoutExtension(@"C:\ws\Fw\Foo.Bar.m"));
            Assert.Equal(".m", ModuleBase.GetModuleExtension(@"C:\ws\Fw\Foo.Bar.m"));
            Assert.Null(ModuleBase.GetModuleNameWithoutExtension(@"C:\ws\Fw\Foo"));
            Assert.Null(ModuleBase.GetModuleName("/ws/Fw/Foo.m"));
            Assert.Equal("Fw", Framework.GetName(@"C:\ws\Fw"));
            Assert.Equal("", Workspace.ExtractName(@"C:\ws\"));
        }
    }
}
