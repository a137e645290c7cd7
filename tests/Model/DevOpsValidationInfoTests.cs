/*
 * Checks how DevOpsValidationInfo reads the build log XML named by XmlBuildPath. MkmkError
 * elements at any depth become build errors, while link errors come only from Make elements
 * directly under a root Step that carry a Module attribute. BuildStatus is Error when the log
 * holds only a link error, and Success for an empty step or when no path is set.
 */
using System.Linq;
using QuavaNex.VisualStudio.IDE.Business.Shell.Model;
using Xunit;

namespace QuavaNex.VisualStudio.IDE.Business.Tests.Model
{
    public class DevOpsValidationInfoTests
    {
        /// <summary>
        /// The log places Make and MkmkError elements at different depths and leaves attributes
        /// out, so each test can tell which elements are picked up.
        /// </summary>
        private const string Log =
            "<Application>\n" +
            "  <Step>\n" +
            "    <Make Framework=\"Fw\" Module=\"Mod.m\">undefined symbol</Make>\n" +
            "    <Make Framework=\"Fw\">no module</Make>\n" +
            "    <Build><MkmkError Framework=\"Fw\" Module=\"Mod.m\" File=\"a.cpp\" Value=\"syntax error\"/></Build>\n" +
            "  </Step>\n" +
            "  <Other><Make Framework=\"Fw\" Module=\"Deep.m\">not a link error</Make></Other>\n" +
            "  <MkmkError Value=\"no place\"/>\n" +
            "</Application>\n";

        [Fact]
        public void BuildErrorsAreTheMkmkErrorsAtAnyDepth()
        {
            using (var ws = new TempWorkspace())
            {
                var info = new DevOpsValidationInfo { XmlBuildPath = ws.Write("build.xml", Log) };

                // The root-level MkmkError has no attributes, so its framework, module and file
                // print as nothing in the joined string.
                Assert.Equal(new[] { "Fw|Mod.m|a.cpp|syntax error", "|||no place" },
                    info.BuildErrors.Select(e => e.Framework + "|" + e.Module + "|" + e.File + "|" + e.Message));
            }
        }

        [Fact]
        public void LinkErrorsAreTheMakeElementsOfTheRootSteps()
        {
            using (var ws = new TempWorkspace())
            {
                var info = new DevOpsValidationInfo { XmlBuildPath = ws.Write("build.xml", Log) };

                // The Make element without a Module attribute and the one under Other are both
                // left out.
                var error = Assert.Single(info.LinkErrors);
                Assert.Equal("Fw|Mod.m|undefined symbol", error.Framework + "|" + error.Module + "|" + error.Message);
            }
        }

        [Fact]
        public void BuildStatusIsErrorOnlyWhenTheLogHasErrors()
        {
            using (var ws = new TempWorkspace())
            {
                var link_only = "<Application><Step><Make Framework=\"Fw\" Module=\"M\">x</Make></Step></Application>";

                Assert.Equal(ValidationItemStatus.Error, new DevOpsValidationInfo { XmlBuildPath = ws.Write("link.xml", link_only) }.BuildStatus);
                Assert.Equal(ValidationItemStatus.Success, new DevOpsValidationInfo { XmlBuildPath = ws.Write("clean.xml", "<Application><Step/></Application>") }.BuildStatus);
                // With no XmlBuildPath the status is Success rather than an error.
                Assert.Equal(ValidationItemStatus.Success, new DevOpsValidationInfo().BuildStatus);
            }
        }
    }
}
