using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using QuavaNex.VisualStudio.Common.Foundation;
using QuavaNex.VisualStudio.IDE.Business.Shell.Model;
using QuavaNex.VisualStudio.Common.Infrastructure.CommandLine;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Services
{
    /// <summary>
    /// Defines workspace management service contract.
    /// </summary>
    [GuidAttribute("71fd8a3e-cf12-44f5-8ab0-b27a4d59aed3")]
    public interface IWorkspaceService
    {
        /// <summary>
        /// Gets the current workspace.
        /// </summary>
        Workspace CurrentWorkspace { get; }

        /// <summary>
        /// Gets the current build time architecture.
        /// </summary>
        string BuildTimeArchitecture { get; }

        /// <summary>
        /// Gets the current run time architecture.
        /// </summary>
        string RunTimeArchitecture { get; }

        /// <summary>
        /// Gets the command prompt client configured for build time.
        /// </summary>
        CommandPromptClient BuildTimePrompt { get; }

        /// <summary>
        /// Gets the command prompt client configured for run time.
        /// </summary>
        CommandPromptClient RunTimePrompt { get; }

        /// <summary>
        /// Returns a list of partial prerequisites for the workspace, since order does matter.
        /// </summary>
        /// <returns>The list of prerequisites.</returns>
        IReadOnlyList<string> GetPrerequisites();

        /// <summary>
        /// Returns the workspace index of build time files to be used for statement completion. 
        /// </summary>
        /// <returns>The workspace index file.</returns>
        FileInfo GetIndex();

        /// <summary>
        /// Enumerates all dictionaries for the current workspace.
        /// </summary>
        /// <returns>An enumeration of dictionaries.</returns>
        IEnumerable<FileInfo> EnumerateDictionaries();

        /// <summary>
        /// Event raised when a new workspace is set.
        /// </summary>
        event EventHandler CurrentWorkspaceChanged;
    }
}
