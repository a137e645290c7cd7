/*
 * Records one command run: its identity, status, state and dates, plus an observable list of step
 * items. Dump writes the log's own fields to debug output and then asks each step to dump itself.
 * Equality and hashing rest on Id alone, so two logs with the same Id count as the same in sets
 * and dictionaries even when their steps differ.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics;
using QuavaNex.VisualStudio.Common.Foundation;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model {
    public class DevOpsCommandLog : ObservableObject, IEquatable<DevOpsCommandLog> {
        public string Id {
            get => _Id;
            set => _Id = value;
        }

        public string Nls {
            get => _Nls;
            set => _Nls = value;
        }

        public ValidationItemStatus Status {
            get => _Status;
            set => _Status = value;
        }

        /// <summary>
        /// Stored as given. It is not kept in line with the number of items in Steps.
        /// </summary>
        public int numberOfSteps {
            get => _numberOfSteps;
            set => _numberOfSteps = value;
        }

        public string commandName {
            get => _commandName;
            set => _commandName = value;
        }

        public ValidationItemState State {
            get => _State;
            set => _State = value;
        }

        /// <summary>
        /// The dates are kept as strings and are not parsed or checked here.
        /// </summary>
        public string StartDate {
            get => _StartDate;
            set => _StartDate = value;
        }

        public string EndDate {
            get => _EndDate;
            set => _EndDate = value;
        }
        /// <summary>
        /// The same collection lives as long as the log, and callers add steps through it. Because
        /// it is observable, bound views see each add and remove.
        /// </summary>
        public IList<DevOpsStepItem> Steps {
            get {
                return _steps;
            }
        }
        /// <summary>
        /// Writes the log's id, command and status to debug output, then each of its steps.
        /// </summary>
        public void Dump() {
            Debug.WriteLine("============DevOpsCommandLog=================");
            Debug.WriteLine("Id=" + Id);
            Debug.WriteLine("commandName=" + commandName);
            Debug.WriteLine("Status=" + Status.ToString());
            foreach (DevOpsStepItem step in Steps) step.Dump();
        }
        /// <summary>
        /// Only Id is compared, in Equals and GetHashCode alike.
        /// </summary>
        public bool Equals(DevOpsCommandLog other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (!object.Equals(other.Id, Id)) return false;
            return true;
        }

        public override bool Equals(object obj) {
            // "as" yields null for any other type, and the typed Equals returns false for null.
            return Equals(obj as DevOpsCommandLog);
        }

        public override int GetHashCode() {
            // A null Id hashes to 0, so all logs without an Id share one bucket.
            return Id != null ? Id.GetHashCode() : 0;
        }

        private string _Id;
        private string _Nls;
        private ValidationItemStatus _Status;
        private int _numberOfSteps;
        private string _commandName;
        private ValidationItemState _State;
        private string _StartDate;
        private string _EndDate;
        private readonly ObservableCollection<DevOpsStepItem> _steps = new ObservableCollection<DevOpsStepItem>();
    }
}
