/*
 * Describes a validation run that has a build part and a replay part. The build part points at an
 * XML log over a URL. Build and link error lists are filled lazily by downloading that log and
 * reading MkmkError and Make nodes. BuildStatus fills both lists once and reports Error if either
 * list has items, while ReplayStatus always reports Success. Each list is filled only while it is
 * empty, so a log with no errors is downloaded again on each read of BuildErrors or LinkErrors.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Xml;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model {
    /// <summary>
    /// The explicit values start at 1, so an unset field of either enum holds 0, which has no name.
    /// A new DevOpsStepItem shows this until its State and Status are set.
    /// </summary>
    public enum ValidationItemState {
        Waiting = 1,
        Running = 2,
        Done = 3
    }

    public enum ValidationItemStatus {
        Success = 1,
        Unknown = 2,
        Error = 3,
        Aborted = 4,
        NoTrace = 5
    }

    public class DevOpsValidationInfo {
        public String Id {
            get => _Id;
            set => _Id = value;
        }

        public bool withBuild {
            get => _withBuild;
            set => _withBuild = value;
        }

        public string XmlBuildPath {
            get => _XmlBuildPath;
            set => _XmlBuildPath = value;
        }

        public string HtmlBuildPath {
            get => _HtmlBuildPath;
            set => _HtmlBuildPath = value;
        }

        public ValidationItemStatus BuildStatus {
            get {
                // ErrorsComputed guards the two downloads for this property only. BuildErrors and
                // LinkErrors check the list's Count instead.
                if (!ErrorsComputed) {
                    ComputeDevOpsMkmkErrorsFromRW();
                    ComputeLinkErrorsFromRW();
                    ErrorsComputed = true;
                }
                // For example, one MkmkError node and no Make nodes give Error, and an empty
                // XmlBuildPath gives Success.
                return (_mkerrors.Count() > 0 || _linkerrors.Count() > 0) ? ValidationItemStatus.Error : ValidationItemStatus.Success;
            }
        }

        public ObservableCollection<DevOpsMkmkError> BuildErrors {
            get {
                // An empty result leaves Count at 0, so every later read downloads and parses the
                // log again.
                if (_mkerrors.Count == 0) ComputeDevOpsMkmkErrorsFromRW(); //lazy load
                return _mkerrors;
            }
        }

        public ObservableCollection<DevOpsLinkError> LinkErrors {
            get {
                if (_linkerrors.Count == 0) ComputeLinkErrorsFromRW(); //lazy load
                return _linkerrors;
            }
        }
        public bool withReplay {
            get => _withReplay;
            set => _withReplay = value;
        }

        public string HtmlReplayPath {
            get => _HtmlReplayPath;
            set => _HtmlReplayPath = value;
        }

        public ValidationItemStatus ReplayStatus {
            get {
                return ValidationItemStatus.Success;
            }
        }

        /// <summary>
        /// Blocks until the request finishes, then returns the response body, or null when the
        /// status is not a success.
        /// </summary>
        private String GetAsyncResult(String url) {
            HttpClient client = new HttpClient();
            return client.GetAsync(url).ContinueWith(t => {
                if (!t.IsCompleted || !t.Result.IsSuccessStatusCode) {
                    return null;
                }
                return t.Result.Content.ReadAsStringAsync().Result;
            }).Result;
        }

        /// <summary>
        /// Works the same way as GetAsyncResult and also blocks the caller.
        /// </summary>
        private string GetSyncResult(string url) {
            HttpClient client = new HttpClient();
            return client.GetAsync(url).ContinueWith(t => {
                if (!t.IsCompleted || !t.Result.IsSuccessStatusCode) {
                    return null;
                }
                return t.Result.Content.ReadAsStringAsync().Result;
            }).Result;
        }

        /// <summary>
        /// Downloads, processes, and computes the DevOpsMkmk error list
        /// </summary>
        private ObservableCollection<DevOpsMkmkError> ComputeDevOpsMkmkErrorsFromRW() {
            // With no path, the current list is returned unchanged, which is empty on first use.
            if (String.IsNullOrEmpty(XmlBuildPath)) return _mkerrors;
            // This guard keeps a repeated call from adding the same errors twice.
            if (_mkerrors.Count > 0) return _mkerrors;

            WebClient wc = new WebClient();
            // This call blocks. Download and XML load failures happen outside the per-node try, so
            // they reach whoever read the property.
            string buildLogFile = wc.DownloadString(XmlBuildPath);
            XmlDocument xmlBuildDoc = new XmlDocument();
            // A null resolver stops external DTDs and entities from being fetched while the log
            // loads.
            xmlBuildDoc.XmlResolver = null;
            xmlBuildDoc.LoadXml(buildLogFile);
            // "//" finds MkmkError elements at any depth in the log.
            XmlNodeList nlBuild = xmlBuildDoc.SelectNodes(@"//MkmkError");
            foreach (XmlNode xmlBuildNode in nlBuild) {
                // A node that fails is written to debug output and skipped, and the loop goes on
                // with the rest.
                try {
                    _mkerrors.Add(new DevOpsMkmkError {
                        Framework = xmlBuildNode.Attributes["Framework"] != null ? xmlBuildNode.Attributes["Framework"].Value : "",
                        Module = xmlBuildNode.Attributes["Module"] != null ? xmlBuildNode.Attributes["Module"].Value : "",
                        File = xmlBuildNode.Attributes["File"] != null ? xmlBuildNode.Attributes["File"].Value : "",
                        Message = xmlBuildNode.Attributes["Value"] != null ? xmlBuildNode.Attributes["Value"].Value : ""
                    });
                }
                catch (Exception er) {System.Diagnostics.Debug.WriteLine("\n\n" + er.Message + "\n\n");}

            }
            return _mkerrors;
        }

        /// <summary>
        /// Downloads, processes, and computes the DevOpsLink error list
        /// </summary>
        private ObservableCollection<DevOpsLinkError> ComputeLinkErrorsFromRW() {
            if (String.IsNullOrEmpty(XmlBuildPath)) return _linkerrors;
            if (_linkerrors.Count > 0) return _linkerrors;

            WebClient wc = new WebClient();
            string buildLogFile = wc.DownloadString(XmlBuildPath);
            XmlDocument xmlBuildDoc = new XmlDocument();
            xmlBuildDoc.XmlResolver = null;
            xmlBuildDoc.LoadXml(buildLogFile);
            // The path is relative to the document node, so it matches only Make elements under
            // Step under a root element named Application. A missing Framework or Module attribute
            // throws, and that node is skipped in the catch.
            XmlNodeList nlBuild = xmlBuildDoc.SelectNodes(@"Application/Step/Make");
            foreach (XmlNode xmlBuildNode in nlBuild) {
                try {
                    _linkerrors.Add(new DevOpsLinkError {
                        Framework = xmlBuildNode.Attributes["Framework"].Value,
                        Message = xmlBuildNode.InnerText,
                        Module = xmlBuildNode.Attributes["Module"].Value,
                    });
                }
                catch (Exception er) {System.Diagnostics.Debug.WriteLine("\n\n" + er.Message + "\n\n");}
            }
            return _linkerrors;
        }
        private String _Id;
        private bool _withBuild;
        private String _XmlBuildPath;
        private String _HtmlBuildPath;
        /// <summary>
        /// This is set only by BuildStatus, after both lists have been filled.
        /// </summary>
        private bool ErrorsComputed = false;
        private readonly ObservableCollection<DevOpsMkmkError> _mkerrors = new ObservableCollection<DevOpsMkmkError>();
        private readonly ObservableCollection<DevOpsLinkError> _linkerrors = new ObservableCollection<DevOpsLinkError>();
        private bool _withReplay;
        private String _HtmlReplayPath;
    }
}
