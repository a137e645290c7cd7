/*
 * Pairs a workspace path with an architecture name, both set once in the constructor and exposed
 * read-only. WorkspaceService builds a new client from its current workspace and its build-time or
 * run-time architecture each time a prompt property is read.
 */
using System;

namespace QuavaNex.VisualStudio.Common.Infrastructure.CommandLine
{
    /// <summary>
    /// A command prompt configured for a workspace and an architecture.
    /// </summary>
    public class CommandPromptClient
    {
        private readonly String _workspacePath;
        private readonly String _architecture;

        public String WorkspacePath
        {
            get
            {
                return this._workspacePath;
            }
        }

        public String Architecture
        {
            get
            {
                return this._architecture;
            }
        }

        /// <summary>
        /// Neither argument is checked, so null is stored as given.
        /// </summary>
        public CommandPromptClient(String workspacePath, String architecture)
        {
            this._workspacePath = workspacePath;
            this._architecture = architecture;
        }
    }
}
