/*
 * Checks @Load.CSV and @Load.Excel by running short scripts through Robot and reading
 * PublicData.currentVar, where a column's cells appear as COLUMN_N.
 */
using System;
using System.IO;
using CR_Plugin;
using Xunit;

namespace CrazyRobot.Tests
{
    public class LoadTests
    {
        private static string PeopleCsv()
        {
            string file = Path.Combine(Robot.TempDir(), "people.csv");
            // A header and two data rows: Alice is expected as Name_1 and Bob as Name_2, while
            // Name_TOTAL is expected to read 3.
            File.WriteAllText(file, "Name,Age\nAlice,30\nBob,41\n");
            return file;
        }

        [Fact]
        public void LoadCsvSetsTheColumnsCells()
        {
            Assert.True(Robot.Run("@Load.CSV Name=" + PeopleCsv() + "\n@If {Name_2} == Bob\nWriteLine bob\n@EndIf"));
            Assert.Equal("Alice", PublicData.currentVar["Name_1"]);
            Assert.Equal("3", PublicData.currentVar["Name_TOTAL"]);
            Assert.Equal("bob\n", Robot.Out);
        }

        [Fact]
        public void LoadExcelSetsTheColumnsCells()
        {
            // people.xlsx must sit beside the test assembly; B_3 is column letter B and sheet row
            // 3, so 41 is expected there.
            Assert.True(Robot.Run("@Load.Excel B=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "people.xlsx")));
            Assert.Equal("41", PublicData.currentVar["B_3"]);
        }

        [Fact]
        public void MissingKeyWarnsAndMissingFileIsAnError()
        {
            // A column missing from the header only warns: Run still returns true and the next
            // line runs, whereas an unreadable file makes Run return false and names the path in
            // stderr.
            Assert.True(Robot.Run("@Load.CSV Nope=" + PeopleCsv() + "\nWriteLine next"));
            Assert.Contains("Key表达式解析错误!", Robot.Err);
            Assert.Equal("next\n", Robot.Out);

            Assert.False(Robot.Run("@Load.CSV Name=/no/such/people.csv"));
            Assert.Contains("/no/such/people.csv", Robot.Err);
        }
    }
}
