/*
 * Runs a script in two passes. First, each non-blank line is bound to a fresh instance of the
 * plugin type that matches it. Then the lines execute with PublicData.CodeLine as the program
 * counter. Step handles If/Else, For and While blocks through the nesting-aware scan in FindMatch.
 * A jump sets CodeLine to the line before the target, because Run always adds one after a step.
 * For state is kept as Loops objects in loopStack, and While state as the per-line WhilePlugin
 * instances in a private stack. A false plugin result is an error unless the plugin registered its
 * line in PublicData.loopReset, which turns it into "skip this block".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using CrazyRobotInterface;

namespace CR_Plugin.CodeParse
{
    /// <summary>
    /// 脚本解析器: 为每行找到插件,再逐行执行
    /// </summary>
    public class ParseCS
    {
        /// <summary>
        /// 每个插件类型的一个实例,用来匹配命令
        /// </summary>
        private static readonly CRPlugin[] templates = typeof(CRPlugin).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(CRPlugin)) && !t.IsAbstract)
            .Select(t => (CRPlugin)Activator.CreateInstance(t)).ToArray();

        /// <summary>
        /// Holds Loops objects. After a For succeeds, Step casts the top entry to Loops, so the For
        /// is expected to have left its state there.
        /// </summary>
        public Stack loopStack = new Stack();

        /// <summary>
        /// 上一行是For
        /// </summary>
        public bool LastIsLoop;

        public int iLastLogicNest
        {
            get { return loopStack.Count > 0 ? ((Loops)loopStack.Peek()).iLastLogicNest : 0; }
        }

        private CRPlugin[] plugins;
        private string[] texts;
        /// <summary>
        /// Open While loops, innermost on top. EndWhile pops one, and each While line has its own
        /// instance, so Array.IndexOf(plugins, ...) finds its line.
        /// </summary>
        private readonly Stack<WhilePlugin> whiles = new Stack<WhilePlugin>();

        /// <summary>
        /// 执行脚本,出错时返回假
        /// </summary>
        public bool Run(string[] lines)
        {
            PublicData.CodeLine = 0;
            PublicData.CR_Command_List = lines;
            PublicData.currentVar = new Hashtable();
            PublicData.JumpCommand = new Hashtable();
            PublicData.loopReset = new LoopReset();
            loopStack.Clear();
            whiles.Clear();
            // Both statics point at this parser. The execution loop stops as soon as
            // SafeLock._client is changed, for example by another Run.
            CRPlugin.parsecs = this;
            SafeLock._client = this;

            plugins = new CRPlugin[lines.Length];
            texts = new string[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                texts[i] = lines[i].Trim();
                if (texts[i].StartsWith("@"))
                {
                    texts[i] = texts[i].Substring(1);
                }
                // Every line is bound before any line runs, so one unknown command stops the whole
                // script.
                if (texts[i] != "" && !FindPlugin(i))
                {
                    return Error(i, Supper_Language.GetLanguageInfo("UnknownCommand", "未知的命令"));
                }
            }

            while (PublicData.CodeLine < lines.Length && SafeLock._client == this)
            {
                // The line is kept here because Step may move CodeLine before the error message is
                // built.
                int line = PublicData.CodeLine;
                try
                {
                    // Blank lines have no plugin and are passed over. Any exception, including one
                    // from FindMatch, is reported as an error on the current line.
                    if (plugins[line] != null && !Step(line, plugins[line]))
                    {
                        return Error(line, plugins[line].LastError);
                    }
                }
                catch (Exception ex)
                {
                    return Error(line, ex.Message);
                }
                LastIsLoop = plugins[line] is For;
                PublicData.CodeLine++;
            }
            return true;
        }

        /// <summary>
        /// 先按名称(ExpressionReg为空的插件,最长的名称优先),再按正则表达式(最先开始、最长、类型名)找插件
        /// </summary>
        private bool FindPlugin(int line)
        {
            string text = texts[line];
            CRPlugin named = templates.Where(p => p.ExpressionReg == "" && text.StartsWith(p.PluginName))
                .OrderByDescending(p => p.PluginName.Length).FirstOrDefault();
            if (named != null)
            {
                // Several names can be prefixes of the line. With names "Set" and "SetVar", the
                // line "SetVar x" picks SetVar. The template is only used for matching, and the
                // line gets its own instance.
                plugins[line] = (CRPlugin)Activator.CreateInstance(named.GetType());
                return true;
            }
            // The regexes are not required to be anchored, so a match in the middle of a line also
            // counts. Ties go to the earliest match, then the longest match, then the ordinal type
            // name.
            var found = templates.Where(p => p.ExpressionReg != "")
                .Select(p => new { Plugin = p, Match = Regex.Match(text, p.ExpressionReg) })
                .Where(x => x.Match.Success)
                .OrderBy(x => x.Match.Index).ThenByDescending(x => x.Match.Length)
                .ThenBy(x => x.Plugin.GetType().Name, StringComparer.Ordinal).FirstOrDefault();
            if (found == null)
            {
                return false;
            }
            plugins[line] = (CRPlugin)Activator.CreateInstance(found.Plugin.GetType());
            // Group 0, the whole match, is skipped, so SyntaxGroupString[0] holds regex group 1.
            plugins[line].SyntaxGroupString = found.Match.Groups.Cast<Group>().Skip(1).Select(g => g.Value).ToArray();
            return true;
        }

        /// <summary>
        /// 执行一行,返回假表示出错
        /// </summary>
        private bool Step(int line, CRPlugin plugin)
        {
            //If分支执行到Else: 跳到配对的EndIf之后
            if (plugin is Else)
            {
                // An Else is executed only when the If branch above it ran to the end. A false If
                // jumps onto the Else line, and the increment moves past it.
                PublicData.CodeLine = FindMatch(line, typeof(EndIf), null);
                return true;
            }
            WhilePlugin loop = plugin as WhilePlugin;
            if (loop != null)
            {
                // The count is reset only when the While line is reached in order. A repeat
                // started from EndWhile calls RunPlugin directly.
                loop.Count = 0;
                loop.IsBroken = false;
            }
            // This is captured before the plugin runs, so EndFor can be checked afterwards for
            // having popped this Loops.
            Loops top = loopStack.Count > 0 ? loopStack.Peek() as Loops : null;
            bool ok = RunPlugin(line, plugin);
            // The plugin registers its line during its run, and the entry is used up here.
            bool skip = PublicData.loopReset.Positions.Remove(line);

            if (loop != null)
            {
                if (ok)
                {
                    whiles.Push(loop);
                }
                else
                {
                    // A false While is never an error. It always skips to just past its EndWhile.
                    PublicData.CodeLine = FindMatch(line, typeof(EndWhile), null);
                }
            }
            else if (!ok)
            {
                if (!skip)
                {
                    return false;
                }
                if (plugin is For)
                {
                    PublicData.CodeLine = FindMatch(line, typeof(EndFor), null);
                }
                else if (plugin is If)
                {
                    PublicData.CodeLine = FindMatch(line, typeof(EndIf), typeof(Else));
                }
            }
            else if (plugin is For)
            {
                Loops loops = (Loops)loopStack.Peek();
                // Example: arrayIndex [3, 5] gives Times 5. An empty arrayIndex falls back to
                // whileCount.
                loops.Times = loops.arrayIndex.Length > 0 ? loops.arrayIndex[loops.arrayIndex.Length - 1] : loops.whileCount;
                if (loops.Times <= 0)
                {
                    loopStack.Pop();
                    PublicData.CodeLine = FindMatch(line, typeof(EndFor), null);
                }
            }
            else if (plugin is EndFor && top != null && !loopStack.Contains(top) && PublicData.CodeLine == top.ForLine)
            {
                if (--top.Times > 0)
                {
                    loopStack.Push(top);
                    for (int k = 0; k < top.LoopVarName.Count; k++)
                    {
                        // Each counter value is stored as text under the name at the same index.
                        // CodeLine stays on the For line, so the next line run is the first body
                        // line.
                        PublicData.currentVar[top.LoopVarName[k]] = top.LoopVar[k] + "";
                    }
                }
                else
                {
                    // Leaving CodeLine on the EndFor line makes execution continue after it.
                    PublicData.CodeLine = line;
                }
            }
            else if (plugin is EndWhile)
            {
                // An EndWhile with no open While makes Pop throw, and Run reports that as an
                // error. Count rises before the test, so the body runs at most MaxCount times.
                WhilePlugin current = whiles.Pop();
                int whileLine = Array.IndexOf(plugins, current);
                if (!current.IsBroken && ++current.Count < current.MaxCount && RunPlugin(whileLine, current))
                {
                    whiles.Push(current);
                    PublicData.CodeLine = whileLine;
                }
            }

            //最内层的While被BreakWhile打断: 跳到它的EndWhile之后
            if (whiles.Count > 0 && whiles.Peek().IsBroken)
            {
                // This runs after every line, so a BreakWhile takes effect right after the line
                // that set it.
                PublicData.CodeLine = FindMatch(Array.IndexOf(plugins, whiles.Pop()), typeof(EndWhile), null);
            }
            return true;
        }

        /// <summary>
        /// 设置本行的InputElement、parameters与ParentPlugin,再执行插件
        /// </summary>
        private bool RunPlugin(int line, CRPlugin plugin)
        {
            string text = texts[line];
            // Named plugins use their name as the command. Regex plugins use the first word.
            // Example: "Click 10 20" gives InputElement ["Click", "10 20"].
            string command = plugin.ExpressionReg == "" ? plugin.PluginName : text.Split(' ', '\t')[0];
            CRPlugin.InputElement = new string[] { command, text.Substring(command.Length).Trim() };
            int bar = text.IndexOf(" | ");
            // The split is at the first " | " only. Example: "a | b | c" gives ["a", "b | c"].
            // With no bar, both entries are the whole line.
            PublicData.parameters = new ArrayList { bar < 0 ? text : text.Substring(0, bar), bar < 0 ? text : text.Substring(bar + 3) };
            plugin.ParentPlugin = whiles.Count > 0 ? whiles.Peek() : null;
            // Run is not called when Check returns false.
            return plugin.Check() && plugin.Run();
        }

        /// <summary>
        /// 按嵌套找到与第line行配对的结束行(closer,或同层的other)
        /// </summary>
        private int FindMatch(int line, Type closer, Type other)
        {
            // Openers raise the depth and End lines lower it. A target matches only at depth 0,
            // and it is tested before the decrement. Example: If at 0, For at 1, EndFor at 3 and
            // EndIf at 4 return 4.
            int depth = 0;
            for (int k = line + 1; k < plugins.Length; k++)
            {
                CRPlugin p = plugins[k];
                if (p is For || p is If || p is WhilePlugin)
                {
                    depth++;
                }
                else if (depth == 0 && p != null && (p.GetType() == closer || p.GetType() == other))
                {
                    return k;
                }
                else if (p is EndFor || p is EndIf || p is EndWhile)
                {
                    depth--;
                }
            }
            throw new InvalidOperationException(Supper_Language.GetLanguageInfo("NoMatchingEnd", "找不到配对的") + closer.Name);
        }

        /// <summary>
        /// 红色输出: 行号: 行 -> 错误
        /// </summary>
        private bool Error(int line, string message)
        {
            // The line number is one-based, so index 4 prints as "5: ...". The text comes from
            // CR_Command_List, which Cr_CommandReplace may have changed.
            FormOP.LogFormCall.SetLogToForm((line + 1) + ": " + PublicData.CR_Command_List[line].Trim() + " -> " + message, Color.Red);
            return false;
        }
    }
}
