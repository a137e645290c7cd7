using System.Runtime.InteropServices;
using System.Linq;
using QuavaNex.VisualStudio.Common.Foundation;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;

namespace QuavaNex.VisualStudio.IDE.Business.Local.Services
{
    /// <summary>
    /// Defines local workspace management service contract, inheirted from the shell framework workspace service contract.
    /// </summary>
    [GuidAttribute("82efe705-ff84-41e0-9893-8e421c807730")]
    public interface IWorkspaceService : Shell.Services.IWorkspaceService
    {
        /// <summary>
        /// Hides the shell contract's property with the local Workspace model type.
        /// </summary>
        Workspace CurrentWorkspace { get; }
        void SetWorkspace(Workspace workspace);
        /// <summary>
        /// Architecture strings are stored as given; module output lookup accepts INTEL_A and
        /// WIN_B64.
        /// </summary>
        void SetBuildTimeArchitecture(string architecture);
        void SetRunTimeArchitecture(string architecture);
    }
}
