/*
 * Runs one WorkspaceService through opening a workspace with different build-time and run-time
 * architectures. It checks the raised event, the prerequisites, the index and dictionary files
 * read for each architecture, and then closing the workspace.
 */
using System;
using System.Linq;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;
using QuavaNex.VisualStudio.IDE.Business.Local.Services;
using QuavaNex.VisualStudio.IDE.Business.Shell.Documents;
using Xunit;

namespace QuavaNex.VisualStudio.IDE.Business.Tests.Services
{
    public class WorkspaceServiceTests
    {
        [Fact]
        public void ServiceOpensAWorkspaceAndFindsItsFiles()
        {
            using (var ws = new TempWorkspace())
            {
                ws.Write("Install_config_INTEL_A", "C:\\tools;C:\\libs\n");
                ws.Write("INTEL_A/code/index", "Open|Method Ctx|Fw/Open.htm|Opens\n");
                ws.Write("WIN_B64/code/dictionary/Fw.dico", "Save ISave Core.dll\n");
                var service = new WorkspaceService();
                EventArgs args = null;
                // The handler keeps the last event arguments so the result of each SetWorkspace
                // call can be checked.
                service.CurrentWorkspaceChanged += (sender, e) => args = e;
                var workspace = new Workspace(ws.Path);

                service.SetBuildTimeArchitecture("INTEL_A");
                service.SetRunTimeArchitecture("WIN_B64");
                service.SetWorkspace(workspace);

                Assert.Same(workspace, Assert.IsType<WorkspaceOpenedEventArgs>(args).Workspace);
                Assert.Same(workspace, ((Shell.Services.IWorkspaceService)service).CurrentWorkspace);
                Assert.Equal(new[] { ws.Path, "C:\\tools", "C:\\libs" }, service.GetPrerequisites());
                // The index comes from INTEL_A, the build-time architecture, while the dictionary
                // below comes from WIN_B64, the run-time one.
                Assert.Equal("Open", Assert.Single(IndexDocument.Load(service.GetIndex().FullName).Entries).Name);
                var dictionary = Assert.Single(service.EnumerateDictionaries());
                Assert.Equal("ISave", Assert.Single(DictionaryDocument.Load(dictionary.FullName).Entries).InterfaceName);

                // LINUX_A has no dictionary folder, so the enumeration is empty instead of
                // throwing.
                service.SetRunTimeArchitecture("LINUX_A");
                Assert.Empty(service.EnumerateDictionaries());

                // Passing null closes the workspace, raises WorkspaceClosedEventArgs and leaves
                // CurrentWorkspace null.
                service.SetWorkspace(null);
                Assert.IsType<WorkspaceClosedEventArgs>(args);
                Assert.Null(service.CurrentWorkspace);
            }
        }
    }
}
