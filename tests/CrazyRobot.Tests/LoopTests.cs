/*
 * Exercises the @For kinds (Loop with a count, IncTo and DecTo ranges with a Step, Key over
 * matching lines of a file or matching file names in a folder), While conditions and BreakWhile.
 * Each test runs a whole script through Robot and compares the collected stdout to the expected
 * sequence of lines.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace CrazyRobot.Tests
{
    public class LoopTests
    {
        [Fact]
        public void ForRunsItsBodyByItsKind()
        {
            string dir = Robot.TempDir();
            File.WriteAllLines(Path.Combine(dir, "notes.txt"), new[] { "TODO one", "done", "TODO two" });
            foreach (string name in new[] { "a_report.txt", "b_report.txt", "other.txt", "c_report.csv" })
            {
                File.WriteAllText(Path.Combine(dir, name), "");
            }
            // IncTo 1,4 gives three rounds (1, 2, 3), so the end bound is excluded; DecTo 3,0
            // gives 3, 2, 1; IncTo 4,1 runs no round; the nested 2 by 3 loops give six "nested"
            // lines.
            Assert.True(Robot.Run(@"@For Loop x c 3
WriteLine loop
@EndFor
@For IncTo i 1,4 Step 1
@If {i} == 2
WriteLine inc2
@Else
WriteLine inc
@EndIf
@EndFor
@For DecTo i 3,0 Step -1
@If {i} == 2
WriteLine dec2
@Else
WriteLine dec
@EndIf
@EndFor
@For IncTo i 4,1 Step 1
WriteLine never
@EndFor
@For Key " + dir + @"/notes.txt TODO
WriteLine todo
@EndFor
@For Key - " + dir + @",txt report
WriteLine report
@EndFor
@For Key - " + dir + @",txt nothing
WriteLine never
@EndFor
@For Loop x c 2
@For Loop y c 3
WriteLine nested
@EndFor
@EndFor"));
            string[] expected = { "loop", "loop", "loop", "inc", "inc2", "inc", "dec", "dec2", "dec", "todo", "todo", "report", "report" };
            Assert.Equal(expected.Concat(Enumerable.Repeat("nested", 6)), Robot.Out.TrimEnd('\n').Split('\n'));
        }

        [Fact]
        public void EndForWithoutForIsAnError()
        {
            Assert.False(Robot.Run("WriteLine first\n@EndFor"));
            Assert.Contains("2: @EndFor ->", Robot.Err);
        }

        [Fact]
        public void WhileRepeatsUntilItsConditionFails()
        {
            // The condition is re-evaluated each round; setting state to stop inside the body ends
            // the loop after one round.
            Assert.True(Robot.Run(@"@Load.SysUsr state run
While {state}==run
WriteLine round
@Load.SysUsr state stop
EndWhile x"));
            Assert.Equal("round\n", Robot.Out);
        }

        [Fact]
        public void WhileSkipsAndBreakWhileLeavesTheInnermostLoop()
        {
            // BreakWhile leaves only the innermost While: the "never" after it is skipped, the
            // outer body goes on to after-inner, and the second BreakWhile ends the outer loop.
            Assert.True(Robot.Run(@"While 1==2
WriteLine never
EndWhile x
While
WriteLine outer
While
WriteLine inner
BreakWhile x
WriteLine never
EndWhile x
WriteLine after-inner
BreakWhile x
EndWhile x
WriteLine done"));
            Assert.Equal("outer\ninner\nafter-inner\ndone\n", Robot.Out);
        }

        [Fact]
        public void WhileConditionOperators()
        {
            // In this table == is exact equality, ~= a regex match, != a regex non-match, %= a
            // substring test, -eq to -le numeric comparisons, -f an existing file, -d an existing
            // folder and -z an empty left side.
            string dir = Robot.TempDir(), file = Path.Combine(dir, "f.txt");
            File.WriteAllText(file, "");
            var cases = new[]
            {
                new { Condition = "abc==abc", Result = true }, new { Condition = "abc==abd", Result = false },
                new { Condition = "abc~=^a", Result = true }, new { Condition = "abc~=^b", Result = false },
                new { Condition = "abc!=^b", Result = true }, new { Condition = "abc!=^a", Result = false },
                new { Condition = "abc%=b", Result = true }, new { Condition = "abc%=x", Result = false },
                new { Condition = "5-eq5", Result = true }, new { Condition = "5-ne5", Result = false },
                new { Condition = "6-gt5", Result = true }, new { Condition = "5-lt5", Result = false },
                new { Condition = "5-ge5", Result = true }, new { Condition = "6-le5", Result = false },
                new { Condition = file + "-f", Result = true }, new { Condition = dir + "-f", Result = false },
                new { Condition = dir + "-d", Result = true }, new { Condition = file + "-d", Result = false },
                new { Condition = "-z", Result = true }, new { Condition = "a-z", Result = false },
            };
            foreach (var c in cases)
            {
                // BreakWhile after one output makes a true condition print exactly one "yes",
                // while a false one leaves Out empty.
                Assert.True(Robot.Run("While " + c.Condition + "\nWriteLine yes\nBreakWhile x\nEndWhile x"));
                Assert.True(c.Result == (Robot.Out == "yes\n"), c.Condition);
            }
        }

        [Fact]
        public void WhileStopsAfterMaxCountRounds()
        {
            // A While without a condition has no exit in the script, so only the round cap stops
            // it; 1000 newline-terminated lines show the cap is 1000 rounds.
            Assert.True(Robot.Run("While\nWriteLine round\nEndWhile x"));
            Assert.Equal(1000, Robot.Out.Split('\n').Length - 1);
        }
    }
}
