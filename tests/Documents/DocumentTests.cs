/*
 * Loads each document type from small files written into a temporary workspace and checks what its
 * parser keeps and what it drops. The cases covered are make-file pairs kept in order with
 * continued lines, make data with one pair a line and case-insensitive keys, round trips through
 * Save, absolute dependency paths, index lines of one shape, three-name dictionary lines, and file
 * lists carrying their framework and write time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using QuavaNex.VisualStudio.IDE.Business.Shell.Documents;
using Xunit;

namespace QuavaNex.VisualStudio.IDE.Business.Tests.Documents
{
    public class DocumentTests
    {
        private static KeyValuePair<String, String> Pair(String key, String value)
        {
            return new KeyValuePair<String, String>(key, value);
        }

        [Fact]
        public void MakeFileKeepsItsPairsInOrderAndJoinsContinuedLinesWithASpace()
        {
            using (var ws = new TempWorkspace())
            {
                // The input mixes a comment line, a trailing comment, a line without '=', a blank
                // line, a value continued with backslashes over three lines, and a second
                // LINK_WITH whose continuation ends the file.
                var path = ws.Write("Imakefile.mk",
                    "# a comment\nBUILT_OBJECT_TYPE = LOAD MODULE # trailing\nno pair here\n\n" +
                    "LINK_WITH = A \\\n   B \\\n   C\nOS = WINDOWS\nLINK_WITH = D \\\n");

                var document = MakeFileDocument.Load(path);

                // The comments and the pairless line are dropped, the trailing comment is cut from
                // LOAD MODULE, A, B and C are joined by single spaces once their indent is
                // removed, the repeated key stays a separate pair in file order, and the dangling
                // backslash leaves D alone.
                Assert.Equal(new[] { Pair("BUILT_OBJECT_TYPE", "LOAD MODULE"), Pair("LINK_WITH", "A B C"), Pair("OS", "WINDOWS"), Pair("LINK_WITH", "D") },
                    document.KeyValuesPairs);
            }
        }

        [Fact]
        public void MakeDataHasOnePairALineMatchedInAnyCaseAndNoRepeatedKey()
        {
            using (var ws = new TempWorkspace())
            {
                var path = ws.Write("ok.mkdata.mk", "LINK_WITH='A' 'B'\n\nFLAGS=-D X=1\n");
                var twice = ws.Write("twice.mkdata.mk", "A=1\na=2\n");

                var document = MakeDataDocument.Load(path);

                Assert.Equal(2, document.Dictionary.Count);
                // Looking up link_with finds LINK_WITH, so keys compare without case; FLAGS shows
                // the value runs from the first '=' to the end of the line, keeping the later X=1.
                Assert.Equal("'A' 'B'", document.Dictionary["link_with"]);
                Assert.Equal("-D X=1", document.Dictionary["FLAGS"]);
                // A and a collide as one key, and a repeated key fails the whole load with
                // ArgumentException.
                Assert.Throws<ArgumentException>(() => MakeDataDocument.Load(twice));
            }
        }

        [Fact]
        public void SavedMakeDocumentsLoadBackTheSamePairs()
        {
            using (var ws = new TempWorkspace())
            {
                // The pairs repeat LINK_WITH and contain spaces, so the round trip checks that
                // order, duplicates and inner spaces survive Save followed by Load.
                var pairs = new[] { Pair("BUILT_OBJECT_TYPE", "LOAD MODULE"), Pair("LINK_WITH", "A B"), Pair("OS", "WINDOWS"), Pair("LINK_WITH", "C") };
                new MakeFileDocument(pairs).Save(ws.Combine("Imakefile.mk"));
                var data = new Dictionary<String, String> { { "LINK_WITH", "'A' 'B'" }, { "BUILD", "YES" } };
                new MakeDataDocument(data).Save(ws.Combine(".mkdata.mk"));

                Assert.Equal(pairs, MakeFileDocument.Load(ws.Combine("Imakefile.mk")).KeyValuesPairs);
                Assert.Equal(data, MakeDataDocument.Load(ws.Combine(".mkdata.mk")).Dictionary);
            }
        }

        [Fact]
        public void DependencyKeepsOnlyAbsolutePaths()
        {
            using (var ws = new TempWorkspace())
            {
                var path = ws.Write("deps", "C:\\a;rel\\b;\\\\server\\c;;\n d:\\x;d:\\e\n");

                // rel\b and the space-prefixed d:\x are dropped, and the empty piece between ';;'
                // adds nothing; items are split at both ';' and line ends.
                Assert.Equal(new[] { "C:\\a", "\\\\server\\c", "d:\\e" }, DependencyDocument.Load(path).Paths);
            }
        }

        [Fact]
        public void IndexReadsWellShapedLinesOnly()
        {
            using (var ws = new TempWorkspace())
            {
                var path = ws.Write("index",
                    "Open|Method Ctx|Fw/Open.htm|  Opens a file \n" +
                    "A|B|D/E|one word\nA|B C|DE|no slash\nA|B C|D/E\n");

                // Only the first line survives, because an entry needs four '|' fields, a second
                // field holding type and context separated by a space, and a third field
                // containing '/' whose first part becomes Framework; each other line breaks one of
                // these rules, and the description is trimmed.
                var entry = Assert.Single(IndexDocument.Load(path).Entries);

                Assert.Equal("Open", entry.Name);
                Assert.Equal("Method", entry.Type);
                Assert.Equal("Ctx", entry.Context);
                Assert.Equal("Fw", entry.Framework);
                Assert.Equal("Fw/Open.htm", entry.Uri.ToString());
                Assert.Equal("Opens a file", entry.Description);
            }
        }

        [Fact]
        public void DictionaryReadsLinesOfExactlyThreeNames()
        {
            using (var ws = new TempWorkspace())
            {
                // Lines starting with # or //, the blank line, the two-name line and the four-name
                // line are skipped; the tab-separated, space-padded line still yields three names.
                var path = ws.Write("Fw.dico", "# c\n// c\n\nSave ISave Core.dll\nSave ISave\nA B C D\n  Open\tIOpen   Io.dll \n");

                var entries = DictionaryDocument.Load(path).Entries;

                Assert.Equal(new[] { "Save ISave Core.dll", "Open IOpen Io.dll" },
                    entries.Select(e => e.FeatureName + " " + e.InterfaceName + " " + e.LibraryName));
            }
        }

        [Fact]
        public void FileListEntriesCarryTheFileNameAndWriteTime()
        {
            using (var ws = new TempWorkspace())
            {
                var path = ws.Write("Fw.txt", "a/b.h\n\n   \n  c.h  \n");
                // The expected date is the file's last write time in the current culture's G
                // format.
                var date = File.GetLastWriteTime(path).ToString("G", CultureInfo.CurrentCulture);

                var entries = RTVByFwDocument.Load(path).Entries;

                // Blank and whitespace-only lines are dropped and the remaining paths are trimmed.
                Assert.Equal(new[] { "a/b.h", "c.h" }, entries.Select(e => e.FilePath));
                // Framework is the file name with its extension.
                Assert.All(entries, e => Assert.Equal("Fw.txt", e.Framework));
                Assert.All(entries, e => Assert.Equal(date, e.BuildDate));
                var selected = entries[0];
                selected.Selection = true;
                // entries[0] and selected are the same object, so the set holds one element as
                // long as an entry still equals itself and keeps its hash code after Selection
                // changes.
                Assert.Single(new HashSet<RTVDictionaryDocumentEntry> { entries[0], selected });
            }
        }
    }
}
