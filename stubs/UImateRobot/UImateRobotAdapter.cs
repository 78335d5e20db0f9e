// 替代件: 外部库 UImateRobot 没有任何包源提供,这里只写出 LoadObj 调用的成员,
// 读取本程序自己打开的 WinForms 窗体上的控件。
using System.Windows.Forms;

namespace UImateRobot
{
    public static class UImateRobotAdapter
    {
        /// <summary>
        /// 控件的类型名
        /// </summary>
        public static string GetItemType(string form, string item)
        {
            return FindControl(form, item).GetType().Name;
        }

        /// <summary>
        /// 用反射读取控件的属性
        /// </summary>
        public static object InvokeControl(string form, string item, string property)
        {
            Control control = FindControl(form, item);
            return control.GetType().GetProperty(property).GetValue(control, null);
        }

        private static Control FindControl(string form, string item)
        {
            return Application.OpenForms[form].Controls.Find(item, true)[0];
        }
    }
}
