/*
 * Checks MessageText's lookups against its message database, opened in the constructor and closed
 * in Dispose around each test, since xUnit creates a new instance per test. A normal message is
 * found by id, and an unknown id gives an empty string. An error message gets its code as a
 * "[16#...] " prefix before its text.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using WindowsApplication1;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class MessageTests : IDisposable
    {
        public MessageTests()
        {
            MessageText.CreateDataBase();
        }

        public void Dispose()
        {
            MessageText.CloseDataBase();
        }

        [Fact]
        public void NormalMessageComesFromTheDatabase()
        {
            Assert.Equal("The input is not valid.", MessageText.GetNormalMessage(18));
            Assert.Equal("", MessageText.GetNormalMessage(9999));
        }

        [Fact]
        public void ErrorMessageHasTheHexCodeBeforeItsText()
        {
            Assert.Equal("[16#C50B] The program does not fit in the program memory.", MessageText.GetErrMessage(0xC50B));
        }

        [Fact]
        public void QueryOnAMissingTableGivesNull()
        {
            Assert.Null(MessageText.GetDataBase(MessageText.NormalMsgAdapter, "SELECT * FROM NoSuchTable"));
        }

        [Fact]
        public void StartGivesEveryMessageIdOfTheSourcesItsText()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder until it finds WindowsApplication1/src.
            while (!Directory.Exists(Path.Combine(dir, "WindowsApplication1", "src")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            // A MainForm is created first, so the MsgList lookups see the list its start fills.
            using (new MainForm())
            {
                foreach (string file in Directory.GetFiles(Path.Combine(dir, "WindowsApplication1", "src"), "*.cs", SearchOption.AllDirectories))
                {
                    string code = File.ReadAllText(file);
                    // Only literal ids are matched: "GetNormalMessage(18)" gives group 1
                    // "GetNormalMessage(" and id 18, and "MsgList[0x10]" is read as hexadecimal
                    // 16.
                    foreach (Match m in Regex.Matches(code, @"(MsgList\[|GetNormalMessage\()(0x[0-9a-fA-F]+|\d+)[\])]"))
                    {
                        string id = m.Groups[2].Value;
                        int n = id.StartsWith("0x") ? Convert.ToInt32(id, 16) : int.Parse(id);
                        string text = m.Groups[1].Value == "MsgList[" ? MainData.MsgList[n].ToString() : MessageText.GetNormalMessage(n);
                        Assert.True(text != "", Path.GetFileName(file) + ": " + m.Value + " has no text");
                    }
                }
            }
        }
    }
}
