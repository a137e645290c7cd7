/*
 * Holds one link error: the framework, module and message that ComputeLinkErrorsFromRW reads from
 * each Make node. File is never set there and stays null.
 */
using System;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model {
    public class DevOpsLinkError {
        public String Framework {
            get => _Framework;
            set => _Framework = value;
        }

        public String Module {
            get => _Module;
            set => _Module = value;
        }

        public String File {
            get => _File;
            set => _File = value;
        }

        public String Message {
            get => _Message;
            set => _Message = value;
        }

        private String _Framework;
        private String _Module;
        private String _File;
        private String _Message;
    }
}
