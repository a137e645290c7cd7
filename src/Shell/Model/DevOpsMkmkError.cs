/*
 * Holds one build error. ComputeDevOpsMkmkErrorsFromRW fills all four fields from an MkmkError
 * node's attributes, with Message taken from "Value", and uses an empty string for any attribute
 * that is missing.
 */
using System.Runtime.CompilerServices;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model {
    public class DevOpsMkmkError {
        public string Message {
            get => _Message;
            set => _Message = value;
        }

        public string Framework {
            get => _Framework;
            set => _Framework = value;
        }

        public string Module {
            get => _Module;
            set => _Module = value;
        }

        public string File {
            get => _File;
            set => _File = value;
        }

        private string _Message;
        private string _Framework;
        private string _Module;
        private string _File;
    }
}
