/*
 * Unit tests for Report's bounded log, ArrayEncryptedNode lookup by hash, InfoRet fault chains and
 * the CLI license text. Parallel runs are disabled for the assembly, so tests that share Report's
 * log, Console.Out and open forms run one at a time.
 */
using ManualSCanByCommandLine;
using Pelmevel.Base;
using PrineVio.Torsalia;
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class BaseTests
    {
        [Fact]
        public void ReportKeepsTheLastElevenEntriesAndCutsLongMessages()
        {
            // 15 errors and one bug make 16 entries; the last 11 are entries 5 to 14 plus the bug,
            // so entry5 comes first.
            for (int i = 0; i < 15; i++)
                Report.SError("C", "m", "entry" + i);
            new Report().Bug("C", "m", new string('x', 1500));

            string[] logs = new Report().toString().Split('\n');
            Assert.Equal(11, logs.Length);
            Assert.Equal("ERROR:C.m>entry5", logs[0]);
            Assert.StartsWith("BUG:C.m>xxx", logs[10]);
            // The 1500-character message keeps at most 1000 characters after its prefix.
            Assert.True(logs[10].Length <= "BUG:C.m>".Length + 1000);
        }

        [Fact]
        public void ArrayEncryptedNodeKeepsTheFirstNodeOfAHash()
        {
            // A second node with hash h1 is not added, so the size is 2 and h1 keeps "first".
            ArrayEncryptedNode nodes = new ArrayEncryptedNode();
            nodes.Add(new InfoEncryptedNode("h1", "first"));
            nodes.Add(new InfoEncryptedNode("h1", "second"));
            nodes.Add(new InfoEncryptedNode("h2", "other"));

            Assert.Equal(2, nodes.Size());
            Assert.Equal("first", nodes.GetPwdString("h1").retVar);
            Assert.Equal("other", new ArrayEncryptedNode(nodes).GetPwdString("h2").retVar);
            // An unknown hash is an error, not a bug.
            InfoRetString missing = nodes.GetPwdString("h3");
            Assert.False(missing.noError());
            Assert.True(missing.noBug());
        }

        [Fact]
        public void FaultHandedOnThroughTwoInfoRetsKeepsBoth()
        {
            Assert.Equal("", new InfoRet().getFault());
            InfoRet bug = new InfoRet("Inner", "Read", "disk gone", true);
            // Middle inherits the bug flag of Inner, and Outer that of Middle, so Outer is a bug:
            // noBug is false and noError is true.
            InfoRet outer = new InfoRet("Outer", "Load", "no data", new InfoRet("Middle", "Get", bug));

            Assert.False(outer.noFault());
            Assert.False(outer.noBug());
            Assert.True(outer.noError());
            string fault = outer.getFault();
            Assert.Contains("Outer.Load>no data", fault);
            Assert.Contains("Middle.Get", fault);
            Assert.Contains("Inner.Read>disk gone", fault);

            InfoRet refused = new InfoRet("FileFile", "HaveAccess", new MAC(""), "/secret");
            Assert.False(refused.noError());
            Assert.Contains("/secret", refused.getFault());
        }

        [Fact]
        public void LicenseHasNoCommentMarks()
        {
            // No block-comment markers or " *" line prefixes may remain in the text.
            string license = new ProfileCLI().GetLicense();
            Assert.Contains("GNU General Public License", license);
            Assert.DoesNotContain("/*", license);
            Assert.DoesNotContain("*/", license);
            Assert.DoesNotContain("\n *", license);
        }
    }
}
