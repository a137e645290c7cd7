/*
 * Holds the open workspace and two architecture names, build-time and run-time, which are set
 * separately and read only when a member is called. Prerequisites, the index file and the build
 * prompt use the build-time architecture; the dictionary files and the run prompt use the run-time
 * one. Setting the workspace raises CurrentWorkspaceChanged. Members that read the workspace path
 * or its prerequisites dereference the workspace, so they need one to be set first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuavaNex.VisualStudio.Common.Infrastructure.CommandLine;
using QuavaNex.VisualStudio.IDE.Business.Local.Model;
using FileInfo = QuavaNex.VisualStudio.Common.Foundation.FileInfo;

namespace QuavaNex.VisualStudio.IDE.Business.Local.Services
  {
    /// <summary>
    /// Keeps the current workspace and the architectures it is built and run for.
    /// </summary>
    public class WorkspaceService : IWorkspaceService
      {
        private Workspace _currentWorkspace;
        private string _buildTimeArchitecture;
        private string _runTimeArchitecture;

        public event EventHandler CurrentWorkspaceChanged;

        public Workspace CurrentWorkspace
          {
            get
              {
                return (_currentWorkspace);
              }
          }
        /// <summary>
        /// Exposes the same stored workspace instance through the Shell interface's workspace type.
        /// </summary>
        Shell.Model.Workspace Shell.Services.IWorkspaceService.CurrentWorkspace
          {
            get
              {
                return (_currentWorkspace);
              }
          }
        public string BuildTimeArchitecture
          {
            get
              {
                return (_buildTimeArchitecture);
              }
          }
        public string RunTimeArchitecture
          {
            get
              {
                return (_runTimeArchitecture);
              }
          }
        /// <summary>
        /// A new client is made on every read, so it reflects the workspace and architecture at
        /// that moment.
        /// </summary>
        public CommandPromptClient BuildTimePrompt
          {
            get
              {
                return (new CommandPromptClient(_currentWorkspace.Path, _buildTimeArchitecture));
              }
          }
        public CommandPromptClient RunTimePrompt
          {
            get
              {
                return (new CommandPromptClient(_currentWorkspace.Path, _runTimeArchitecture));
              }
          }
        /// <summary>
        /// Raises CurrentWorkspaceChanged with WorkspaceOpenedEventArgs, or with
        /// WorkspaceClosedEventArgs when the workspace is null.
        /// </summary>
        public void SetWorkspace(Workspace workspace)
          {
            _currentWorkspace = workspace;
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot leave a null to invoke.
            EventHandler handler = CurrentWorkspaceChanged;
            if (handler != null)
              handler(this, workspace != null ? (EventArgs)new WorkspaceOpenedEventArgs(workspace) : new WorkspaceClosedEventArgs());
          }
        public void SetBuildTimeArchitecture(string architecture)
          {
            _buildTimeArchitecture = architecture;
          }
        public void SetRunTimeArchitecture(string architecture)
          {
            _runTimeArchitecture = architecture;
          }
        public IReadOnlyList<string> GetPrerequisites()
          {
            // Only the build-time architecture matters here; the list starts with the workspace
            // path, followed by the items of that architecture's Install_config file.
            return (_currentWorkspace.GetPrerequisites(_buildTimeArchitecture));
          }
        /// <summary>
        /// The index of the build time architecture: &lt;workspace&gt;/&lt;architecture&gt;/code/index.
        /// </summary>
        public FileInfo GetIndex()
          {
            // For workspace C:\ws and architecture INTEL_A this is C:\ws\INTEL_A\code\index; only
            // a FileInfo is built, so the file need not exist.
            return (new FileInfo(Path.Combine(_currentWorkspace.Path, _buildTimeArchitecture, "code", "index")));
          }
        /// <summary>
        /// The files in &lt;workspace&gt;/&lt;run time architecture&gt;/code/dictionary; none when that
        /// folder does not exist.
        /// </summary>
        public IEnumerable<FileInfo> EnumerateDictionaries()
          {
            string directory = Path.Combine(_currentWorkspace.Path, _runTimeArchitecture, "code", "dictionary");
            // Checking first avoids the DirectoryNotFoundException that Directory.EnumerateFiles
            // throws for a folder that is not there, such as an architecture never built; only
            // top-level files are listed, and the Select runs lazily as the caller iterates.
            if (!Directory.Exists(directory))
              return (Enumerable.Empty<FileInfo>());
            return (Directory.EnumerateFiles(directory).Select(file => new FileInfo(file)));
          }
      }
  }
