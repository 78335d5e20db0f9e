/*
 * Covers single-line commands (WriteLine, ClearWriteLine, Sleep, stopme, comments and Set),
 * @If/@Else/@EndIf nesting, variable loading with @Load.SysUsr, @Load.Func and @GetCRVar, and the
 * errors for unknown lines and load types, each run through Robot.Run.
 */
using System.Diagnostics;
using CR_Plugin;
using Xunit;

namespace CrazyRobot.Tests
{
    public class ScriptTests
    {
        [Fact]
        public void WriteLinePrintsTextWithTheScriptArguments()
        {
            // [命令行参数] becomes the arguments joined by spaces, giving "Hello A B"; a bare WriteLine
            // prints an empty line, hence the second newline.
            Assert.True(Robot.Run("WriteLine Hello [命令行参数]\nWriteLine", "A", "B"));
            Assert.Equal("Hello A B\n\n", Robot.Out);
        }

        [Fact]
        public void ClearWriteLinePrintsThroughANewWriteLine()
        {
            Assert.True(Robot.Run("ClearWriteLine Fresh"));
            Assert.Equal("Fresh\n", Robot.Out);
        }

        [Fact]
        public void SleepWaitsTheGivenMilliseconds()
        {
            Stopwatch watch = Stopwatch.StartNew();
            Assert.True(Robot.Run("Sleep 200"));
            Assert.True(watch.ElapsedMilliseconds >= 200);
        }

        [Fact]
        public void StopmeEndsTheRun()
        {
            // stopme still counts as a successful run, and nothing after it prints.
            Assert.True(Robot.Run("stopme\nWriteLine after"));
            Assert.Equal("", Robot.Out);
        }

        [Fact]
        public void CommentAndSetLinesDoNothing()
        {
            Assert.True(Robot.Run("# a comment\n\nSet a b c"));
            Assert.Equal("", Robot.Out);
        }

        [Fact]
        public void UnknownLineStopsTheRunBeforeAnyLineRuns()
        {
            // The whole script is checked before any line runs: the unknown second line keeps the
            // first WriteLine from printing, and the error starts with "2: ".
            Assert.False(Robot.Run("WriteLine first\nBogus line"));
            Assert.Equal("", Robot.Out);
            Assert.Contains("2: Bogus line ->", Robot.Err);
        }

        [Fact]
        public void IfRunsOrSkipsItsBranchByNesting()
        {
            // Here ^= acts as not-equal and =~ as a regex match; the inner @If under a true outer
            // branch takes its own @Else, while the outer @Else is skipped.
            Assert.True(Robot.Run(@"@Load.SysUsr name Bob
@If {name} == Bob
WriteLine eq
@Else
WriteLine never
@EndIf
@If {name} =~ ^B
WriteLine match
@EndIf
@If {name} ^= Bob
WriteLine never
@Else
WriteLine not-equal-else
@EndIf
@If {name} == Al
WriteLine never
@EndIf
@If {name} == Bob
@If {name} == Al
WriteLine never
@Else
WriteLine inner-else
@EndIf
WriteLine outer
@Else
WriteLine never
@EndIf"));
            Assert.Equal("eq\nmatch\nnot-equal-else\ninner-else\nouter\n", Robot.Out);
        }

        [Fact]
        public void LoadSysUsrAndLoadFuncSetVariables()
        {
            // @Load.SysUsr takes name and value pairs; @Load.Func assigns the values before the
            // bar, in order, to the names marked {} after the function name, so x gets 7 and y
            // gets 8.
            Assert.True(Robot.Run("@Load.SysUsr a 1 b 2\n@Load.Func 7 8 | add,x{},y{}"));
            Assert.Equal("1", PublicData.currentVar["a"]);
            Assert.Equal("2", PublicData.currentVar["b"]);
            Assert.Equal("7", PublicData.currentVar["x"]);
            Assert.Equal("8", PublicData.currentVar["y"]);
        }

        [Fact]
        public void GetCRVarLoadsTheCallersVariables()
        {
            // Robot.Run leaves AuthInfo as it is, so it is set here; @GetCRVar,alice matches the
            // UserID and loads alice and alice.role, while bob is not the caller and loads
            // nothing.
            PublicData.AuthInfo = new AuthInfo { UserID = "alice" };
            PublicData.AuthInfo.Tags["role"] = "admin";
            Assert.True(Robot.Run("@GetCRVar,alice\n@GetCRVar,bob"));
            Assert.Equal("alice", PublicData.currentVar["alice"]);
            Assert.Equal("admin", PublicData.currentVar["alice.role"]);
            Assert.False(PublicData.currentVar.ContainsKey("bob"));
            Assert.Contains("alice.role=admin", Robot.Err);
        }

        [Fact]
        public void UnknownLoadTypeIsAnError()
        {
            Assert.False(Robot.Run("@Load.Xyz 1"));
            // The message holds the line number, the line text and the reason.
            Assert.Contains("1: @Load.Xyz 1 -> 未知的配置项", Robot.Err);
        }
    }
}
