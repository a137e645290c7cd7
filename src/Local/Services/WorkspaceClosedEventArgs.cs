/*
 * Event data with no payload, raised when a workspace is closed.
 */
using System;

namespace QuavaNex.VisualStudio.IDE.Business.Local.Services
  {
    public class WorkspaceClosedEventArgs : EventArgs
      {
        public WorkspaceClosedEventArgs()
          {

          }
      }
  }
