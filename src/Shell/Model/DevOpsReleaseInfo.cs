/*
 * Groups a release's id, status and HTML summary with the DevOpsValidationInfo that holds its
 * build and replay details. Every member is a plain property, so the class does no work of its
 * own.
 */
using QuavaNex.VisualStudio.IDE.Business.Shell.Documents;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model {
    public class DevOpsReleaseInfo {
        public string Status {
            get => _Status;
            set => _Status = value;
        }
        public string Id {
            get => _Id;
            set => _Id = value;
        }

        public string HtmlSummary {
            get => _HtmlSummary;
            set => _HtmlSummary = value;
        }

        public DevOpsValidationInfo validInfo {
            get => _validInfo;
            set => _validInfo = value;
        }
        private string _Status;
        private string _Id;
        private string _HtmlSummary;
        private DevOpsValidationInfo _validInfo;
    }
}
