/*
 * Data holders for the state of one For loop, its Where filters, and the two sides and operator of
 * an If.
 */
using System.Collections.Generic;

namespace CR_Plugin
{
    /// <summary>
    /// For循环的状态
    /// </summary>
    public class Loops
    {
        public string Name;

        public string LoopType;

        /// <summary>
        /// ParseCS compares CodeLine with this line after an EndFor to decide whether the loop
        /// repeats.
        /// </summary>
        public int ForLine;

        public int iLastLogicNest;

        public int whileCount;

        public int Numberofsimultaneousloops;

        public string loopid;

        public List<string> loopID = new List<string>();

        /// <summary>
        /// 计数器当前值与变量名
        /// </summary>
        public double[] LoopVar = new double[0];

        /// <summary>
        /// This list runs parallel to LoopVar. ParseCS writes LoopVar[k] into the variable named
        /// LoopVarName[k].
        /// </summary>
        public List<string> LoopVarName = new List<string>();

        public int[] arrayIndex = new int[0];

        public bool IsInc = true;

        public string _StepSize;

        /// <summary>
        /// 还要执行的次数
        /// </summary>
        public int Times;

        public ForParameter ForParameter = new ForParameter();

        public Loops Copy()
        {
            // The copy is shallow, so the lists, arrays and ForParameter are shared with the
            // original.
            return (Loops)MemberwiseClone();
        }

        /// <summary>
        /// 忘记Where条件的结果
        /// </summary>
        public void Reset()
        {
            // Loops does not override equality, so entries are keyed by reference. A Copy has its
            // own entry, but in the same shared dictionary.
            ForParameter.WhereValue.Remove(this);
        }
    }

    public class ForParameter
    {
        public List<ForWhereParameter> WhereLogic = new List<ForWhereParameter>();

        public Dictionary<Loops, bool> WhereValue = new Dictionary<Loops, bool>();
    }

    public class ForWhereParameter
    {
        public string ForWhereVar;

        public string ForWhereExp;

        public int SeqNumber;
    }

    /// <summary>
    /// If语句的左右表达式与运算符
    /// </summary>
    public class logicIF
    {
        public string leftExpStr;

        public string rightExpStr;

        public string opType;
    }
}
