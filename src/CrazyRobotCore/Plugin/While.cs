/*
 * While loop plugin: each Process call passes the condition text to
 * CodeParse.CaseRuleHelper.Evaluate and returns that boolean, while the help, name and intro
 * strings describe the command to the host. Check always passes, no configuration dialog is
 * offered and StopChild has no cleanup, so the condition evaluation is the only behavior this
 * class adds.
 */
using System.Threading;
using CrazyRobotInterface;
using Timer = System.Timers.Timer;

namespace CR_Plugin
{
    /// <summary>
    /// 循环结构
    /// </summary>
    public class While : WhilePlugin
    {
        public override string GetHelp
        {
            get { return @"
            #循环语句
            ##初始化
            循环执行默认最大次数1000,可以通过参数更改

            ##格式
            `While循环条件`

            ##循环条件格式
            `<[相等比较]><[文件比较]><[数据比较]><[数字比较]>`



            ##循环条件

            * == 相等比较 两个值类型相同且内容相同(检查程序内存能通过)
            * ~= 匹配比较 当前值符合正则表达式(需要机智) 
            * != 不匹配比较 当前值不符合正则表达式(这个只能不走大脑)
            * %= 包含比较 当前值包含反本文(自由)

            ##文件比较

            * -f 当前值是文件

            ##数据比较

            * -d 当前值是文件夹

            ##文本比较

            * -z 当前值的长度等于0

            ##数字比较

            * -eq 当前数等于后一个数
            * -ne 当前数不等于后一个数
            * -gt 当前数大于后一个数
            * -lt 当前数小于后一个数
            * -ge 当前数大于等于后一个数
            * -le 当前数小于等于后一个数

            例:
            ###最大循环次数1000
            While条件1.1.2==1
            ###空循环死锁(就跟死锁一样循环时间极短)
            While条件1.2.3~=^
            ###检查当前路径是文件
            While条件1.3.3-f
            ###检查当前路径是文件夹
            While条件1.4.0-d
            ###检查当前路径是空文件夹
            While条件1.5.0==
            ###检查最大循环次数不超过100
            While条件1.6.1-le100
            ###检查最大循环次数不超过9x109次
            While条件1.7.2-le2147483647

            *.注释(对应123)
            ";
            }
        }


        public override string ExpressionReg { get { return ""; } }

        public override string PluginName { get { return "While"; } }

        public override string Intro { get { return "循环结构"; } }

        protected override bool Process()
        {
            // Element 1 holds the condition text, such as the forms in the help examples; the
            // evaluator's true or false is returned directly, so the result depends entirely on
            // CaseRuleHelper.
            return CodeParse.CaseRuleHelper.Evaluate(InputElement.GetStringByIndex(1));
        }

        public override bool Check()
        {
            // No validation happens here; any condition text is accepted and only examined when
            // evaluated.
            return true;
        }

        public override string ShowConfigDialog(string[] InputElement, string m_CommandLine)
        {
            return null;
        }

        public override void StopChild()
        {
        }
    }
}
