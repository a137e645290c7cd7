/*
 * Holds one step of a command log: its name, progress state, outcome status, error and trace text,
 * and optional start and end times.
 */
using System;
using System.Diagnostics;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model {
    public class DevOpsStepItem {
        public string StepName {
            get => _StepName;
            set => _StepName = value;
        }
        public ValidationItemState State {
            get => _State;
            set => _State = value;
        }

        public ValidationItemStatus Status {
            get => _Status;
            set => _Status = value;
        }
        public string Error {
            get => _Error;
            set => _Error = value;
        }

        public string Trace {
            get => _Trace;
            set => _Trace = value;
        }

        /// <summary>
        /// Null means no time has been set, which is the value a new item starts with.
        /// </summary>
        public DateTime? StartTime {
            get => _StartTime;
            set => _StartTime = value;
        }

        public DateTime? EndTime {
            get => _EndTime;
            set => _EndTime = value;
        }

        /// <summary>
        /// The tab indent nests this output under the owning DevOpsCommandLog's Dump. State, Error,
        /// Trace and the times are not written.
        /// </summary>
        public void Dump() {
            Debug.WriteLine("\t============DevOpsStepItem=================");
            Debug.WriteLine("\tName=" + StepName);
            Debug.WriteLine("\tStatus=" + Status.ToString());
        }
        private string _StepName;
        private ValidationItemState _State;
        private ValidationItemStatus _Status;
        private string _Error;
        private string _Trace;
        private Nullable<DateTime> _StartTime;
        private Nullable<DateTime> _EndTime;
    }
}
