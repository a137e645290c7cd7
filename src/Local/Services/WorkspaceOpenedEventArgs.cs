/*
 * Event data that carries the workspace that was just opened, exposed read-only through the
 * Workspace property.
 */
using System;

using QuavaNex.VisualStudio.IDE.Business.Local.Model;

namespace QuavaNex.VisualStudio.IDE.Business.Local.Services
  {
    public class WorkspaceOpenedEventArgs : EventArgs
      {
        private readonly Workspace _workspace;

        public Workspace Workspace
          {
            get
              {
                return (_workspace);
              }
          }
        public WorkspaceOpenedEventArgs(Workspace workspace)
          {
            // A null workspace is rejected here, so a handler can read Workspace without a null
            // check.
            if (workspace == null)
              throw new ArgumentNullException("workspace");
            _workspace = workspace;
          }
      }
  }
